using PureMVC.Interfaces;
using PureMVC.Patterns;
using BlockySDK;
using BlockySDK.Payment;

public class PaymentInitCommand : SimpleCommand
{
    public PaymentInitCommand()
    {
    }

    public override void Execute(INotification notification)
    {
    }
}
