/** Notifications of the payment module. */
public class ModuleDefineMsg
{
	// body: DeckItemVO[] bought with a package
	public const string PAYMENT_SHOW_CARD = "payment_show_card";
	public const string PAYMENT_CLOSE = "payment_close";
}
