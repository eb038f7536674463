/*
 * Shows one snowball-fight skill as an icon plus one cost card texture and level label for each
 * card the skill needs. Any card that fails the proxy's CheckCard greys both that card and the
 * skill icon and makes SkillLeagal false. The legal-effect object is shown or hidden on its own,
 * and clicks are forwarded to OnSkillClick subscribers.
 */
using System;
using UnityEngine;

namespace SnowballFight
{
	public class SnowballSkillView : MonoBehaviour
	{
		[SerializeField]
		private UISprite spr_skillIcon;
		
		[SerializeField]
		GameObject go_leagalEff;

		[SerializeField]
		private OTA_UITexture[] tex_costs;
		
		[SerializeField]
		private UILabel[] lab_levels;
		
		/// <summary>
		/// 点击事件
		/// </summary>
		public event Action<SnowballSkillView> OnSkillClick;
		
		public bool SkillLeagal { get; private set; }
		public WeaponVO SkillVo  { get; private set; }

		/// <summary>
		/// tex_costs and lab_levels are indexed together, so lab_levels must be at least as long as
		/// tex_costs. Cards beyond the number of slots are neither shown nor checked.
		/// </summary>
		public void SetContent(WeaponVO skillVO)
		{
			SkillVo = skillVO;
			spr_skillIcon.spriteName = SnowballFightUtils.GetWeaponSpriteName(skillVO.type);
			SkillLeagal = true;
			
			int i = 0;
			int len = skillVO.cards.Length;
			
			for(; i < tex_costs.Length; i++)
			{
				tex_costs[i].gameObject.SetActive(i < len);
				lab_levels[i].gameObject.SetActive(i < len);
				
				if(i < len)
				{
					bool cardLeagal = SetCostIcon(i, skillVO.cards[i]);
					if(SkillLeagal && !cardLeagal) SkillLeagal = false;
				}
			}
			
			// This call only hides the effect and leaves the colour alone, so SetStatus afterwards
			// decides between white and grey.
			SkillAddINAtkSqeunce(false);
			
			SetStatus(SkillLeagal);
		}
		
		/// <summary>
		/// Adding forces the icon white even when the skill is not legal, and removing leaves the
		/// colour as it was.
		/// </summary>
		public void SkillAddINAtkSqeunce(bool bAdd = true)
		{
			go_leagalEff.SetActive(bAdd);
			if(bAdd)
			{
				spr_skillIcon.color = Color.white;
			}
		}
		
		public void SetSkillIconColor(bool alreadyConfirm)
		{
			if (alreadyConfirm)
			{
				spr_skillIcon.color = Color.white;
			}	
		}
		
		/// <summary>
		/// 检查卡君是不是能用
		/// </summary>
		/// <param name="cardId">Card identifier.</param>
		private bool CheckCard(int cardId)
		{
			// The proxy is looked up by module name on every check.
			SnowballFightProxy aSnowballFightProxy = ApplicationFacade.Instance.RetrieveProxy("snowball_fight_module") as SnowballFightProxy;
			return aSnowballFightProxy.CheckCard(cardId);
		}
		
		private void SetStatus(bool bEnable)
		{
			SkillLeagal = bEnable;
			spr_skillIcon.color = (bEnable) ? Color.white : Color.grey;
		}
		
		
		private bool SetCostIcon(int index, int cardId)
		{
			GDS_CardVO gdsCard = GDSProxy.Instance.gds_GetCard(cardId);
			tex_costs[index].SetCardRes(
				gdsCard.imgID.ToString(), 
				Card.CardSizeT.SIZE_126_126, 
				1,
			    AssetPoolId.DEFAULT);
			// For example, an evolveLevel of 3 gives the label "T3".
			lab_levels[index].text = "T" + gdsCard.evolveLevel;
			
			bool enable = CheckCard(cardId);
			tex_costs[index].texture.color = (enable) ? Color.white : Color.grey;
			
			return enable;
		}
		
		/// <summary>
		/// NGUI sends OnClick to the object, and this forwards it to OnSkillClick only when
		/// something has subscribed.
		/// </summary>
		private void OnClick()
		{
			if(OnSkillClick != null)OnSkillClick(this);
		}
	}
}
