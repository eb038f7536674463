/*
 * Runs a plus/minus number stepper around the shared Current value. Clicks change it by Step, and
 * long presses on a button that has a UILongPresser repeat the change in growing batches. Every
 * step goes through ChangeCount, which applies the MinClamp jump, an optional veto and clamping to
 * [Min, Max], then refreshes the label and the buttons. SetCurrent bypasses all of that.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;

public class NumberAdjustmentController : MonoBehaviour {

	const int MAX = 9999999;
	const int MIN = 0;

	public int Step = 1;
    public int speedThreshold = 3;
	public int colorLimit = -1;
    public Color colorChange = Color.red;

	// adjust number event
	public delegate void AdjustNumber(ref int crtValue, int step);
	public AdjustNumber PlusClickedDelegate;
	public AdjustNumber MinusClickedDelegate;

	public delegate void OnValueChangedDelegate(int crtValue);
	public OnValueChangedDelegate OnValueChanged;
	public OnValueChangedDelegate OnValueSet;

	public Func<int, bool> OnValueChangedCheck = null;
	public Action<int> ValueIsNotLegalCallBack = null;

	private int addSpeed;

	int max = MAX;
	public int Max {
		get { return max; }
		set { 
			// Max never drops below Min, and the button states are refreshed at once.
			max = Mathf.Max(Min, value);
			UpdateButtonsEnable();
		}
	}

	int min = 0;
	public int MinClamp;

	public int Min {
		get { return min; }
		set {
		    // Any value below 1 is stored as 1, so Min is at least 1 once set; before any set it
		    // starts at 0.
		    min = Mathf.Max(1, value); 
			UpdateButtonsEnable();
		}
	}

	int Current;

	public int CurrentValue 
	{
		get { return Current; }
	}

	public UILabel lab_Content;

	public UIImageButton PlusButton;
	public UIImageButton MinusButton;

	void Start()
	{
		UIEventListener.Get (PlusButton.gameObject).onClick = (GameObject go) => {
			OnceClick(Step);
		};

		UIEventListener.Get (MinusButton.gameObject).onClick = (GameObject go) => {
			OnceClick(-Step);
		};

		// long press handling
		UILongPresser minusLongPresser = MinusButton.GetComponent<UILongPresser> ();
		if (minusLongPresser != null) {
			minusLongPresser.updateHandler += OnMinusLongPressed;
			minusLongPresser.OnRelaseHandler += OnButtonRelease;
		}

        UILongPresser plusLongPresser = PlusButton.GetComponent<UILongPresser>();
        if (plusLongPresser != null)
        {
            plusLongPresser.updateHandler += OnPlusLongPressed;
            plusLongPresser.OnRelaseHandler += OnButtonRelease;
        }

		// Keeps Step between 1 and Max, so a zero or negative Step can't make plus subtract.
		Step = Mathf.Clamp (Step, 1, Max);
	}

	void OnEnable()
	{
		UpdateContentLabel ();
		UpdateButtonsEnable ();
	}

    void OnceClick(int step)
    {
        StopAllCoroutines();

        addSpeed = 1;
		ChangeCount(step);
	}

	void OnMinusLongPressed(object obj, SimpleEventArgs evt)
	{
		if (!MinusButton.isEnabled)
			return;

		// Each update call raises addSpeed. Once addSpeed passes speedThreshold, every further
		// call starts another batch coroutine. Example: from 1 with threshold 3, the third call
		// reaches 4 and starts a batch of 4 steps. Batches overlap until a release or a click
		// stops them all.
		addSpeed++;
		if(addSpeed > speedThreshold)
            StartCoroutine(IE_AddCount(false));
	}

	void OnPlusLongPressed(object obj, SimpleEventArgs evt)
	{
		if (!PlusButton.isEnabled)
			return;
		
		addSpeed++;
		if(addSpeed > speedThreshold)
			StartCoroutine(IE_AddCount(true));
	}

	IEnumerator IE_AddCount(bool add = true)
	{
		// The batch size is fixed when the coroutine starts, and it applies one step every 0.1 s.
		var addTimes = addSpeed;
        var timeDelta = new WaitForSeconds(0.1f);
		var stepOffset = Step * (add ? 1 : -1);

		for(int i = addTimes; i > 0; --i)
		{
			ChangeCount (stepOffset);
			yield return timeDelta;
		}
    }

	public void ResetValue()
	{
		SetCurrent (Min);
	}

	/// <summary>
	/// Not clamped to Min or Max and not passed through OnValueChangedCheck. It fires OnValueSet as
	/// well as OnValueChanged.
	/// </summary>
	public void SetCurrent(int value)
	{
		Current = value;

		UpdateContentLabel (); 
		UpdateButtonsEnable ();

		if (OnValueChanged != null)
			OnValueChanged (Current);

		if (OnValueSet != null)
			OnValueSet (Current);
	}

	void UpdateButtonsEnable()
	{
		SetMinusEnable(Current > Min);
		SetPlusEnable(Current < Max);
	}

	void ChangeCount (int step)
    {
        int value = Current + step;
		
        bool bPlus = step > 0;
		if(bPlus)
			value = value < MinClamp ? MinClamp : value;
		else
			value = value < MinClamp ? Min : value;

		// Only increases are vetoed. A rejected value keeps Current and is passed to
		// ValueIsNotLegalCallBack, and OnValueChanged still fires.
		if (bPlus && OnValueChangedCheck != null && !OnValueChangedCheck(value)) {
			value = Current;
			if (ValueIsNotLegalCallBack != null) ValueIsNotLegalCallBack(value);
		}

        Current = Mathf.Clamp(value, Min, Max);

        UpdateButtonsEnable();
        UpdateContentLabel();

        if (OnValueChanged != null)
            OnValueChanged(Current);
    }

    void UpdateContentLabel()
	{
		if (lab_Content != null) {
			lab_Content.text = Current.ToString ();

			// A negative colorLimit turns the highlight off; otherwise any value above it is drawn
			// in colorChange.
			lab_Content.color = (colorLimit >= 0 && Current > colorLimit) ? colorChange : Color.white;
		}
    }

	void OnButtonRelease(object obj, EventArgs args)
	{
		StopAllCoroutines ();
	}

	public void SetPlusEnable(bool enable)
	{
		PlusButton.isEnabled = enable;
	}

	public void SetMinusEnable(bool enable)
	{
		MinusButton.isEnabled = enable;
	}
}
