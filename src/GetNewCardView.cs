using UnityEngine;
using System;

/**
 * The chest that opens to show the cards just got, one after the other.
 */
public class GetNewCardView : MonoBehaviour
{
	public Card cardPrefab;
	public GameObject cardHolder;
	public GameObject lightEffect;
	public Animator getNewCardAnimator;

	/** how long the chest takes to open, and the next card to spin out of it */
	const float CARD_OUT_TIME = 1f;

	protected Card card;

	public event Action onClick;
	public event Action onChestOpen;
	public event Action onCardOut;

	public void Awake()
	{
		card = Instantiate(cardPrefab) as Card;
		card.transform.parent = cardHolder.transform;
		card.transform.localPosition = Vector3.zero;
		card.transform.localScale = Vector3.one;
	}

	public void SetContent(DeckItemVO cardVO, bool isGacha = false)
	{
		card.SetContent(cardVO, null, false);
		card.isGacha = isGacha;
		card.gameObject.SetActive(false);
		lightEffect.SetActive(false);
		this.collider.enabled = false;
		OpenBox();
	}

	/** shows the next card coming out of the chest */
	public void SpinOutCard()
	{
		getNewCardAnimator.SetBool("showNextCardAnimation", true);
		this.collider.enabled = false;
		CancelInvoke("OnLight");
		Invoke("OnLight", CARD_OUT_TIME);
	}

	/** opens the chest; once it has opened, the light shows the card */
	public virtual void OpenBox()
	{
		getNewCardAnimator.SetTrigger("openBox");
		if (onChestOpen != null)
		{
			onChestOpen();
		}
		Invoke("OnLight", CARD_OUT_TIME);
	}

	/** the light of the opened chest: the card comes out and may be clicked */
	protected void OnLight()
	{
		lightEffect.SetActive(true);
		card.gameObject.SetActive(true);
		getNewCardAnimator.SetBool("showNextCardAnimation", false);
		this.collider.enabled = true;
		if (onCardOut != null)
		{
			onCardOut();
		}
	}

	private void OnClick()
	{
		if (onClick != null)
		{
			onClick();
		}
	}
}
