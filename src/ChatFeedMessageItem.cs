/*
 * A chat feed row that, each time its message is assigned, writes the text into its label and
 * resizes its box collider to the label's bounds. Awake adds the collider, which the resize step
 * needs because it casts collider to BoxCollider.
 */
using PrivetorLab.Core;
using UnityEngine;

public class ChatFeedMessageItem : UIDragPanelContents
{
	public UILabel TextLabel;

    private ChatMessageVO message;
    public ChatMessageVO Message
    {
        get { return message; }
        set
        {
            message = value;
            UpdateFromMessage();
        }
    }
    
	public void Awake()
	{
		if (this.gameObject.GetComponent<BoxCollider>() == null){
			this.gameObject.AddComponent<BoxCollider>();
		}
	}

	private void UpdateFromMessage()
	{
		TextLabel.text = message.Text;

		BoxCollider Bounds = collider as BoxCollider;
        
        Transform clone = Instantiate(transform) as Transform;
        Vector3 size = NGUIMath.CalculateRelativeWidgetBounds(clone).size;
        GameObject.Destroy(clone.gameObject);

		// The center is offset half the size right and down from the top-left origin; e.g. a size
		// of 200x40 gives a center of (100, -20, 1).
		Bounds.center = new Vector3(size.x / 2f, -size.y / 2f, 1f);
		Bounds.size = size;				
	}
}
