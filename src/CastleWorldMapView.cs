using UnityEngine;

/**
 * The castle siege world map; castleVo is the event's state it shows, whose marcher position CastleMarcher keeps up to date.
 */
public class CastleWorldMapView : MonoBehaviour
{
	public static CastleSiegeVO castleVo;
}
