/*
 * Shows one character class by localized name and reports its id to clickAction when clicked.
 */
using System;
using UnityEngine;
using Fabric;

public class MainClassItem : MonoBehaviour
{
	private static string[] ID_NAME = new[]
	{
		"warrior",
		"ranger",
		"mage",
		"monk"
	};

	public OTA_UITexture icon;
	public UILabel lblName;

	public int classId
	{
		get; protected set;
	}

	public Action<int> clickAction;

	public void SetClass(int classId)
	{
		this.classId = classId;
		// classId indexes ID_NAME, so only 0 to 3 are valid; other values throw.
		lblName.text = DataStr.getString("class.name." + ID_NAME[classId]);
	}
	
	public void OnItemClick()
	{
		if (clickAction != null)
		{
			clickAction(this.classId);
		}
	}
}
