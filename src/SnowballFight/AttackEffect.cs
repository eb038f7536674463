/*
 * Moves projectile effects from the effect's parent origin toward a world target. BaseEffect
 * defines Enter, Excute and Exit and holds a callback plus Data. MoveAnimation computes either a
 * curved path or a straight path. Exit hides the object and fires the callback once.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace SnowballFight
{
	public class AttackEffect : BaseEffect
	{
		private Vector3 targetPos;
		private Vector3 originalPos;
		private MoveAnimation mover;
		
		protected override void Awake()
		{
			base.Awake();
			mover = new MoveAnimation(transform);
		}
		
		public override void Enter(object msg)
		{
			// msg must be a boxed Vector3, or the cast throws.
			targetPos = (Vector3)msg;
			transform.localPosition = Vector3.zero;
			// With the local position zeroed, this is the world position of the parent's origin,
			// which becomes the start point.
			var ori = transform.TransformPoint(transform.localPosition);
			mover.SetPos(ori, targetPos);
			gameObject.SetActive(true);
			Excute();
		}
		
		/// <summary>
		/// Same setup as Enter, but the projectile flies in a straight line instead of a curve.
		/// </summary>
		public void AttackDirection(object msg)
		{
			targetPos = (Vector3)msg;
			transform.localPosition = Vector3.zero;
			var ori = transform.TransformPoint(transform.localPosition);
			mover.SetPos(ori, targetPos);
			gameObject.SetActive(true);
			StartCoroutine(MoveDirection());
		}
		
		public override void Excute()
		{
			StartCoroutine(Move());
		}
		
		public IEnumerator Move()
		{
			float range = 0;
			// The step is taken from the first frame only; a 0.02 s frame gives 0.04 per frame,
			// about 26 frames. The last step can stop short of exactly 1.
			float delta = Time.deltaTime * 2f;
			while(range <= 1)
			{
				mover.Move(range);
				range += delta;
				yield return null;
			}
			yield return new WaitForSeconds(0.2f);
			Exit();
		}
		
		public IEnumerator MoveDirection()
		{
			float range = 0;
			// Uses fixedDeltaTime per rendered frame, so with the default 0.02 the flight takes
			// about 51 frames.
			float delta = Time.fixedDeltaTime;
			while(range <= 1)
			{
				mover.MoveDirection(range);
				range += delta;
				yield return null;
			}
			yield return new WaitForSeconds(0.2f);
			Exit();
		}
		
		public override void Exit()
		{
			gameObject.SetActive(false);
			transform.localPosition = Vector3.zero;
			// The callback is cleared after use, so a later run without a new callback does not
			// call the old one.
			if(callback != null)
			{
				callback(gameObject, Data);
				callback = null;
			}
		}
	}
	
	public abstract class BaseEffect : MonoBehaviour
	{
		public abstract void Enter(object msg);
		
		public abstract void Excute();
		
		public abstract void Exit();
		
		protected GameObject effct;
		
		public EffectFinished callback { get; set;}
		
		public object Data { get; set;}
		
		/// <summary>
		/// Caches the first child, so every effect needs at least one child or GetChild throws.
		/// </summary>
		protected virtual void Awake()
		{
			effct = transform.GetChild(0).gameObject;
		}
	}
	
	public class MoveAnimation 
	{
		private Transform mover;
		private Vector2 originalPos;
		private Vector2 destination;
		private Vector2 controllerPos;
		
		public MoveAnimation(Transform mover)
		{
			this.mover = mover;
		}
		
		/// <summary>
		/// The points are converted with the mover's own InverseTransformPoint right after its
		/// local position is zeroed, then used as localPosition values.
		/// </summary>
		public void SetPos(Vector2 ori, Vector2 des)
		{
			mover.localPosition = Vector3.zero;
			originalPos = mover.InverseTransformPoint(ori);
			destination = mover.InverseTransformPoint(des);
			controllerPos = CalculateControllerPos(originalPos, destination);
			ResetPos();
		}

		public void Move(float ranger = 0)
		{
			mover.localPosition = Bezier.CalculateCubicBezierPoint(ranger, originalPos, controllerPos, destination);
		}

		public void MoveDirection(float ranger = 0)
		{
			mover.localPosition = Vector2.Lerp(originalPos, destination, ranger);
		}

        private Vector2 CalculateControllerPos(Vector2 ori, Vector2 des)
		{
			var controller = 0.5f * (ori + des); 
			// The integer overload of Random.Range excludes the max, so the offset is either -150
			// or 0.
			controller.x += UnityEngine.Random.Range(-1, 1) * 150;//x轴偏移量
			return controller;
		}

		private void ResetPos()
		{
			mover.localPosition = originalPos;
		}
		
		private float GetDistance()
        {
			if(mover == null)
            {
				return 0;
			}
            return Vector2.Distance(mover.localPosition, destination);
		}
	}
}
