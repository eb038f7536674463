/*
 * Drives the home screen's slide-out side button bar. Each button plays a tap sound and either
 * calls a proxy or sends a notification that opens its module. Start opens the bar once, after a
 * delay, with a tween. The indicator then toggles it open or closed. bCanClick gates toggling: it
 * is set by OnAniFinish and cleared on each toggle, so a new toggle waits until the previous
 * animation reports it has finished.
 */
using UnityEngine;
using Fenverix;

public class HomeButtonChain : MonoBehaviour
{
    public TweenPosition ani;
    /// <summary>
    /// Starts false, so indicator clicks are ignored until OnAniFinish has run at least once.
    /// </summary>
    private bool bCanClick = false;
    /// <summary>
    /// True means open (tween played forward). It is flipped on each accepted indicator click.
    /// </summary>
    private bool playFlag = true;

    void Start ()
    {
        // The first open is delayed. ResetToBegin rewinds the tween so it plays from its start
        // position.
        FPSDisplay.SetTimeout(1000, delegate ()
        {
            ani.ResetToBegin();
            ani.Play(playFlag);
            if (playFlag)
                SoundHelper.PlaySFX("UI/Sidebar/Left/Open");
            else
                SoundHelper.PlaySFX("UI/Sidebar/Left/Close");
        });
    }
	
	public void OnGiftBoxButtonClick ()
    {
        SoundHelper.PlaySFX("UI/Sidebar/Left/Tap");
        GiftBoxProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GiftBoxProxy") as GiftBoxProxy;
        proxy.GetGiftBox();
	}

    public void OnInboxButtonClick ()
    {
        SoundHelper.PlaySFX("UI/Sidebar/Left/Tap");
        ApplicationFacade.Instance.SendNotification("module_inbox");
    }

    public void OnAchievementEntranceButtonClick()
    {
        SoundHelper.PlaySFX("UI/Sidebar/Left/Tap");
        AchievementProxy proxy = ApplicationFacade.Instance.RetrieveProxy("achievement_proxy") as AchievementProxy;
        proxy.GetAchievements();
    }
    
    public void OnZodiacClick()
    {
        SoundHelper.PlaySFX("UI/Sidebar/Left/Tap");
        ZodiacProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ZodiacProxy") as ZodiacProxy;
        proxy.RequestZodiacs();
    }
    
    public void OnInventoryButtonClick()
    {
        SoundHelper.PlaySFX("UI/Sidebar/Left/Tap");

        ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        // Opens the inventory on the consumption-tool bag.
        itemProxy.OpenInventory((int)Bag.BAG_TYPE.CONSUMPTION_TOOL);

        PlayerPrefsProxy prefsProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        // Sets the ShowNewInventory preference to true once. Later clicks find it already true and
        // leave it alone.
        if (prefsProxy.ShowNewInventory == false)
        {
            prefsProxy.ShowNewInventory = true;
        }
    }

    public void OnOfferToolClick()
    {
        ApplicationFacade.Instance.SendNotification("notification_click_chain_button_offer");
    }

    public void OnAniFinish()
    {
        bCanClick = true;
    }

    public void OnIndicatorClick()
    {
        if (bCanClick)
        {
            // Cleared before playing, so clicks during the animation are dropped until OnAniFinish
            // sets it again.
            bCanClick = false;
            playFlag = !playFlag;
            ani.Play(playFlag);
            if (playFlag)
                SoundHelper.PlaySFX("UI/Sidebar/Left/Open");
            else
                SoundHelper.PlaySFX("UI/Sidebar/Left/Close");
            // Broadcasts the new open state (true when open) so other components can follow the
            // bar.
            ApplicationFacade.Instance.SendNotification("notification_offer_button_status", playFlag);
        }
    }

    /// <summary>
    /// 打开daily quest界面
    /// </summary>
    public void OnDailyQuestButtonClick()
    {
        ApplicationFacade.Instance.SendNotification("module_daily_quest");
    }

    /// <summary>
    /// 打开卡牌祈福界面
    /// </summary>
    public void OnCardPrayerClick()
    {
        ApplicationFacade.Instance.SendNotification("module_prayer_enter");
    }
}
