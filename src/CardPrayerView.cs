using UnityEngine;

/**
 * The card prayer panel.
 */
public class CardPrayerView : MonoBehaviour
{
	/** sub views still building their items; each one counts itself down when done */
	public static int s_initViewCount;
}
