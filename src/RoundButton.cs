/*
 * Shows a RoundButtonVO's text and icon, hides itself when given null, and runs the VO's click
 * handler when clicked.
 */
using UnityEngine;

/// <summary>
/// 圆形按钮: 按 RoundButtonVO 显示文字和图标, 点击时调用其回调; 无内容时隐藏
/// </summary>
public class RoundButton : MonoBehaviour
{
	public UILabel lab_name;
	public UISprite spr_icon;
	public UILabel lab_des;

	private RoundButtonVO m_vo;

	public void SetContent(RoundButtonVO _vo)
	{
		// Stored even when null, so OnClick then does nothing.
		m_vo = _vo;
		gameObject.SetActive(_vo != null);
		if (_vo == null)
		{
			return;
		}
		if (lab_name != null)
		{
			lab_name.text = _vo.label;
		}
		if (spr_icon != null)
		{
			spr_icon.spriteName = _vo.spriteName;
		}
	}

	/// <summary>
	/// lab_des is set apart from SetContent and is not cleared by it.
	/// </summary>
	public void SetLabelDes(string _des)
	{
		if (lab_des != null)
		{
			lab_des.text = _des;
		}
	}

	void OnClick()
	{
		if (m_vo != null && m_vo.clickHandler != null)
		{
			m_vo.clickHandler();
		}
	}
}
