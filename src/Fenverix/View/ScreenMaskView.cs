/*
 * MaskWatherData pairs a watcher object with a click action, and ScreenMaskView toggles its mask
 * GameObject and holds a stack of such watchers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenverix.View
{
    public sealed class MaskWatherData
    {
        public object Watcher
        {
            get;
            set;
        }
        public Action ClickEvent
        {
            get;
            set;
        }
    }

    public class ScreenMaskView : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_mask;
        private Stack<MaskWatherData> m_watcherStack = new Stack<MaskWatherData>();

        public void ShowMask(bool _show = true)
        {
            // Called with no argument, it shows the mask.
            m_mask.gameObject.SetActive(_show);
        }

        public void ShowMask(MaskWatherData _watcher)
        {
            
        }
    }
}
