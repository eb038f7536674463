/*
 * Binds the settings screen to stored preferences and account actions. On registration it
 * subscribes to the view's checkbox and button events, and each checkbox handler writes one flag
 * to PlayerPrefsProxy. OnModuleSwitchedIn copies those flags back into the checkboxes each time
 * the module is shown. Login sends the view's input fields to PlayerPrefsProxy.Login_Privetor, and
 * the "Setting_PrivetorID_Login_Complete" notification brings the result back to loginComplete.
 * Sign-up hands off to SettingSignUpMediator and sets a flag that makes the next "module_setting"
 * notification be ignored once.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;

public class SettingMediator : GameModuleMediator
{
	public new const string NAME = "SettingMediator";

    //========================================
    //Variables

    private SettingView theView;
    //========================================
    //Methods

    bool isSignUpShow = false;
    /// <summary>
    /// Keeps the typed view reference for the handlers and blanks the login error label so it
    /// starts empty.
    /// </summary>
    public SettingMediator(SettingView view) : base(NAME, view)
    {
        theView = view;
        theView.loginErrLabel.text = string.Empty;
    }

    void Awake()
    {
        isSignUpShow = false;
    }

    public override string GetModuleName()
    {
        return "module_setting";
    }

    /// <summary>
    /// No handler here can run before the mediator is registered, because the handlers are attached
    /// only now. A checkbox's OnEvent can only fire after SettingView.Awake has called Init on that
    /// checkbox.
    /// </summary>
    public override void OnRegister()
    {
        base.OnRegister();
        theView.music.OnEvent += OnCheckMusic;
        theView.sfx.OnEvent += OnCheckSfx;
        theView.apRecovery.OnEvent += OnCheckAPRecovery;
        theView.bpRecovery.OnEvent += OnCheckBPRecovery;
        theView.btRecovery.OnEvent += OnCheckBTRecovery;
        theView.ceStart.OnEvent += OnCheckCEStart;
        theView.ceRushEnd.OnEvent += OnCheckCERushEnd;
        theView.wbStart.OnEvent += OnCheckWBStart;
        theView.bossEnd.OnEvent += OnCheckBossEnd;
        theView.gvgPrepare.OnEvent += OnCheckGVGPrepare;
        theView.gvgStart.OnEvent += OnCheckGVGStart;
        theView.gvgReward.OnEvent += OnCheckGVGReward;
        theView.arenaStart.OnEvent += OnCheckArenaStart;
        theView.monthlyCard.OnEvent += OnCheckMonthlyCard;
        theView.OnSignUp += onSignUp;
        theView.OnLogin += OnLogin;
        theView.OnAchievement += OnAchievement;
        theView.OnLeaderboard += OnLeaderboard;
        theView.OnLoginGoogleGC += OnLoginGoogleGC;
    }
    /// <summary>
    /// Starts manual Google authentication only when the player is not already authenticated. When
    /// already signed in, the view's ClickLoginGoogle opens the services panel itself and never
    /// raises this event.
    /// </summary>
    void OnLoginGoogleGC(object sender, System.EventArgs e)
    {
        if (!GoogleGameCenter.Instance.IsAuthenticated())
        {
            GoogleGameCenter.Instance.ManualAuthenticate();
        }
    }
    private void OnAchievement(object sender, System.EventArgs e)
    {       
        SendNotification("command_open_achievement");
    }
    private void OnLeaderboard(object sender, System.EventArgs e)
    {
        SendNotification("command_open_leaderboard");
    }
    
    /// <summary>
    /// Adds four names to the base interests, and HandleNotification below handles each of them.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> interests = base.ListNotificationInterests();
        interests.Add("module_setting");
        interests.Add("Setting_PrivetorID_Login_Complete");
        interests.Add("module_setting_google_play");
        interests.Add("setting_clear_gds");
        return interests;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        object body = notification.Body;
        switch (notification.Name)
        {
            // After onSignUp sets isSignUpShow, the first "module_setting" notification only
            // clears the flag and returns, so the screen is not pushed again and its scroll is not
            // reset. Later notifications behave normally.
            case "module_setting":
				if (isSignUpShow)
				{
					isSignUpShow = false;
					return;
				}
                // Resetting the drag panel position before Push makes the screen open scrolled
                // back to its start.
                theView.dragPanel.resetPosition = true;
                Push(false);
                break;
            case "Setting_PrivetorID_Login_Complete":
                loginComplete(body as LoginVO);
                break;
            case "module_setting_google_play":
                theView.ClickLoginGoogle();
                break;
		// Clearing is left entirely to PlayerPrefsProxy.ClearGdsAndStrWrap, and the view is not
		// changed.
		case "setting_clear_gds":
			(Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy).ClearGdsAndStrWrap();
			break;
        }
    }

    /// <summary>
    /// A null body, or one that is not a LoginVO, counts as a failure. On success the view switches
    /// to the logged-in layout and "restart_game" carries the localized message. On failure the
    /// layout is rebuilt from the proxy's stored binding, so an already-bound player keeps the
    /// logged-in layout with the stored email. A level 1 confirmation with the generic login error
    /// is then shown.
    /// </summary>
    private void loginComplete(LoginVO vo)
    {
        if (vo != null && vo.success)
        {
            theView.SetContent(SettingView.SettingContentType.AfterLogin);
            SendNotification("restart_game", DataStr.getString("game.restart.PrivetorIdLoginOK"));
        }
        else
        {
            PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
            if (proxy.isBindPrivetorId)
            {
                theView.afterLoginId.text = proxy.Email;
                theView.SetContent(SettingView.SettingContentType.AfterLogin);
            }
            else
                theView.SetContent(SettingView.SettingContentType.BeforeLogin);

            // has login error
            string err = DataStr.getString("error.login.generic");
            int lvl = 1;
            ConfirmationVO cvo = new ConfirmationVO(err, string.Empty, lvl);
            SendNotification("showConfirmation", cvo);
        }
    }

    /// <summary>
    /// Checkbox states are refreshed from the proxy every time the module is shown. The logged-in
    /// layout is set only when the proxy reports a binding; otherwise the current layout is left as
    /// it is.
    /// </summary>
    public override void OnModuleSwitchedIn()
    {
        PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        theView.music.check = proxy.Music;
        theView.sfx.check = proxy.Sfx;

        theView.apRecovery.check = proxy.PushAPRecovery;
        theView.bpRecovery.check = proxy.PushBPRecovery;
        theView.btRecovery.check = proxy.PushBTRecovery;
        theView.ceStart.check = proxy.PushCEStart;
        theView.ceRushEnd.check = proxy.PushCERushEnd;
        theView.wbStart.check = proxy.PushWBStart;
        theView.bossEnd.check = proxy.PushBossEnd;
        theView.gvgPrepare.check = proxy.PushGVGPrepare;
        theView.gvgStart.check = proxy.PushGVGStart;
        theView.gvgReward.check = proxy.PushGVGReward;
        theView.arenaStart.check = proxy.PushArenaStart;
        theView.monthlyCard.check = proxy.PushMonthlyCard;

        if (proxy.isBindPrivetorId)
        {
            theView.afterLoginId.text = proxy.Email;
            theView.SetContent(SettingView.SettingContentType.AfterLogin);
        }
        // Passes the current Google authentication state so that ClickLoginGoogle knows whether to
        // show the panel or ask for sign-in. SettingView.Update also refreshes this every frame.
        theView.EnableGoogleGC(GoogleGameCenter.Instance.IsAuthenticated());

        MainContainer.SetBackground("Bg/bg_deck");
    }

    /// <summary>
    /// Shows the "icon_facebook" side toolbar entry when the player's facebookId is null or empty,
    /// and hides it otherwise.
    /// </summary>
    private void EnableButtons()
    {
        bool buttonState = string.IsNullOrEmpty(inforProxy.data.facebookId);
        string message   = buttonState ? "showSideToolBarByTag" : "hideSideToolBarByTag";

        SendNotification(message,"icon_facebook");
    }

    #region music

    /// <summary>
    /// The preference is written first and then read back, so the background music follows the
    /// stored value: true plays the default track and false stops it.
    /// </summary>
    private void OnCheckMusic(bool check)
    {
        PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        proxy.Music = check;
        if (proxy.Music)
        {
            SoundHelper.PlayDefaultBG();
        }
        else
        {
            SoundHelper.StopBG();
        }
    }

    /// <summary>
    /// This handler and the ones after it each store one checkbox state in PlayerPrefsProxy and do
    /// nothing else.
    /// </summary>
    private void OnCheckSfx(bool check)
    {
        PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        proxy.Sfx = check;
    }

    private void OnCheckAPRecovery(bool check)
    {
        PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        proxy.PushAPRecovery = check;
    }

    private void OnCheckBPRecovery(bool check)
    {
        PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        proxy.PushBPRecovery = check;
    }
    private void OnCheckBTRecovery(bool check)
    {
        PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        proxy.PushBTRecovery = check;
    }
    private void OnCheckCEStart(bool check)
    {
        PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        proxy.PushCEStart = check;
    }
    private void OnCheckCERushEnd(bool check)
    {
        PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        proxy.PushCERushEnd = check;
    }
    private void OnCheckWBStart(bool check)
    {
        PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        proxy.PushWBStart = check;
    }
    private void OnCheckBossEnd(bool check)
    {
        PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        proxy.PushBossEnd = check;
    }
    private void OnCheckGVGPrepare(bool check)
    {
        PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        proxy.PushGVGPrepare = check;
    }
    private void OnCheckGVGStart(bool check)
    {
        PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        proxy.PushGVGStart = check;
    }
    private void OnCheckGVGReward(bool check)
    {
        PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        proxy.PushGVGReward = check;
    }
    private void OnCheckArenaStart(bool check)
    {
        PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        proxy.PushArenaStart = check;
    }
    private void OnCheckMonthlyCard(bool check)
    {
        PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        proxy.PushMonthlyCard = check;
    }
    #endregion

    #region Login & Sign Up

    /// <summary>
    /// The fields are passed exactly as typed. SettingView.login, the only place in the view that
    /// raises OnLogin, has already checked that both are non-empty. The outcome is handled in
    /// loginComplete.
    /// </summary>
    private void OnLogin(object target, System.EventArgs args)
    {
        string privetorId = theView.inputPrivetorId.text;
        string pass = theView.inputPassword.text;

        PlayerPrefsProxy proxy = Facade.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        proxy.Login_Privetor(privetorId, pass);
    }

    /// <summary>
    /// The flag is set before opening sign-up so that the next "module_setting" notification is
    /// skipped once. The CLICK type always reaches ShowSignUp.
    /// </summary>
    private void onSignUp(object target, System.EventArgs args)
    {
        isSignUpShow = true;
        SettingSignUpMediator.CheckPrivetorId(SignUpPrivetorIdCheckType.CLICK);
    }
    #endregion
}
