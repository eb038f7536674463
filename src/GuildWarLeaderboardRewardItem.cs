/*
 * Lays out one season's rewards inside rewardCon as a grid of cards followed by extra items. It
 * then resizes the background, box collider and splicer to fit the rows used. updateContents
 * stores the id and data, so setting resetPositionNow makes the next Update remove the ItemOTAObj
 * children and rerun the layout. The header shows the league name and marks the current league
 * when the given id matches the season id.
 */
using UnityEngine;

public class GuildWarLeaderboardRewardItem : MonoBehaviour {

	public GameObject backGround;
	
	public Card card_Prefab;
	
	public ItemOTAObj item_Prefab;
	
	public GameObject go_rank;
	
	public GameObject go_here;
	
	public GameObject go_splicer;
	
	public UILabel lb_rankTip;
	public UILabel lblCurrent;
	
	public int startX;
	
	public int startY;
	
	public int dX;
	
	public int dY;
	
	public int COL = 3;
	
	//card zoom rate
	public float cardZoom = 0.9f;
	
	//card center
	public float cardCenterOffsetX = 80;
	public float cardCenterOffsetY = -100;

	//item z index
	public float item_ZIndex = -20;
	//container for rewards
	public GameObject rewardCon;
	
	public float backGroundSizeDy;
		public float itemCenterOffsetX;
	public float itemCenterOffsetY;

	GuildWarRewardSeasonVO data;
	int rewardId;

	public bool resetPositionNow;
	
	void Update()
	{
		if( resetPositionNow)
		{
			resetPositionNow = false;
			ItemOTAObj[] cb = rewardCon.GetComponentsInChildren<ItemOTAObj>();
			foreach(ItemOTAObj _cb in cb){
				_cb.gameObject.SetActive(false);
				GameObject.Destroy(_cb.gameObject);
			}
			
			updateContents(rewardId,data);
		}
	}
	
	public void updateContents(int id,GuildWarRewardSeasonVO vo)
	{
		// fixData runs before the lists are read, so the layout uses the adjusted data.
		vo.fixData();
		
		rewardId = id;
		data = vo;
		
		SetHeaderRank(id,vo);
		
		//---current item list----		
		int itemX = startX;
		// itemY starts one dY above startY because the first item always begins a row and steps
		// down; with COL 3, startY 0 and dY 100, items 0 to 2 sit at y 0 and item 3 at -100.
		float itemY = startY+dY;
		// i counts across both lists, so extra items continue the card grid instead of starting a
		// new row.
		int i=-1;
		
		//gen card list
		if(vo.card != null){
			foreach(RewardCardVO v in vo.card){
				i++;
				if(i%COL==0){
					itemX = startX;
					itemY -= dY;
				}
				
				
				Card item = GameObject.Instantiate(card_Prefab) as Card;
				item.transform.parent = rewardCon.transform;
				
				item.SetContent(v, null, false, false, null);
				//zoom
				if(item.lb_num != null){
					item.lb_num.text = "x"+v.count;
				}
				item.transform.localScale  = new Vector3(cardZoom,cardZoom,1);
				item.transform.localPosition = new Vector3(itemX+cardCenterOffsetX, itemY+cardCenterOffsetY, item_ZIndex);
				BoxCollider  box = item.GetComponent<BoxCollider>();
				if(box != null){
					// Only cards with a BoxCollider get the click handler that opens the card
					// browser.
					item.clickHandler += OnCardClick;
				}
				
				itemX += dX;
			}
		}
		
		//gen extra list
		if(vo.extra != null){
			foreach(RewardItemVO v in vo.extra){
				i++;
				if(i%COL==0){
					itemX = startX;
					itemY -= dY;
				}
				
				
				ItemOTAObj item = GameObject.Instantiate(item_Prefab) as ItemOTAObj;
				item.transform.parent = rewardCon.transform;
				item.transform.localScale = Vector3.one;
				
				item.transform.localPosition = new Vector3(itemX+itemCenterOffsetX, itemY+itemCenterOffsetY, item_ZIndex - 1);
				item.SetContent(v);
				
				
				itemX += dX;
			}
		}
		//-------reresh  background and rank title----------
		
		//bg
		itemY -= dY;
		// After the last row, itemY moves one more dY and 20 units down; e.g. a last row at -100
		// with dY 100 ends at -220, giving a background height of 220 plus backGroundSizeDy.
		itemY -= 20;
		
		Vector3 deltaVec = backGround.transform.localScale;
		deltaVec.y = -itemY + backGroundSizeDy;
		backGround.transform.localScale = deltaVec;
		
		// Shifts by the background's own y, then drops 40 units to where the splicer goes.
		itemY += backGround.transform.localPosition.y;
		//splicer
		itemY -= 40;
		
		//collider
		BoxCollider bcTest = this.GetComponent<BoxCollider>();
		if(bcTest != null){
			deltaVec = bcTest.center;
			// itemY is negative here, so the collider is centred halfway down and its height is
			// the magnitude of itemY.
			deltaVec.y = itemY/2;
			bcTest.center = deltaVec;

			deltaVec = bcTest.size;
			deltaVec.y = -itemY;
			bcTest.size = deltaVec;
		}
		
		if(go_splicer != null){

			deltaVec = go_splicer.transform.localPosition;
			deltaVec.y = itemY;
			go_splicer.transform.localPosition = deltaVec;
			
		}
	}
	
	private void SetHeaderRank(int id, GuildWarRewardSeasonVO vo){

		string str = DataStr.getString("guild.leaguepreseason.leaguename" + vo.id);
		lb_rankTip.text = str;

		// go_here is shown only for the season whose id equals the id passed to updateContents.
		go_here.SetActive(id == vo.id);

		lblCurrent.text = DataStr.getString("guild.leagueReward.text.currentLeague");
	}

	public void OnCardClick(object sender, SimpleEventArgs args){
		
		DeckItemVO vo = args.data as DeckItemVO;
		if(vo != null){
			ApplicationFacade.Instance.SendNotification("showCardBrowser", vo);
		}
		
	}
	
}
