/*
 * Popup that shows reward slots, an optional event item icon, a star animation and an endurance
 * limit bonus. Awake records the reward grid's starting x and width so that setRewards can shift
 * the grid by the number of rewards. Enabling and disabling the object turns the shared screen
 * mask on and off. Closing plays a sound, sends reward_dialog_closed, hides the dialog and fires
 * closeCallback at most once.
 */
using UnityEngine;
using System.Collections;

public class BossTowerMapRewardDialog : MonoBehaviour
{
    public System.Action closeCallback;

    public GameObject rewardContainer;
    public ExtraReward[] rewards;

    public GameObject AddtionRewardTitleRoot;
    public GameObject MultiRewardsRoot;

    public GameObject CityEventRewardTitleRoot;

    public GameObject EnduranceRewardRoot;

    public ExtraReward SingleReward;
    public EXT_UITexture IconTex;
    public OTA_UITexture IconOTATex;
    public UILabel TitleTextForCityEvent;

    public UILabel TitleText;

    public Animator starAnimator;
    public Transform[] stars;
    public Transform[] starsPos;

    public UISprite icon;
    public UILabel plusPointLabel;
    public UILabel descLabel;

    /// <summary>
    /// Captured in Awake; setRewards offsets from this starting point on every call, so repeated
    /// calls do not add up shifts.
    /// </summary>
    private float initGridPosX;
    private float gridWidth;

    public void show(bool show = true)
    {
        gameObject.SetActive(show);
    }

    void Awake()
    {
        initGridPosX = rewardContainer.transform.localPosition.x;
        gridWidth = NGUIMath.CalculateRelativeWidgetBounds(rewardContainer.transform).size.x;
    }

    void OnEnable()
    {
        MainContainer.ShowScreenMask(true);
    }

    void OnDisable()
    {
        MainContainer.ShowScreenMask(false);
    }

    /// <summary>
    /// A null list hides both reward layouts and leaves the titles alone. A gradeScore above 0
    /// hides the addition title. With a non-negative eventItemId, it also shows that item's icon,
    /// through the OTA texture or the ext texture depending on the item.
    /// </summary>
    public void setRewards(QuestRewardNewVO[] rewardsList, int gradeScore = -1, int eventItemId = -1)
    {
        if (rewardsList == null)
        {
            MultiRewardsRoot.SetActive(false);
            SingleReward.gameObject.SetActive(false);
            return;
        }

        foreach(ExtraReward reward in rewards)
        {
            reward.gameObject.SetActive(false);
        }

        if (gradeScore > 0)
        {
            AddtionRewardTitleRoot.SetActive(false);

            if(eventItemId >= 0)
            {
                string imagePath = string.Empty;
                string imageFilename = string.Empty;
                string fullFilename = string.Empty;
                ResourcePathConfig.ItemPathConfig(1, eventItemId, ref imagePath, ref imageFilename, ref fullFilename);
                if (ResourcePathConfig.IsOTAItem(eventItemId))
                {
                    // ota Texture
                    if (IconOTATex != null)
                    {
                        IconOTATex.SetMiscRes(fullFilename);
                    }
                }
                else
                {
                    // ext texture
                    if (IconTex != null)
                    {
                        IconTex.setTexturePath(fullFilename);
                        IconTex.gameObject.SetActive(true);
                    }
                }
            }
        }
        else
        {
            AddtionRewardTitleRoot.SetActive(true);
        }

        // An empty list goes to the multi-reward branch, with every slot hidden.
        if (rewardsList.Length == 1)
        {
            MultiRewardsRoot.SetActive(false);
            SingleReward.gameObject.SetActive(true);
            // set content
            SingleReward.reward.SetContentCustomly(rewardsList[0]);
        }
        else
        {
            MultiRewardsRoot.SetActive(true);
            SingleReward.gameObject.SetActive(false);

            // Shifts the grid by an eighth of its width for each reward below four. For example, 2
            // rewards with a width of 400 move it 2 * 50 = 100 to the right, and 4 rewards leave
            // it at its start. rewards needs a slot for every entry in the list.
            rewardContainer.transform.localPosition = new Vector3(initGridPosX + (4-rewardsList.Length) *(gridWidth/8), 
                                                                    rewardContainer.transform.localPosition.y,
                                                                    rewardContainer.transform.localPosition.z
                );
            for (int i = 0; i < rewardsList.Length; ++i )
            {
                rewards[i].gameObject.SetActive(true);
                // set contents
                rewards[i].reward.SetContentCustomly(rewardsList[i]);
            }
        }
    }



