/*
 * Handles a buy-gems notification by fetching PaymentProxy and calling Payouts with null, ignoring
 * the notification body.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class BuyGemsCommand : SimpleCommand
{
    /// <summary>
    /// 购买钻石 信号处理函数
    /// </summary>
    public BuyGemsCommand()
    {

    }

    public override void Execute(INotification notification)
    {
        PaymentProxy paymentProxy = Facade.RetrieveProxy("PaymentProxy") as PaymentProxy;
        paymentProxy.Payouts(null);
    }
}
