/** Actions the payment panel sends to its handler (same values as PaymentConstant). */
public class ActionCommands
{
	public const string payment_ac_buy = PaymentConstant.AC_BUY;
	public const string payment_close_dialog = PaymentConstant.AC_CLOSE_DLG;
	public const string payment_card_detail = PaymentConstant.AC_CARD_DETAIL;
	public const string payment_vip_detail = PaymentConstant.AC_VIP_DETAIL;
}
