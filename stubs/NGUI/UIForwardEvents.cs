// Stand-in for NGUI's UIForwardEvents: passes the event messages its object receives on to a target object (clicks and presses by default).
using UnityEngine;

/// <summary>
/// Each handler relays its message and argument through Forward, only when its flag is set and
/// target is not null.
/// </summary>
public class UIForwardEvents : MonoBehaviour
{
	public GameObject target;
	public bool onHover;
	public bool onPress = true;
	public bool onClick = true;
	public bool onDoubleClick;
	public bool onSelect;
	public bool onDrag;
	public bool onDrop;
	public bool onSubmit;
	public bool onScroll;

	void Forward(bool wanted, string funcName, object arg)
	{
		if (wanted && target != null)
		{
			target.SendMessage(funcName, arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnHover(bool isOver)
	{
		Forward(onHover, "OnHover", isOver);
	}

	void OnPress(bool pressed)
	{
		Forward(onPress, "OnPress", pressed);
	}

	void OnClick()
	{
		Forward(onClick, "OnClick", null);
	}

	void OnDoubleClick()
	{
		Forward(onDoubleClick, "OnDoubleClick", null);
	}

	void OnSelect(bool selected)
	{
		Forward(onSelect, "OnSelect", selected);
	}

	void OnDrag(Vector2 delta)
	{
		Forward(onDrag, "OnDrag", delta);
	}

	void OnDrop(GameObject go)
	{
		Forward(onDrop, "OnDrop", go);
	}

	void OnSubmit()
	{
		Forward(onSubmit, "OnSubmit", null);
	}

	void OnScroll(float delta)
	{
		Forward(onScroll, "OnScroll", delta);
	}
}
