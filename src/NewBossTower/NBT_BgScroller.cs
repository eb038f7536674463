/*
 * Background scroller: SetPosition adds an offset to the cached transform's local position and
 * wraps y by the 499-unit tile height. getModF is a float modulo helper.
 */
using UnityEngine;

namespace NewBossTower
{
	public class NBT_BgScroller : MonoBehaviour {
		
		[SerializeField]
		private Transform[] allBGs;
		
		
		private Transform mTrans;
		public int mod = 499;
		private readonly  float PerBgSizeY = 499;
		private readonly Vector3 MoveSpeed = new Vector3(0, 10f, 0);
		private readonly int MoveSpeed2 = 1;
		
		void Start () {
			mTrans = transform;
		}
		
		public void SetPosition (Vector3 value) {
			value	+= mTrans.localPosition;
			// C# % keeps the sign, so y stays within (-499, 499); e.g. 1200 wraps to 202.
			value.y = value.y % PerBgSizeY;
			mTrans.localPosition = value;
		}
		
		public float getModF(float f,int mod)
		{
			f += mod;
			float f2 = f - (int)f;
			
			float f3 = (int)f % mod + f2;
			
			return f3;
		}
		
	}
}
