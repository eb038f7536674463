/*
 * Turns quest reward entries into icon textures, display names and a combined RewardVO. SetContent
 * picks the first part of a reward that is not null, checking card, then extra, then equip, and
 * routes it to a private setter. Item and equipment icons both go through SetItem, which calls
 * fixData and then uses the reward's subtype to choose between a remote misc resource and a
 * texture loaded from Resources. The derived fix_ fields are read only after fixData has been
 * called on that part.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestRewardsUtility : BaseSingleton<QuestRewardsUtility>
{
	/// <summary>
	/// Only one part is shown for each reward: when card is set, extra and equip are ignored even
	/// if present. When all three are null the icon is left unchanged.
	/// </summary>
	public void SetContent(OTA_UITexture ota_icon, QuestRewardNewVO data)
    {
		if(data.card != null)
        {
			SetCard(ota_icon, data.card);
		}
		else if(data.extra != null)
        {
			SetItem(ota_icon, data.extra);
		}
		else if(data.equip != null)
        {
			data.equip.fixData();
			SetEquipment(ota_icon, data.equip);
		}
	}
	
	/// <summary>
	/// Unlike SetContent, a single entry can add both a card and an extra, and equip parts are not
	/// copied. An array on the result stays null when no entry has that part, so input holding only
	/// equip rewards gives a RewardVO with card and extra unset.
	/// </summary>
	public RewardVO ConvertToRewardVO(QuestRewardNewVO[] rewards)
    {
		RewardVO result = new RewardVO();
		List<DeckItemVO> cardItems = null;
		List<RewardItemVO> extraItems = null;
		
		foreach(var item in rewards)
        {
			if(item.card != null)
            {
				if(cardItems == null)
                {
					cardItems = new List<DeckItemVO>();
				}
				cardItems.Add(item.card);
			}
			if(item.extra != null)
            {
				if(extraItems == null)
                {
					extraItems = new List<RewardItemVO>();
				}
				extraItems.Add(item.extra);
			}
		}
		
		if(cardItems != null)
        {
			result.card = cardItems.ToArray();
		}
		
		if(extraItems != null)
        {
			result.extra = extraItems.ToArray();
		}
		return result;
	}
	
	/// <summary>
	/// Returns null for a null reward or for one with no part set. Card names come from the string
	/// table, so card id 42 reads the key "card.name.42".
	/// </summary>
	public string GetItemName(QuestRewardNewVO reward)
    {
		if(reward == null)
			return null;
			
		string itemName = null;
		if(reward.card != null)
        {
			reward.card.fixData();
			itemName = DataStr.getString("card.name." + reward.card.id);
		}
		else if(reward.extra != null)
        {
			reward.extra.fixData();
			itemName = reward.extra.fix_name;
		}
		else if(reward.equip != null)
        {
			reward.equip.fixData();
			itemName = reward.equip.fix_name;
		}
		return itemName;
	}
	
	private void SetCard(OTA_UITexture ota_icon, DeckItemVO cardVO)
    {
		ota_icon.SetLatestCardRes(cardVO.imgID.ToString(), Card.CardSizeT.SIZE_126_126, AssetPoolId.CARD_126);
	}
	
	private void SetItem(OTA_UITexture ota_icon, RewardBaseVO reward)
    {
		if(reward != null)
        {
			reward.fixData();
			// Equipment takes this same path, because SetEquipment passes its EquipmentData in as
			// a RewardBaseVO.
			if(ResourcePathConfig.IsOTAItem(reward.subtype))
            {
				SetOTAItem(ota_icon, reward.fix_icon);
			}
			else
            {
				SetLocalItem(ota_icon, reward.fix_icon);
			}
		}
	}
	
	private void SetEquipment(OTA_UITexture ota_icon, EquipmentData equip)
    {
		SetItem(ota_icon, equip);
	}
	
	private void SetLocalItem(OTA_UITexture ota_icon, string iconName, bool isTransparent = true)
    {
        ota_icon.SetLocalTexture(GetLocalTexture(iconName), true);
	}
	
	private Texture2D GetLocalTexture(string path)
    {
		// Resources.Load returns null when nothing exists at this path.
		Texture2D texture = Resources.Load<Texture2D>(path);
		return texture;
	}
	
	private void SetOTAItem(OTA_UITexture ota_icon, string iconName)
    {
        ota_icon.SetMiscRes(iconName, false, AssetPoolId.DEFAULT);
	}
}
