/*
 * Runs a short questionnaire in one panel. Steps are built locally as QuestionVO entries keyed by
 * ids 1 to 5, and the id also picks the layout through QUESTION_MODE: choice rows for 1 and 2, a
 * text input for 3 and 4, and a bare commit step for 5. SetQuestion opens a step; checking a row
 * stores the chosen entity, and the commit click sends a SubmitSurveyVO through OnCommitEvent,
 * plays the gem reward animation and follows the chosen answer's redirect. A step lookup that
 * finds nothing marks the panel hidden and plays its scale tween backwards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;

/// <summary>
/// 问卷调查
/// </summary>
public class QuestionnaireView : MonoBehaviour
{
    /// <summary>
    /// Values match QuestionVO.qid, which is cast to this enum to choose layout, visibility and
    /// whether commit is allowed.
    /// </summary>
    public enum QUESTION_MODE
    {
        NULL = 0,
        QUESTION_ONE = 1,
        QUESTION_TWO = 2,
        INPUT_ADVERTISEMENT = 3,
        INPUT_OTHER = 4,
        COMMIT = 5
    }


    public TweenScale tween_Bg;
    public UniformTweenPosition tweenPos_BgTitle;
    public UniformTweenPosition tweenPos_Button;
    public UniformTweenPosition tweenPos_GemFlyEffect;
    public UniformTweenScale tweenSca_GemFlyEffect; 

    public UILabel lab_Title;
    public UILabel lab_ButtonGemCount;
    public UILabel lab_gemsFlyCount;
    public UITable tab_choose;
    public UIInput uiInput_inputLable;
    public UIImageButton imgButton_commitButton;

    public GameObject go_choose;
    public GameObject go_input;
    public GameObject go_commitButton;

    private TweenScale tweenScale_view;

    private BoxCollider col_CommitButton;

    private ChooseBoxItem[] arr_chooseBox;

    private QuestionVO curQuestion;
    private QuestionnarieEntity curChooseQuestion;

    private Dictionary<int, QuestionVO> dic_QuestionController;

    private bool hide = false;

    Vector3 bgScale;
    Vector3 titlePos;
    Vector3 commitButtonPos;

    #region SIZE
    /// <summary>
    /// Background sizes and title offsets per layout; the commit button goes to the negated title
    /// offset, e.g. (0, -220, 0) for the normal layout.
    /// </summary>
    private readonly Vector3 TYPE_NORMAL_BG_SCALE = new Vector3(650, 550, 0);
    private readonly Vector3 TYPE_INPUT_BG_SCALE = new Vector3(650, 350, 0);
    private readonly Vector3 TPYE_COMMIT_BG_SACLE = new Vector3(650, 200, 0);
    private readonly Vector3 TYPE_NORMAL_LABEL_POS = new Vector3(0, 220, 0);
    private readonly Vector3 TYPE_INPUT_LABEL_POS = new Vector3(0, 130, 0);
    private readonly Vector3 TYPE_COMMIT_LABEL_POS = new Vector3(0, 50, 0);
    #endregion

    public Action<SimpleEventArgs> OnCommitEvent;
    //退出事件
    public Action OnExitEvent;

    public void SetQuestion(int qid) 
    {
        hide = false;
        // Id 0 is treated as the first step; an unknown id leaves curQuestion null through
        // TryGetValue, so UpdateContent takes its closing branch.
        qid = qid == 0 ? 1 : qid;
        dic_QuestionController.TryGetValue(qid , out curQuestion);
        UpdateContent();
        tweenScale_view.Play(true);
        MainContainer.ShowScreenMask(true, false,false ,null , null, 0.6f);

       
    }

    void Awake()
    {
        Attach();
    }

    private void OnDisable()
    {
        // Removes the screen mask that SetQuestion shows.
        MainContainer.ShowScreenMask(false, false, false ,null , null, 0.6f);
        EscapeResponseManager.UnRegisterResponse(gameObject);
    }

    private void Attach()
    {
        // Rows are found once here; their count caps how many answers a step can show.
        arr_chooseBox = transform.FindChild("Choose/Content").GetComponentsInChildren<ChooseBoxItem>();
        tweenScale_view = gameObject.GetComponent<UniformTweenScale>();
        col_CommitButton = tweenPos_Button.GetComponent<BoxCollider>();
        UIEventListener.Get(go_commitButton).onClick = OnCommitClick;

        EscapeResponseManager.RegisterResponse(gameObject, "OnAndroidBackClick", 0);
        tweenPos_GemFlyEffect.gameObject.SetActive(false);

        InitQuestionData();
    }

    private void InitQuestionData()
    {
        // Steps and redirects are fixed here: step 1's answers lead to steps 5 and 2, step 2's to
        // 0, 3, 0 and 4. No step has id 0, so committing such an answer ends the questionnaire.
        dic_QuestionController = new Dictionary<int, QuestionVO>();
        var qen1 = new QuestionnarieEntity(1, 5, "Questionnaire.Answer.01");
        var qen2 = new QuestionnarieEntity(2, 2, "Questionnaire.Answer.02");
        QuestionnarieEntity[] arr1 = { qen1, qen2 };

        var qen3 = new QuestionnarieEntity(1, 0, "Questionnaire.Answer.03");
        var qen4 = new QuestionnarieEntity(2, 3, "Questionnaire.Answer.04");
        var qen5 = new QuestionnarieEntity(3, 0, "Questionnaire.Answer.05");
        var qen6 = new QuestionnarieEntity(4, 4, "Questionnaire.Answer.06");
        QuestionnarieEntity[] arr2 = { qen3, qen4, qen5, qen6 };

        QuestionVO question_one = new QuestionVO(1, 20, "Questionnaire.Ask.01", arr1);
        QuestionVO question_two = new QuestionVO(2, 30, "Questionnaire.Ask.02", arr2);

        QuestionVO question_three = new QuestionVO(3, 50, "Questionnaire.Ask.03", null);
        QuestionVO question_four = new QuestionVO(4, 50, "Questionnaire.Ask.04", null);
        QuestionVO question_five = new QuestionVO(5, 80, "Questionnaire.welcomeBack", null);

        dic_QuestionController.Add(question_one.qid, question_one);
        dic_QuestionController.Add(question_two.qid, question_two);
        dic_QuestionController.Add(question_three.qid, question_three);
        dic_QuestionController.Add(question_four.qid, question_four);
        dic_QuestionController.Add(question_five.qid, question_five);
    }

    private void ChangeContent()
    {
        // Follows the chosen answer's redirect; with no choice, as on the input and commit steps,
        // curQuestion becomes null and the panel closes. The choice is cleared so it can't carry
        // into the next step.
        if (curChooseQuestion != null)
        {
            dic_QuestionController.TryGetValue(curChooseQuestion.redirect, out curQuestion);
            curChooseQuestion = null;
        }
        else
        {
            curQuestion = null;
        }

        // Unchecks every row before the new step refills them.
        UpdeteChooseBox(true);
        UpdateContent();
    }

    private void UpdateContent()
    {
        // Defaults to the input layout, which step 1 also uses since its case changes nothing.
        bgScale = TYPE_INPUT_BG_SCALE;
        titlePos = TYPE_INPUT_LABEL_POS;
        commitButtonPos = -TYPE_INPUT_LABEL_POS;
        if (curQuestion == null)
        {
            hide = true;
            tweenScale_view.Play(false);
        }
        else
        {
            switch ((QUESTION_MODE)(curQuestion.qid))
            {
                case QUESTION_MODE.QUESTION_ONE:
                    break;
                case QUESTION_MODE.QUESTION_TWO:
                    bgScale = TYPE_NORMAL_BG_SCALE;
                    titlePos = TYPE_NORMAL_LABEL_POS;
                    commitButtonPos = -TYPE_NORMAL_LABEL_POS;
                    break;
                case QUESTION_MODE.INPUT_ADVERTISEMENT:
                    bgScale = TYPE_INPUT_BG_SCALE;
                    titlePos = TYPE_INPUT_LABEL_POS;
                    commitButtonPos = -TYPE_INPUT_LABEL_POS;
                    break;
                case QUESTION_MODE.INPUT_OTHER:
                    bgScale = TYPE_INPUT_BG_SCALE;
                    titlePos = TYPE_INPUT_LABEL_POS;
                    commitButtonPos = -TYPE_INPUT_LABEL_POS;
                    break;
                case QUESTION_MODE.COMMIT:
                    bgScale = TPYE_COMMIT_BG_SACLE;
                    titlePos = TYPE_COMMIT_LABEL_POS;
                    commitButtonPos = -TYPE_COMMIT_LABEL_POS;
                    break;
            }
        }
        // Each tween starts from the element's current transform, so a layout change animates from
        // wherever the previous step left it.
        tween_Bg.from = tween_Bg.transform.localScale;
        tween_Bg.to = bgScale;
        tween_Bg.ResetToBegin();

        tweenPos_BgTitle.from = tweenPos_BgTitle.transform.localPosition;
        tweenPos_BgTitle.to = titlePos;
        tweenPos_BgTitle.ResetToBegin();

        tweenPos_Button.from = tweenPos_Button.transform.localPosition;
        tweenPos_Button.to = commitButtonPos;
        tweenPos_Button.ResetToBegin();

        tween_Bg.Play(true);
        tweenPos_BgTitle.Play(true);
        tweenPos_Button.Play(true);

        UpdateShow();
        SetContent();
    }

    private void SetContent()
    {
        if (curQuestion == null)
        {
            return;
        }
        // Rows past the answer count are hidden; every row gets the selection callback, hidden or
        // not.
        var length = curQuestion.questions == null ? 0 : curQuestion.questions.Length;
        for (int i = 0, c = arr_chooseBox.Length; i < c; i++)
        {
            arr_chooseBox[i].OnStateChageEvent = OnChooseItemActive;
            arr_chooseBox[i].gameObject.SetActive(i < length);
            if (i < length)
            {
                arr_chooseBox[i].SetContent(curQuestion.questions[i]);
            }
        }

        // Re-lays out the table after rows were shown or hidden.
        tab_choose.Reposition();

        CheckCommitButtonEnable();
        lab_Title.text = DataStr.getString(curQuestion.titleContent);
        lab_ButtonGemCount.text = DataStr.getString("Questionnaire.Receive") + "  " + curQuestion.rewardCount.ToString();
    }

    private void UpdateShow()
    {
        // A null step falls back to mode 1, leaving the choice area visible while the panel
        // closes.
        var length = curQuestion == null ? 1 : curQuestion.qid;
        var _mode = (QUESTION_MODE)length;
        go_choose.SetActive(_mode.Equals(QUESTION_MODE.QUESTION_ONE) || _mode.Equals(QUESTION_MODE.QUESTION_TWO));
        go_input.SetActive(_mode.Equals(QUESTION_MODE.INPUT_ADVERTISEMENT) || _mode.Equals(QUESTION_MODE.INPUT_OTHER));
    }

    private void UpdeteChooseBox(bool reset = false)
    {
        for (int i = 0, c = arr_chooseBox.Length; i < c; i++)
        {
            ChooseBoxItem item = arr_chooseBox[i];
            if (reset)
            {
                item.SetSelect(!reset);
            }
            else if (item.gameObject.activeSelf)
            {
                // Checks only the row holding the chosen entity; QuestionnarieEntity has no Equals
                // override, so this compares references.
                item.SetSelect(item.MQuestionnarie.Equals(curChooseQuestion));
            }
        }
    }

    private void SetButtomGemsCount(int count)
    {
        lab_ButtonGemCount.text = "领取  " + count.ToString();
    }

    private void CheckCommitButtonEnable()
    {
        // On choice steps the button stays disabled until a row is checked; input and commit steps
        // allow it straight away.
        bool flag = CheckCommit() || curChooseQuestion != null;
        imgButton_commitButton.isEnabled = flag;
        col_CommitButton.enabled = flag;
    }

    private bool CheckCommit()
    {
        if (curChooseQuestion != null && curChooseQuestion.redirect == 0)
        {
            return true;
        }

        var mode = (QUESTION_MODE)(curQuestion == null ? 0 : curQuestion.qid);
        if (mode == QUESTION_MODE.NULL || mode == QUESTION_MODE.COMMIT || mode == QUESTION_MODE.INPUT_ADVERTISEMENT || mode == QUESTION_MODE.INPUT_OTHER)
        {
            return true;
        }

        return false;
    }

    private void OnCommitClick(GameObject go)
    {
        if (curQuestion == null)
        {
            return;
        }
        SubmitSurveyVO submitVO = new SubmitSurveyVO();
        submitVO.qid = curQuestion.qid;
        // ans falls back to 1 when no row was chosen, and info always carries the input text, even
        // on choice steps.
        submitVO.ans = curChooseQuestion == null ? 1 : curChooseQuestion.id;
        submitVO.info = uiInput_inputLable.label.processedText;
        if (OnCommitEvent != null)
        {
            OnCommitEvent(new SimpleEventArgs(submitVO));
        }
        // The reward animation reads curQuestion, so it must run before ChangeContent replaces it.
        PlayGemFlyAnim();
        ChangeContent();
    }
    private void PlayGemFlyAnim()
    {
        tweenPos_GemFlyEffect.gameObject.SetActive(true);
        tweenPos_GemFlyEffect.onFinished = OnGemFlyEffectFinished;
        lab_gemsFlyCount.text = curQuestion.rewardCount.ToString();
        tweenPos_GemFlyEffect.ResetToBegin();
        tweenSca_GemFlyEffect.ResetToBegin();
        tweenPos_GemFlyEffect.Play(true);
        tweenSca_GemFlyEffect.Play(true);
    }
    private void OnChooseItemActive(object ojb, SimpleEventArgs args)
    {
        // Rows raise this only when checked, so each pick replaces the previous choice; the other
        // rows are then unchecked to keep a single selection.
        curChooseQuestion = (QuestionnarieEntity)args.data;
        UpdeteChooseBox();
        CheckCommitButtonEnable();
    }

    private void OnGemFlyEffectFinished(UITweener tween)
    {        
        tweenPos_GemFlyEffect.gameObject.SetActive(false);     
    }

    private void OnClosed()
    {
        // Deactivates only after a close was started; SetQuestion clears the flag again.
        if (hide)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnAndroidBackClick()
    {
        // The back-key response registered in Attach quits the application.
        Application.Quit();
    }
}
