/*
 * Presents two faction buttons with names and textures, plus an FTE dialog. Awake wires both
 * buttons to one handler, tagging them 1 and 2, and creates the dialog. Textures load on each
 * enable and unload on disable. A click on the view itself finishes the dialog's text early.
 */
using UnityEngine;

public class FactionView : MonoBehaviour
{
    public UIEventListener.VoidDelegate factionClickHandler;
    public GameObject[] factionList;
    public UILabel[] facrionName;
    public EXT_UITexture[] factionTexture;

    public FTEDialogView dialogPrefab;
    private FTEDialogView dialog;
    public GameObject dialogRoot;

	private void Awake()
	{
        // Button 0 is faction 1 and button 1 is faction 2. FactionMediator reads this parameter
        // back to pick the card.
        UIEventListener.Get(factionList[0]).onClick = FactionSelect;
        UIEventListener.Get(factionList[0]).parameter = 1;
        UIEventListener.Get(factionList[1]).onClick = FactionSelect;
        UIEventListener.Get(factionList[1]).parameter = 2;

        facrionName[0].text = StringCommon.GetFactionNameByID(1);
        facrionName[1].text = StringCommon.GetFactionNameByID(2);

        dialog = GameObject.Instantiate(dialogPrefab) as FTEDialogView;
        dialog.gameObject.transform.parent = dialogRoot.transform;
        dialog.gameObject.transform.localPosition = Vector3.zero;
	}


	private void OnEnable()
	{
        // Loaded on each showing and released in OnDisable, so the textures are held only while
        // the view is visible.
        factionTexture[0].setTexture(TextureManager.Instance.GetCampTextureByID("1"));
        factionTexture[1].setTexture(TextureManager.Instance.GetCampTextureByID("2"));
	}

	private void OnDisable()
	{
        TextureHelper.UnloadTexture(factionTexture[0]);
        TextureHelper.UnloadTexture(factionTexture[1]);
	}

    public void SetContent()
    {
        TalkVO dialogVO = new TalkVO();
        dialogVO.who = new TalkHeadIcon();
        dialogVO.who.type = "card";
        dialogVO.who.imgID = 8;
        dialogVO.who.id = 8;        // whatever
        dialogVO.stringId = "faction.chooseFactionDesc";
        dialog.SetContent(dialogVO, false, false);
    }

    private void FactionSelect(GameObject obj)
    {
        // Assigned in the FactionMediator constructor; it must be set before any button is
        // clicked.
        factionClickHandler(obj);
    }

    private void OnClick()
    {
        // The first click completes the text; a click after that does nothing here.
        if (!dialog.msgContent.IsFinished())
        {
            dialog.msgContent.Finish();
        }
    }
}
