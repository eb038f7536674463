/// <summary>
/// Going home plays a tap sound, then saves the GvG party with the go-home option key.
/// </summary>
public class DeckTopGvGInfo : DeckTopInfo
{
    public DeckTopGvGInfo ()
    {
    }

    protected override void HandleBackHome ()
    { 
        SoundHelper.PlaySFX ("UI/Button/Tap", 1);
        NewGvGProxy.Instance.SaveGvGParty ("menu_option_go_home");
    }
}
