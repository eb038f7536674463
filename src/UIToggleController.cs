/*
 * Reports which ToggleButton was switched on, as its position plus StartIndex, through
 * OnToggleSelected, and can check a toggle or show only the first ones.
 */
using UnityEngine;

public class UIToggleController : MonoBehaviour {
    public ToggleButton[] toggles;

    public int StartIndex { get; set; }
    /// <summary>
    /// The called if the toggle is checked
    /// </summary>
    public System.Action<int> OnToggleSelected;
    void Awake()
    {
        if (toggles == null || toggles.Length == 0)
        {
            toggles = GetComponentsInChildren<ToggleButton>();
        }

        for (int i = 0; i < toggles.Length; i++)
        {
            // Each handler keeps its own copy of i; StartIndex is read when the toggle fires.
            // Assigning onStateChange replaces any handler already on the toggle.
            int index = i;
            toggles[i].onStateChange = delegate(bool _on)
            {
                if (_on && OnToggleSelected != null)
                    OnToggleSelected(index + StartIndex);
            };            
        }
    }

    public void ChooseToggle(int idx = 0)
    {
        toggles[idx].isChecked = true;
    }

    public void ShowChildToggle(int count)
    {
        if (toggles == null)
        {
            return;
        }

        for (int i = 0; i < toggles.Length; i++)
        {
            // Activates the first count toggles and hides the rest.
            toggles[i].gameObject.SetActive(i < count);
            
        }
    }
}
