/*
 * Storage table for material cards. It fills the first empty slot, lists the gids of filled slots
 * for the enhance request, counts filled slots, and returns the first filled card for the result
 * animation. SetActive swaps the mask and the shine.
 */
using UnityEngine;
using System.Collections.Generic;

public class StorageFollower : StorageTable
{
    public GameObject go_mask;
    public GameObject go_shine;

    void Update()
    {

    }


    public void Clear()
    {
        foreach (StorageItem s in slotList)
        {
            s.Clear();
        }
    }

    public List<int> getTrashCards()
    {
        List<int> list = new List<int>();
        foreach (StorageItem item in slotList)
        {
            if (item.data != null)
            {
                list.Add(item.data.gid);
            }
        }
        return list;
    }

    public int getSelectedNum()
    {
        return slotList.FindAll(item => item.data != null).Count;
    }
    public void SetActive(bool bActive)
    {
        go_mask.SetActive(!bActive);
        go_shine.SetActive(bActive);
    }
    public void DelCard(StorageItem slot)
    {
        slot.DragOut(false); 
    }

    public bool AddCard(DeckItemVO vo)
    {
        StorageItem slot = GetEmptySlot();
        // Refuses a null card, and refuses when no slot is empty.
        if (vo == null || slot == null)
        {
            return false;
        }
        slot.DragIn(vo);
        return true;
    }

    public DeckItemVO GetAnimCard()
    {
        // The first filled slot in list order; null when every slot is empty.
        StorageItem slot = slotList.Find(item => item.data != null);
        return slot != null ? slot.data as DeckItemVO : null;
    }
}
