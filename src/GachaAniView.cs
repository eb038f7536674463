/*
 * Shows one big card by id and raises clickHandler when the object is clicked; the gacha animation
 * mediator uses this to close the view.
 */
using System;
using UnityEngine;
using PrideRo;

public class GachaAniView : MonoBehaviour
{
	public event EventHandler<System.EventArgs> clickHandler;

	public Card card;
	public UITexture bg;
	
	#region Start Related

	void Awake()
	{}
		
	void OnEnable()
	{}

    void Update()
    {}

    void Start()
    {
    }

	public void SetContent(string cardID)
	{
		this.card.BigCardId = cardID;
	}

	#endregion

	#region Events

	void OnClick()
	{
		clickHandler(this, new System.EventArgs());
	}


	#endregion
}
