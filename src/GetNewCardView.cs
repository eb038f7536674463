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
		OnLight();
	}

	/** opens the chest, then the light shows the card */
	public virtual void OpenBox()
	{
		getNewCardAnimator.SetTrigger("openBox");
		if (onChestOpen != null)
		{
			onChestOpen();
		}
		OnLight();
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
