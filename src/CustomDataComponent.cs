using UnityEngine;

/**
 * Values a view keeps on one of its objects (e.g. the id and time a checkbox stands for).
 */
public class CustomDataComponent : MonoBehaviour
{
	public int n_value1;
	public string strValue;

	/** The values kept on an object, added when it has none. */
	public static CustomDataComponent Get(GameObject go)
	{
		CustomDataComponent data = go.GetComponent<CustomDataComponent>();
		if (data == null)
		{
			data = go.AddComponent<CustomDataComponent>();
		}
		return data;
	}
}
