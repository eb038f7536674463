/*
 * Builds the settings screen UI and turns clicks into events for SettingMediator. SettingCheckbox
 * pairs an on box and an off box kept opposite to each other; only the on box is listened to, and
 * its change recolors both labels and forwards the new state through OnEvent. SettingView
 * initializes every checkbox in Awake, polls Google authentication and the login button state each
 * frame in Update, and switches layouts through SetContent. Login, sign-up, achievement,
 * leaderboard and Google sign-in are raised as events, while relogin, privacy, terms and home call
 * the proxy, the browser or the facade directly.
 */
using System;
using UnityEngine;
using PrivetorLab.Core;
using PrideRo;

using PrivetorLab.Social;

/// <summary>
/// Serializable so that each instance's two boxes can be assigned in the inspector as fields of
/// SettingView.
/// </summary>
[Serializable]
public class SettingCheckbox
{
    public UICheckbox.OnStateChange OnEvent;
    public UICheckbox checkboxOn;
    public UICheckbox checkboxOff;

    /// <summary>
    /// Label colors are given as RGB fractions of 255: a checked box's labels turn gray and an
    /// unchecked box's labels turn a warm white.
    /// </summary>
    private static Color cWhite = new Color(254f / 255, 241f / 255, 212f / 255, 1);
    private static Color cGray = new Color(175f / 255, 175f / 255, 175f / 255, 1);

    /// <summary>
    /// Reading uses only checkboxOn. Writing sets both boxes, keeping checkboxOff the inverse so
    /// the pair never shows both as on.
    /// </summary>
    public bool check
    {
        get
        {
            return checkboxOn.isChecked;
        }
        set
        {
            checkboxOn.isChecked = value;
            checkboxOff.isChecked = !value;
        }
    }

    /// <summary>
    /// Only the on box is subscribed, so changes on checkboxOff alone do not reach OnEvent.
    /// </summary>
    public void Init()
    {
        checkboxOn.onStateChange += OnCheck;
    }
    
    /// <summary>
    /// Both boxes are recolored on each change of the on box, and then the on box's state is passed
    /// to OnEvent.
    /// </summary>
    private void OnCheck(bool state)
    {
        SetLable(this.checkboxOn);
        SetLable(this.checkboxOff);

        if (OnEvent != null)
        {
            OnEvent(state);
        }
    }

    private void SetLable(UICheckbox box)
    {
        UILabel[] lbls = box.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < lbls.Length; i++)
        {
            lbls[i].color = box.isChecked ? cGray : cWhite;
        }
    }
}

public class SettingView : MonoBehaviour
{
    //========================================
    //Constant

    public enum SettingContentType

    {
        BeforeLogin,
        AfterLogin
    }

    public const string AC_LOGIN		= "setting_login";
    public const string AC_REG			= "setting_reg";

    //========================================
    //Events

    public event EventHandler<EventArgs> OnSignUp;
    public event EventHandler<EventArgs> OnLogin;
    public event EventHandler<EventArgs> OnAchievement;
    public event EventHandler<EventArgs> OnLeaderboard;
    public event EventHandler<EventArgs> OnLoginGoogleGC;
    //========================================
    //Fields

    public UIDraggablePanel dragPanel;
    public SettingCheckbox music;
	public SettingCheckbox sfx;

    public SettingCheckbox apRecovery;
    public SettingCheckbox bpRecovery;
    public SettingCheckbox btRecovery;
    public SettingCheckbox ceStart;
    public SettingCheckbox ceRushEnd;
    public SettingCheckbox wbStart;
    public SettingCheckbox bossEnd;
    public SettingCheckbox gvgPrepare;
    public SettingCheckbox gvgStart;
    public SettingCheckbox gvgReward;
    public SettingCheckbox arenaStart;
    public SettingCheckbox monthlyCard;

    public UIInput inputPrivetorId;
    public UIInput inputPassword;
    public UILabel loginErrLabel;
    public UILabel afterLoginId;

    public GameObject go_gamecenter;

    public IActionHandler actionHandler;

    public GameObject BeforeLogin;
    public GameObject AfterLogin;
    public GameObject privacyGO;
    public static string TRUSTeURL = "http://www.game-publisher.example/en/privacy";
    public UIImageButton btn_login;
    public UISprite sp_login;
    public UILabel kab_label;
    public Relogin reloginWindow;

    public GameObject	goGoogleGC;
    public UILabel googleUserName;

    public GameObject goGoogleLogin;
    public UISlicedSprite googleLoginBG;
    public UILabel googleLoginLabel;
    private bool bGoogleLogined = false;
    /// <summary>
    /// Stores the state for ClickLoginGoogle and shows the account name label only while
    /// authenticated.
    /// </summary>
    public void EnableGoogleGC(bool logined)
    {
        bGoogleLogined = logined;
        googleUserName.gameObject.SetActive(logined);
    }
    /// <summary>
    /// When signed in, this opens the Google services panel with the screen mask. Otherwise it
    /// raises OnLoginGoogleGC, which the mediator answers by starting manual authentication.
    /// </summary>
    public void ClickLoginGoogle()
    {
        if (bGoogleLogined)
        {
            ShowGooglePlayServicesIcon(true);
        }
        else
        {
            if (OnLoginGoogleGC != null)
			{
				OnLoginGoogleGC(this, null);
			}
        }
    }

