using UnityEngine;

/**
 * One attachment in the attachment list: its title, the time it stays, and whether it was taken.
 */
public class AttachmentItemView : MonoBehaviour
{
	public UILabel lab_title;
	public UILabel lab_lifeTime;
	public UILabel lab_rewardCount;
	/** shown once taken */
	public GameObject go_received;

	private AttachmentData data;
	/** when the attachment goes away, in realtimeSinceStartup seconds */
	private float expireTime;
	private bool isActive;

	/** only an active item counts its time down */
	public void SetActive(bool active)
	{
		isActive = active;
	}

	public void SetContent(AttachmentData content)
	{
		data = content;
		expireTime = Time.realtimeSinceStartup + content.LifeTime;
		lab_title.text = content.Title;
		lab_rewardCount.text = (content.Rewards != null ? content.Rewards.Length : 0).ToString();
		go_received.SetActive(content.bReceived || content.Status != 0);
		isActive = true;
		UpdateLifeTime();
	}

	public void SetReceived()
	{
		if (data != null)
		{
			data.bReceived = true;
		}
		go_received.SetActive(true);
	}

	/** opens the attachment (through the inbox panel's action handler) */
	void OnClick()
	{
		InboxPanelView boxView = NGUITools.FindInParents<InboxPanelView>(gameObject);
		if (boxView != null && boxView.actionHandler != null)
		{
			boxView.actionHandler.handleAction("ac_attachment_read", data, this);
		}
	}

	void Update()
	{
		if (isActive && data != null)
		{
			UpdateLifeTime();
		}
	}

	private void UpdateLifeTime()
	{
		int left = (int)Mathf.Max(0f, expireTime - Time.realtimeSinceStartup);
		lab_lifeTime.text = PrideRo.Utils.FormatDowncountByHour(left);
	}
}
