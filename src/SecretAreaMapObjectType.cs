/** What stands on a secret area map cell; Guard/GiantGuard/Treasure match the server's grid type codes (SecretAreaMapObjectVO.type). */
public enum SecretAreaMapObjectType
{
	Player = 0,
	Guard = 1,
	GiantGuard = 2,
	Treasure = 3,
	Export = 4
}
