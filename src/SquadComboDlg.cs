/*
 * A popup that hides its own GameObject when dlg is tapped.
 */
using UnityEngine;

public class SquadComboDlg : MonoBehaviour
{
	public GameObject dlg;

	void Awake()
	{

	}

	void Start()
	{
		PrideRo.Utils.BindButtonClickEvent(dlg, "OnDlgTap", gameObject);
	}

	void OnDlgTap()
	{
		gameObject.SetActive(false);
	}
}
