/*
 * Sends the snowball fight requests to the gateway and keeps the last enter reply, which holds the
 * weapon and clear item ids, the background and the card limits. Attack splits the chosen weapon
 * ids into owned and bought slots at SnowballFightUtils.BuyWeaponsOffset. Attack and clear replies
 * both go through AttackHandler. EnterHandler also loads the local config and picks the art set
 * for the fight. Enter or NextBattle must succeed before attacks, clears or card checks, since
 * those read data and dic_UsefulCards.
 */
using System.Collections.Generic;
using System;

namespace SnowballFight
{
	public class SnowballFightProxy : PureMVC.Patterns.Proxy
	{
		private string url = "gateway.php";
		public const int AtkTypeSword=1;
		public const int AtkTypeArrow = 2;
		public const int AtkTypeWand = 3;
		public const int AtkTypeSheld = 4;
		public const int AtkTypeHealth = 5;

		private SnowballFightModule view;

		public SnowFightConfig SnowFightConfig{ get; set;}
		private SnowballFightVO data;

		private Dictionary<int,int> dic_UsefulCards;

		public SnowballFightProxy(string name) : base(name)
		{

		}

		public void Enter()
		{
			var dic = new Dictionary<string, string>();
			dic.Add("action", "SnowFightService.enter");
			DServerConnection.instance.Post<SnowballFightVO> (url, dic, EnterHandler);
		}

		public void BoughtHpRequest()
		{
			var dic = new Dictionary<string, string>();
			dic.Add("action","SnowFightService.boughtHP");
			DServerConnection.instance.Post<SnowballFightVO>(url,dic,BoughtHpHandler);
		}

		public void Attack(int atkPosition,int[] weapons)
		{
			// Ids at or above the offset are weapons bought for this attack; one weapon item is
			// needed for each, otherwise nothing is sent.
			var buyWeapons=Array.FindAll(weapons,(int weaponId)=>{
				return weaponId>=SnowballFightUtils.BuyWeaponsOffset;
			});
			if(!ItemProxy.IsItemEnough(data.weaponItem,buyWeapons.Length))
				return;

			// Both arrays keep the original length and slot order, with 0 in slots of the other
			// kind; a null or empty weapons array sends null for both.
			AttackRequest(atkPosition,RemoveNoneWeapons(weapons),RemoveNoneWeapons(weapons,true));
		}
	
		private void AttackRequest(int atkPosition,int[] weapons,int[] buyWeapons)
		{
			var dic = new Dictionary<string, string>();
			dic.Add("action", "SnowFightService.attack");
			dic.Add("bottomIndex", atkPosition.ToString());

			string jsonWeapons= JsonFx.Json.JsonWriter.Serialize(weapons);
			string jsonBuyWeapons= JsonFx.Json.JsonWriter.Serialize(buyWeapons);

			dic.Add("weapons",jsonWeapons);
			dic.Add("buy",jsonBuyWeapons);

			DServerConnection.instance.Post<RoundsVO> (url, dic, AttackHandler);

		}

		private int[] RemoveNoneWeapons(int[] ary,bool getBuy=false)
		{
			if(ary==null||ary.Length==0)
				return null;
			int[]weapons=null;
			if(getBuy)
			{
				// With offset N, [3, N+5, 0] gives owned [3, 0, 0] and bought [0, N+5, 0]; every
				// bought slot, zeros included, then goes through RemoveWeaponIdOffset.
				weapons= Array.ConvertAll<int,int>(ary,(int weaponId)=>{
					return weaponId>=SnowballFightUtils.BuyWeaponsOffset?weaponId:0;
				});
				weapons=Array.ConvertAll<int,int>(weapons,(int id)=>{
					return SnowballFightUtils.RemoveWeaponIdOffset(id);
				});
			}
			else
			{
				weapons= Array.ConvertAll<int,int>(ary,(int weaponId)=>{
					return weaponId<SnowballFightUtils.BuyWeaponsOffset?weaponId:0;
				});
			}
			return weapons;
		}

		public void Clear()
		{
			ConfirmationVO vo;
			// The sweep runs only after the player confirms, and ClearRequest still checks for one
			// clear item before posting.
			vo=ConfirmationExtension.GetConfirmationVO("snowfight.hint.sweep", null, 3);
			vo=ConfirmationExtension.SetConfrimCallBack(vo,(bool b)=>{
				if(b)
				{
					ClearRequest();
				}
			});
			ConfirmationExtension.ShowConfimView(vo);
		}

		private void ClearRequest()
		{
			if(!ItemProxy.IsItemEnough(data.clearItem,1))
				return;
			var dic = new Dictionary<string, string>();
			dic.Add("action", "SnowFightService.clear");

			DServerConnection.instance.Post<RoundsVO>(url,dic,AttackHandler);
		}

		public void GetRankList()
		{
			var dic = new Dictionary<string, string>();
			dic.Add("action","SnowFightService.getRankList");
			DServerConnection.instance.Post<RankeRewardVo>(url,dic,GerRankListHandler);
		}

		public void NextBattle()
		{
			var dic = new Dictionary<string, string>();
			dic.Add("action","SnowFightService.next");
			DServerConnection.instance.Post<SnowballFightVO>(url,dic,EnterHandler);
		}

		#region Server Respond
		private void AttackHandler(RoundsVO roundsVO)
		{
			SendNotification("snowball_fight_attack",roundsVO,"server_response");

		}

		private void EnterHandler(SnowballFightVO fightVO)
		{
			data=fightVO;
			ConvertUsefulCard(data.usefulCards);
			SendNotification("snowball_fight_enter",fightVO, "server_response");
			// The config loads after the enter notification is sent, so that notification's
			// listeners run before SnowFightConfig and the art set are updated.
			this.SnowFightConfig=JsonUtility.DeserilizeFormResources<SnowFightConfig>("Configs/SnowFight/SnowFightConfig");
			SnowballFightUtils.SnowFightEdtionConfig=this.SnowFightConfig.artsType[data.artsType];
		}
		private void BoughtHpHandler(SnowballFightVO fightVO)
		{
			SendNotification("snowball_updata_hp",fightVO.HP, "server_response");
		}

		private void ConvertUsefulCard( string[] strUsefulCard)
		{
			if(dic_UsefulCards== null)
			{
				dic_UsefulCards = new Dictionary<int, int>();
			}
			else
				dic_UsefulCards.Clear();
			
			int key,value;
			string[] split;
			for(int i=0,j=strUsefulCard.Length;i<j;i++)
			{
				// Each entry reads "baseId_level"; for example, "12_3" maps base 12 to 3. A
				// duplicate base id, a non-number or a missing underscore throws.
				split=strUsefulCard[i].Split(new char[]{ '_' });
				key=int.Parse(split[0]);
				value=int.Parse(split[1]);
				dic_UsefulCards.Add(key,value);
			}
		}

		public bool CheckCard(int cardId)
		{
			GDS_CardVO card=GDSProxy.Instance.gds_GetCard(cardId);
			// A card passes only if its base id is listed and its evolve level is at or below the
			// limit: with 12 mapped to 3, level 3 passes and level 4 fails.
			if(dic_UsefulCards.ContainsKey(card.baseId) && card.evolveLevel <= dic_UsefulCards[card.baseId])
			{
				return true;
			}
			return false;
		}

		private void GerRankListHandler(RankeRewardVo vo)
		{
			SendNotification("set_content",vo);
		}

		public string GetMainBG()
		{
			// Null until the first enter reply arrives.
			if (data != null) 
			{
				return data.bg;
			} 
			else 
			{
				return null;
			}
		}
		#endregion
	}
}
