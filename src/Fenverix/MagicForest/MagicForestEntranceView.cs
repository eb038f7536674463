/*
 * Holds the entrance data and shows the detail panel for whichever forest the ring selector
 * settles on. The selector's MoveEvent index becomes CurrentSelectForestType, which indexes
 * config.forest and is later read by the entrance mediator when entering a forest.
 */
using UnityEngine;

namespace Fenverix.MagicForest
{  
    /// <summary>
    /// 魔法森林入口界面
    /// </summary>
    public class MagicForestEntranceView : View.BaseView
    {
        #region proto properties
        public int CurrentSelectForestType 
        {
            get;
            private set;
        }
        #endregion

        [SerializeField]
        private MagicForestDetailView m_detailPanel;

        public UISprite[] m_sprites;
        public Texture[] textures;

        private MagicForestEntranceVO m_cacheVo;

        public void SetContent(MagicForestEntranceVO _vo)
        {
            m_cacheVo = _vo;
            // Re-applies the current selection, which starts at 0, so new data updates the panel
            // without a selector move.
            ForestTypeSelecetd(CurrentSelectForestType);
        }
        private void SetDetailPanel(ForestDetailVO _detailVO)
        {
            m_detailPanel.SetContent(_detailVO);
        }

        private void Start()
        {
           BindingTypeClickEvent();
        }

        private void ForestTypeSelecetd(int _level)
        {
            CurrentSelectForestType = _level;
            // The index must lie within config.forest, and SetContent must have run first so that
            // m_cacheVo is set.
            SetDetailPanel(m_cacheVo.config.forest[_level]);
        }

        private void BindingTypeClickEvent()
        {
            var selector = transform.Find("Level").GetComponent<MagicForestSelectorAnimation>();
            selector.MoveEvent = (_param) =>
            {
                ForestTypeSelecetd(_param);
            };
        }
    }
}
