/*
 * Finds a child UISlider when none is assigned in the Inspector, subscribes its handler, and
 * throws on Start if no slider is available.
 */
using UnityEngine;
using System;

public class SliderController : MonoBehaviour
{
	//滑动条控件
    public UISlider slider;

    //让滑动条动起来的步长s
    public int StepValue = 1;

    void Start()
    {
        if (slider == null)
        {
            slider = GetComponentInChildren<UISlider>();
            // The handler is subscribed only when the slider was found by this search, not when
            // one was assigned in the Inspector.
            slider.onValueChange += SliderValueHandler;
        }
		
        if (slider == null)
        {
            throw new Exception(string.Format("the {0} SliderController's slider is NULL ", gameObject.name));
        }
    }

	private void SliderValueHandler(float value)
	{
	}
}
