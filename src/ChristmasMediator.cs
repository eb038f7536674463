/*
 * Drives the Christmas festival screen: it takes festival info from notifications, forwards
 * refresh and flip requests to FestivalProxy, and applies the replies both to its cached
 * FestivalInfoVO and to the ChristmasView. A request that needs more items than are left and more
 * gems than the player holds is turned into a "module_buy_gems" notification instead. The refresh
 * and flip reply handlers write into the cached info, so a "module_christmas" notification must
 * arrive before them. After a return from "module_get_new_card", the last flip reply is used on
 * switch-in to focus the next reward.
 */
using System.Collections.Generic;
using System.Collections;
using PureMVC.Interfaces;
using UnityEngine;

public class ChristmasMediator : GameModuleMediator
{
    public new const string NAME = "ChristmasMediator";
    private ChristmasView mInnerView;
    private FestivalInfoVO mInnerInfo;
    /// <summary>
    /// Last flip reply, kept so a later switch-in can focus the next reward.
    /// </summary>
    private FestivalFlipVO mInnerFlip;
    /// <summary>
    /// Set by OnModuleReturned and used up once by OnModuleSwitchedIn.
    /// </summary>
    private bool focusNext;

    public ChristmasMediator( ChristmasView view )
        : base(NAME, view)
    {
        mInnerView = view;
    }

    override public string GetModuleName()
    {
        return "module_christmas";
    }


    override public void OnModuleSwitchedIn()
    {
        MainContainer.SetBackground(null);
        if (focusNext && mInnerFlip != null)
        {
            focusNext = false;
            mInnerView.FocusNextReward(mInnerFlip);
        }
    }


    override public void OnModuleSwitchedOut()
    {
        MainContainer.DisableTouch(false);
    }

    override public void OnModuleReturned(string lastModule)
    {
        // Only a return from the new-card screen sets the flag. A return from any other module
        // clears it.
        focusNext = lastModule == "module_get_new_card";
    }

    override public IList<string> ListNotificationInterests()
    {
        var list = base.ListNotificationInterests();
        list.Add("module_christmas");
        list.Add("module_christmas_refresh_req");
        list.Add("module_christmas_refresh_rep");
        list.Add("module_christmas_flip_req");
        list.Add("module_christmas_flip_rep");
        list.Add("module_christmas_help");
        list.Add("module_christmas_back");
        list.Add("open_festivalgame");
        return list;
    }

    override public void HandleNotification( INotification notification )
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "module_christmas":
                mInnerInfo = notification.Body as FestivalInfoVO;
                mInnerView.SetContent(mInnerInfo);
                // Pushes only when the module is not already active. A repeated info notification
                // just refreshes the view without pushing a second time.
                if (!isActive)
                {
                    Push();
                }
                break;
            case "module_christmas_refresh_req":
                // The gem shop opens only when items cannot cover the cost and gems are short too.
                // For example, refreshItemCost 3, itemLeft 1, gems 20 and refreshCostGems 50 open
                // the shop. With itemLeft 3 the refresh goes ahead whatever the gem count, and
                // with no cached info it always goes ahead.
                if (mInnerInfo != null && mInnerInfo.refreshItemCost > mInnerInfo.itemLeft && PlayerInfoProxy.Instance().GetResourceByName("gems") < mInnerInfo.refreshCostGems)
                {
                    SendNotification("module_buy_gems");
                }
                else
                {
                    FestivalProxy.Instance.RefreshChristmas();
                }
                break;
            case "module_christmas_refresh_rep":
                FestivalInfoVO vo0 = notification.Body as FestivalInfoVO;
                // Only step, star-7 position and item count are copied into the cache; the view
                // gets the whole reply.
                mInnerInfo.curStep = vo0.step;
                mInnerInfo.curStar7Pos = vo0.star7Pos;
                mInnerInfo.itemLeft = vo0.itemLeft;
                mInnerView.SetRewardContent(vo0);
                break;
            case "module_christmas_flip_req":
                if (mInnerInfo != null && mInnerInfo.itemCost > mInnerInfo.itemLeft && PlayerInfoProxy.Instance().GetResourceByName("gems") < mInnerInfo.gemCost)
                {
                    SendNotification("module_buy_gems");
                }
                else
                {
                    // The lock is raised before the request goes out and lowered when the flip
                    // reply is handled below.
                    mInnerInfo.burnLock = true;
                    // The body is unboxed straight to int, so it must carry a boxed int index.
                    FestivalProxy.Instance.FlipChristmasItem((int)notification.Body);
                }
                break;
            case "module_christmas_flip_rep":
                mInnerFlip = notification.Body as FestivalFlipVO;
                mInnerView.FlipItems(mInnerFlip);

                // The reward strip is redrawn only when the burn state changes.
                if (mInnerInfo.curBurnState != mInnerFlip.burnState)
                {
                    int temp = mInnerFlip.step;
                    // When burn turns off and a card was won, the view is shown one step further
                    // on; for example, step 4 with a card gives 5.
                    if (!mInnerFlip.burnState && mInnerFlip.card != null)
                    {
                        temp = mInnerFlip.step + 1;
                    }
                    mInnerView.FlipRewardContent(temp, mInnerFlip.cardsInfo);
                }


                mInnerInfo.burnLock = false;
                mInnerInfo.curBurnState = mInnerFlip.burnState;
                mInnerInfo.curBurnScore = mInnerFlip.burnScore;
                // Stamps the reply with real seconds since startup, a clock that ignores time
                // scale.
                mInnerInfo.fixTime = Time.realtimeSinceStartup;
                // The cached step uses the same rule regardless of burn state: step 4 with a card
                // becomes 5, and without one stays 4.
                mInnerInfo.curStep = mInnerFlip.step + (mInnerFlip.card == null ? 0 : 1);
                mInnerInfo.itemLeft = mInnerFlip.itemLeft;
                break;
            case "module_christmas_help":
                SendNotification("module_feature_help", HelpPages.HELP_TYPE.FESTIVAL);
                break;
            case "module_christmas_back":
                SendNotification("sideBarClick", "module_home");
                break;
            case "open_festivalgame":
                // the home screen's festival button
                FestivalProxy.Instance.RequestChristmas();
                break;
        }
    }
}
