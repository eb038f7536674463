using System;
using UnityEngine;

public class SigleCard : MonoBehaviour {
	public UISprite spr_stars;
	public UILabel lab_time;

    private BoxCollider mBoxCollider;

	private int mRemainTime = 0;	//  s
	private int mStatus = -1;
	private int mStar = 2;
	private readonly Vector3 starSize = new Vector3 (56f,56f,0f);

	public  Action<SigleCard> OnCardClickAction;
	public Action<int> OnMergeTimeUpEvent;

	public int Status{
		get{return mStatus;}
		set{ 
			mStatus = value;
			this.UpdateStatus ();}
	}

	public int MStar{ get{ return mStar;}}

	/// <summary>
	/// init
	/// </summary>
	void Awake(){
        // Added with +=, so other click handlers on this object are kept.
        UIEventListener.Get(this.gameObject).onClick +=OnCardClick;

        this.mBoxCollider = GetComponent<BoxCollider>();
        // Replaces any label set in the inspector with the first UILabel in children.
        this.lab_time = GetComponentInChildren<UILabel>();
	}

	/// <summary>
	/// set content
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="isEndding">If set to <c>true</c> is endding.</param>
	public void SetCard(int star,bool isEndding = false) {
		this.mStar = star;

		this.SetStar ();
	}

	/// <summary>
	/// sets the star.
	/// </summary>
	private void SetStar() {
		Vector3 v3 = starSize;
		v3.x *= MStar;
		this.spr_stars.transform.localScale = v3;
	}

	/// <summary>
	/// Updates the status.
	/// </summary>
	private void UpdateStatus() {
        // Status 1 with time remaining blocks clicks and shows the countdown. At zero it shows the
        // collect text and clicks are allowed. Other values only reset the label.
        this.mBoxCollider.enabled = true;
        this.lab_time.text = string.Empty;

		switch (this.Status) {
		case -1:    //choose
			this.lab_time.gameObject.SetActive (false);
			break;
		case 1:     // in merge or can be merge
			this.lab_time.gameObject.SetActive (true);

			if (this.mRemainTime > 0) {
                this.mBoxCollider.enabled = false;
				this.lab_time.text = PrideRo.Utils.FormatDowncountByHour(this.mRemainTime);
			} else  {
                this.mBoxCollider.enabled = true;
                this.lab_time.text = DataStr.getString("MagicShip.window.02");      // get
			}
			break;
		}
	}

	/// <summary>
	/// Sets the remain time.
	/// </summary>
	/// <param name="time">Time.</param>
	/// <param name="view">View.</param>
	public void SetRemainTime(int time,MagicBoatView view) {
		this.mRemainTime = time;

		// Each call adds another subscription; the view clears TimeRepeat before calling this.
		view.TimeRepeat += SetMergeTime;
	}

    /// <summary>
    /// Raises the card click event.
    /// </summary>
    /// <param name="go">Go.</param>
    public void OnCardClick(GameObject go) {
        if (this.OnCardClickAction != null) {
            this.OnCardClickAction(this);
        }
    }

	/// <summary>
	/// Sets the merge time.
	/// </summary>
    private void SetMergeTime() {
        // Counts down one per TimeRepeat tick and raises the time-up event once, on the tick that
        // reaches 0.
        if (this.mRemainTime <= 0) {
            return;
        }
        this.mRemainTime --;
        this.UpdateStatus();

        if (this.mRemainTime <= 0 && this.OnMergeTimeUpEvent != null) {
            this.OnMergeTimeUpEvent(this.mStar);
        }
    }
}
