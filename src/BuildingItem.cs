using UnityEngine;

/**
 * One row of the stronghold pages (BuildingOwnView, BuildingOppView, BuildingEditView): its text and its button,
 * whose click hands the row's data to the page.
 */
public class BuildingItem : MonoBehaviour
{
	public UILabel nameLabel;
	public GameObject button;

	public object data;
	public System.Action<BuildingItem> onClick;

	void Start()
	{
		UIEventListener.Get(button).onClick = OnClick;
	}

	public void SetContent(string text, object rowData)
	{
		nameLabel.text = text;
		data = rowData;
	}

	void OnClick(GameObject go)
	{
		if (onClick != null)
		{
			onClick(this);
		}
	}
}
