using UnityEngine;

/** Offsets that lift a view towards the camera so it draws over the layers beneath it. */
public static class DepthManager
{
	/** distance in z between two layers */
	private const float LAYER_DISTANCE = 100f;

	public static Vector3 GetDepth(DepthType type)
	{
		return new Vector3(0, 0, -LAYER_DISTANCE * (int)type);
	}
}
