/*
 * One map marker that shows a player, guard, giant guard, treasure or export icon. Each setter
 * hides the card, texture and sprite through Reset, stores the data and turns on only the visual
 * it needs. OnEnable calls the setter for the current type again with the stored data, so a marker
 * redraws itself whenever it is reactivated.
 */
using UnityEngine;

public class SecretAreaMapObject : MonoBehaviour
{
    public SecretAreaMapObjectType type;
    public SecretAreaMapObjectVO data;

    public int mapIndex;
    public Card card;
    public OTA_UITexture misc;
    public UISprite sprite;

    private void OnEnable()
    {
        if (type == SecretAreaMapObjectType.Player)
        {
            SetPlayerIcon();
        }
        else if (type == SecretAreaMapObjectType.Guard)
        {
            SetGuardIcon(data);
        }
        else if (type == SecretAreaMapObjectType.GiantGuard)
        {
            SetGiantGuardIcon(data);
        }
        else if (type == SecretAreaMapObjectType.Treasure)
        {
            SetTreasureIcon(data);
        }
        else if (type == SecretAreaMapObjectType.Export)
        {
            SetExportIcon();
        }
    }

    /// <summary>
    /// Each visual is null-checked, so a marker that lacks some of them still resets.
    /// </summary>
    public void Reset()
    {
        if (card != null)
        {
            card.gameObject.SetActive(false);
        }
        if (misc != null)
        {
            misc.gameObject.SetActive(false);
        }
        if (sprite != null)
        {
            sprite.gameObject.SetActive(false);
        }
    }

    public void SetPlayerIcon()
    {
        if (card != null)
        {
            PlayerInfo info = PlayerInfoProxy.GetPlayerInfo();
            // Skips drawing when there is no player info or leader card; the visuals from before
            // then stay as they were.
            if (info != null && info.leaderCard != null)
            {
                Reset();
                card.gameObject.SetActive(true);
                card.setSmallCardId(info.leaderCard.imgID, false, info.leaderCard.IsFoil);
            }
        }
        // The type is set even when the icon could not be drawn.
        type = SecretAreaMapObjectType.Player;
    }

    public void SetGuardIcon(SecretAreaMapObjectVO vo)
    {
        // With a null vo or no card, nothing is redrawn and data keeps its old value, but type
        // still becomes Guard.
        if (card != null && vo != null)
        {
            Reset();
            data = vo;
            card.gameObject.SetActive(true);
            card.setSmallCardId(data.imgID, false, false);
        }
        type = SecretAreaMapObjectType.Guard;
    }

    public void SetGiantGuardIcon(SecretAreaMapObjectVO vo)
    {
        if (card != null && vo != null)
        {
            Reset();
            data = vo;
            card.gameObject.SetActive(true);
            card.setSmallCardId(data.imgID, false, false);
        }
        type = SecretAreaMapObjectType.GiantGuard;
    }

    public void SetTreasureIcon(SecretAreaMapObjectVO vo)
    {
        if (misc != null && vo != null)
        {
            Reset();
            data = vo;
            misc.gameObject.SetActive(true);
            // Image_Helper receives both misc and sprite by reference for this item id.
            Image_Helper.SetItemTexture(data.imgID, ref misc, ref sprite);
        }
        type = SecretAreaMapObjectType.Treasure;
    }

    public void SetExportIcon()
    {
        if (sprite != null)
        {
            Reset();
            sprite.gameObject.SetActive(true);
            sprite.spriteName = "Boss";
        }
        type = SecretAreaMapObjectType.Export;
    }
}
