/*
 * Shows one archive entry at a time in preview, with pageIcons marking the current page; the page
 * count is the length of pageIcons. Previous and Next wrap around. Save sends the current index to
 * TournamentProxy, and Load pops the module stack and sends the index. SetContent must run before
 * UpdateContent or navigation, because SetPreview reads data.
 */
using UnityEngine;

public class WheelWarArchiveView : MonoBehaviour
{
    public DeckWheelWarPreview preview;
    public GameObject[] pageIcons;

    private WheelWarArchivesVO data;
    private int current;

    public void SetContent(WheelWarArchivesVO vo)
    {
        this.data = vo;
        this.SetPreview(0);
    }

    public void UpdateContent()
    {
        this.SetPreview(this.current);
    }

    private void SetPreview(int index)
    {
        this.current = index;
        this.preview.SetContent(this.data.Get(current));
        for (var i = 0; i < this.pageIcons.Length; i++)
        {
            // Only the icon at index is active, so exactly one page icon shows when index is in
            // range.
            this.pageIcons[i].SetActive(i == index);
        }
    }

    private void OnClickClose(GameObject go)
    {
        ApplicationFacade.Instance.SendNotification("popModuleStack");
        ApplicationFacade.Instance.SendNotification("menu_option_deck_editor_update_tab");
    }

    private void OnClickPrevious(GameObject go)
    {
        this.current--;
        // Wraps backward. With 3 icons, going back from page 0 makes current -1, which shows page
        // 2.
        this.SetPreview(this.current < 0 ? this.pageIcons.Length -1 : this.current);
        ApplicationFacade.Instance.SendNotification("menu_option_deck_editor_update_tab");
    }

    private void OnClickNext(GameObject go)
    {
        this.current++;
        // Wraps forward. With 3 icons, going on from page 2 makes current 3, which shows page 0.
        this.SetPreview(this.current >= this.pageIcons.Length ? 0 : this.current);
        ApplicationFacade.Instance.SendNotification("menu_option_deck_editor_update_tab");
    }

    private void OnClickSave(GameObject go)
    {
        TournamentProxy.Instance.EditWheelWarArchive(this.current);
    }

    private void OnClickLoad(GameObject go)
    {
        ApplicationFacade.Instance.SendNotification("popModuleStack");
        // The stack is popped before the load notification carries the chosen index.
        ApplicationFacade.Instance.SendNotification("module_wheel_war_archive_load", this.current);
    }
}
