/*
 * Displays one object on the boss tower map and remembers what was last applied to it: a card
 * image id, a misc icon, the player's leader card or an endurance number. OnEnable reapplies these
 * after the object is re-enabled. Each setter returns early, caching nothing, when its child
 * component is missing. Clear resets only the cached values and leaves the visuals as they are.
 */
using UnityEngine;

public class BossTowerMapObject : MonoBehaviour
{
    public string type;
    string imageIcon = string.Empty;
    int imageId;
    bool isPlayer;
    int endurance;

    public BossTowerMapObject() { }

    public void SetCardId(int id)
    {
        Card card = GetComponent<Card>();
        if (card == null)
        {                
            return;
        }
        card.setSmallCardId(id, false, false); 
        imageId = id;
    }

    public void SetMiscRes(string icon)
    { 
        Transform texture = transform.Find("Texture"); 
        if (texture == null || null == texture.GetComponent<OTA_UITexture>())
        { 
            return;
        } 
        texture.GetComponent<OTA_UITexture>().SetMiscRes(icon); 
        imageIcon = icon;
    }

    public void SetPlayerIcon()
    {
        PlayerInfo info = PlayerInfoProxy.GetPlayerInfo();
        if (info != null && info.leaderCard != null)
        {
            Card card = GetComponent<Card>();
            if (card == null)
                return;
            card.setSmallCardId(info.leaderCard.imgID, false, info.leaderCard.IsFoil);
            isPlayer = true;
        }
    }

    public void SetEndurance(int endurance)
    {
        Transform textObj = transform.Find("Panel/Label");
        if( textObj == null || textObj.GetComponent<UILabel>() == null )
        {
            return;
        }
        textObj.GetComponent<UILabel>().text = endurance.ToString();
        this.endurance = endurance;
        // Zero endurance hides both the number panel and the texture. OnEnable skips a cached
        // zero, just as it skips an image id of 0 or an empty icon.
        bool active = endurance != 0;
        transform.Find("Panel").gameObject.SetActive(active);
        SetTextureActive(active);
    }

    public void Clear()
    {
        imageId = 0;
        imageIcon = string.Empty;
        isPlayer = false;
        endurance = 0;
    }

    public void OnEnable()
    {
        if (0 != imageId)
            SetCardId(imageId);
        if (!string.IsNullOrEmpty(imageIcon))
            SetMiscRes(imageIcon);
        if (isPlayer)
            SetPlayerIcon();
        if (0 != endurance)
            SetEndurance(endurance);
    }

    public void SetTextureActive(bool active)
    {
        Transform texture = transform.Find("Texture");
        if (texture == null)
        {
            return;
        }
        texture.gameObject.SetActive(active);
    }
}
