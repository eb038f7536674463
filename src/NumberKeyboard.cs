/*
 * On-screen digit pad that builds a number no larger than maxNum. Each digit button appends its
 * index, delete drops the last digit, and confirm hands a positive number to onConfirm and then
 * resets. While not editing, the label shows localized default text built with maxNum instead of
 * the number.
 */
using UnityEngine;

public class NumberKeyboard : MonoBehaviour {

	public UILabel labelContent;
	public Color colorDefault;
	public Color colorActive;

	public GameObject[] objNums;
	public GameObject objDelete;
	public GameObject objConfirm;

	public string defaultLocalizationKey;

	public int maxNum = 999;
	private int curNum;

	private bool isEdit;

	void Start()
	{
		for (int i = 0; i < objNums.Length; i++) {
			UIEventListener.Get (objNums [i]).onClick += OnClickNum;
			// A button's index is both the digit it types and its label.
			UIEventListener.Get (objNums [i]).parameter = i;

			objNums [i].GetComponentInChildren<UILabel> ().text = i.ToString ();
		}

		UIEventListener.Get (objDelete).onClick += OnClickDelete;
		UIEventListener.Get (objConfirm).onClick += OnClickConfirm;
	}

	public void SetContent(int max)
	{
		maxNum = max;
		SetNumber (0, false);
	}

	void SetNumber(int num, bool active_ = true)
	{
		if (num > maxNum)
			return;

		isEdit = active_;
		curNum = num;

		labelContent.color = isEdit ? colorActive : colorDefault;
		labelContent.text = isEdit ? curNum.ToString () : DataStr.getString(defaultLocalizationKey, maxNum);
	}

	void OnClickNum(GameObject go)
	{
		int num = (int)UIEventListener.Get (go).parameter;

		// Rejects a digit that would push the number past maxNum. Example: with maxNum 999, curNum
		// 99 and digit 9, (999-9)/10 is 99 and 99 > 99 is false, so 999 is accepted; from 100 any
		// digit is refused.
		if (curNum > (maxNum - num) / 10)
			return;

		SetNumber (curNum * 10 + (int)UIEventListener.Get (go).parameter);
	}

	void OnClickDelete(GameObject go)
	{
		if (isEdit) {
			// Removing the only digit leaves editing and brings back the default text.
			SetNumber (curNum / 10, curNum / 10 > 0); 
		}
	}

	public delegate void ConfirmDelegate(int number);

	public ConfirmDelegate onConfirm;

	void OnClickConfirm(GameObject go)
	{
		if (!isEdit || curNum <= 0)
			return;

		if (onConfirm != null)
			onConfirm (curNum);

		SetNumber (0, false);
	}
}
