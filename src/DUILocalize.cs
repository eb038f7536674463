using UnityEngine;

/** Puts the localized text of its key (DataStr) on the UILabel of its game object whenever it is enabled. */
public class DUILocalize : MonoBehaviour
{
	public string key;

	void OnEnable()
	{
		Localize();
	}

	public void SetKey(string newKey)
	{
		key = newKey;
		Localize();
	}

	private void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key))
		{
			label.text = DataStr.getString(key);
		}
	}
}
