using UnityEngine;

/**
 * The marching part of the castle world map: the player's marcher, whose destination the minimap changes
 * (the new route is drawn and saved on the server).
 */
public class CastleMarchingView : MonoBehaviour
{
	public CastleMarcher marcher;

	public void ChangeDestination(string castleId)
	{
		if (marcher == null || string.IsNullOrEmpty(castleId))
			return;
		marcher.SetCastleDestination(castleId);
		marcher.SaveDest();
	}
}
