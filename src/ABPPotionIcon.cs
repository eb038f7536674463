/*
 * Switches the potion icon between a sprite in ordinary quest modes and a loaded texture in
 * nightmare mode. The isAp flag selects item texture 34 or 33, or the chrome_ap_icon or
 * chrome_bp_icon sprite.
 */
using UnityEngine;

public class ABPPotionIcon : MonoBehaviour
{
    public UISprite normalPotion;
    public EXT_UITexture nightmarePotion;

    public void SetContent(bool isAp)
    {
        if (PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare)
        {
            normalPotion.gameObject.SetActive(false);
            nightmarePotion.gameObject.SetActive(true);

            nightmarePotion.setTexturePath("Item/" + (isAp ? 34 : 33));
        }
        else
        {
            normalPotion.gameObject.SetActive(true);
            nightmarePotion.gameObject.SetActive(false);

            normalPotion.spriteName = isAp ? "chrome_ap_icon" : "chrome_bp_icon";
        }
    }
}
