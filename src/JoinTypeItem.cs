using UnityEngine;

/**
 * The choice of how players join a guild (GuildInfo.joinType): 1, anyone may join; 2, players ask
 * to join. Only the leader may change it.
 */
public class JoinTypeItem : MonoBehaviour
{
	public UICheckbox freeJoinCheckbox;
	public UICheckbox requestJoinCheckbox;

	/** the type chosen now */
	public int joinType
	{
		get { return freeJoinCheckbox.isChecked ? 1 : 2; }
	}

	public void SetContent(int type)
	{
		freeJoinCheckbox.isChecked = type == 1;
		requestJoinCheckbox.isChecked = type != 1;
	}

	/** Shows the choice as one the player may change, or greyed. */
	public void MarkUseable(bool useable)
	{
		Color c = useable ? Color.white : Color.grey;
		foreach (UICheckbox box in new UICheckbox[] { freeJoinCheckbox, requestJoinCheckbox })
		{
			if (box.text != null)
			{
				box.text.color = c;
			}
		}
	}

	/** Lets the checkboxes be tapped or not. */
	public void SetEnable(bool enable)
	{
		foreach (UICheckbox box in new UICheckbox[] { freeJoinCheckbox, requestJoinCheckbox })
		{
			Collider c = box.GetComponent<Collider>();
			if (c != null)
			{
				c.enabled = enable;
			}
		}
	}
}
