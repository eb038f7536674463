/*
 * Connects the card-embed module to framework notifications: entering the module requests the
 * current deck, the deck reply rebuilds the view, an embed reply updates the view and forwards the
 * new card, and a fuse-stone completion is passed to the view. On return to the module, a set
 * inventory flag replays the sidebar click and is cleared; otherwise the view is told it was
 * returned to.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

///<summary>
///Evolve Card;
///</summary>
public class CardEmbedMediator : GameModuleMediator
{
    public new const string NAME = "CardEmbedMediator";
    public CardEmbedView mInnerView;

    private static Dictionary<string, int> handleNotificationQueue;

    public CardEmbedMediator(CardEmbedView view)
        : base(NAME, view)
    {
        mInnerView = view;
    }

    public override string GetModuleName()
    {
        return "module_card_embed";
    }

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();
        MainContainer.SetBackground("bg/bg_deck");
    }

    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
    }

    public override void OnModuleReturned(string lastModule)
    {
        base.OnModuleReturned(lastModule);
        if (ItemProxy.INVENTORY_COLLETED)
        {
            SendNotification("sideBarClick", "module_card_embed");
            // Cleared after the replay, so the next return takes the view path.
            ItemProxy.INVENTORY_COLLETED = false;
            
        }
        else
        {
            mInnerView.OnMediatroReturn("module_card_embed");
        }
    }

    public override IList<string> ListNotificationInterests()
    {
        // The base interests are kept and these four names are appended.
        IList<string> list = base.ListNotificationInterests();
        list.Add("module_card_embed");
        list.Add("evolve_embed_get_deck_ok");   //Card list of current deck
        list.Add("evolv_embed_reply");          //Embed reply
        list.Add("fuse_stone_complete");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "module_card_embed":
                (Facade.RetrieveProxy("DeckProxy") as DeckProxy).GetDeck("evolve_embed_get_deck_ok", string.Empty, string.Empty);
                break;
            case "evolve_embed_get_deck_ok"://card list come
                // The view is cleared before Push and refilled after it.
                mInnerView.ClearContent();
                Push(false);
                mInnerView.SetContent();
                break;
            case "evolv_embed_reply": //embed reply
                {
                    EvolveResultVO vo = notification.Body as EvolveResultVO;
                    if (vo != null && vo.newCard != null)
                    {
                        if (mInnerView.CurCard != null) {
                            // The new card inherits parted from the card currently shown.
                            vo.newCard.parted = mInnerView.CurCard.parted;
                        }
                        mInnerView.OnEmbedFinish(vo.newCard);

                        SendNotification("module_embed_result", vo.newCard);

						//evolve here
                        DeckItemVO[] evolvReplys = new DeckItemVO[] { null,null, vo.newCard };
                        SendNotification("module_upgrade_card_anim", evolvReplys);
                    }
                }
                break;
            case "fuse_stone_complete":
                mInnerView.OnFushFinish();
                break;
        }
    }
}
