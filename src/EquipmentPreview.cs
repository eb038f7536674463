/*
 * Shows a single shared popup with the stats of one piece of equipment next to the slot that was
 * tapped. ShowPreview loads the prefab under the root panel on first use, fills the labels from
 * the game data tables and places the popup in world space. The popup sits on the side of the
 * tapped slot that faces the screen centre and is kept inside the screen. It closes on a click, on
 * the back key through EscapeResponseManager, or when the tapped slot becomes inactive. Close
 * calls the caller's callback and then hides the popup.
 */
using UnityEngine;
using System;

public class EquipmentPreview : MonoBehaviour
{
	public UILabel EquipName;
	public UILabel LVValue;
	public UILabel Restriction;
	public UILabel Resistance;
	public UISprite[] Stars;
	public OTA_UITexture ClassIcon;
	
	/// <summary>
	/// A single popup shared by every caller. ShowPreview reuses it after the first load.
	/// </summary>
	private static EquipmentPreview instance = null;
	
	/// <summary>
	/// The popup closes itself in Update once this object is no longer active in the hierarchy.
	/// </summary>
	private GameObject Trigger = null;

	private UIEventListener.VoidDelegate CloseCallback;
	
	/// <summary>
	/// Makes sure the back-key response is registered only once per enable and removed on disable.
	/// </summary>
	private bool bBackForAndroid = false;
	
	/// <summary>
	/// Screen area in world units, measured on the first SetPosition call while its width is still
	/// zero.
	/// </summary>
	private Rect LimitedAreaOfWorld;
	/// <summary>
	/// World size of the popup, measured once. Only its size is used afterwards.
	/// </summary>
	private Bounds MyBoundsOfWorld;
	
	private Vector2 WorldCenter;
	
	// Use this for initialization
	void Start () 
	{		
	}
	
	// Update is called once per frame
	void Update () 
	{
        if(this.gameObject.activeSelf && Trigger != null && !Trigger.activeInHierarchy)
        {
        	Close();
        }
	}
	
	void OnEnable()
	{
		if (!bBackForAndroid)
		{
			// "Close" names the private method that the escape manager is expected to call.
			EscapeResponseManager.RegisterResponse(this.gameObject, "Close", 1);
			bBackForAndroid = true;	
		}
		// Plain assignment, so enabling the popup again never stacks click handlers.
		UIEventListener.Get(this.gameObject).onClick = OnClicked;
	}
	
	void OnDisable()
	{
		if (bBackForAndroid)
		{
	    	EscapeResponseManager.UnRegisterResponse(this.gameObject);
			bBackForAndroid = false;	
		}
	}
	
	// 参数无数，ClosedView时如有自行添加
	public static void ShowPreview(GameObject trigger, EquipmentData equip, bool hasSetPartInfo, Vector3 targetPos, Vector3 offset, Transform trans, UIEventListener.VoidDelegate closeCB)
	{
		// 创建 Instance
		if (instance == null)
		{
			UnityEngine.Object obj = Resources.Load("Prefabs/Equipment/EquipmentPreview");
			GameObject g = UnityEngine.Object.Instantiate(obj) as GameObject;
			g.transform.parent = MainContainer._instance.RootPanel.transform;
			g.transform.localScale = Vector3.one;
			instance = g.GetComponent<EquipmentPreview>();
		}
		
		// Content and position are set before activation, so the popup appears already filled.
		instance.Show(trigger, equip, hasSetPartInfo, targetPos, offset, trans, closeCB);
		instance.gameObject.SetActive(true);
	}

	public static void ClosePreview()
	{
		if (instance != null)
		{
			instance.Close();
		}
	}
	
