/*
 * Shows one selectable time option as a checkbox with text and reports its id when it becomes
 * checked.
 */
using UnityEngine;
using System;

public class TimeItem : MonoBehaviour {


	public UILabel lcontent;
	public UICheckbox box;

   protected int timeId;

   public GameObject bg;

   public Action<int> selectedAction;

	public void SetContent(int id,string text,bool selected,bool enable = true)
	{
        timeId = id;
		lcontent.text = text;
		box.isChecked = selected;
		// A disabled item keeps its checked state but cannot be changed, and its background is
		// hidden.
		box.enabled = enable;

        bg.SetActive(enable);

	}

  public void OnSelected(bool selected) {
      // Unchecking reports nothing; only a selection calls selectedAction.
      if (selected && selectedAction != null)
      {
          selectedAction(timeId);
      }
  } 

}
