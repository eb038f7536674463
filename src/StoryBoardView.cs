/*
 * Hosts an FTE dialog for storyboard text and reports clicks on its own object to nextHandler.
 * Awake creates the dialog under dialogRoot and wires the click. SetContent fills the dialog with
 * a fixed speaker and the given string id.
 */
using UnityEngine;

public class StoryBoardView : MonoBehaviour
{
    public FTEDialogView dialogPrefab;
    private FTEDialogView dialog;
    public GameObject dialogRoot;

    public UIEventListener.VoidDelegate nextHandler;

    private void Awake()
    {
        dialog = GameObject.Instantiate(dialogPrefab) as FTEDialogView;
        dialog.gameObject.transform.parent = dialogRoot.transform;
        dialog.gameObject.transform.localPosition = Vector3.zero;

        // Any click on this view's object goes to OnNext.
        UIEventListener.Get(this.gameObject).onClick = OnNext;
    }

    public FTEDialogView innerDialog
    {
        get { return dialog; }
    }

    public void SetContent(string strStory, bool bWithAnim = true)
    {
        TalkVO dialogVO = new TalkVO();
        dialogVO.who = new TalkHeadIcon();
        dialogVO.who.type = "card";
        dialogVO.who.imgID = 8;
        dialogVO.who.id = 8;        // whatever
        dialogVO.stringId = strStory;
        dialog.SetContent(dialogVO, bWithAnim, true);
    }
    private void Update()
    {

    }
    private void Start()
    {

    }

    private void OnNext(GameObject obj)
    {
        // Assigned in the StoryBoardMediator constructor; it must be set before the first click.
        nextHandler(obj);
    }
}
