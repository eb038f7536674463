/*
 * Shows a clan icon by setting the child Sprite_Icon's sprite name to package_ plus the id, e.g.
 * id 7 gives package_7.
 */
using UnityEngine;

namespace Fenverix.RandomAreana
{
    public class RA_ClanItem : MonoBehaviour, IContentById
    {

        private UISprite spr_icon;
        private static readonly string prefix = "package_";

        void Awake()
        {
            spr_icon = transform.Find("Sprite_Icon").GetComponent<UISprite>();
        }

        public void SetContent(int id)
        {
            spr_icon.spriteName = prefix + id;
        }
    }
}
