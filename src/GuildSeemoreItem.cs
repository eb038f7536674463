using UnityEngine;

/**
 * The last row of a guild list: "see more" while the server has more rows to send (tapping it asks
 * for them), or the end of the list.
 */
public class GuildSeemoreItem : MonoBehaviour
{
	/** shown while there is more to see */
	public GameObject moreContent;
	/** shown at the end of the list */
	public GameObject endContent;

	public void SetContent(bool more)
	{
		if (moreContent != null)
		{
			moreContent.SetActive(more);
		}
		if (endContent != null)
		{
			endContent.SetActive(!more);
		}
		Collider c = GetComponent<Collider>();
		if (c != null)
		{
			c.enabled = more;
		}
	}
}
