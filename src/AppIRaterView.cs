using System;
using UnityEngine;

/**
 * Asks the player to rate the game in its store (MainContainer.appIRaterView): rate now, or later.
 */
public class AppIRaterView : MonoBehaviour
{
	public UILabel desc;
	public GameObject rateButton;
	public GameObject laterButton;

	public event EventHandler<EventArgs> rateHandler;
	public event EventHandler<EventArgs> laterHandler;

	void Awake()
	{
		UIEventListener.Get(rateButton).onClick = go => rateHandler(this, EventArgs.Empty);
		UIEventListener.Get(laterButton).onClick = go => laterHandler(this, EventArgs.Empty);
	}
}
