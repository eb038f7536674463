/*
 * Plays the card-upgrade animation with three cards. Awake creates one card in each holder and
 * turns any click on the view into clickHandler. SetContent fills all three cards and decides
 * whether only the third is shown. OnEnable loads the effect textures and starts BeginAnim;
 * OnDisable unloads them and stops the coroutine. The textures are held only while the view is
 * active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeCardAnimView : MonoBehaviour
{
	
	public UIAnimTexture anim;
	
	public EXT_UITexture bg;
	public EXT_UITexture light1;
	public EXT_UITexture light2;
	public EXT_UITexture light3;
	public EXT_UITexture light4;

	public UITweener lightAnim;
	
	public UITweener[] stage1;
	public UITweener[] stage2;
	public UITweener[] stage3;
	
	public Card cardPrefab;
	
	public GameObject[] cardHolder;
	
	private Card[] cards;
	
	private bool onlyOneCard;
	
	public UIEventListener.VoidDelegate clickHandler;
	
	public void Awake ()
	{
		UIEventListener.Get(this.gameObject).onClick = OnClose;
	    // Holders 0 to 2 must all exist; each gets its own card at z -1 in front of it.
	    cards = new Card[3];
		cards[0] = Instantiate(cardPrefab) as Card;
		cards[0].transform.parent = cardHolder[0].transform;
		cards[0].transform.localPosition = new Vector3(0,0,-1);
		cards[0].transform.localScale = new Vector3(1,1,1);
		cards[1] = Instantiate(cardPrefab) as Card;
		cards[1].transform.parent = cardHolder[1].transform;
		cards[1].transform.localPosition = new Vector3(0,0,-1);
		cards[1].transform.localScale = new Vector3(1,1,1);
		cards[2] = Instantiate(cardPrefab) as Card;
		cards[2].transform.parent = cardHolder[2].transform;
		cards[2].transform.localPosition = new Vector3(0,0,-1);
		cards[2].transform.localScale = new Vector3(1,1,1);
	}
	
	public void SetContent(DeckItemVO[] cardVO){
		// onlyOneCard is true only when entries 0 and 1 are both null; each entry, null or not, is
		// passed to its card as is.
		onlyOneCard = cardVO[0] == null && cardVO[1] == null;
		for(int i=0;i<3; i++){
			cards[i].SetContent(cardVO[i],null, false, false,null);
		}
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
		// Loaded on every enable and unloaded in OnDisable.
		bg.setTexturePath("Effect/door_0", false);
		light1.setTexturePath("Effect/lightArea", false);
		light2.setTexturePath("Effect/lightArea", false);
		light3.setTexturePath("Effect/lightArea", false);
		light4.setTexturePath("Effect/lightArea", false);
		anim.setTexturePath("Effect/effect_0", false);
		
		// BeginAnim reads onlyOneCard right away, so SetContent must run before the view is
		// activated for the right branch to play.
		StartCoroutine(BeginAnim());
	}
	
	public void OnDisable ()
	{
		bg.UnloadTexture();
		light1.UnloadTexture();
		light2.UnloadTexture();
		light3.UnloadTexture();
		light4.UnloadTexture();
		anim.UnloadAnimTexture();
		// Stops a sequence midway when the view is hidden, so the next enable starts over.
		StopAllCoroutines();
	}
	
	public IEnumerator BeginAnim(){
		cardHolder[0].gameObject.SetActive(!onlyOneCard);
		cardHolder[1].gameObject.SetActive(!onlyOneCard);
		// light4 is shown only in the single-card case, where holders 0 and 1 are hidden.
		light4.gameObject.SetActive(onlyOneCard);
			
		foreach(UITweener t in stage1){
			t.ResetToBegin();
		}
		foreach(UITweener t in stage2){
			t.ResetToBegin();
		}
			
		foreach(UITweener t in stage3){
			// Stage 3 objects stay hidden until the final step shows and plays them.
			t.gameObject.SetActive(false);
			t.ResetToBegin();
		}
		
		
		// A single card waits 1 s before stage 3. Otherwise stage 1 plays, stage 2 follows after
		// 0.5 s, and stage 3 starts 2 s later, at 2.5 s in total.
		if(onlyOneCard){
			yield return new WaitForSeconds(1);	
		}
		else{
			foreach(UITweener t in stage1){
				t.ResetToBegin();
				t.Play(true);
			}
			yield return new WaitForSeconds(0.5f);
			foreach(UITweener t in stage2){
				t.ResetToBegin();
				t.Play(true);
			}
			yield return new WaitForSeconds(2);	
		}
		foreach(UITweener t in stage3){
			t.gameObject.SetActive(true);
			t.ResetToBegin();
			t.Play(true);
		}
	}
}
