/*
 * A single table cell: a label over a background sprite whose size is its transform scale. The
 * text goes through localization, except for the check mark. After the text or the line width
 * changes, the cell runs its ResizeUtil so that SpriteHeight reflects the new text.
 */
using System;
using UnityEngine;

public class DataGrid : MonoBehaviour {
	
	[SerializeField]
	UISprite spr_BG;

	[SerializeField]
	UILabel lab_text;

	[SerializeField]
	ResizeUtil resize;

	private const string CHECK_MARD = "√";

	/// <summary>
	/// The setter sets the label's wrap width, not the sprite scale. The getter reads the sprite
	/// scale that the resize produced.
	/// </summary>
	public int SpriteWidth {
		get { return (int)spr_BG.transform.localScale.x; }
		set {
			lab_text.lineWidth = value;
			resize.Resize();
		}
	}

	public int SpriteHeight {
		get{ return (int)spr_BG.transform.localScale.y;}
		set {
			var t = spr_BG.transform.localScale;
			t.y = value;
			spr_BG.transform.localScale = t;
		}
	}
	
	public void SetContent(string value){
		lab_text.text = ConvertContent(value);
		resize.Resize();
	}
	
	/// <summary>
	/// A null or empty key gives null text. The check mark string is shown as it is instead of
	/// being looked up.
	/// </summary>
	string ConvertContent(string key){
		if(string.IsNullOrEmpty(key)){
			return null;
		}
		if(key.Equals(CHECK_MARD)){
			return CHECK_MARD;
		}
		return DataStr.getString(key);
	}

	public void ResizeBG(Vector3 size){
		spr_BG.transform.localScale = size;
	}
}
