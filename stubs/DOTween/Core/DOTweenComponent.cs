// Stand-in for DOTween's hidden updater: a MonoBehaviour on a "[DOTween]" object that moves every running tween on each frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	internal sealed class DOTweenComponent : MonoBehaviour
	{
		static DOTweenComponent instance;
		static readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween t)
		{
			if (instance == null)
			{
				tweens.Clear();
				GameObject go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<DOTweenComponent>();
			}
			tweens.Add(t);
		}

		void Update()
		{
			// Tweens here always advance by Time.deltaTime in Update, unlike DOTween, which can
			// also run them in LateUpdate, FixedUpdate or unscaled time.
			float dt = Time.deltaTime;
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active || !t.playing || t.sequence != null)
				{
					continue;
				}
				try
				{
					t.Update(dt);
				}
				catch (Exception e)
				{
					Debug.LogWarning("DOTween: a tween was killed by an error in its target: " + e.Message);
					t.Deactivate();
				}
			}
			tweens.RemoveAll(t => !t.active || t.sequence != null);
		}

		void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
				tweens.Clear();
			}
		}
	}
}
