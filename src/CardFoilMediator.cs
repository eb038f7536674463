/*
 * Connects a CardFoilView to PureMVC notifications for the foil-evolve module. Entering
 * "module_evolve_foil" asks DeckProxy for the deck and names "evolve_foil_get_deck_ok" as the
 * reply. That reply clears the view and refills it. An evolve action saves the view's content and
 * sets isRequesting, and "foil_card_reply" updates the hero or shows the result, then clears
 * isRequesting. First-time-experience ping notifications are answered with pong notifications that
 * carry the view's game objects to highlight or drag.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class CardFoilMediator : GameModuleMediator
{
    /// <summary>
    /// `new` hides the base NAME constant, so this string is the name passed to the base
    /// constructor.
    /// </summary>
    public new const string NAME = "CardFoilMediator";

    public CardFoilMediator(CardFoilView view)
        : base(NAME, view)
    { }

    #region getter/setter

    /// <summary>
    /// The cast gives null if ViewComponent is not a CardFoilView.
    /// </summary>
    public CardFoilView actionView
    {
        get { return ViewComponent as CardFoilView; }
    }

    public DeckProxy deckProxy
    {
        get { return Facade.RetrieveProxy("DeckProxy") as DeckProxy; }
    }

    public EvolveProxy evolveProxy
    {
        get { return Facade.RetrieveProxy("EvolveProxy") as EvolveProxy; }
    }
    #endregion

    #region implement methods

    public override string GetModuleName()
    {
        return "module_evolve_foil";
    }

    public override IList<string> ListNotificationInterests()
    {
        // Adds to the base list so the base class's own interests stay registered.
        IList<string> list = base.ListNotificationInterests();

        list.Add("module_evolve_foil");
        list.Add("module_evolve_ac_evolve");
        list.Add("evolve_foil_get_deck_ok");
        list.Add("foil_card_reply");

        list.Add("fte_ping_drag_object");
        list.Add("fte_ping_hint_object");

        list.Add("fte_foil_show_dialog");
        list.Add("fte_foil_double_item");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        // Base handling runs first for every notification, including ones this switch ignores.
        base.HandleNotification(notification);

        object body = notification.Body;

        switch (notification.Name)
        {
            case "module_evolve_foil":
                getDeck();
                break;
            case "module_evolve_ac_evolve":
                // The evolve action is ignored while the module is inactive. Otherwise
                // isRequesting stays set until a foil_card_reply clears it.
                if (!isActive)
                {
                    break;
                }
                actionView.SaveContent();
                isRequesting = true;
                break;
            case "evolve_foil_get_deck_ok":
                // The view is cleared before the new deck is set. If the module is not active it
                // is pushed first.
                ResetContent();
                if (!isActive)
                {
                    Push(false);
                }
                actionView.SetContent();
                break;
            case "foil_card_reply":
                EvolveResultVO result = body as EvolveResultVO;
                // Only a successful reply whose new card is foil changes the cards. Every reply
                // still reaches the status bar update below.
                if (result != null && result.success && result.newCard.IsFoil)
                {
                    // An imgID of 0 is filled from GDSProxy's deck item for the card's id, and
                    // isFoil is set.
                    if (result.newCard != null && result.newCard.imgID == 0)
                    {
                        result.newCard.imgID = GDSProxy.Instance.gds_GetDeckItemVO(result.newCard.id).imgID;
                        result.newCard.isFoil = true;
                    }
                    // Full finished-reply handling runs when there is no hero card or the foil
                    // bonus changed. If the bonus is equal, the hero is updated in place and keeps
                    // its parted value. Example: hero bonus 2 and new bonus 3 calls
                    // OnEvolveFinishedReply, while 2 and 2 calls UpdateHero.
                    if (result.newCard == null ||
                        actionView.GetHeroCard() == null ||
                        result.newCard.foilBonus != actionView.GetHeroCard().foilBonus)
                    {
                        actionView.OnEvolveFinishedReply(result);
                    }
                    else
                    {
                        result.newCard.parted = actionView.GetHeroCard().parted;
                        actionView.UpdateHero(result.newCard);
                    }
                }
                // Runs for failed replies too, so isRequesting is reset whatever the result.
                actionView.UpdateStatusBar();
                isRequesting = false;
                break;
            case "fte_ping_hint_object":
                string FTEHintObjectName = notification.Body as string;
                // Each hint name maps to one view object. The value bonus label is sent with the
                // no-click pong.
                if (FTEHintObjectName == "fte_hint_foil_button")
                {
                    SendNotification("fte_pong_hint_object", actionView.EvolveTrigger.gameObject);
                }
                else if (FTEHintObjectName == "fte_hint_foil_value_bonus")
                {
                    SendNotification("fte_pong_hint_object_no_click", actionView.valueFactorLabel.gameObject);
                }
                else if (FTEHintObjectName == "fte_hint_foil_double_item")
                {
                    SendNotification("fte_pong_hint_object", actionView.checkDoubleItem.gameObject);
                }
                break;
            case "fte_ping_drag_object":
                // Drag pings are dropped while the view's game object is inactive.
                if (!actionView.gameObject.activeSelf)
                {
                    return;
                }
                string FTEDragObjcet = notification.Body as string;

                string cardJsonPrefix = "fte_hint_card_picker_";
                if (FTEDragObjcet == "fte_hint_foil_progress_common")
                {
                    SendNotification("fte_pong_hint_object_drag", actionView.foilProgress.gameObject);
                }
                else if (FTEDragObjcet == "fte_hint_foil_progress_rare")
                {
                    SendNotification("fte_pong_hint_object_drag", actionView.foilProgressRare.gameObject);
                }
                else if (FTEDragObjcet.IndexOf(cardJsonPrefix) == 0)
                {
                    string cardJson = FTEDragObjcet.Substring(cardJsonPrefix.Length);
                    string[] cardArray = cardJson.Split(',');
                    foreach (string cardID in cardArray)
                    {
                        int id = int.Parse(cardID);

                        UnityEngine.GameObject cardObject = actionView.picker.PintItemFromAll(id);
                        // Ids the picker cannot find give no object and are skipped. Found cards
                        // lose vertical dragging before the pong is sent.
                        if (cardObject)
                        {
                            UICardPageItem cardItem = cardObject.GetComponent<UICardPageItem>();
                            if (cardItem != null)
                            {
                                cardItem.canDragY = false;
                            }
                            SendNotification("fte_pong_hint_object_drag", cardObject);
                        }
                    }
                }

                break;
            case "fte_foil_show_dialog":
                string showDialog = body as string;
                // Only the exact string "true" shows the dialog; anything else, including null,
                // passes false.
                actionView.ShowFTEDialog(showDialog == "true");
                break;
            // Registered in the interests, but no action is taken.
            case "fte_foil_double_item":
                break;
        }
    }

    protected void getDeck()
    {
        // The reply name given here is the one the "evolve_foil_get_deck_ok" case handles.
        deckProxy.GetDeck("evolve_foil_get_deck_ok", "foil", "true");
    }
    #endregion

    #region 模块化后的方法


    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();

        MainContainer.SetBackground("bg/bg_deck");
    }

    public override void OnModuleReturned(string lastModule)
    {
        base.OnModuleReturned(lastModule);
        // If the inventory flag is set, the module is re-entered through a sidebar click and the
        // flag is cleared. Otherwise the view is told it was returned to.
        if (ItemProxy.INVENTORY_COLLETED)
        {
            SendNotification("sideBarClick", "module_evolve_foil");
            ItemProxy.INVENTORY_COLLETED = false;
        }
        else
        {
            actionView.OnMediatorReturn("module_evolve_foil");
        }
    }

    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
        CardBrowser.bCouldNotBeShown = false;
    }

    /// <summary>
    /// Clear runs before ResetData.
    /// </summary>
    protected void ResetContent()
    {
        actionView.Clear();
        actionView.ResetData();
    }
    #endregion
    /// <summary>
    /// Same lookup as the deckProxy property.
    /// </summary>
    private DeckProxy GetDeckProxy()
    {
        return Facade.RetrieveProxy("DeckProxy") as DeckProxy;
    }
}