    private void ShowGooglePlayServicesIcon(bool bShow)
    {
        goGoogleGC.SetActive(bShow);

		MainContainer.ShowScreenMask(bShow);
    }

    private void OnGooglePlayCloseClicked()
    {
        ShowGooglePlayServicesIcon(false);
    }

    //========================================
    //Methods

    void Awake()
    {
        // Every checkbox must be initialized, or its changes are neither recolored nor forwarded
        // to the mediator.
        music.Init();
		sfx.Init();

		apRecovery.Init();
		bpRecovery.Init();
		btRecovery.Init();
		ceStart.Init();
		ceRushEnd.Init();
		wbStart.Init();
		bossEnd.Init();
		gvgPrepare.Init();
		gvgStart.Init();
		gvgReward.Init();
		arenaStart.Init();
		monthlyCard.Init();

        UIEventListener.Get(privacyGO).onClick = PrivacyClicked;
    }

    void PrivacyClicked(GameObject go)
    {
        Application.OpenURL(TRUSTeURL);
    }
    void Start()
    {
        // The relogin window is wired to onRelogin and starts hidden; only relogin shows it.
        reloginWindow.loginHandler = onRelogin;
        reloginWindow.gameObject.SetActive(false);
    }

    void Update()
    {
        // Runs every frame: refreshes the Google sign-in display and enables or disables the login
        // button from the current label text.
        ShowGameCenter();
        CheckParams();
    }

    /// <summary>
    /// Chooses the terms link by app language: "de" gets its own address, and every other language
    /// gets the English one.
    /// </summary>
    public static string ToSURL
    {
        get
        {
            if (PlayerPrefsProxy.GetAppLanguage() == "de")
                return "https://termofuse.game-publisher-mobile.example/de";

            return "http://www.game-publisher.example/en/termsofuse";
        }
    }

    public void OnTOSClicked()
    {
        Application.OpenURL(ToSURL);
    }

    private void login()
    {
        // Both fields must be non-null and non-empty before OnLogin is raised. Otherwise a level 1
        // confirmation with the localized invalid-input text is shown and nothing is sent.
        bool idValid = inputPrivetorId.text != null && inputPrivetorId.text.Length > 0;
        bool pssValid = inputPassword.text != null && inputPassword.text.Length > 0;

        if (idValid && pssValid)
        {
            OnLogin(this, EventArgs.Empty);
        }
        else
        {
            string err = DataStr .getString("setting.invalidInput");
            
            int lvl = 1;
            ConfirmationVO cvo = new ConfirmationVO(err, string.Empty, lvl);
            ApplicationFacade.Instance.SendNotification("showConfirmation", cvo);
        }
    }
    public bool CheckParams()
    {
        // Returns true, and enables the login button, only when kab_label holds something other
        // than the localized "setting.email" text and other than blank or whitespace. For example,
        // "   " disables the button.
        bool ret = string.Equals(this.kab_label.text, DataStr.getString("setting.email")) || string.IsNullOrEmpty  (this.kab_label.text.Trim());
        this.btn_login.isEnabled = !ret;
        return !ret;
    }
    private void signUp()
    {       
        OnSignUp(this, EventArgs.Empty);
    }
    private void relogin()
    {
        // Opens the relogin window with the stored email already filled in.
        this.reloginWindow.gameObject.SetActive(true);

        PlayerPrefsProxy proxy = ApplicationFacade.Instance.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
        this.reloginWindow.setEmail(proxy.Email );
    }

    public void ClickQuest()
    {
        KGoogleService.getInstance().LookUpQuest();
    }

    public void ClickAchievment()
    {
        if (OnAchievement != null)
		{
			OnAchievement(this, null);
		}
    }

    public void ClickLeaderboard()
    {
        if (OnLeaderboard != null)
		{
			OnLeaderboard(this, null);
		}
    }   

    //========================================

    public void SetContent(SettingContentType tp)
    {
        // Exactly one of the two layout objects stays active; any other value leaves both
        // unchanged.
        switch(tp)
        {
            case SettingContentType.BeforeLogin:
                BeforeLogin.SetActive(true);
                AfterLogin.SetActive(false);
                break;
            case SettingContentType.AfterLogin:
                AfterLogin.SetActive(true);
                BeforeLogin.SetActive(false);
                break;
            default:
                break;
        }
    }

    public void OnHomeClick()
    {
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }

    public void ShowGameCenter()
    {
        // Called every frame from Update. When the player is not authenticated it also hides the
        // services panel and its mask, so the panel cannot stay open after sign-out.
        bool authenticate = GoogleGameCenter.Instance.IsAuthenticated();
        this.EnableGoogleGC(authenticate);
        if (authenticate)
        {
            this.googleUserName.text = GoogleGameCenter.Instance.GetAccountName();
        }
        else
        {
            this.ShowGooglePlayServicesIcon(false);
        }
    }

    public void onRelogin()
    {
        string privetorId_string = reloginWindow.l_email.text;
        string pass_string = reloginWindow.l_pwd.text;

        // Sends the login only when both relogin fields are non-empty; otherwise the click does
        // nothing. It uses the same proxy call as the main login.
        if (!string.IsNullOrEmpty(privetorId_string) && !string.IsNullOrEmpty(pass_string))
        {
		    PlayerPrefsProxy proxy = ApplicationFacade.Instance.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
		    proxy.Login_Privetor(privetorId_string, pass_string);
        }
    }

}
