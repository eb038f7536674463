/** Period of a 3v3 team league season, as sent by the server (arena3v3). */
public enum Tournament3v3Period
{
	None = 0,
	Enroll = 1,
	Deploy = 2,
	PreBattle = 3,
	Battle = 4,
	Settle = 5,
}
