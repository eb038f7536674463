// Stand-in for UnityEngine.Time.fixedTime: the game time at the last fixed step (fixed steps follow the frame clock here).
namespace UnityEngine
{
	public static partial class Time
	{
		public static float fixedTime
		{
			get { return Mathf.Floor(time / fixedDeltaTime) * fixedDeltaTime; }
		}
	}
}
