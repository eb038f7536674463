/*
 * Shows one server entry in a selection list. SetContent stores the id and name. When the checkbox
 * turns on, OnSelected raises selectedHandler with that id, and MarkAsSelected checks the box.
 */
using UnityEngine;

public class ServerSelectItem : MonoBehaviour
{
	string id_;
	public UILabel serverName;
	public UICheckbox box;

	public event selectedDelegate selectedHandler;
	public delegate void selectedDelegate(string id);

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void SetContent(string id, string name)
	{
		id_ = id;
		serverName.text = name;
	}

	void OnSelected(bool on) 
	{
		if (on)
		{
			selectedHandler(id_);
		}
	}

	public void MarkAsSelected()
	{
		if(box != null)
		{
			box.isChecked = true;
		}
	}
}
