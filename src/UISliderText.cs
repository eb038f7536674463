/*
 * Shows a UISlider's value in a UILabel as a whole-number percentage, updating on slider changes
 * and whenever this object is enabled.
 */
using UnityEngine;

public class UISliderText : MonoBehaviour
{
    public enum TextType { Percentage, ZeroToOne }

    public UISlider slider;
    public UILabel lab_text;
    public TextType textType;

    // Use this for initialization
    void Start()
    {
        if (slider == null)
            slider = gameObject.GetComponentInChildren<UISlider>();

        if (slider != null)
        {
            slider.onValueChange += SliderValueChangedHandler;
        }
    }

    void OnDestroy()
    {
        if (slider != null)
            slider.onValueChange -= SliderValueChangedHandler;
    }

    void OnEnable()
    {
        if (slider != null)
            SetPrecentage(slider.sliderValue);
    }

    void SliderValueChangedHandler(float val)
    {
        // Only the Percentage type writes the label here.
        switch (textType)
        {
            case TextType.Percentage:
                SetPrecentage(val);
                break;
        }
    }

    void SetPrecentage(float val)
    {
        // N0 rounds to no decimals and adds group separators; 0.456 becomes "46".
        lab_text.text = string.Format("{0:N0}", val * 100);
    }
}
