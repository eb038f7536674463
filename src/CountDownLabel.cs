/*
 * Splits a comma-separated string such as "01,02,03" into hour, minute and second labels, and
 * leaves them unchanged when there are fewer than three parts.
 */
using System;
using UnityEngine;

public class CountDownLabel : MonoBehaviour {
	public UILabel l_h;
	public UILabel l_m;
	public UILabel l_s;

	public void setTime(string str)
	{
		string [] split = str.Split(","[0]);
		if (split.Length >= 3) {
			l_h.text = split [0];
			l_m.text = split [1];
			l_s.text = split [2];
		}
	}
}
