/*
 * PositionVO carries a start point and an end point. MonsterAttackEffect takes one in Enter, waits
 * 0.8 s, moves in a straight line between the points, then hides itself and fires its callback
 * once.
 */
using System.Collections;
using UnityEngine;

namespace SnowballFight
{
	public class PositionVO
	{
		public Vector3 original;
		public Vector3 destiny;
		
		public PositionVO(Vector3 ori, Vector3 des)
		{
			original = ori;
			destiny = des;
		}
	}
	
	public class MonsterAttackEffect : BaseEffect
	{
		private Vector2 targetPos;
		private bool move;
		private MoveAnimation moveAnim;
		
		protected override void Awake()
		{
			base.Awake();
			moveAnim = new MoveAnimation(transform);
		}
		
		public override void Enter(object msg)
		{
			// A msg that is not a PositionVO becomes null here and throws on the next line.
			var data = msg as PositionVO;
			moveAnim.SetPos(data.original, data.destiny);
			gameObject.SetActive(true);
			Excute();
		}
		
		public override void Excute()
		{
			move = true;
			StartCoroutine(Move());
		}
		
		private IEnumerator Move()
		{
			yield return new WaitForSeconds(0.8f);
			float timer = 0;
			// Three fixed steps per frame; with 0.02 that is 0.06 per frame, about 17 frames.
			float delta = Time.fixedDeltaTime * 3;
			while(timer <= 1)
			{
				moveAnim.MoveDirection(timer);
				timer += delta;
				yield return null;
			}
			Exit();
		}
		
		public override void Exit()
		{
			gameObject.SetActive(false);
			transform.localPosition = Vector3.zero;
			if(callback != null)
			{
				callback(gameObject, Data);
				callback = null;
			}
		}
	}
}
