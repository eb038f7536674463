/*
 * Shows one card with a foil cover effect. Awake creates the card in the first holder and turns
 * any click on the view into clickHandler. SetContent records whether the first two entries are
 * empty and keeps the third as the card data; OnEnable loads that data into the card. Update then
 * waits until the card holder's z scale passes 0.5 and applies the foil effect once per enable.
 * BeginAnim plays the tween stages in sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FoilCardAnimView : MonoBehaviour
{
	
	public UIAnimTexture anim;
	
	public EXT_UITexture bg;
	public EXT_UITexture light1;
	public EXT_UITexture light2;
	public EXT_UITexture light3;

	public UITweener lightAnim;
	
	public UITweener[] stage1;
	public UITweener[] stage2;
	public UITweener[] stage3;
	
	public Card cardPrefab;
	
	public GameObject[] cardHolder;
	
	private Card[] cards;

	private DeckItemVO data;

	private bool isSetFoilEffect;
	
	private bool onlyOneCard;
	
	public UIEventListener.VoidDelegate clickHandler;
	
	public void Awake ()
	{
		UIEventListener.Get(this.gameObject).onClick = OnClose;
		// The array has three slots, but only slot 0 is created, and OnEnable's loop touches only
		// index 0.
		cards = new Card[3];
		cards[0] = Instantiate(cardPrefab) as Card;
		cards[0].transform.parent = cardHolder[0].transform;
		// z of -1 puts the card in front of its holder.
		cards[0].transform.localPosition = new Vector3(0,0,-1);
		cards[0].transform.localScale = new Vector3(1,1,1);
	}
	
	public void SetContent(DeckItemVO[] cardVO){
		// Needs at least three entries; onlyOneCard is true only when entries 0 and 1 are both
		// null, and entry 2 becomes the data either way.
		onlyOneCard = cardVO[0] == null && cardVO[1] == null;
		data = cardVO[2];
	}
	
	public void OnCardLoaded(Texture texture)
	{
	}

	void Update()
	{
		if(isSetFoilEffect == false)
		{
			// The holder's z scale serves as a trigger: the effect is applied on the first frame
			// it goes above 0.5, and the flag then stops further checks.
			if(cards[0].transform.parent.localScale.z > 0.5)
			{
				isSetFoilEffect = true;
				this.UpdateFoilEffect();
			}
		}
	}

	private void UpdateFoilEffect()
	{
		// Any existing effect is removed before a new one is added.
		FoilCoverEffect.DeleteFoilCoverEffect(cards[0].transform);
		FoilCoverEffect.AddFoilCoverEffect(cards[0].transform);
	}

	public void OnClose (GameObject obj)
	{
		if(clickHandler != null)
		{
			this.clickHandler(obj);
		}
	}
	
	public void OnEnable ()
	{
		// Reset so the effect is applied again each time the view is shown.
		isSetFoilEffect = false;
		for(int i=0;i<1; i++)
		{
			cards[i].enableCallBack = true;
			// Uses data from the last SetContent, so SetContent must come before the view is
			// enabled for the new card to show.
			cards[i].SetContent(data,null,false,false,OnCardLoaded);
		}
	}
	
	public void OnDisable ()
	{
	}
	
	public IEnumerator BeginAnim(){
		// With side cards, holders 0 and 1 are shown and stages 1 and 2 rewound; otherwise both
		// holders are hidden.
		if(!onlyOneCard){
			cardHolder[0].gameObject.SetActive(true);
			cardHolder[1].gameObject.SetActive(true);
			
			foreach(UITweener t in stage1){
				t.ResetToBegin();
			}
			foreach(UITweener t in stage2){
				t.ResetToBegin();
			}
		}
		else{
			cardHolder[0].gameObject.SetActive(false);
			cardHolder[1].gameObject.SetActive(false);
		}
		foreach(UITweener t in stage3){
			t.gameObject.SetActive(false);
			t.ResetToBegin();
		}
		
		if(!onlyOneCard){
			lightAnim.gameObject.SetActive(true);
			lightAnim.ResetToBegin();
			lightAnim.Play(true);
			foreach(UITweener t in stage1){
				t.ResetToBegin();
				t.Play(true);
			}
			// Stage 2 starts 0.5 s after stage 1; the light is hidden 2 s after that.
			yield return new WaitForSeconds(0.5f);
			foreach(UITweener t in stage2){
				t.ResetToBegin();
				t.Play(true);
			}
			yield return new WaitForSeconds(2);	
			lightAnim.gameObject.SetActive(false);
		}
		// Stage 3 always plays last: at once for a single card, 2.5 s in otherwise.
		foreach(UITweener t in stage3){
			t.gameObject.SetActive(true);
			t.ResetToBegin();
			t.Play(true);
		}
	}
}
