/*
 * Runs the card-guessing board. SetContent takes one of two paths. With a preview, the offered
 * rewards are shown, turned face-down, gathered at the focus point and dealt back in random order
 * while touch is blocked. Without one, the already claimed slots are laid out from the map.
 * leaveCount tracks cards still to guess: GuessCard reveals slots and lowers it, and a dialog
 * appears once it reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace GuessCards
{
	public class GuessCardsModule : MonoBehaviour
	{
		[SerializeField]GameObject focusPoint;
		[SerializeField]UILabel lab_cost;
		[SerializeField]CountDown eventCountDown;
		[SerializeField]OTA_UITexture ota_costItem;
		[SerializeField]UILabel lab_itemCount;


		private readonly int PreviewTime = 2;//2s
		private	GuessCardsItem[] allItems;
		private Vector3[] oriPos;
		private GuessCardsProxy proxy;
		private EnterVO data;
		private int leaveCount = 0;
		private	bool disableTouch = false;

		void Awake () {
			allItems = GetComponentsInChildren<GuessCardsItem>();
			oriPos = Array.ConvertAll(allItems,item=>item.transform.localPosition);
		}

		void Start()
		{
			for (int i = 0;i < allItems.Length; i++) {
				allItems[i].Index = i;
			}
		}
		
		/// <summary>
		/// Restores touch if the object is disabled mid-shuffle, so MainContainer is not left
		/// blocked.
		/// </summary>
		private void OnDisable()
		{
			if(disableTouch)
			{
				DisableTouch(false);
			}
		}

		public void SetContent(EnterVO vo)
		{
			data = vo;
			if(vo.preview != null)
			{
				// Every previewed card is face-down after the shuffle, so all of them count as
				// still to guess.
				leaveCount = vo.preview.Length;
				PreviewCards(vo.preview);
			}
			else
			{
				leaveCount = 0;
				for(int i = 0; i < allItems.Length; i++)
				{
					// A missing key means an unclaimed slot; keys "0" and "2" on four cards leave
					// leaveCount at 2.
					if(vo.map.ContainsKey(i.ToString()))
					{
						allItems[i].SetContent(vo.map[i.ToString()]);
					}
					else
					{
						allItems[i].SetContent(null);
						leaveCount++;
					}
				}
			}
			UpdateCostLable(data.cost);
			CheckAllGuessed();
			UpdateTopBarCostItemCount(data.costItem);
		}

		public void GuessCard(Dictionary<string,QuestRewardNewVO> keyValues)
		{
			foreach(var key in keyValues)
			{
				// Key "3" flips allItems[3]; each revealed slot lowers leaveCount by one.
				allItems[int.Parse(key.Key)].GuessCard(key.Value);
				leaveCount--;
			}
			CheckAllGuessed();
			UpdateTopBarCostItemCount(data.costItem);
		}
		
		public void UpdateCostLable(CostVO cost)
		{
			if(cost == null)
			{
				lab_cost.text = null;
				return;
			}
			string text = string.Empty;
			// Summon stones take priority over gems; with both zero the label is set empty.
			if(cost.stones > 0)
			{
				text = DataStr.getString("logingame.hint.summonstone",cost.stones);
			}
			else if(cost.gems >0)
			{
				text = DataStr.getString("logingame.hint.gems",cost.gems);
			}
			lab_cost.text = text;
		}

		private void PreviewCards(QuestRewardNewVO[] preview)
		{
			int length = allItems.Length;
			int num = preview.Length;
			for(int i = 0; i < length ; i++)
			{
				// Cards beyond the preview length are hidden, so four rewards on six cards show
				// only the first four.
				allItems[i].gameObject.SetActive(i < num);
				if(i < num)
				allItems[i].SetContent(preview[i]);
			}
			Shuffling(0);
		}
		
		private void Shuffling(int type)
		{
			StartCoroutine( IE_Shuffling(type));
		}
		
		IEnumerator IE_Shuffling(int type)
		{
			DisableTouch(true);
			yield return new WaitForSeconds(PreviewTime);
			foreach(var item in allItems)
			{
				item.HideCard();
			}
			yield return new WaitForSeconds(1.1f);
			Vector2 desPos = GetFoucusPointerPos();
			float timer = 0;
			// Steps come from the frame time when the gather starts and grow every frame. At 60
			// fps speed starts near 0.025 and timer passes 1 after about 24 frames. Vector2.Lerp
			// clamps timer above 1, so the cards stop on desPos.
			float speed = 1.5f * Time.deltaTime;
			float speedSmooth = .1f * Time.deltaTime;
			while( timer <= 1f)
			{
				timer += speed;
				speed += speedSmooth;
				for (int i = 0,len = allItems.Length; i < len; i++) {
					allItems[i].transform.localPosition = Vector2.Lerp(oriPos[i],desPos,timer);
				}
				yield return null;
			}
			
			foreach(var item in allItems)
			{
				item.SetContent(null);
			}
			yield return new WaitForSeconds(.5f);
			int[] randomItems = Array.ConvertAll(allItems,item=>item.Index);
			System.Random rng = new System.Random();
			int     n = randomItems.Length;
			// A Fisher–Yates shuffle of the card indices sets the random order in which the cards
			// fly home.
			while (n > 1) {
				n--;
				int k = rng.Next(n + 1);
				int value = randomItems[k];
				randomItems[k] = randomItems[n];
				randomItems[n] = value;
			}
			for (int i = 0,len = randomItems.Length; i < len; i++) {

					int index = randomItems[i];
					// Each card starts 0.1 s after the previous one, from the focus point back to
					// its home slot.
					StartCoroutine(IE_ItemMove(allItems[index].transform,desPos,oriPos[index]));
					yield return new WaitForSeconds(.1f);
			}
			
			yield return new WaitForSeconds(.5f);
			DisableTouch(false);
		}
		
		/// <summary>
		/// Called with the focus point as oriPos and the card's home slot as desPos, using the same
		/// accelerating timer as the gather loop.
		/// </summary>
		IEnumerator IE_ItemMove(Transform item,Vector2 oriPos,Vector2 desPos)
		{
			float timer = 0,speed = Time.deltaTime * 2,speedSmooth = .1f * Time.deltaTime;
			Vector2 controPoint = new Vector2(0,.5f);
			while(timer <= 1f)
			{
				timer += speed;
				speed += speedSmooth;
				item.localPosition = Bezier.CalculateCubicBezierPoint(timer,oriPos,desPos,desPos);
				yield return null;
			}
			
		}
		
		private Vector2 GetFoucusPointerPos()
		{
			return allItems[0].transform.InverseTransformPoint(focusPoint.transform.position);
		}

		private void DisableTouch(bool bDisable)
		{
			disableTouch = bDisable;
			MainContainer.DisableTouch(disableTouch);
		}
		
		private void CheckAllGuessed()
		{
			// This also fires straight after SetContent when nothing is left, such as an empty
			// preview or a fully claimed map.
			if(leaveCount <= 0)
			{
				ConfirmationExtension.ShowConfimView( ConfirmationExtension.GetConfirmationVO( "logingame.hint.noGames", null, 1));
			}
		}

		#region Button CLick
		private void OnHomeClick()
		{
			ApplicationFacade.Instance.SendNotification("menu_option_go_home");
		}
		private void OnCostItemClick()
		{
		}
		#endregion
		private void UpdateTopBarCostItemCount(int itemId)
		{
			ota_costItem.SetItemRes(itemId);
			// Shows the icon of the item the cost is paid with and how many of it ItemProxy
			// reports.
			ItemProxy proxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
			int count = proxy.GetItemCount(itemId);
			lab_itemCount.text = count.ToString();
		}
	}
}
