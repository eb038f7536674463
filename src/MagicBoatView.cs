/*
 * Drives the magic boat screen. It registers its mediator on Awake, sets up one card per star from
 * the proxy config, and switches between star choice and the merge view. Clicking a star card
 * either collects a running merge through OnCollectionCardEvent, or opens the merge view with
 * cards one star lower that are neither parted nor locked. Update raises TimeRepeat about once a
 * second. SetContent and SetSigleCard clear it, then the star cards subscribe again, and the merge
 * view subscribes when it opens.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MagicBoatView : MonoBehaviour {
	public Transform anchor;

	public Transform transMergeView;
	public Transform transTargetView;
	public TopStatusBar topBarPrefab;
	private TopStatusBar topBarEntity;

	private MagicBoatMergeView	mergeView;

	private SigleCard[] allSigleCard;
	private DeckItemVO[]	list_Items;
    private List<DeckItemVO> list_ItemsToShow;
	private Dictionary<int, DeckItemVO[]> dic_previewItems;  //key :star  value : items by star

	public Action<int> OnCollectionCardEvent;   //get by star
	public Action<int> OnMergeTimeUpEvent;
	public Action TimeRepeat;

	private MagicBoatProxy magicProxy;
	/// <summary>
	/// Seconds accumulated since the last tick.
	/// </summary>
	private float mTs = 0f;
	private int chooseStar = 0;
	/// <summary>
	/// True while the merge view is showing. ShowView uses it to reopen the merge view, and the
	/// merge view uses it to decide whether to restore its cached choice.
	/// </summary>
	[HideInInspector]
	public bool isMerge = false;

	private readonly string BGName = "bg_magicBoat";

    
    // is magicProxy timeEnd
    private bool isEndding{
        get {
            if(magicProxy== null)
                return false;
            
            return magicProxy.GetTimeUseTimeStamp() <= 0;
        }
    }

    // init
    void Awake(){
		this.Init ();
	}

	private void Init(){
        ApplicationFacade.Instance.RegisterMediator(new MagicBoatMediator(this));

		this.allSigleCard = GetComponentsInChildren<SigleCard> ();
        this.mergeView = this.transMergeView.GetComponent<MagicBoatMergeView>();
        this.list_ItemsToShow = new List<DeckItemVO>();


        if (this.topBarEntity == null) {
            this.topBarEntity = Instantiate(this.topBarPrefab) as TopStatusBar;
            this.topBarEntity.transform.parent = anchor;
            this.topBarEntity.transform.localPosition = Vector3.zero;
            this.topBarEntity.transform.localScale = Vector3.one;

            this.topBarEntity.goHomeLoadInfo = true;
        }

        this.topBarEntity.HideAll();
	}

    /// <summary>
    /// Sets up the view
    /// </summary>
    /// <param name="list">card datas.</param>
    /// <param name="mergeDeleage">function of merging</param>
    public void SetContent(DeckItemVO[] list,Action<List<int>, int,int> mergeDeleage = null) {

		if(magicProxy== null)
			magicProxy = ApplicationFacade.Instance.RetrieveProxy("MagicBoatProxy") as  MagicBoatProxy;

		// Clears earlier subscribers before the star cards subscribe again.
		this.TimeRepeat = null;
		this.topBarEntity.ShowTitle(true,DataStr.getString("MagicShip.window.01"));
        this.list_Items = list;

        this.SetSigleCard();
		this.mergeView.OnMergeEvent = mergeDeleage;
    }

	/// <summary>
	/// Shows the view.
	/// </summary>
	public void ShowView(){
        MainContainer.SetOTABackground (this.BGName, true);

        if (isMerge) {
            this.Show(false);
        } else {
            this.Show ();
        }
	}

	private void SetSigleCard(){
		
		SigleBoatVO[] vos = magicProxy.magicBoatConfig.star;
		this.TimeRepeat = null;

		for (int i = 0, length = this.allSigleCard.Length; i < length; i++) {
			this.allSigleCard [i].OnCardClickAction = this.OnCardClick;
			this.allSigleCard [i].OnMergeTimeUpEvent = this.MergeTimeUp;
			// Cards are numbered from star 2 upward. Each card takes its remaining time and status
			// from the config entry with the same star.
			this.allSigleCard [i].SetCard (i + 2, this.isEndding);        //set base info

			for (int j = 0, lg = vos.Length; j < lg; j++) {
				if (this.allSigleCard [i].MStar == vos [j].star) {
					this.allSigleCard [i].SetRemainTime (vos [j].reTime,this);		//set time
					this.allSigleCard [i].Status = vos [j].status;		//set status
				}
			}
		}
	}

	// Update is called once per frame
	// timesystem check
	void Update () {
		if (this.TimeRepeat == null)
			return;
		
		mTs += Time.deltaTime;
		// Fires once more than a second has built up, then resets to zero and drops the excess.
		// Ticks therefore run slightly slower than once per second.
		if (this.mTs > 1.0f) {	// can be 'LateUpdate' if precise time is required
			this.TimeRepeat ();
			this.mTs = 0f;
		}
	}

	private void Show(bool showTarget = true){
		this.transTargetView.gameObject.SetActive (showTarget);
		this.transMergeView.gameObject.SetActive (!showTarget);

		if (showTarget) {
			this.topBarEntity.Hide(EStatusComponentID.ESC_Gold);
			this.mergeView.Clear();
		} else {
			
			this.GetLitToShow ();
			ApplicationFacade.Instance.SendNotification ("showSideToolBar", "module_magicboat_merge");
			// isMerge still holds its previous value here, and it tells the merge view whether to
			// restore its cached choice.
			this.mergeView.SetContent (this.chooseStar, this.list_ItemsToShow,this.isMerge,this);
			this.topBarEntity.SetStatusValue (EStatusComponentID.ESC_Gold, null);
		}

		this.isMerge = !showTarget;
	}

	/// <summary>
	/// Merges the time up.
	/// </summary>
	/// <param name="star">Star.</param>
	private void MergeTimeUp(int star){
		if (this.OnMergeTimeUpEvent != null) {
			this.OnMergeTimeUpEvent (star);
		}
	}

	/// <summary>
	/// Raises the card click event.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnCardClick(SigleCard obj) {
		chooseStar = obj.MStar;

        // check idle
        if (magicProxy.GetTimeUseTimeStamp() <= 0 && !magicProxy.ChekcCardIsInMerge(chooseStar)) {
            // With no time left and no merge running for this star, a confirmation message is
            // shown instead of the merge view.
            ConfirmationVO vo = new ConfirmationVO(DataStr.getString("error.10831"),string.Empty,1,null,false);
            ApplicationFacade.Instance.SendNotification("showConfirmation",vo);
            return;
        }


        if(magicProxy.ChekcCardIsInMerge(chooseStar)) {
			if (this.OnCollectionCardEvent != null) {
				this.OnCollectionCardEvent (this.chooseStar);
			}
		}else	{
			this.Show (false);
		}
	}

	/// <summary>
	/// Gets the card list to show.
	/// </summary>
	private void GetLitToShow(){
		this.list_ItemsToShow.Clear ();
		for (int i = 0, length = this.list_Items.Length; i < length; i++) {
			DeckItemVO vo = this.list_Items [i];

			// Candidates are cards one star below the chosen star; for example, 2-star cards for
			// the 3-star boat.
			if (vo.star == chooseStar - 1 && !vo.IsParted && !vo.IsLocked) {
				this.list_ItemsToShow.Add (vo);
			}
		}
	}
}
