/*
 * A ranking row that hides the inherited medal icon and shows a sprite named after the special
 * item id.
 */
using UnityEngine;

public class DummyRankingItem : PlayerRankingItem
{
    public UISprite sp_icon;


    public void SetIcon(int id)
    {
        icon_index.gameObject.SetActive(false);

        sp_icon.spriteName = "common_might_dummyitem_" + id;


    }
}
