/*
 * Sets up a castle scene's cameras, fog and animations, and plays a walking camera move. Awake
 * finds the child cameras and background, turns on exponential-squared fog and caches the UI
 * camera. While enabled, the background camera draws first, the scene camera draws over it without
 * clearing, and the UI camera goes on top. StartWalkAnimation plays a camera walk and a background
 * move. Two seconds later OnAnimationEnd stops both and reports "OnEndWalk" through eventHandler.
 */
using UnityEngine;


public class CastleScene : MonoBehaviour {
	private Animation walkAnim;
	public System.Action<string> eventHandler;
	private Animation BGAnim;
	private Camera sceneCam;
	private Camera bgCam;
	/// <summary>
	/// The counter is static, so the alternation between the two walk clips is shared by every
	/// instance; OnDisable resets it to 0.
	/// </summary>
	private static int walkTime = 0;
	private UICamera uiCamera;

	void Awake() {
		Transform tf = gameObject.transform.FindChild("Camera");
		if(tf != null)
		{
			GameObject go = tf.gameObject;
			if(go != null)
			{
				sceneCam = go.GetComponent<Camera>();
				if(sceneCam != null)
				{
					// walkAnim is cached only when the child also has a Camera component.
					walkAnim = go.animation;
					walkAnim.playAutomatically = false;
					walkAnim.Stop();
				}
				SceneCameraSetting();
			}
		}

		tf = gameObject.transform.FindChild("BGCamera");
		if(tf != null)
		{
			GameObject go = tf.gameObject;
			if(go != null)
			{
				bgCam = go.GetComponent<Camera>();
				BGCameraSetting();
			}
		}

		tf = gameObject.transform.FindChild("BG");
		if(tf != null)
		{
			GameObject go = tf.gameObject;
			BGAnim = go.animation;
		}

		RenderSettings.fog = true;
		// The fog colour is 124, 123, 116 out of 255 with zero alpha.
		RenderSettings.fogColor = new Color(1f/255*124, 1f/255*123, 1f/255*116, 0);
		RenderSettings.fogMode = FogMode.ExponentialSquared;
		RenderSettings.fogDensity = 0.030f;
		RenderSettings.fogStartDistance = 0.1f;
		RenderSettings.fogEndDistance = 1f;
		uiCamera = GameObject.FindObjectOfType<UICamera>();
	}

	// Update is called once per frame
	void Update () {

	}

	void SceneCameraSetting()
	{
		if(sceneCam != null)
		{
			sceneCam.clearFlags = CameraClearFlags.Nothing;
			sceneCam.depth = 0;
		}
	}

	void BGCameraSetting()
	{
		if(bgCam != null)
		{
			bgCam.clearFlags = CameraClearFlags.SolidColor;
			bgCam.depth = -1;
		}
	}

	void OnEnable()
	{
		SceneCameraSetting();
		BGCameraSetting();

		if (uiCamera != null) {
			uiCamera.cachedCamera.clearFlags = CameraClearFlags.Nothing;
			uiCamera.cachedCamera.depth = 1;
			uiCamera.enabled = true;
		}

	}

	void OnDisable()
	{
		if (uiCamera != null) {
			// After disable, the UI camera clears to a solid colour again because the scene is no
			// longer drawn beneath it.
			uiCamera.cachedCamera.clearFlags = CameraClearFlags.SolidColor;
		}
		walkTime = 0;
		if (uiCamera != null) {
			uiCamera.enabled = true;
		}
	}

	public void StartWalkAnimation(int step = 0)
	{
		if(walkAnim != null)
		{
			walkAnim.Stop();
		}

		if(walkAnim != null)
		{
			// Calls alternate between the two clips: even counts play walkCamera01 and odd counts
			// play walkCamera02.
			string walkanim = walkTime % 2 == 0 ? "walkCamera01" : "walkCamera02";

			walkAnim.Rewind();
			walkAnim.Play(walkanim);
			walkTime++;
		}

		// Only steps 1 to 3 have background clips, bgMove1 to bgMove3, and step 3 also plays the
		// arrival sound.
		if(step > 0 && step < 4)
		{
			BGAnim.Play("bgMove" + step.ToString());
		}

		if(step == 3)
		{
			SoundHelper.PlaySFX("SFX/Siege/MarchingArriveCastle", 1);
		}
		// The end handler runs after a fixed 2 seconds, whatever the clip lengths are.
		this.Invoke("OnAnimationEnd", 2);
	}

	public void OnAnimationEnd()
	{
		if (walkAnim != null) {
			walkAnim.Stop ();
				}
		if (this.BGAnim != null) {
						this.BGAnim.Stop ();
				}
		if(eventHandler != null)
		{
			eventHandler("OnEndWalk");
		}
	}


}
