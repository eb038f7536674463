using UnityEngine;

/// <summary>
/// 多容器: slots in a row that the chosen items go to one after another (the random arena's combo and card slots); each slot shows its item by id
/// </summary>
public class MulitSlotContainer : BaseMulitContainer, IMulitContentById, IContentById
{
    public GameObject[] slots;

    int mIndex;

    public override int MaxCount
    {
        get { return slots.Length; }
    }

    public override int CurIndex
    {
        get { return mIndex; }
    }

    void Awake()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            int _idx = i;
            UIEventListener.Get(slots[i]).onClick = _go =>
            {
                if (OnSlotItemClick != null)
                    OnSlotItemClick(_idx);
            };
        }
    }

    public override void Reset()
    {
        mIndex = 0;
    }

    /// <summary>
    /// the slot the next chosen item goes to
    /// </summary>
    public override object GetNextItem()
    {
        return slots[Mathf.Min(mIndex, slots.Length - 1)];
    }

    /// <summary>
    /// the slot filled last
    /// </summary>
    public override object GetPrevItem()
    {
        return slots[Mathf.Max(mIndex - 1, 0)];
    }

    /// <summary>
    /// shows the item in the current slot
    /// </summary>
    public void SetContent(int id)
    {
        SetSlot(Mathf.Min(mIndex, slots.Length - 1), id);
    }

    /// <summary>
    /// ids: each slot's item (0 for an empty one); the current slot is the first empty one from index on
    /// </summary>
    public void SetContent(int[] ids, int index)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            SetSlot(i, i < ids.Length ? ids[i] : 0);
        }
        mIndex = index;
        while (mIndex < ids.Length && ids[mIndex] != 0)
        {
            mIndex++;
        }
    }

    void SetSlot(int i, int id)
    {
        IContentById item = slots[i].GetComponentExtension<IContentById>();
        if (item != null)
        {
            item.SetContent(id);
        }
    }
}
