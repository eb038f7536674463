/*
 * Shows a click check: a card, optional rewards and a circle placed at a random spot over the
 * card. Clicking the circle reports success; clicking the background costs one try, with a
 * 2-second cooldown between counted misses, and running out of tries reports failure. Both
 * outcomes build a VerifyResult from the VerifyVO and pass it to the verifycode_proxy, and success
 * also sends the notification that makes the mediator pop this module. Clear destroys the spawned
 * card and reward objects.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class VerifyCodeView : MonoBehaviour 
{
    public GameObject mVerifyCircle;
    public GameObject mBackground;
    public Transform mCardParent;
    public UILabel mRemainNums;
    public UILabel mDescLabel;
    public UILabel mTitleLabel;
    public CardSimple mSimCardPrefab;
    private CardSimple mSimCardObj;
    public CardMultiLayer mMulCardPrefab;
    private CardMultiLayer mMulCardObj;
    public CommonReward mRewardPrefab;
    public Transform mRewardParent;
    private List<CommonReward> mRewardObjList;
    private DeckItemVO mDeckData;
    private QuestRewardVO mReward;
    private VerifyCodeParam mVerifyParam;
    /// <summary>
    /// Replaced by the VerifyVO's canTry in SetContent.
    /// </summary>
    private int mVerifyCount = 3;
    private float intervalTime = 0;


	void Awake () 
    {
    }
	
	// Use this for initialization
	void Start () 
    {
	}

	// Update is called once per frame
	void Update () 
    {
	    // Counts the miss cooldown down each frame; it ends at or just below 0.
	    if(intervalTime > 0)
        {
            intervalTime -= Time.deltaTime;
        }
	}

    public void SetContent(VerifyCodeParam verifyParam)
    {
        // All three parts are needed; with any missing, nothing on the view changes.
        if(verifyParam == null || verifyParam.deckItemVo == null || verifyParam.verifyVo == null)
        {
            HDebug.LogError("the verifyParam is null !");
            return;
        }
        // Resets the cooldown so the first miss of a new check always counts.
        intervalTime = 0;
        mVerifyParam = verifyParam;
        mVerifyCount = verifyParam.verifyVo.canTry;
        mDeckData = verifyParam.deckItemVo;
        
        mReward = verifyParam.verifyVo.rwd;
        AddTriggerListener();
        InitCardView();
        InitRewardsView();
        InitCirclePos();
        SetRemainCount();
        mDescLabel.text = DataStr.getString("antibot.desc", mVerifyCount);
    }

    private void AddTriggerListener()
    {
        UIEventListener.Get(mVerifyCircle).onClick = OnVerifySuc;
        UIEventListener.Get(mBackground).onClick = OnVerfiyFailed;
    }
    
    private void InitCardView()
    {
        // resType 0 spawns the simple card and 1 the multi-layer card; any other value shows no
        // card. The copy's collider is turned off so the card takes no clicks.
        if(mDeckData.resType == 0)
        {
            mSimCardObj = UnityEngine.Object.Instantiate(mSimCardPrefab) as CardSimple;
            mSimCardObj.transform.parent = mCardParent;
            mSimCardObj.transform.localPosition = new Vector3(0, 0, 0);
            mSimCardObj.transform.localScale = new Vector3(1, 1, 1);
            mSimCardObj.transform.GetComponent<BoxCollider>().enabled = false;
            mSimCardObj.SetContent(mDeckData);
        }
        else if(mDeckData.resType == 1)
        {
            mMulCardObj = UnityEngine.Object.Instantiate(mMulCardPrefab) as CardMultiLayer;
            mMulCardObj.transform.parent = mCardParent;
            mMulCardObj.transform.localPosition = new Vector3(0, 0, 0);
            mMulCardObj.transform.localScale = new Vector3(1, 1, 1);
            mMulCardObj.transform.GetComponent<BoxCollider>().enabled = false;
            mMulCardObj.SetContent(mDeckData);
        }
    }

    private void InitRewardsView()
    {
        if (mReward == null) return;
        mRewardObjList = new List<CommonReward>();
        // Rewards sit in a row 125 units apart starting at x = 54, e.g. the third at x = 304, and
        // drag with the parent's panel.
        for (int i = 0; i < mReward.extra.Length; i++)
        {
            RewardItemVO rewardVo = mReward.extra[i];
            CommonReward tReward = UnityEngine.Object.Instantiate(mRewardPrefab) as CommonReward;
            tReward.transform.parent = mRewardParent;
            tReward.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = mRewardParent.GetComponent<UIDraggablePanel>();
            tReward.transform.localScale = Vector3.one * 1.5f;
            tReward.transform.localPosition = new Vector3(54 + i * 125, -56, -4);
            tReward.SetContentCustomly(rewardVo.type, rewardVo.subtype, rewardVo.count, true, false, true, false, false);
            tReward.openCardProfile = false;
            mRewardObjList.Add(tReward);
        }
    }

    private void InitCirclePos()
    {
        // Keeps the circle inside a 360 by 540 area centred on the card parent, inset by half the
        // circle's x scale. E.g. scale 60 with the parent at the origin gives x from -150 to 150
        // and y from -240 to 240.
        float sizeR = mVerifyCircle.transform.localScale.x * 0.5f;
        float parentW = 360f;
        float parentH = 540f;
        Vector3 vecParent = mCardParent.localPosition;

        //  移动范围
        float rangeL = vecParent.x - parentW * 0.5f + sizeR;
        float rangeR = vecParent.x + parentW * 0.5f - sizeR;
        float rangeT = vecParent.y - parentH * 0.5f + sizeR;
        float rangeB = vecParent.y + parentH * 0.5f - sizeR;

        //  设置位置
        Vector3 vec = new Vector3(UnityEngine.Random.Range(rangeL, rangeR), 
                                  UnityEngine.Random.Range(rangeT, rangeB), mVerifyCircle.transform.localPosition.z);
        mVerifyCircle.transform.localPosition = vec;
    }

    private void OnVerifySuc(GameObject sender)
    {
        //  响应业务逻辑
        HandleResult(VerifyCodeProxy.Result.Suc);
    }

    private void OnVerfiyFailed(GameObject sender)
    {
        // Background clicks within 2 seconds of a counted miss are ignored.
        if(intervalTime <= 0)
        {
            intervalTime = 2;
            // With 3 tries, the third counted miss brings the count to 0 and fails; earlier misses
            // only pulse the remaining-count label.
            mVerifyCount--;
            if (mVerifyCount <= 0)
            {
                HandleResult(VerifyCodeProxy.Result.Fail);
            }
            else
            {
                //  播放动画
                BeginRemainLabelAnim();
            }
        }
    }

    private void HandleResult(VerifyCodeProxy.Result result)
    {
        // Only success sends the result notification that pops this module; failure only calls the
        // proxy.
        if(result == VerifyCodeProxy.Result.Suc)
        {
            ApplicationFacade.Instance.SendNotification("module_verifycode_result");
        }
        VerifyCodeProxy verifyProxy = ApplicationFacade.Instance.RetrieveProxy("verifycode_proxy") as VerifyCodeProxy;
        VerifyCodeProxy.VerifyResult verifyResult = new VerifyCodeProxy.VerifyResult();
        verifyResult.checkOp = mVerifyParam.verifyVo.checkOp;
        verifyResult.param = mVerifyParam.verifyVo.parameter;
        verifyResult.result = result;
        verifyProxy.NotifyServerVerifyResult(verifyResult);
    }

    //============================ED_CLEAR======================
    public void Clear()
    {
        ClearObj();
    }

    private void SetRemainCount()
    {
        // Clamps at 0 so the label never shows a negative count.
        int num = mVerifyCount >= 0 ? mVerifyCount : 0;
        mRemainNums.text = num.ToString();
    }

    private void BeginRemainLabelAnim()
    {
        // Scales the label to 60 by 60 and back once over one second; the shown count changes only
        // when the pulse ends.
        TweenScale tScale = TweenScale.Begin(mRemainNums.gameObject, 1, new Vector3(60, 60, 0));
        tScale.method = UITweener.Method.EaseOut;
        tScale.style = UITweener.Style.PingPongOnce;
        tScale.onFinished = OnRemainLabelAnimFinished;
    }

    private void OnRemainLabelAnimFinished(UITweener tweener)
    {
        SetRemainCount();
    }
    private void OnEnable()
    {
    }
    //==================================Clear======================
    private void ClearObj()
    {
        // Each spawned object is destroyed and its reference dropped, so the next SetContent
        // starts from an empty card and reward area.
        if (mSimCardObj != null)
        {
            GameObject.DestroyImmediate(mSimCardObj.gameObject);
            mSimCardObj = null;
        }
        if (mMulCardObj != null)
        {
            GameObject.DestroyImmediate(mMulCardObj.gameObject);
            mMulCardObj = null;
        }
        if (mRewardObjList != null)
        {
            for (int i = 0; i < mRewardObjList.Count; i++)
            {
                GameObject.DestroyImmediate(mRewardObjList[i].gameObject);
            }
            mRewardObjList.Clear();
            mRewardObjList = null;
        }
    }

    private void OnDestroy()
    {
    }
}
