using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/**
 * The Kabam ID relogin window (Relogin): the account's e-mail is filled in, the player types the password
 * again, and PlayerPrefsProxy.Login_Privetor (UserService.loginPrivetor) answers "notify_privetor_id_relogin".
 * A success restarts the game with the account; a failure shows in the window. Opened by
 * "module_kid_relogin", which no code sends yet.
 */
public class KIDReloginMediator : Mediator
{
	public new const string NAME = "KIDReloginMediator";

	public KIDReloginMediator(Relogin view) : base(NAME, view)
	{
		view.loginHandler = OnLogin;
	}

	public Relogin reloginView
	{
		get { return ViewComponent as Relogin; }
	}

	PlayerPrefsProxy prefsProxy
	{
		get { return Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy; }
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_kid_relogin");
		list.Add(Notifications.NOTIFY_PRIVETOR_ID_RELOGIN);
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_kid_relogin":
				reloginView.gameObject.SetActive(true);
				reloginView.setEmail(prefsProxy.Email);
				reloginView.l_pwd.text = string.Empty;
				break;
			case Notifications.NOTIFY_PRIVETOR_ID_RELOGIN:
				LoginVO vo = notification.Body as LoginVO;
				if (vo.success)
				{
					reloginView.gameObject.SetActive(false);
					SendNotification("restart_game", DataStr.getString("game.restart.PrivetorIdLoginOK"));
				}
				else
				{
					reloginView.SetErrorTip(DataStr.getString("error.login.generic"));
				}
				break;
		}
	}

	void OnLogin()
	{
		prefsProxy.Login_Privetor(reloginView.l_email.text, reloginView.l_pwd.text, Notifications.NOTIFY_PRIVETOR_ID_RELOGIN);
	}
}
