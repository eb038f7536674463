/**
 * A row of a world boss table (a world boss or an abyss boss); cellId tells the rows apart.
 */
public interface IWorldBossCellVO
{
	int cellId { get; }
}
