/*
 * Shows a queue of newly obtained cards one at a time. The module notification fills the queue
 * from a DeckItemVO array or from a numeric id string resolved through GDSProxy, pushes the page
 * and displays the first card. Each click advances through ShowNextAnimation, and after the last
 * card the page is popped and tutorial notifications are sent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Fabric;

public class CardADMediator : ModuleMediator 
{
    public new const string NAME = "CardADMediator";

    private List<DeckItemVO> cardList;

    public CardADMediator(GetNewCardView view) : base(NAME, view)
    {
        // The view events are wired once here, so clicks and the chest and card-out hooks reach
        // this mediator for its whole lifetime.
        view.onClick += OnClick;
        view.onChestOpen += OnChestOpen;
        view.onCardOut += OnCardOut;
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests ()
    {
        IList<string> ret = base.ListNotificationInterests();
        ret.Add(GameModuleEventID.CARDAD_MODULE);
        return ret;
    }

    public override string GetModuleName()
    {
        return GameModuleEventID.CARDAD_MODULE;
    }

    public override void OnModuleSwitchedIn()
    {
        MainContainer.HideSideBar(true);
        MainContainer.SetBackground("");
        
    }

    public override void OnModuleSwitchedOut()
    {
    }

    public override void HandleNotification (INotification notification)
    {
        base.HandleNotification (notification);
        switch (notification.Name)
        {
                //进入抽卡页面
            case GameModuleEventID.CARDAD_MODULE:
                DeckItemVO[] data = notification.Body as DeckItemVO[];
                if (data ==  null)
                {
                    // A body that is neither an array nor a string leaves stid_str null and
                    // int.Parse throws; an unknown id leaves the list empty and nothing is shown.
                    string stid_str = notification.Body as string;
                    int stid = int.Parse(stid_str);
                    DeckItemVO reward = GDSProxy.Instance.gds_GetDeckItemVO(stid);
                    if (reward != null)
                    {
                        data = new DeckItemVO[1];
                        data[0] = reward;
                    }
                }
                this.cardList = data != null ? new List<DeckItemVO>(data) : new List<DeckItemVO>();
            
                if (cardList.Count > 0)
                {
                    Push(false);
                    getNewCardView.SetContent(cardList[0], true);
                }

                break;
        }
    }

    public bool ShowNextAnimation()
    {
        // Drops the shown card and shows the next one; with three cards the first two clicks
        // advance and the third returns false. Needs cardList set by the notification first.
        if (cardList.Count > 1)
        {
            cardList.RemoveAt(0);
            getNewCardView.SetContent(cardList[0], true);
            getNewCardView.SpinOutCard();

            SendNotification(FTEEventID.FTE_COMMAND_MSG, "fte_command_get_new_card");

            return true;
        }

        return false;
    }



    /// <summary>
    /// The as-cast gives null when the view component is not a CardADPage.
    /// </summary>
    public GetNewCardView getNewCardView { get { return (this.ViewComponent as CardADPage); } }

    #region animation control
    public void OnClick ()
    {
        if (!ShowNextAnimation())
        {
            Pop(true);

            SendNotification(FTEEventID.FTE_COMMAND_MSG, FTEActionID.SHOW_CARD_DETAIL);

            SendNotification(FTEEventID.FTE_COMMAND_MSG, FTEActionID.GET_CARD_CLOSE);

            MainContainer.DisableTouchForAWhile(0.5f);
        }
    }
    #region sound


    public void OnChestOpen ()
    {
        SoundHelper.PlaySFX("SFX/Summon/ChestOpen");
    }

    public void OnCardOut ()
    {
        SoundHelper.PlaySFX("SFX/Summon/Reveal");
    }
    #endregion
    #endregion

    #region filter influence table defines
    private static Dictionary<string, int> apr;
    #endregion
}
