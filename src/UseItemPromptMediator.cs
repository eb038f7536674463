/*
 * Handles requests to use an item. A "module_use_item_prompt" notification carries a
 * UseItemConfirmationVO, and the mediator either shows the prompt view or confirms straight away.
 * Confirming a usable item asks ItemProxy to use it, and the later "useItemComplete" notification
 * passes its success to the request's callback; a non-usable request gets true at once. Closing
 * the view reports false. The request stays in useData until a callback clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UseItemPromptMediator : ModuleMediator
{
    public const string NAME = "UserItemPromptMediator";
    public UseItemPromptMediator(UseItemPromptView view) : base(NAME, view)
    {
        // Wires the view's use button to useItemClick and its close object to close.
        view.useItemHandler = new UIEventListener.VoidDelegate(useItemClick);
        UIEventListener.Get(view.closeObj).onClick = new UIEventListener.VoidDelegate(close);
    }

    UseItemConfirmationVO useData;
    ItemVO itemData;
    
    public override void OnRegister()
    {
        base.OnRegister();
    }


    public override IList<string> ListNotificationInterests()
    {
        IList<string> notifinationList= base.ListNotificationInterests();
        notifinationList.Add("module_use_item_prompt");
        notifinationList.Add("useItemComplete");        
        return notifinationList;
    }
    public override string GetModuleName()
    {	
		return	"module_use_item_prompt";		
	}
    
    public override void OnModuleSwitchedIn()
	{
		// The screen mask stays on while the prompt is shown.
		MainContainer.ShowScreenMask(true);
	}
	
	public override void OnModuleSwitchedOut()
	{
		MainContainer.ShowScreenMask(false);
	}

    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "module_use_item_prompt":
                {
                    UseItemConfirmationVO messageData = notification.Body as UseItemConfirmationVO;
                    useData = messageData;
                    ItemProxy iProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;

                    itemData= iProxy.FindItem(messageData.itemID);

                    // An unknown item ends handling here with no callback, leaving useData set.
                    if (itemData == null)
                    {
                        return;
                    }

                    bool bNeedPromote = false;
                    // A prompt is wanted when the player owns fewer than the cost, the item can be
                    // used, or confirmation is forced; bForceConfirm_fixed overrides all of these
                    // and confirms directly.
                    if (itemData.itemCount < useData.costCount || useData.bItemCanUse || useData.bForceConfirm)
                    {
                        bNeedPromote = true;
                    }
                    
                    if (bNeedPromote && !useData.bForceConfirm_fixed)
                    {
                        // Pushes only when not already shown, so a repeated request just refreshes
                        // the content.
                        if (!isActive)
                        {
                            Push(true);
                        }
                        useItemPromptView.SetContent(itemData, useData.costCount, useData.bItemCanUse, useData.itemType, useData.buttonText,useData.contentText,useData.ignoreHave);
                    }
                    else
                    {
                        ComfirmUseItem();
                    }

                }
                break;
            case "useItemComplete":
                {
                    UserItemsVO messageData = notification.Body as UserItemsVO;                  
                    _doCallback(messageData.success);
                }
                break;
        }
    }
    
    public UseItemPromptView useItemPromptView { get { return ViewComponent as UseItemPromptView; } }
    public void useItemClick(GameObject obj)
    {
        PlayerInfoProxy pProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
        bool bOverLimit = false;
        // A full inventory for this item type makes the request non-usable, so confirming only
        // runs the callback with true; the full message is shown afterwards.
        if (pProxy.IsItemFull(itemData.itemType))
        {
            useData.bItemCanUse = false;
            bOverLimit =  true;
        }
        // need payment
        if (useData.bItemCanUse && itemData.itemCount < useData.costCount)
        {
            // Missing items are bought at the sale price. For cost 3, owned 1 and price 50, that
            // is 100 of the cost resource; with less, the prompt closes and payment opens with no
            // callback.
            int needBuyCount = useData.costCount - itemData.itemCount;
            int needMoneyCount = itemData.GetPriceSale() * needBuyCount;

            int haveCount = pProxy.GetResourceByName(itemData.GetCostType());
            if (haveCount < needMoneyCount)
            {
                Pop(false);
                PaymentProxy payProxy = ApplicationFacade.Instance.RetrieveProxy("PaymentProxy") as PaymentProxy;
                payProxy.Payouts();
                return;
            }
        }        
        Pop(false);
        ComfirmUseItem();

        if (bOverLimit)
        {
            string tips =  pProxy.GetItemFullStringKey(itemData.itemType);
            ConfirmationVO confirmPointVO = new ConfirmationVO(DataStr.getString(tips), string.Empty, 1);
            ApplicationFacade.Instance.SendNotification("showConfirmation", confirmPointVO);
        }            
    }

    public void ComfirmUseItem()
    {
        if (useData.bItemCanUse)
        {            
            ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
            // Uses one item; the result arrives as useItemComplete.
            itemProxy.UseItem(useData.itemID, 1);                        
        }
        else
        {
            _doCallback(true);
        }        
    }

    public void close(GameObject obj)
    {
        _doCallback(false);
        Pop(false);
    }

    void _doCallback(bool bTrue)
    {
        if (useData != null && useData.confirmCallBack != null)
        {
            useData.confirmCallBack(bTrue);
        }
        // Clearing useData makes later calls do nothing until a new request arrives.
        useData = null;
    }

    ItemProxy iProxy { get { return Facade.RetrieveProxy("ItemProxy") as ItemProxy; } }
}