    public void onCloseClick()
    {
        SoundHelper.PlaySFX("UI/Button/Battle/Retreat", 1); 
        ApplicationFacade.Instance.SendNotification("reward_dialog_closed", 1);
        show(false);
        // The callback is cleared after it runs, so a later close does not run it again.
        if (null != closeCallback)
        {
            closeCallback();
            closeCallback = null;
        }
    }

    public void SetTitleText(int orderId)
    {
        TitleText.text = orderId.ToString();
    }

    /// <summary>
    /// Plays the finish sound at 0.1 s, a second time 0.18 s later when n is at least 2, and a
    /// third time 0.15 s after that when n is at least 3; a higher n adds nothing.
    /// </summary>
    public IEnumerator playEffect(int n)
    {
        yield return new WaitForSeconds(0.1f);
        SoundHelper.PlaySFX("SFX/BossTower/Finish", 1);
        if (n >= 2)
        {
            yield return new WaitForSeconds(0.18f);
            SoundHelper.PlaySFX("SFX/BossTower/Finish", 1);
            if (n >= 3)
            {
                yield return new WaitForSeconds(0.15f);
                SoundHelper.PlaySFX("SFX/BossTower/Finish", 1);
            }
        }
    }

    public void SetStar(int count, Vector3[] pos, bool[] visible, float size)
    {
        if (starAnimator == null)
        {
            return;
        }

        // Any count other than 1 or 2, including 0, plays the three-star animation.
        if (count == 1)
        {
            starAnimator.Play("BossTowerMapRewardStar1");
            StartCoroutine(playEffect(1));
        }
        else if (count == 2)
        {
            starAnimator.Play("BossTowerMapRewardStar2");
            StartCoroutine(playEffect(2));
        }
        else
        {
            starAnimator.Play("BossTowerMapRewardStar3");
            StartCoroutine(playEffect(3));
        }

        int nextPosIndex = 0;
        // Every star is hidden first, and Move shows the visible ones again. Visible stars fill
        // the target slots in order: for example, visible {false, true, true} sends star 1 to
        // starsPos[0] and star 2 to starsPos[1]. pos, stars and visible are indexed together.
        for (int i = 0; i < visible.Length; i++ )
        {
            stars[i].gameObject.SetActive(false);
            if (visible[i])
            {
                stars[i].localScale = Vector3.one;
                stars[i].Find("star").localScale = new Vector3(size, size, 1.0f);
                StartCoroutine(Move(stars[i].gameObject, pos[i], starsPos[nextPosIndex]));
                ++nextPosIndex;
            }
        }
    }

    public IEnumerator Move(GameObject go, Vector3 pos, Transform target)
    {
        // Waits one frame before showing the star. It then places the star at pos in x and y,
        // keeping its z, flies it to the target over 0.7 s and almost instantly scales the inner
        // star to the target's scale.
        yield return 1;
        go.SetActive(true);
        Vector3 starPos = go.transform.position;
        starPos.x = pos.x;
        starPos.y = pos.y;
        go.transform.position = starPos;

        iTween.MoveTo(go, iTween.Hash("position", target.position, "easetype", iTween.EaseType.easeInExpo, "time", 0.7f));
        iTween.ScaleTo(go.transform.Find("star").gameObject, iTween.Hash("scale", target.localScale, "easetype", iTween.EaseType.easeInExpo, "time", 0.01f)); 
    }

    public void SetEnduranceLimitIncrease(int increase)
    {
        // Only a positive increase shows the bonus row; zero or a negative value hides it.
        if(increase > 0)
        {
            EnduranceRewardRoot.SetActive(true);
            plusPointLabel.text = "+" + increase.ToString();
            descLabel.text = DataStr.getString("bossTower.floor.finishEndPtLimit");
        }
        else
        {
            EnduranceRewardRoot.SetActive(false);
        }
    }
}
