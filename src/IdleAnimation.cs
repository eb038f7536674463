/*
 * While enabled, plays the object's Animation one second after enabling and then every
 * intervalTime seconds.
 */
using UnityEngine;

public class IdleAnimation : MonoBehaviour {
    public float intervalTime = 5f;

    private void OnEnable() {
        // intervalTime is read only here, so a change takes effect at the next enable.
        InvokeRepeating("PlayIdleAnimation", 1, intervalTime);
    }

    private void OnDisable() {
        // Cancels every pending Invoke on this component, not just the idle one.
        CancelInvoke();
    }

    private void PlayIdleAnimation() {
        if (gameObject.animation != null) {
            gameObject.animation.Play();
        }
    }
}
