/*
 * Holds the sign-up form and its reward preview. OnClickSignup checks the inputs locally and
 * raises singupHandler only when every check passes. The subscribed mediator then sends the
 * request and reports server errors back through SetServerReply. ResetContent empties the form and
 * builds reward items under rewardParent, and ClearRewards destroys them again.
 */
using UnityEngine;
using PrideRo;
using System;

public class SettingSignUpView : MonoBehaviour {

    public UIInput email;
    public UIInput password;
    public UIInput confirmPassword;

    public UILabel tip_passwd;
    public UILabel tip_passwd_confirm;
    public UILabel tip_server_reply;
    public UILabel tip_email;

    public event EventHandler<EventArgs> singupHandler;
    public event EventHandler<EventArgs> closeHandler;

    public CommonReward rewardPrefab;
    public Transform rewardParent;
    public Card cardPrefab;

    void Awake()
    {
    }

	/// <summary>
	/// Every check runs, so all failing tips show together instead of stopping at the first. The
	/// email only needs one character, but the password needs at least 7, so a 6-character password
	/// shows tip_passwd even when the confirmation matches.
	/// </summary>
	public void OnClickSignup()
	{
        this.ClearTips();
        bool proceed = true;
        if (email.text.Length < 1)
        {
            this.tip_email.gameObject.SetActive(true);
            proceed = false;
        }
        if (password.text.Length < 7)
        {
            this.tip_passwd.gameObject.SetActive(true);
            proceed = false;
        }
        if (!password.text.Equals(confirmPassword.text))
        {
            this.tip_passwd_confirm.gameObject.SetActive(true);
            proceed = false;
        }
        if (proceed && singupHandler != null)
        {
            singupHandler(this, EventArgs.Empty);
        }
	}

    public void OnClickClose()
    {
        if (closeHandler != null)
        {
            closeHandler(this, EventArgs.Empty);
        }
    }

    public void ClearTips()
    {
        this.tip_email.gameObject.SetActive(false);
        this.tip_passwd.gameObject.SetActive(false);
        this.tip_passwd_confirm.gameObject.SetActive(false);
        this.tip_server_reply.gameObject.SetActive(false);
    }

    public void ClearRewards()
    {
        if (this.rewardParent != null)
        {
            // No increment is needed: DestroyImmediate removes the child at once, so childCount
            // drops and index 0 always points at the next remaining child until none are left.
            for (int i = 0; i < this.rewardParent.childCount;)
            {
                GameObject.DestroyImmediate(this.rewardParent.GetChild(i).gameObject);
            }
        }
    }
    /// <summary>
    /// Existing reward objects are not removed here; ClearRewards removes them when the module is
    /// switched out.
    /// </summary>
    public void ResetContent(SignUpPrivetorReward rewards)
    {
        this.ClearTips();
        this.email.text = string.Empty;
        this.password.text = string.Empty;
        this.confirmPassword.text = string.Empty;
        this.SetRewards(rewards);

    }
    public void SetServerReply(string err)
    {
		Utils.SetLabel(tip_server_reply, err);

        this.tip_server_reply.gameObject.SetActive(true);
    }
    /// <summary>
    /// Each reward takes the next slot at x = 54 + idx * 125, so slots 0, 1 and 2 sit at 54, 179
    /// and 304. idx advances for every reward, including one with neither a card nor an extra,
    /// which leaves an empty slot.
    /// </summary>
    private void SetRewards(SignUpPrivetorReward rewards)
    {
        if (this.rewardParent == null)
            return;
        if (rewards == null)
            return;

        int idx = 0;

        foreach (QuestRewardNewVO rew in rewards.rewards)
        {
            DeckItemVO card = rew.card;
            if (card != null)
            {
                Card c = GameObject.Instantiate(this.cardPrefab) as Card;
                c.transform.parent = this.rewardParent;
                // Card rewards are scaled to 0.84, show their count as "x" plus the count, and
                // have the card name hidden.
                c.transform.localScale = Vector3.one * 0.84f;
                c.transform.localPosition = new Vector3(54 + idx * 125, -56, -4);
                c.SetContent(card);
                if (c.lb_num != null)
                {
                    c.lb_num.text = "x" + rew.count;
                    c.lb_num.transform.localScale = new Vector3(40, 40,1);
                }
                c.lb_name.gameObject.SetActive(false);
            }
            else if (rew.extra != null)
            {
                CommonReward cr = GameObject.Instantiate(this.rewardPrefab) as CommonReward;
                cr.transform.parent = this.rewardParent;
                //add draggable
                cr.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = this.rewardParent.GetComponent<UIDraggablePanel>();
                cr.transform.localScale = Vector3.one * 1.5f;
                cr.transform.localPosition = new Vector3(54 + idx * 125, -56, -4);
				cr.SetContentCustomly(rew.extra.type , rew.extra.subtype , rew.count, true, false, true, false);
				cr.openCardProfile = false;
            }
            idx++;
        }
    }
}
