/*
 * Command whose Execute does nothing when the facade runs it.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class PaymentInitCommand : SimpleCommand
{
    public PaymentInitCommand()
    {
    }

    public override void Execute(INotification notification)
    {
    }
}
