/*
 * Animated wrapper over a UISlider. Setting sliderValue moves the bar toward the target in equal
 * steps, one per frame.
 */
using UnityEngine;
using System;

public class HpSlider : MonoBehaviour
{
	public UISlider slider;
	public int durationMs = 250;
	
	private float slope;
	private float final_value;
	private int nCount;
	private int nFrame;
	
	void Start()
	{
		this.slider.sliderValue = 1f;
	}

	void Update()
	{
		if( nCount++ < nFrame ) {
			this.slider.sliderValue += slope;
			
			if( nCount == nFrame ) {
				this.slider.sliderValue = this.final_value;
			}
		}
	}
	
	public void SetValue( float v, int durationMS=300 )
	{
		this.final_value = v;
		// Step count comes from current FPS: 60 fps and 250 ms give 15 steps, with a minimum of 1.
		this.nFrame = Mathf.Max( 1, Convert.ToInt32(FPSDisplay.currentFps / 1000f * durationMS) );
		this.slope = (final_value - this.slider.sliderValue) / nFrame;
		this.nCount = 0;
	}
	
	public float sliderValue
	{
		set {
			// Zero becomes Single.Epsilon. The getter returns this target, not the displayed
			// value.
			value = Mathf.Max( Mathf.Min (value, 1.001f), System.Single.Epsilon ); 
			SetValue( value, durationMs );
		}
		get { return final_value; }
	}
}
