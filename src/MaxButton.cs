/*
 * A button that sets a NumberAdjustmentController to its max or min. CheckState runs on enable and
 * whenever the controller reports a set or changed value. It disables the button when max equals
 * min and labels it "max" unless the current value is already at max. A click runs CheckState
 * again and then sets the value to max or min to match the label.
 */
using UnityEngine;

public class MaxButton : MonoBehaviour {

	[SerializeField]
	NumberAdjustmentController numberAdjustment;
	[SerializeField]
	UILabel lab_text;
	
	UIImageButton imageBtn;

	void Awake () {
		UIEventListener.Get(gameObject).onClick = ChangeState;
		// OnValueSet is assigned, replacing any earlier handler, while OnValueChanged is added to.
		numberAdjustment.OnValueSet = delegate(int curValue) {
			CheckState();
		};
		numberAdjustment.OnValueChanged += delegate(int curvalue) {
			CheckState();
		};
		imageBtn = GetComponent<UIImageButton>();
	}

	void OnEnable() {
		CheckState();
	}

	void ChangeState(GameObject go) {
		bool isMax = CheckState();
		SetNumber(isMax);
	}

	bool CheckState() {
		bool disableCheck = numberAdjustment.Max == numberAdjustment.Min;
		imageBtn.isEnabled = !disableCheck;
		// true means the next click goes to max. At max it goes to min, and when max equals min it
		// stays labelled max.
		bool isMax = numberAdjustment.CurrentValue != numberAdjustment.Max || disableCheck;
		SetLabel(isMax);

		return isMax;
	}

	void SetNumber(bool isMax) {
		if (numberAdjustment == null) {
			return;
		}
		
		int value = isMax ? numberAdjustment.Max : numberAdjustment.Min;
		numberAdjustment.SetCurrent(value);
	}

	void SetLabel(bool isMax) {
		string key = isMax ? "vault.button.max" : "vault.button.min";
		lab_text.text = DataStr.getString(key);
	}
}
