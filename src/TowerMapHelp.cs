/*
 * Pages through help text. SetContent stores a HelpPages and loads its title, page count and
 * starting page, then UpdateInfo draws the current page's text, optional picture, page counter and
 * arrow buttons. The left and right handlers clamp the page index and redraw. Enabling the view
 * shows a screen mask and asks the adapter to reposition, and disabling it removes the mask.
 */
using UnityEngine;

public class TowerMapHelp : MonoBehaviour
{
	public const string AC_CLOSE = "ac_close_helpview";
	
	private int pageCount;
	private int currIndex;
	
	public UILabel title;
	public UILabel content;
	public OTA_UITexture pic;
	public UIDraggablePanel dragPanel;
	public UILabel currPage;

	public PrivetorLab.Core.IActionHandler actionHandler;
	public ScreenAdapter adapter;
	
	private HelpPages page;
	
	public GameObject leftButton;
	public GameObject rightButton;
	
	public void UpdateInfo()
	{	
		dragPanel.ResetPosition();
		
		// Page keys are 1-based: index 0 reads ContentPreKey + ".1".
		string ctnKey = page.ContentPreKey + "." + (currIndex + 1);
		content.text = DataStr.getString(ctnKey);
		if (page.desc2TitleKey != null && page.desc2TitleKey.Count > 0)
		{
			// When per-page titles exist, the content key selects the title, replacing the one
			// Refresh set.
			title.text = DataStr.getString(page.desc2TitleKey[ctnKey]);
		}
						
		if (page.PicArr != null)
		{
			// A "1" entry for the page shows the picture named PicPreKey plus the page number.
			if (page.PicArr[currIndex] == "1")
			{
				pic.gameObject.SetActive(true);
				pic.SetMiscRes(page.PicPreKey + (currIndex + 1), true);
			}
			else
			{
				pic.gameObject.SetActive(false);
			}
		}
		else
		{
			pic.gameObject.SetActive(false);
		}
		
		if (!pic.gameObject.activeSelf)
		{
			// Text-only pages start one line lower.
			content.text = "\n" + content.text;
		}
		
		currPage.text = (currIndex + 1).ToString() + " / " + pageCount;
        
		dragPanel.ResetPosition();
		ChangeBtState();
	}
	
	public void SetContent(HelpPages vo)
	{
		page = vo;
		// Refresh must run first so UpdateInfo sees the new index and page count.
		Refresh();
		UpdateInfo();
	}
	
	private void Refresh()
	{
		title.text = DataStr.getString(page.TitleKey);
		pageCount = page.TotalPages;
		currIndex = page.CurrentPage;
	}
	
	public void OnLeftClick()
	{
		currIndex --;
		currIndex = Mathf.Clamp(currIndex, 0, pageCount - 1);
		UpdateInfo();
		ChangeBtState();
	}
	
	private void ChangeBtState()
	{
		leftButton.SetActive(false);
		rightButton.SetActive(false);
		
		if (page.TotalPages > 0)
		{
			if (currIndex > 0)
			{
				leftButton.SetActive(true);
			}
			
			if (currIndex < page.TotalPages - 1)
			{
				rightButton.SetActive(true);
			}
		} 
	}
	
	public void OnRightClick()
	{
		currIndex ++;
        currIndex = Mathf.Clamp(currIndex, 0, pageCount - 1);
		UpdateInfo();
	}
	
	void OnEnable()
	{
		transform.localPosition = new Vector3(0f, 0f, -460f);
		MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);

		if(adapter == null)
		{
			adapter = gameObject.GetComponent<ScreenAdapter>();
		}
		adapter.repositionNow = true;
	}
	
	void OnDisable()
	{
		MainContainer.ShowScreenMask(false);
	}

	public void onClose()
	{
		// Closing is left to the handler; the view does not hide itself.
		if(actionHandler != null)
		{
			actionHandler.handleAction(AC_CLOSE, null, this);
		}
	}
}
