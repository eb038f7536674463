/*
 * Animates the faction description: after a 1.5 s delay, or a click, the recruit card slides
 * right, then six tagged groups of marker objects flash in turn while each group's label prints
 * its text. Flash and FlashCallBack form a chain: each flash is a ping-pong fade whose first
 * tween, on finishing, advances currStep and flashes again. The group index is currStep / 2, so
 * each group flashes twice. A click during the delay starts the slide at once, and a click while
 * flashing jumps to Complete, which shows all labels and markers. objectCache holds the objects
 * ResetAllMark found, and StopFlash and Complete touch only those.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FactionDescView : MonoBehaviour
{
    public GameObject stageRoot;
    public GameObject descRoot;
    public GameObject cardRoot;
    public Card cardPrefab;
    public Card cardRecruit;
    public UISprite factionIcon;
    public UISprite costIcon;
    public UILabel costNumber;
    public UISprite levelIcon;
    public Animation anim;
    public EXT_PrintWriter[] descLable;

    /// <summary>
    /// Index-aligned with descKeys and descLable. ResetAllMark and Flash index descLable by tag
    /// index, and Complete indexes descKeys by label index, so the arrays need six entries each.
    /// </summary>
    private string[] flashObjTag = {
         "fte_faction_stage_1"
         , "fte_faction_stage_2"
         , "fte_faction_stage_3"
         , "fte_faction_stage_4"
         , "fte_faction_stage_5"
         , "fte_faction_stage_6"
    };

    private string[] descKeys = { "fte.desc.faction", "fte.desc.star", "fte.desc.cost", "fte.desc.evolve", "fte.desc.level", "fte.desc.hpAtk" };

    private Dictionary<string, List<GameObject>> objectCache = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Advances by one per finished flash; the group shown is currStep / 2.
    /// </summary>
    private int currStep = 0;
    private int currStage = 0; // 0: DelayMove, 1: StartFlash, 2: AllOn

    /// <summary>
    /// -1 means no label printed yet. It keeps the second flash of a group from reprinting that
    /// label.
    /// </summary>
    private int currPrinterIndex = -1;

    public UIEventListener.VoidDelegate nextStageClick;

	private void Awake()
	{

        cardRecruit = GameObject.Instantiate(cardPrefab) as Card;
        cardRecruit.transform.parent = cardRoot.transform;
        cardRecruit.transform.localPosition = Vector3.zero;
	}

	private void OnEnable()
	{
        // Runs on every enable, so each showing restarts the delay and rewinds the animation.
        StartCoroutine(DelayBeginFactionDesc());

        anim.Rewind();
        anim.Play();
	}

	private void OnDisable()
	{
        // Stops a pending delay so a hidden view never starts the slide.
        StopAllCoroutines();
	}

    public void SetContentRecuit(DeckItemVO item)
    {
        currStage = 0;

        // Resets whatever the previous ResetAllMark cached before the cache is rebuilt below.
        StopFlash();

        cardRecruit.SetContent(item);
        cardRoot.collider.enabled = true;
        cardRecruit.gameObject.transform.localPosition = Vector3.zero;
        if (item.clan == 1)
        {
            factionIcon.spriteName = "card_border_clan_camelot";
            costIcon.spriteName = "card_border_cost_camelot";
            levelIcon.spriteName = "card_border_level_camelot";
        }
        else
        {
            factionIcon.spriteName = "card_border_clan_druid";
            costIcon.spriteName = "card_border_cost_druid";
            levelIcon.spriteName = "card_border_level_druid";
        }
        costNumber.text = item.cost.ToString();

        // FindGameObjectsWithTag returns only active objects, so descRoot is briefly activated to
        // let its tagged children be found. It is then hidden again until OnMoveRight.
        descRoot.SetActive(true);
        ResetAllMark(true);
        descRoot.SetActive(false);
    }

    public void ResetAllMark(bool on)
    {
        objectCache.Clear();
        currPrinterIndex = -1;

        for (int i = 0; i < flashObjTag.Length; i++)
        {
            descLable[i].SetEmpty();
            
            List<GameObject> list = new List<GameObject>();
            objectCache.Add(flashObjTag[i], list);

            // The tag search covers the whole scene, so any active object with these tags is
            // collected, not only children of this view.
            foreach (GameObject go in GameObject.FindGameObjectsWithTag(flashObjTag[i]))
            {
                UIWidget widget = go.GetComponent<UIWidget>();
                if (widget != null)
                {
                    widget.color = Color.white;
                }
                go.SetActive(on);

                list.Add(go);
            }    
        }
    }

    public void Flash()
    {
        // For example, currStep 5 gives index 2, the "fte.desc.cost" group; after step 11 the
        // index reaches 6 and the chain stops.
        int currIndex = currStep / 2;
        if (currIndex >= 0 && currIndex < flashObjTag.Length)
        {
            if (currPrinterIndex != currIndex)
            {
                descLable[currIndex].SetText(DataStr.getString(descKeys[currIndex]));
                currPrinterIndex = currIndex;
            }

            List<GameObject> currObjList = objectCache[flashObjTag[currIndex]];
            for (int i = 0; i < currObjList.Count; i++)
            {
                currObjList[i].SetActive(true);

                TweenColor tw = TweenColor.Begin(currObjList[i], 0.5f, new Color(1f, 1f, 1f, 0f));
                tw.ResetToBegin();
                // From opaque white to transparent white, played once out and back by
                // PingPongOnce.
                tw.from = Color.white;
                Color currFrom;
                currFrom = tw.from;
                currFrom.a = 0f;
                tw.to = currFrom;
                tw.style = UITweener.Style.PingPongOnce;
                // Only the first object's tween calls back, so there is one callback per flash. A
                // group with no cached objects gives no callback and ends the chain.
                if (i == 0)
                {
                    tw.eventReceiver = this.gameObject;
                    tw.callWhenFinished = "FlashCallBack";
                }
                tw.Play(true);
            }
        }
    }

    public void Complete()
    {
        currStage = 2;

        // With currStage 2 and the collider off, OnClick has no case to run.
        cardRoot.collider.enabled = false;
        
        for (int i = 0; i < descLable.Length; i++)
        {
            descLable[i].SetText(DataStr.getString(descKeys[i]));
            descLable[i].Finish();
        }
                
        foreach (string key in objectCache.Keys)
        {
            foreach (GameObject go in objectCache[key])
            {
                UITweener tw = go.GetComponent<UITweener>();
                if (tw != null)
                {
                    tw.ResetToBegin();
                    tw.enabled = false;
                }
                UIWidget widget = go.GetComponent<UIWidget>();
                if (widget != null)
                {
                    widget.color = Color.white;
                }
                go.SetActive(true);
            }
        }
    }

    public void StopFlash()
    {
        foreach (string key in objectCache.Keys)
        {
            foreach (GameObject go in objectCache[key])
            {
                UIWidget widget = go.GetComponent<UIWidget>();
                if (widget != null)
                {
                    widget.color = Color.white;
                }
                UITweener tw = go.GetComponent<UITweener>();
                if (tw != null)
                {
                    tw.ResetToBegin();
                    tw.enabled = false;
                }

                go.SetActive(true);
            }
        }
    }

    public void FlashCallBack()
    {
        // Continues only while descRoot is shown, so hiding it halts the chain.
        if (descRoot.activeSelf)
        {
            currStep++;
            Flash();
        }
    }

    public IEnumerator DelayBeginFactionDesc()
    {
        yield return new WaitForSeconds(1.5f);
        BeginMoveRight();
    }

    public void BeginMoveRight()
    {
        // Tweens the card to local x 200 over 0.5 s. Its collider is off until OnMoveRight turns
        // it back on, so clicks during the move are ignored.
        TweenPosition tp = TweenPosition.Begin(cardRecruit.gameObject, 0.5f, new Vector3(200f, 0f, 0f));
        tp.ResetToBegin();
        tp.Play(true);
        tp.eventReceiver = this.gameObject;
        tp.callWhenFinished = "OnMoveRight";
        cardRoot.collider.enabled = false;
    }

    public void OnMoveRight()
    {
        currStage = 1;

        cardRoot.collider.enabled = true;

        descRoot.SetActive(true);
        ResetAllMark(false);
        currStep = 0;
        Flash();

        // Fires at the end of the slide, not on a click.
        if (nextStageClick != null)
        {
            nextStageClick(this.gameObject);
        }
    }

    private void OnClick()
    {
        switch (currStage)
        {
            case 0:
                // Cancels the pending delay so the slide does not start twice.
                StopAllCoroutines();
                BeginMoveRight();
                break;
            case 1:
                Complete();
                break;
        }
    }
}
