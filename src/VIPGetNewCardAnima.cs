/*
 * Relays animation events: plays the chest-open and card-reveal sounds and raises onAnimationEnd
 * for listeners.
 */
using UnityEngine;
using System;

public class VIPGetNewCardAnima : MonoBehaviour {
	public event Action onAnimationEnd;
	public void OnAnimationEnd() {
		onAnimationEnd();
	}
	public void OnChestOpen() {
		SoundHelper.PlaySFX("SFX/Summon/ChestOpen");
	}
	public void OnFirstCardReveal() {
		SoundHelper.PlaySFX("SFX/VIP/Wheel/CardReveal");
	}
}
