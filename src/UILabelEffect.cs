/*
 * Base for effects on a UILabel's text: Start takes the UILabel on this object when none is set
 * and subscribes LabelValueChanged to its OnTextChanged.
 */
using UnityEngine;

//need attach to a gameobject with UILabel
public abstract class UILabelEffect : MonoBehaviour
{
    [SerializeField]
    protected UILabel lab;

    public abstract void LabelValueChanged(string lastValue, string curValue);

    [ExecuteInEditMode]
	void Start ()
    {
        if (lab == null)
        {
            lab = GetComponent<UILabel>();
        }

        if (lab != null)
        {
            lab.OnTextChanged += LabelValueChanged;
        }
	}
}
