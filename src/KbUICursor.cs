/*
 * Moves this object to follow the mouse in UI space, and holds a cursor root that carries whatever
 * object is currently attached to the cursor. The static SetCursor and ClearCursor use the
 * Instance set in Awake, so they need that Awake to have run first. Listeners can watch attach and
 * clear through the two static handlers.
 */
using UnityEngine;
using System;

public class KbUICursor : MonoBehaviour
{
	static public KbUICursor Instance = null;
	public Camera uiCamera;
	public GameObject m_cursorRoot;

	Transform mTrans;

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		mTrans = transform;
		if (uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
	}
	
	void Update ()
	{
		Vector3 pos = Input.mousePosition;
		
		if (uiCamera != null)
		{
			// Since the screen can be of different than expected size, we want to convert
			// mouse coordinates to view space, then convert that to world position.
			pos.x = Mathf.Clamp01(pos.x / Screen.width);
			pos.y = Mathf.Clamp01(pos.y / Screen.height);
			mTrans.position = uiCamera.ViewportToWorldPoint(pos);

			// For pixel-perfect results
			if (uiCamera.isOrthoGraphic)
			{
				mTrans.localPosition = NGUIMath.ApplyHalfPixelOffset(mTrans.localPosition, mTrans.localScale);
			}
		}
		else
		{
			pos.x -= Screen.width * 0.5f;
			pos.y -= Screen.height * 0.5f;
			mTrans.localPosition = NGUIMath.ApplyHalfPixelOffset(pos, mTrans.localScale);
		}
		// Local z is pinned to -100 whichever branch ran.
		mTrans.localPosition = new Vector3(mTrans.localPosition.x, mTrans.localPosition.y, -100);
	}

	public static System.Action<GameObject> CursorSetHandler;
	public static System.Action<GameObject> CursorClearHandler;
	public static float SCursorZ = 0;
	/// <summary>
	/// Replaces the current cursor object. Only x and y scale are kept, and z scale is set to 1.
	/// The set handler fires even when go is null.
	/// </summary>
	public static void SetCursor(GameObject go)
	{
		ClearCursor();
		
		if(go != null)
		{
			Instance.GetFteCursorZ();
			Vector3 newScale = new Vector3(go.transform.localScale.x,go.transform.localScale.y,1f);
			go.transform.parent = Instance.m_cursorRoot.transform;
			go.transform.localPosition = new Vector3(0,0,SCursorZ);
			go.transform.localScale = newScale;
		}
		if(CursorSetHandler != null) CursorSetHandler(go);
	}

	void GetFteCursorZ()
	{
		CardBrowser.bCouldNotBeShown = FTEMediator.bIsInFTEScreen;
		// In the first-time-experience screen the cursor item sits at z -370 and the card browser
		// is blocked. The deck editor mediator resets both when it is switched out.
		SCursorZ = FTEMediator.bIsInFTEScreen ? -370 : 0;
	}


	
	public static void ClearCursor()
	{
		Transform root = Instance.m_cursorRoot.transform;
		int count = root.childCount;
		Transform select = null;
		// Destroy in Unity is deferred to the end of the frame, so childCount and GetChild stay
		// valid during this loop. The clear handler sees each child before it goes.
		for(int i = 0;i < count;i ++)
		{
			select = root.GetChild(i);
			if(CursorClearHandler != null) CursorClearHandler(select.gameObject);
			Destroy(select.gameObject);
		}
	}
};
