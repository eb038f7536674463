/** What a boss tower floor holds: a boss fight, an optional fight, or a reward chest. */
public enum FloorType
{
	Boss,
	Optional,
	Rewards
}
