/*
 * Shows a scrollable list of castles that a march can be redirected to, and applies the player's
 * pick to the marching view. SetContent spawns one item per castle into the grid, leaving out the
 * castle given as already reached. Each item routes its clicks back to ItemClicked, which moves
 * the highlight and swaps the tip for the OK button. OnOKClicked then passes the chosen id to the
 * marching view and hides the panel. Disabling destroys every spawned item, so SetContent must be
 * called again each time the panel is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class CastleMinimap : MonoBehaviour 
{
	public UIImageButton okBtn;
	public UILabel tipLable;
	public UIGrid grid;
	public UIDraggablePanel dragPanel;
	public CastleMinimapItem itemPrefab;
	private CastleMinimapItem choosedItem;
	public CastleMarchingView marchingParent;
	public UITexture bgTex;
	private List<CastleMinimapItem> itemList = new List<CastleMinimapItem>();
	
	void Awake()
	{
		Shader shader = Shader.Find("Unlit/Transparent Colored");
		bgTex.material = new Material(shader);
		// Black tint at alpha 211/255, about 83% opaque, over the material built in the previous
		// lines.
		bgTex.color = new Color(0/255f,0/255f,0/255f,211/255f);
	}
	
	void Start () 
	{
		UIEventListener.Get(okBtn.gameObject).onClick = OnOKClicked;
		okBtn.gameObject.SetActive(false);
	}
	
	void Update () 
	{
	
	}
	
	public void OnBGClicked(GameObject go)
	{
		this.gameObject.SetActive(false);
	}
	
	public void ItemClicked(GameObject go)
	{
		// Clearing the previous highlight first keeps at most one item highlighted.
		if (choosedItem != null)
		{
			choosedItem.highBG.gameObject.SetActive(false);
		}
		
		choosedItem = go.GetComponent<CastleMinimapItem>();
		
		if (choosedItem != null)
		{
			choosedItem.highBG.gameObject.SetActive(true);
		}
		
		tipLable.gameObject.SetActive(false);		
		okBtn.gameObject.SetActive(true);
	}
	
	void OnEnable()
	{
		// Each showing starts unselected: the tip is visible and the OK button stays hidden until
		// an item is clicked.
		if (choosedItem != null)
		{
			choosedItem.highBG.gameObject.SetActive(false);
		}
		
		tipLable.gameObject.SetActive(true);		
		okBtn.gameObject.SetActive(false);
	}
	
	void OnDisable()
	{
		if (itemList != null && itemList.Count > 0)
		{
			foreach (CastleMinimapItem item in itemList)
			{
				Destroy(item.gameObject);
			}
			
			itemList.Clear();
		}
	}
	
	public void SetContent(CastleBaseStatusVO vo, string reachedid)
	{
		foreach (CastleInfoVO one in vo.castles)
		{
			// castleId is compared as a string, so the castle whose id text equals reachedid is
			// skipped.
			if (one != null && one.castleId.ToString() != reachedid)
			{
				CastleMinimapItem item = Instantiate(this.itemPrefab) as CastleMinimapItem;
				item.transform.parent = grid.transform;
				
				item.transform.localPosition = new Vector3(0,0,0);
    			item.transform.localScale = new Vector3(1,1,1);
				item.SetContent(one);
				item.SetMessageTarget(this.gameObject);
				itemList.Add(item);
			}
		}
		
		// Layout runs once after all items are added, and the panel scrolls back to its start.
		grid.Reposition();
		dragPanel.ResetPosition();
	}
	
	public void OnOKClicked(GameObject go)
	{
		// Does nothing unless a selected castle has a non-empty id.
		if (marchingParent != null && choosedItem != null && !string.IsNullOrEmpty(choosedItem.CastleID))
		{
			marchingParent.ChangeDestination(choosedItem.CastleID);
			MainContainer._instance.StartCoroutine("FadeInAndOut",1f);
			this.gameObject.SetActive(false);
		}
	}

    public void OnClose(GameObject go)
    {
        this.gameObject.SetActive(false);
    }
}
