/*
 * Sends card requests to gateway.php, with the action key naming the service call and the card id
 * passed under "id" or "gid", and relays each typed reply to the facade as a notification:
 * "getCardDetailOk" for details and "toogleCardLockOk" for the lock toggle. Each call builds its
 * own argument dictionary, so calls share no state.
 */
using System.Collections.Generic;
using PureMVC.Patterns;

public class CardProxy : Proxy
{
    public new const string NAME = "CardProxy";


    public CardProxy()
        : base(NAME)
    {
    }

    public void GetCardDetail(int cardId)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "CardService.getCardDetail");
        args.Add("id", cardId.ToString());

        DServerConnection.instance.Post<CardDetailVO>("gateway.php", args, ComplteHandler);
    }

    private void ComplteHandler(CardDetailVO vo)
    {
        Facade.SendNotification("getCardDetailOk", vo);
    }

    public void ToogleCardLock(int cardId)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "CardService.toogleCardLockState");
        args.Add("gid", cardId.ToString());

        DServerConnection.instance.Post<CardLocklVO>("gateway.php", args, this.LockComplteHandler);
    }

    private void LockComplteHandler(CardLocklVO vo)
    {
        Facade.SendNotification("toogleCardLockOk", vo);
    }
}
