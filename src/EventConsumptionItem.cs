/*
 * One row of a cumulative-consumption event. It shows the row's rewards, its limit amount and a
 * claim button driven by status. It asks EventCenterProxy to claim by id, and marks itself claimed
 * when the proxy's callback runs.
 */
using UnityEngine;

using DG.Tweening;

public class EventConsumptionItem : MonoBehaviour
{
    public CommonReward[] rewards;
    public UIImageButton buttonClaim;
    public UILabel labelClaim;
    public UILabel labelGems;

    public EventConsumptionItemInfo data;

    public void SetContent(EventConsumptionItemInfo info)
    {
        data = info;
        
        // Reward slots beyond the row's reward count are hidden, so a prefab with more slots than
        // rewards shows only the filled ones.
        for(int i=0; i<rewards.Length; i++)
        {
            if(data!=null && i<data.rewards.Length)
            {
                rewards[i].gameObject.SetActive(true);
                    rewards[i].SetContent(data.rewards[i]);
            }
            else
            {
                rewards[i].gameObject.SetActive(false);
            }            
        }

        labelGems.text = info.limit.ToString();
        SetStatus(data.status);
    }

    public void SetStatus(int status)
    {
        //0 : 不可领取 1：可领取 2：已领取
        buttonClaim.isEnabled = status == 1;
        // Only status 2 shows the claimed text. Statuses 0 and 1 both show the claim text, with
        // the button disabled for 0.
        labelClaim.text = DataStr.getString(status == 2? "dailyquest.main.claimed":"dailyquest.main.claim");
    }

    public void OnClaimed()
    {
        data.status = 2;
        SetStatus(data.status);
    }

    public void OnClickClaim(GameObject go)
    {
        EventCenterProxy proxy = ApplicationFacade.Instance.RetrieveProxy("EventCenterProxy") as EventCenterProxy;
        proxy.ClaimConsumptionReward(data.id, () => {
            OnClaimed();
        });
    }

}
