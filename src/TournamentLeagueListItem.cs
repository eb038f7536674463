/*
 * Renders one league entry in the tournament list. SetContent fills the name, border colour,
 * background, wheel-war icon and season text, while a DownCounting timer keeps the remaining-time
 * label and the enter button current. OnEnable redraws from the stored data without resetting the
 * timer and closes the requirement dialog. Clicking enter routes by 3v3 period to TournamentProxy,
 * and an expired 3v3 timer reloads the list while that module is on top.
 */
using UnityEngine;
using PrideRo;

public class TournamentLeagueListItem : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel requires;
    public UILabel seasonRemain;
    public UILabel label3v3;
    public OTA_UITexture backGround;
    public EXT_UITexture boxIcon;
    public DownCounting seasonRemainTimer;
    public UIImageButton btnEnter;
    public UISprite leagueBorder;
    private TournamentLeagueItemVO data;
    public GameObject buttonReqire;
    public TournamentLeagueRequirementView requirementDialog;

    /// <summary>
    /// The timer handler is attached once here, so the label keeps updating across enable and
    /// disable cycles.
    /// </summary>
    void Start()
    {
        seasonRemainTimer.updateHandler += UpdateRemainTime;
    }

    private void OnEnable()
    {
        SetContent(data, true);
        requirementDialog.OnCloseClick();
    }

    private void OnDisable()
    {
        requirementDialog.OnCloseClick();
    }

    /// <summary>
    /// A null VO keeps the previous content. With isRefresh true the timer is not reloaded, so
    /// re-enabling the row keeps the count it already had. OnEnable passes data that may still be
    /// null on the first enable, and that case returns here.
    /// </summary>
    public void SetContent(TournamentLeagueItemVO vo, bool isRefresh = false)
    {
        if (vo == null)
        {
            return;
        }

        data = vo;

        nameLabel.text = vo.name;

        if (!isRefresh)
        {
            seasonRemainTimer.timeSecs = (int)vo.remainTime;
        }

        UpdateRemainTime();

        leagueBorder.color = TournamentLeagueItemVO.GetLeagueTypeColor(vo.leagueType, vo.isArena3v3);
        backGround.SetMiscRes(vo.pic);
        boxIcon.gameObject.SetActive(vo.roundsAtk == 1);

        if (vo.roundsAtk == 1)
        {
            boxIcon.setTexturePath("Tournament/wheel_war", false);
        }

        // The season text gets the 3v3 period after a colon only for 3v3 leagues.
        label3v3.text = data.season + (vo.isArena3v3 ? ": " + vo.arena3v3Period : string.Empty);

        // The requirement button shows whenever requires is non-null, even when the array is
        // empty.
        buttonReqire.SetActive(data.requires != null);
    }

    /// <summary>
    /// Enter is allowed only while time remains. When the local count reaches zero for a 3v3 league
    /// whose VO still reports time left, and get_tournament_list is on top of the module stack, the
    /// list is requested again.
    /// </summary>
    private void UpdateRemainTime(System.Object sender = null, SimpleEventArgs e = null)
    {
        btnEnter.isEnabled = seasonRemainTimer.timeSecs > 0;

        seasonRemain.text = DataStr.getString("dummyitem.timeremaining") + Utils.FormatDowncount(seasonRemainTimer.timeSecs);

        if (seasonRemainTimer.timeSecs <= 0 && data.isArena3v3 && data.remainTime > 0)
        {
            ModuleStackProxy stackProxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
            if (stackProxy.PeekModule() == "get_tournament_list")
            {
                ApplicationFacade.Instance.SendNotification("get_tournament_list");
            }
        }
    }

    private void OnClickEnter()
    {
        if (data == null)
        {
            return;
        }

        SoundHelper.PlaySFX("UI/Button/Tap", 1);

        // Enroll enters 3v3, Deploy and PreBattle both load the 3v3 party, and any other period
        // enters the regular arena by id.
        switch (data.arena3v3)
        {
            case Tournament3v3Period.Enroll:
                {
                    TournamentProxy.Instance.Enter3v3();
                }
                break;
            case Tournament3v3Period.Deploy:
                {
                    TournamentProxy.Instance.Get3v3Party();
                }
                break;
            case Tournament3v3Period.PreBattle:
                {
                    TournamentProxy.Instance.Get3v3Party();
                }
                break;
            default:
                {
                    TournamentProxy.Instance.enterTournamentArena(data.id);
                }
                break;
        }
    }

    /// <summary>
    /// Titles the requirement dialog with the league name before filling it with that league's
    /// requirements.
    /// </summary>
    private void OnClickShowRequirement()
    {
        SoundHelper.PlaySFX("UI/Button/Tap", 1);

        requirementDialog.SetTitle(data.name);
        requirementDialog.ShowDialog(data.requires);
    }
}
