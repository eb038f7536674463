/*
 * Wraps one selectable answer row: it holds a QuestionnarieEntity, shows its text through
 * DataStr.getString, and listens to the ToggleButton on the same GameObject. When the toggle
 * reports checked, the row turns off its own collider so it can't be clicked again and raises
 * OnStateChageEvent with its entity; when unchecked, the collider is turned back on.
 */
using UnityEngine;
using System;

/// <summary>
/// 选项
/// </summary>
public class ChooseBoxItem : MonoBehaviour
{
    public UILabel lab_content;
    private ToggleButton toggleButton;
    private BoxCollider mBoxCollider;

    public System.EventHandler<SimpleEventArgs> OnStateChageEvent;
    
    public QuestionnarieEntity mQuestionnarie;
    public QuestionnarieEntity MQuestionnarie
    {
        get
        {
           
            return mQuestionnarie;
        }
        set
        {
            mQuestionnarie = value;
        }
    }

    void Awake()
    {
        toggleButton = gameObject.GetComponent<ToggleButton>();
        mBoxCollider = GetComponent<BoxCollider>();
        // Subscribed here and removed in OnDestroy, so the ToggleButton must already be on this
        // GameObject when Awake runs.
        toggleButton.SelectHandler += Select;
    }

    public void SetContent(QuestionnarieEntity ques)
    {
        MQuestionnarie = ques;
        UpdateContent();
    }

    public void SetSelect(bool select = false)
    {
        toggleButton.isChecked = select; ;
    }

    private void UpdateContent()
    {
        if (MQuestionnarie == null)
        {
            return;
        }
        lab_content.text = DataStr.getString(MQuestionnarie.content);
    }

    void OnDestroy()
    {
        toggleButton.SelectHandler -= Select;
    }

    private void Select(object obj ,EventArgs args)
    {
        mBoxCollider.enabled = !toggleButton.isChecked;
        if(OnStateChageEvent != null && toggleButton.isChecked == true)
            OnStateChageEvent(this, new SimpleEventArgs(MQuestionnarie));
    }
}
