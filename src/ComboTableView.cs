/*
 * Holds a fixed row of maxItem ComboItemView slots created on Awake and fills them either from
 * combo lists or from accumulated skill round counts. When a multi-combo prefab is assigned, combo
 * lists go to a child table created on first use, and the grid is hidden. Slots call back into the
 * On* methods, which raise them again as events carrying the slot in SimpleEventArgs.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;

public class ComboTableView : MonoBehaviour
{

    public UIGrid grid;
    public ComboItemView comboItemPrefab;
    [SerializeField]
    private MuliteComboTable muliteComboTablePrefab = null;
    MuliteComboTable muliteComboTable = null;

    public int maxItem = 7; //最大7个条目

    public event EventHandler<SimpleEventArgs> singleClickHandler;
    public event EventHandler<SimpleEventArgs> longPressStartHandler;
    public event EventHandler<SimpleEventArgs> longPressOverHandler;
    public event EventHandler<SimpleEventArgs> aniOverHandler;

    private List<ComboItemView> mComboList = new List<ComboItemView>();
    //技能Icon和剩余次数．。
    private Dictionary<string, int> m_skillMap = new Dictionary<string, int>();

    //----------------------------------方法---------------------------------
    private void Awake()
    {
        InitGrid();
    }

    private void OnClick()
    {
    }

    void InitGrid()
    {
        // Slots are built once here; later changes to maxItem do not add or remove slots.
        for (int i = 0; i < maxItem; i++)
        {
            ComboItemView cm = Instantiate(comboItemPrefab) as ComboItemView;
            cm.transform.parent = grid.transform;
            cm.transform.localPosition = new Vector3(0, 0, -1);
            cm.transform.localScale = new Vector3(1, 1, 1);
            mComboList.Add(cm);
        }
    }

    public List<ComboItemView> items{
        get{
            return mComboList;
        }
    }

    public ComboItemView GetItem(int i){
        return i < mComboList.Count ? mComboList[i] : null;
    }

    public void SetContent(IList<ComboItemVO> combos, bool showBoarder=true)
    {
        if (MulitCombsView(combos))
        {
            return;
        }
        // Combos beyond maxItem are dropped and the remaining slots are blanked; with 3 combos and
        // 7 slots, slots 0 to 2 are filled and 3 to 6 cleared.
        int len = Mathf.Min(maxItem, combos.Count);
        for (int i = 0; i < len; i++)
        {
            var view = mComboList[i];
            view.SetContent(combos[i], showBoarder);
        }

        for (int i = len; i < maxItem; i++)
        {
            mComboList[i].SetContent(null, showBoarder);
        }
        // Asks the grid to lay out again once the slot contents have changed.
        grid.repositionNow=true;
    }

    public void Clear(bool showBoarder=true)
    { 
        for (int i = 0, len = mComboList.Count; i < len; i ++ )
        {
            mComboList[i].SetContent(null, showBoarder);
            mComboList[i].ClearSkillIcon(true);
        }
        // Clearing the map as well means the next UpdateSkillRouds starts counting from zero.
        m_skillMap.Clear();
    }

    public void OnComboClick(ComboItemView view)
    {
        if (singleClickHandler != null)
        {
            singleClickHandler(this, new SimpleEventArgs(view));
        }
    }

    public void OnComboLongPress(ComboItemView view)
    {
        if (longPressStartHandler != null)
        {
            longPressStartHandler(this, new SimpleEventArgs(view));
        }
    }

    public void OnComboLongPressOver(ComboItemView view)
    {
        if(longPressOverHandler != null)
        {
            longPressOverHandler(this, new SimpleEventArgs(view));
        }
    }

    public void OnComboAniEnd(ComboItemView view)
    {
        if(aniOverHandler != null)
        {
            aniOverHandler(this, new SimpleEventArgs(view));
        }
    }

    public bool MulitCombsView(IList<ComboItemVO> combos)
    {
        if(muliteComboTablePrefab == null)
        {
            return false;
        }

        // Created only on the first call and reused for later combo lists.
        if (muliteComboTable == null) {
            muliteComboTable = NGUITools.AddChild(gameObject, muliteComboTablePrefab.gameObject).GetComponent<MuliteComboTable>();
        }
        muliteComboTable.SetContent(combos);

        grid.gameObject.SetActive(false);
        return true;

    }

    //技能显示
    public void UpdateSkillRouds(string skillType, int rounds)
    {
        // Rounds add up per skill: adding 2 and then 1 for the same skill leaves 3.
        if(!m_skillMap.ContainsKey(skillType))
        {
            m_skillMap.Add(skillType, 0);
        }
        m_skillMap[skillType] += rounds;

        RefreshSkillBuffView();
    }

    private void RefreshSkillBuffView()
    {
        // Fills slots from the first one in the map's enumeration order and replays each slot's
        // animation; skills past the slot count are not shown, and slots past the map size keep
        // whatever they showed before.
        int idx = 0;
        foreach(KeyValuePair<string, int> kvp in m_skillMap)
        {
            if(idx >= this.items.Count)
            {
                break;
            }
            items[idx].SetSkillIcon(kvp.Key, kvp.Value, 0);
            items[idx].PlayAni(1);
            idx++;
        }
    }
}
