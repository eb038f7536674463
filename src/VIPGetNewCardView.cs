/*
 * Displays one won card inside an animated box. The collider is disabled whenever content is set
 * or a spin starts. It is enabled again only by the animation-end event relayed from
 * VIPGetNewCardAnima, so clicks cannot advance while a card is animating.
 */
using UnityEngine;
using System;

public class VIPGetNewCardView : MonoBehaviour {
	public Card cardPrefab;
	public Card card;
	public GameObject cardHolder;
	public EXT_UITexture bg;
	public EXT_UITexture box_up;
	public EXT_UITexture box_down;
	public Animator getNewCardAnimator;
	
	public VIPGetNewCardAnima getNewCardAnima;
	
	/// <summary>
	/// The card is created once here and reused by every SetContent call.
	/// </summary>
	public void Awake()
	{
		card = Instantiate(cardPrefab) as Card;
		card.transform.parent = cardHolder.transform;
		card.transform.localPosition = Vector3.zero;
		card.transform.localScale = Vector3.one;

		getNewCardAnima.onAnimationEnd += OnCardSpinEnd;
		
	}
	public void SetContent(DeckItemVO cardVO, bool isGacha = false) {
		card.SetContent(cardVO, null, false);
		card.isGacha = isGacha;

		getNewCardAnimator.SetBool("showNextCardAnimation", false);

		this.collider.enabled = false;
	}
	
	/// <summary>
	/// Box textures load on enable and are unloaded on disable, so they are held only while the
	/// view is active.
	/// </summary>
	public void OnEnable() {
		bg.setTexturePath("Effect/box_bg");
		box_up.setTexturePath("Effect/box_up");
		box_down.setTexturePath("Effect/box_down");
	}
	public void OnDisable() {
		TextureHelper.UnloadTexture(bg);
		TextureHelper.UnloadTexture(box_up);
		TextureHelper.UnloadTexture(box_down);
	}
	
	private void OnClick() {
		if(onClick != null)onClick();
	}
	
	public void SpinOutCard()
	{
		getNewCardAnimator.SetBool("showNextCardAnimation", true);
		this.collider.enabled = false;
	}

	public void OnCardSpinEnd()
	{
		this.collider.enabled = true;
		getNewCardAnimator.SetBool("showNextCardAnimation", false);
	}
	
	public event Action onClick;
}
