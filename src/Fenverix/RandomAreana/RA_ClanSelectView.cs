/*
 * Turns clicks on clan package slots and their detail buttons into index callbacks. A package
 * click raises ClansSelectHandler with the slot's array index, then blocks further package clicks
 * until SetClans is called again, so only one choice is reported per round. Detail clicks are
 * never blocked.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Fenverix.RandomAreana
{
    public class RA_ClanSelectView : MonoBehaviour
    {
        [SerializeField]
        UISprite[] spr_packages; //包裹贴图 必须要按照顺序摆放

        [SerializeField]
        GameObject[] go_detailButton;

        public Action<int> ClansSelectHandler;
        public Action<int> ClanDetailClickEvent;
        bool _disableClick;

        void Start()
        {
            for (int i = 0; i < spr_packages.Length; i++)
            {
                // Copied on each pass so each lambda reports its own slot index, not the loop
                // variable's final value.
                int idx = i;
                // The listener is attached to the sprite's parent object, so each package sprite
                // needs a parent that receives the clicks.
                UIEventListener.Get(spr_packages[i].transform.parent.gameObject).onClick =
                    _go =>
                    {
                        if (_disableClick)
                            return;
                        _disableClick = true;
                        if (ClansSelectHandler != null)
                            ClansSelectHandler(idx);
                    };
            }

            for (int i = 0; i < go_detailButton.Length; i++)
            {
                int _idx = i;
                UIEventListener.Get(go_detailButton[i]).onClick =
                    _go =>
                    {
                        if (ClanDetailClickEvent != null)
                            ClanDetailClickEvent(_idx);
                    };
            }
        }


        void SetPackageSprites(int[] _packagesId, Action<UISprite> action = null)
        {
            for (int i = 0; i < spr_packages.Length; i++)
            {
                if (action != null)
                    action(spr_packages[i]);
            }
        }

        public void SetClans(optionsVO[] options)
        {
            // Opens package clicks again for the new set of options.
            _disableClick = false;
            int[] ids = Array.ConvertAll(options, (_tmp) => { return _tmp.id; });
            SetPackageSprites(ids);
        }
    }
}
