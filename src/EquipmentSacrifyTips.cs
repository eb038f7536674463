/*
 * One shared tooltip that shows text on a background sized to the label, placed beside a target
 * point and kept inside the screen. ShowPreview creates the instance once, then Show stores the
 * trigger and close callback, sizes the background and positions the tooltip. It closes on a
 * click, on the back button, or when the trigger leaves the hierarchy. Close always runs the
 * callback before hiding.
 */
using UnityEngine;

public class EquipmentSacrifyTips : MonoBehaviour
{
	public UILabel mLabel;
	public UISprite mBackground;
	
	private static EquipmentSacrifyTips instance;
	private GameObject Trigger;
	private UIEventListener.VoidDelegate CloseCallback;
	private Rect limitedAreaOfWorld;
	private Bounds myBoundsOfWorld;
	private Vector2 worldCenter;
	// Update is called once per frame
	void Update () {
		// Closes automatically when the object that opened the tip is deactivated, so the tip
		// never outlives its trigger.
		if (gameObject.activeSelf && Trigger != null && !Trigger.activeInHierarchy) {
			Close ();
		}
	}
	public static void ShowPreview(
		GameObject trigger,
		string txt,
		Vector3 targetPos,
		Vector3 offset,
		Transform trans,
		UIEventListener.VoidDelegate closeCB)
	{
		if (instance == null) {
			Object tipsPrefab = UnityEngine.Resources.Load("Prefabs/Equipment/TipsView");
			GameObject go = (GameObject)GameObject.Instantiate(tipsPrefab);
			go.transform.parent = MainContainer._instance.RootPanel.transform;
			go.transform.localScale = Vector3.one;
			instance = go.GetComponent<EquipmentSacrifyTips>();
		}
		instance.Show(trigger,txt, targetPos, offset, trans, closeCB);
		instance.gameObject.SetActive(true);
	}
	
	public static void ClosePreview()
	{
		if (instance != null)
		{
			instance.Close();
		}
	}

	
	private void Show(GameObject trigger,string txt, Vector3 targetPos, Vector3 offset, Transform trans, UIEventListener.VoidDelegate closeCB)
	{
		Trigger = trigger;
		CloseCallback = closeCB;
        mLabel.text = txt;
		SetBackgroundSize ();
		SetPosition (targetPos, offset, trans);
	}

	/// <summary>
	/// Width is the scaled label width plus 20 padding; height is the scaled label height. Both
	/// have minimums of 160 and 80. Example: a label of 100 by 30 gives 120 by 30, which becomes
	/// 160 by 80.
	/// </summary>
	private  void SetBackgroundSize(){
		Vector3 labelScale = mLabel.transform.localScale;
		
		Vector3 relative = (Vector3)mLabel.relativeSize;
		float newWidth = labelScale.x*relative.x + 20f;
		float newHeight = labelScale.y*relative.y;

		mBackground.transform.localScale =
            new Vector3(
				newWidth >= 160f ? newWidth : 160f,
				newHeight >= 80f ? newHeight : 80f,
				mBackground.transform.localScale.z
			);
               
    }
	private void SetPosition(Vector3 targetPos, Vector3 offset, Transform trans)
	{
		Vector3 worldPos = new Vector3();

		
		// The visible world area is computed once and cached, using a zero width as the unset
		// marker. Its centre is set to the world origin.
		if (limitedAreaOfWorld.size.x == 0)
		{
			//We calculate the area.
			Vector3 corner_LeftButtom = MainContainer._instance.mCamera.ScreenToWorldPoint(new Vector3(0, 0, 0));
			Vector3 corner_RightTop = MainContainer._instance.mCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
			
			Vector3 size = corner_RightTop - corner_LeftButtom;
			limitedAreaOfWorld.width = size.x;
			limitedAreaOfWorld.height = size.y;
			worldCenter = new Vector3(0, 0, 0);
			limitedAreaOfWorld.center = worldCenter;
		}
		//We get the bounds of the preview tips now.
		if (myBoundsOfWorld.size.x == 0)
		{
			Matrix4x4 localToWorldMatrix = transform.localToWorldMatrix;
			myBoundsOfWorld = NGUIMath.CalculateRelativeWidgetBounds(transform);
			
			Vector3 minBoundsPoint = localToWorldMatrix.MultiplyVector(myBoundsOfWorld.min);
			
			Vector3 maxBoundsPoint = localToWorldMatrix.MultiplyVector(myBoundsOfWorld.max);
			
			myBoundsOfWorld.min = minBoundsPoint;
			myBoundsOfWorld.max = maxBoundsPoint;
		}
		
		//Adjust the arguments
		offset.z = 0;
		
		//Convert to world coordinates.
		if (trans != null)
		{
			Matrix4x4 parentMatrix = trans.parent.localToWorldMatrix;
			
			targetPos = parentMatrix.MultiplyPoint(targetPos);
			offset = parentMatrix.MultiplyVector(offset);
		}
		
		worldPos.z = -410;

		//x
		if (targetPos.x > worldCenter.x)
		{
			worldPos.x = targetPos.x - myBoundsOfWorld.size.x/2;
			
			if (worldPos.x - myBoundsOfWorld.size.x/2 < limitedAreaOfWorld.min.x)
			{
				worldPos.x = limitedAreaOfWorld.min.x + myBoundsOfWorld.size.x/2;
			}
		}
		else
		{
			worldPos.x = targetPos.x + myBoundsOfWorld.size.x/2;
			
			if (worldPos.x + myBoundsOfWorld.size.x/2 > limitedAreaOfWorld.max.x)
			{
				worldPos.x = limitedAreaOfWorld.max.x - myBoundsOfWorld.size.x/2;
			}
		}
		
		//y
		if (targetPos.y > worldCenter.y)
                {
			worldPos.y = targetPos.y - myBoundsOfWorld.size.y/2 - offset.y;
			
			if (worldPos.y - myBoundsOfWorld.size.y/2 < limitedAreaOfWorld.min.y)
                        {
				worldPos.y = limitedAreaOfWorld.min.y + myBoundsOfWorld.size.y/2;
			}
		}
		else
		{
			worldPos.y = targetPos.y + myBoundsOfWorld.size.y/2 + offset.y;
			
			if (worldPos.y + myBoundsOfWorld.size.y/2 > limitedAreaOfWorld.max.y)
			{
				worldPos.y = limitedAreaOfWorld.max.y - myBoundsOfWorld.size.y/2;
			}
		}
		
		//Convert to local coordinates.
		worldPos = transform.parent.worldToLocalMatrix.MultiplyPoint(worldPos);
		
		//Adjust self
		worldPos.z = -410;
		
		//Move self.
		transform.localPosition = worldPos;
	}

	private void OnClicked(GameObject go){
		Close ();
	}

	void OnEnable()
	{
		EscapeResponseManager.RegisterResponse(gameObject, "Close", 1);
		UIEventListener.Get(gameObject).onClick = OnClicked;
	}
	
	void OnDisable()
	{
		EscapeResponseManager.UnRegisterResponse(gameObject);
	}


	private void Close() {
		if (CloseCallback != null)
            CloseCallback(gameObject);
		gameObject.SetActive (false);
	}
}
