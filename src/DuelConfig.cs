/// <summary>
/// Holds the duel coin item as a string key, a texture name and a numeric id.
/// </summary>
public class DuelConfig  {
    public const string coinName = "item:10148";
    public const string coinOtaName = "item_10148";
    public const int coinId = 10148;
}
