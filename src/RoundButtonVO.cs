/*
 * Holds a round button's label, sprite name and click callback, each kept as the constructor gets
 * it.
 */
using System;

/// <summary>
/// 圆形按钮的内容: 文字, 图标和点击回调
/// </summary>
public class RoundButtonVO
{
	public string label;
	public string spriteName;
	public Action clickHandler;

	public RoundButtonVO(string _label, string _spriteName, Action _clickHandler)
	{
		label = _label;
		spriteName = _spriteName;
		clickHandler = _clickHandler;
	}
}
