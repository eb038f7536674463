/*
 * Renders one gift box entry. SetContent copies a GiftBoxItemVO into the name, icon, count,
 * description and button labels, and stores the claim callback. The button click, wired in Awake,
 * plays a sound and passes the stored item to that callback. SetDisable later greys the button,
 * and IsClaimed treats the item as claimed once its button collider is disabled.
 */
using PrideRo;
using UnityEngine;

public class GiftBoxItem : MonoBehaviour
{
    public delegate void ClaimClick(GiftBoxItemVO item);

    public UILabel itemName;
    public EXT_UITexture itemIcon;
    public UILabel itemDesc;
    public UILabel itemCount;

    public UIImageButton button;
    public UILabel buttonText;

    public OTA_UITexture ota_icon;

    /// <summary>
    /// Null until SetContent runs, so SetDisable and OnClickClaim need SetContent to have been
    /// called first.
    /// </summary>
    public GiftBoxItemVO itemData = null;
    public GiftBoxItem.ClaimClick onClaimClick;

    void Awake()
    {
        if (button != null)
        {
            UIEventListener.Get(button.gameObject).onClick = OnClickClaim;
        }
    }

    public void SetContent(GiftBoxItemVO item, ClaimClick callback)
    {
        itemData = item;

        // Zero or negative counts show no count label; a count of 3 shows "x 3".
        if (item.count > 0)
        {
            itemCount.text = "x " + item.count.ToString();
        }
        else
        {
            itemCount.text = string.Empty;
        }


        // Every branch clears the description so the from text below starts from empty; the
        // branches differ only in the button caption.
        switch (itemData.source)
        {
            case "4":
                buttonText.text = DataStr.getString("common.open");
                itemDesc.text = string.Empty;
                break;
            case "5":
                buttonText.text = DataStr.getString("giftbox.collect");
                itemDesc.text = string.Empty;
                break;
            default:
                buttonText.text = DataStr.getString("giftbox.collect");
                itemDesc.text = string.Empty;
                break;
        }

        // Daily login gifts format the localized string with the day value. Any other source
        // appends the localized from key to the cleared description.
        if (item.from.Equals("giftbox.from.dailylogin"))
        {
            Utils.SetLabel(itemDesc, DataStr.getString(item.from, new object[] { item.day }));
        }
        else
        {
            itemDesc.text = itemDesc.text + DataStr.getString(item.from);
        }

        // Type chooses how the icon and name are resolved. A type outside 1, 2 and 3, or a card id
        // the data store cannot find, leaves the prefab's name and icon as they are.
        switch (item.type)
        {
            case "1":
                itemIcon.setTexturePath(TextureManager.Instance.GetItemPath(item.id.ToString()));
                itemName.text = DataStr.getString("item.name." + item.id.ToString());
                break;
            case "2":
                GDS_CardVO card = (GDS_CardVO)GDSProxy.Instance.gds_GetCard(item.id);
                if (card != null)
                {
                    int version = (int)GDSProxy.Instance.GetOTAResVersion(card.imgID.ToString());
                    ota_icon.SetCardRes(card.imgID.ToString(), Card.CardSizeT.SIZE_126_126, version, AssetPoolId.CARD_126);
                    itemName.text = DataStr.getString("card.name." + item.id.ToString());
                }
                break;
            case "3":
                // Type 3 goes through LoginRewardVO: fixData derives fix_name and fix_icon from
                // the type (3) and from the subtype, which is set to the item id.
                LoginRewardVO rewardItem = new LoginRewardVO();
                rewardItem.type = int.Parse(item.type);
                rewardItem.subtype = item.id;
                rewardItem.fixData();
                itemName.text = rewardItem.fix_name;
                itemIcon.setTexturePath(rewardItem.fix_icon);
                break;
        }

        onClaimClick = callback;
    }

    public void SetDisable()
    {
        button.isEnabled = false;
        switch (itemData.source)
        {
            case "4":
                buttonText.text = DataStr.getString("common.opened");
                break;
            default:
                buttonText.text = DataStr.getString("giftbox.collected");
                break;
        }
        // Darkens the caption by scaling RGB to 65% and leaves alpha unchanged; white (1,1,1)
        // becomes (0.65,0.65,0.65).
        Color labelColor = buttonText.color;
        labelColor.r *= .65f;
        labelColor.g *= .65f;
        labelColor.b *= .65f;
        buttonText.color = labelColor;
    }

    public bool IsClaimed()
    {
        return button.collider.enabled == false;
    }

    public void OnClickClaim(GameObject obj)
    {
        // Items given a null callback ignore clicks and play no sound.
        if (itemData != null && onClaimClick != null)
        {
            SoundHelper.PlaySFX("UI/Treasury/Collect/One");
            onClaimClick(itemData);
        }
    }

    public string GetGiftName()
    {
        return itemName.text;
    }
}