	// 参数无数，ClosedView时如有自行添加
	private void Show(GameObject trigger, EquipmentData equip, bool hasSetPartInfo, Vector3 targetPos, Vector3 offset, Transform trans, UIEventListener.VoidDelegate closeCB)
	{
		Trigger = trigger;
		CloseCallback = closeCB;
		
		this.EquipName.text = equip.fix_name;
		this.LVValue.text = equip.level.ToString();
		
		GDS_EquipmentGeneralInfo gdsInfo = null;
		// The star count is looked up by subtype. If no entry is found, the stars keep their state
		// from the previous equipment. For example, star 3 with 5 sprites turns on the first 3.
		bool find = GDSProxy.Instance.gdsVO.EquipmentGeneralInfo.TryGetValue(equip.subtype.ToString(), out gdsInfo);
		if (find)
		{
			int star = gdsInfo.star;
			for (int i = 0; i < Stars.Length; ++i)
			{
				Stars[i].gameObject.SetActive(i < star);
			}
		}
		
		GDS_EquipmentLevelInfo infoOfLevel = GDSProxy.Instance.GetEquipmentLevelInfo(equip.subtype, equip.level);
		// Shows 0 when no level entry exists.
		Restriction.text = DataStr.getString("eq.bonus.suppress") + " [0017B0] + "+(infoOfLevel == null ? 0 : infoOfLevel.suppress);
		Resistance.text = DataStr.getString("eq.bonus.resist") + " [0017B0] + "+(infoOfLevel == null ? 0 : infoOfLevel.resist);
		
		ClassIcon.SetMiscRes(ClassesMediator.GetSmallClassSpriteName(equip.equipClass), true, AssetPoolId.DEFAULT, true, null);
		SetPosition(targetPos, offset, trans);
	}
	
	
	/// <summary>
	/// Example: the screen spans -2 to 2 in world units and the popup is 1 wide. A target at x=1.8
	/// puts the popup centre at 1.3, so its left edge at 0.8 stays inside the screen. A target at
	/// x=-1.8 mirrors this to -1.3.
	/// </summary>
	private void SetPosition(Vector3 targetPos, Vector3 offset, Transform trans)
	{
		Vector3 destPos =  new Vector3();
		// World Size
		if (LimitedAreaOfWorld.size.x == 0)
		{
			Vector3 leftDownPoint = MainContainer._instance.mCamera.ScreenToWorldPoint(new Vector3(0, 0, 0));
			Vector3 rightUpPoint = MainContainer._instance.mCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
			Vector3 sizeOfWorld = rightUpPoint-leftDownPoint;
			LimitedAreaOfWorld.width = sizeOfWorld.x;
			LimitedAreaOfWorld.height = sizeOfWorld.y;
			
			// The screen centre is taken to be the world origin, not derived from the two corners.
			WorldCenter = new Vector3(0,0,0);
			LimitedAreaOfWorld.center = WorldCenter;
		}
		
		// Bounds Size
		if (MyBoundsOfWorld.size.x == 0)
		{
			Matrix4x4 localToWorldMatrix = this.transform.localToWorldMatrix;
			MyBoundsOfWorld = NGUIMath.CalculateRelativeWidgetBounds(this.transform);
			// MultiplyVector ignores translation, so these give a size scaled to world space, not
			// a position.
			Vector3 min = localToWorldMatrix.MultiplyVector(MyBoundsOfWorld.min);
			Vector3 max = localToWorldMatrix.MultiplyVector(MyBoundsOfWorld.max);
			
			MyBoundsOfWorld.min = min;
			MyBoundsOfWorld.max = max;
		}
		
		// 只调整x,y
		offset.z = 0;
		
		// 转坐标
		if (trans != null)
		{
			// targetPos is a localPosition, so it is converted with the matrix of trans's parent.
			Matrix4x4 localToWorldMatrix = trans.parent.localToWorldMatrix;
			targetPos = localToWorldMatrix.MultiplyPoint(targetPos);
			offset = localToWorldMatrix.MultiplyVector(offset);
		}
		
		// 找到最佳位置
		destPos.z = -410;
		if (targetPos.x > WorldCenter.x)
		{
			destPos.x = targetPos.x - MyBoundsOfWorld.size.x / 2.0f;
			if (destPos.x - MyBoundsOfWorld.size.x / 2.0f < LimitedAreaOfWorld.min.x)
				destPos.x = LimitedAreaOfWorld.min.x + MyBoundsOfWorld.size.x / 2.0f;
		}
		else
		{
			destPos.x = targetPos.x + MyBoundsOfWorld.size.x / 2.0f;
			if (destPos.x + MyBoundsOfWorld.size.x/ 2.0f > LimitedAreaOfWorld.max.x)
				destPos.x = LimitedAreaOfWorld.max.x - MyBoundsOfWorld.size.x / 2.0f;
		}
		
		if (targetPos.y > WorldCenter.y)
		{
			// offset.y is half the slot's height, so the popup clears the slot vertically.
			destPos.y = targetPos.y - MyBoundsOfWorld.size.y / 2.0f - offset.y;
			if (destPos.y - MyBoundsOfWorld.size.y / 2.0f < LimitedAreaOfWorld.min.y)
				destPos.y = LimitedAreaOfWorld.min.y + MyBoundsOfWorld.size.y / 2.0f;
		}
		else
		{
			destPos.y = targetPos.y + MyBoundsOfWorld.size.y / 2.0f + offset.y;
			if (destPos.y + MyBoundsOfWorld.size.y / 2.0f > LimitedAreaOfWorld.max.y)
				destPos.y = LimitedAreaOfWorld.max.y - MyBoundsOfWorld.size.y / 2.0f;
		}
		
		// 从world转回local
		destPos = this.transform.parent.worldToLocalMatrix.MultiplyPoint(destPos);
		// The depth is set again after the world-to-local conversion so the popup stays in front.
		destPos.z = -410;
		this.transform.localPosition = destPos;
	}
	
	private void OnClicked(GameObject go)
	{
		Close();
	}
	
	private void Close()
	{
		// The callback runs before hiding, so the caller can restore the slot while the popup is
		// still active.
		if (CloseCallback != null)
		{
			CloseCallback(this.gameObject);
		}
		
		this.gameObject.SetActive(false);
	}
}
