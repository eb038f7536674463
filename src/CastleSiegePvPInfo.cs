/*
 * Shows the clan sprite, PvP points and a countdown on the castle siege screen. RefreshLeftTime
 * stores the seconds left together with the real time of the call. Update then shows the remaining
 * time each frame. When time runs out it sends the go-home notification once, guarded by the
 * static bOver flag, which each refresh clears.
 */
using UnityEngine;

using WallyAlDente.Json;
using PrivetorLab.Core;
using PrideRo;

public class CastleSiegePvPInfo : MonoBehaviour
{
    public UISprite clanSprite;
    public UILabel pvpPts;
    public UILabel castleTimer;

    private float updateTime;
    private float leftTime;
    private bool bStart;

    public static bool bOver = false;

    // Use this for initialization
    void Start ()
    {
		UIEventListener.Get (clanSprite.gameObject).onClick = OnClanClicked;
    }

    void OnDisable ()
    {
        // Disabling stops the countdown until RefreshLeftTime is called again.
        this.updateTime = 0f;
        this.leftTime = 0f;
        this.bStart = false;
    }

    // Update is called once per frame
    void Update ()
    {
        if (!this.bStart) {
            return;
        }
        // Uses unscaled real time, so a change in game time scale does not alter the countdown; 60
        // seconds left, checked 15 seconds later, shows 45.
        float deltatime = this.leftTime - (Time.realtimeSinceStartup - this.updateTime);
        if (deltatime > 0) {
            this.castleTimer.text = Utils.FormatDowncount((int)deltatime);
        } else if (!bOver) {
            ApplicationFacade.Instance.SendNotification("menu_option_go_home");
            bOver = true;
        }
    }

    public void SetContent(int clan, int pvp, int leftSecs)
    {
        this.clanSprite.spriteName = CastleMarcher.GetCastleClanSprite(clan, false);
        this.pvpPts.text = pvp.ToString();
        this.RefreshLeftTime(leftSecs);
        return;
    }

    public void RefreshLeftTime(int leftSecs)
    {
        this.bStart = true;
        this.leftTime = leftSecs * 1f;
        this.updateTime = Time.realtimeSinceStartup;
        bOver = false;
    }

    public void SetPvP(int pvp)
    {
        this.pvpPts.text = pvp.ToString();
    }

    public void OnClanClicked(GameObject go)
    {
		MainContainer.ShowCastleStory();
    }

}
