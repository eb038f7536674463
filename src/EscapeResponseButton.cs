/*
 * Registers this object with the escape-response manager while it is enabled, under the method
 * name "OnClick" and its priority, and unregisters it on disable.
 */
using UnityEngine;

public class EscapeResponseButton : MonoBehaviour {
	public int priority = 0;

	private void OnEnable() {
		EscapeResponseManager.RegisterResponse(gameObject, "OnClick", priority);
	}

	private void OnDisable() {
		EscapeResponseManager.UnRegisterResponse(gameObject);
	}
}
