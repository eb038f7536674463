/// <summary>
/// Which star sprites a reward shows (CommonReward): a card's or an equipment's.
/// </summary>
public enum StarType
{
	Card,
	Equipment,
}
