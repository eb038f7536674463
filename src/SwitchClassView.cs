using System;
using UnityEngine;

/**
 * The quick class switch panel: the current class, and a button for each of the four classes.
 */
public class SwitchClassView : MonoBehaviour
{
	public UILabel lb_className;
	public UISprite sp_classIcon;

	public GameObject btn_warrior;
	public GameObject btn_mage;
	public GameObject btn_ranger;
	public GameObject btn_monk;
	public GameObject btn_close;

	/** a class button was clicked: the class id, 1 up */
	public event Action<int> OnClassClick;
	public event Action OnCloseClick;

	void Awake()
	{
		UIEventListener.Get(btn_warrior).onClick = (go) => ClassClick(1);
		UIEventListener.Get(btn_mage).onClick = (go) => ClassClick(2);
		UIEventListener.Get(btn_ranger).onClick = (go) => ClassClick(3);
		UIEventListener.Get(btn_monk).onClick = (go) => ClassClick(4);
		UIEventListener.Get(btn_close).onClick = (go) =>
		{
			if (OnCloseClick != null)
			{
				OnCloseClick();
			}
		};
	}

	public void SetContent(SimpleClassVO vo)
	{
		lb_className.text = ClassesMediator.GetClassName(vo.selectedClass);
		sp_classIcon.spriteName = ClassesMediator.GetSmallClassSpriteName(vo.selectedClass);
	}

	private void ClassClick(int classId)
	{
		if (OnClassClick != null)
		{
			OnClassClick(classId);
		}
	}
}
