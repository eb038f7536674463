/*
 * Popup that shows the secret area's ticket cost, preview drops and remaining attempts, and
 * reports its two buttons to actionHandler. While enabled, it keeps the screen mask on.
 */
using PrivetorLab.Core;
using UnityEngine;

public class SecretAreaCostPrompt : MonoBehaviour
{
    public IActionHandler actionHandler;

    public CommonReward itemCost;
    public CommonReward[] itemsDrop;

    public UILabel labelRemainTimes;
    public UIImageButton buttonEnter;

    private void OnEnable()
    {
        MainContainer.ShowScreenMask(true, false, false);
    }

    private void OnDisable()
    {
        MainContainer.ShowScreenMask(false, false, false);
    }

    public void SetContent(SecretAreaEntranceVO vo)
    {
        itemCost.SetContentCustomly(1, vo.ticket_id, vo.reset_need_ticket, true, false, true, false, false);
        for (int i = 0; i < itemsDrop.Length; i++)
        {
            // A slot shows only if the VO has an entry for it with a positive value. For example,
            // show_drops {5,0} with three slots shows slot 0 and hides slots 1 and 2.
            if (i < vo.show_drops.Length && vo.show_drops[i] > 0)
            {
                itemsDrop[i].gameObject.SetActive(true);
                itemsDrop[i].SetContentCustomly(1, vo.show_drops[i], 0, false, false, true, false, false);
            }
            else
            {
                itemsDrop[i].gameObject.SetActive(false);
            }
        }
        
        labelRemainTimes.text = DataStr.getString("SecretArea.window.04", string.Format("{0}/{1}", vo.attend_times, vo.can_attend));

        // Enter is disabled once attend_times reaches can_attend, for example at 3/3.
        buttonEnter.isEnabled = (vo.attend_times < vo.can_attend);
    }

    private void OnButtonCloseClick()
    {
        actionHandler.handleAction(SecretAreaConstants.AC_ENTRANCE_PROMPT_POP, null, this);
    }

    private void OnButtonEnterClick()
    {
        // The prompt is closed first, then the enter action is sent, so the mediator handles the
        // enter action with the prompt already hidden.
        actionHandler.handleAction(SecretAreaConstants.AC_ENTRANCE_PROMPT_POP, null, this);
        actionHandler.handleAction(SecretAreaConstants.AC_ENTRANCE_CLICK_ENTER, null, this);
    }
}
