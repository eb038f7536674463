/*
 * A UICheckbox subclass that only adds a label and background and selected sprite references.
 */
using UnityEngine;

public class RankTabButton : UICheckbox {
	
	public UILabel label;
	public UISprite sp_bg;
	public UISprite sp_selected;
	
}
