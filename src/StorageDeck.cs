/*
 * Backs the storage slots with a window of the shared DeckProxy.cardSlots list, one window of
 * maxRows*maxColumns entries per squad. UpdateSquad loads the window for a squad into the slots
 * and remembers the index. OnStorageChanged writes the slots back to the same window. Duplicate,
 * combo and ATK/HP queries go to DeckProxy for the remembered squad.
 */
using System;
using System.Collections.Generic;

// 被wheelwar用到了： class StorageTable
public class StorageDeck : StorageTable
{
	/// <summary>
	/// Set only by UpdateSquad, and read by the write-back and every DeckProxy query.
	/// </summary>
	private int currentIndex;

	void Awake()
	{
		InitSquads();
	}

	public void SetContent(int n)
	{
        UpdateSquad(n);
	}

	public int GetIndex()
	{
		return currentIndex;
	} 

	public bool IsDuplicated(DeckItemVO vo, bool isWheelWar = false)
	{
		DeckProxy cacheList = GetProxy();
		// The deck's own duplicate check comes first; in wall battle mode the tournament's card
		// list is also checked.
		if (cacheList.IsDuplicated(vo.baseId)) 
			return true;
		if (isWheelWar)
			return TournamentProxy.Instance.IsDuplicated(vo.baseId);
		else
			return false;
	}

	public List<ComboItemVO> GetSquadCombos()
	{
		DeckProxy proxy = GetProxy();
		if (proxy == null)
			return null;
		return proxy.CaculateSquadCombo(currentIndex);
	}

    public List<ComboItemVO> GetSelfSigleCombos(int fillCount = 0, ComboItemVO fillVO = null)
    {
        DeckProxy proxy = GetProxy();
        if (proxy == null)
            return null;
        return proxy.GetSelfSigleCombo(currentIndex, fillCount, fillVO);
    }

	/// <summary>
	/// <para>"ATK"/"HP", but not all</para>
	/// </summary>
	/// <returns>The squad property.</returns>
	public int GetSquadProperty(string prop)
	{
		DeckProxy proxy = GetProxy();
		return proxy.CaculateSquadProperty(currentIndex, prop);
	}

	public override void OnStorageChanged()
	{
		for (int i = 0; i < maxRows; i++)
		{
			for (int j = 0; j < maxColumns; j++)
			{
				StorageItem item = slotList[i * maxColumns + j];
				if (item != null)
				{
					// Slot (i, j) of squad s maps to s*rows*cols + i*cols + j, e.g. with 2 rows of
					// 2 columns, squad 2, row 1, column 0 maps to 10. Indices past the end are
					// skipped, so the list is never grown.
					int n = currentIndex * (maxColumns * maxRows) + i * maxColumns + j;
					if (n < DeckProxy.cardSlots.Count)
					{
						DeckProxy.cardSlots[n] = item.data as DeckItemVO;
					}
				}
			}
		}
	}

	public void UpdateSquad(int index)
	{
		List<DeckItemVO> list = DeckProxy.cardSlots; 
		// An index outside 0 to 2, or a missing list, leaves the slots and currentIndex unchanged.
		if (list == null || index < 0 || index > 2)
			return;
		
		currentIndex = index;
		for (int i = 0; i < maxRows; i++)
		{
			for (int j = 0; j < maxColumns; j++)
			{
				StorageItem item = slotList[i * maxColumns + j];
				int n = index * (maxColumns * maxRows) + j + i * maxColumns;
				if (item != null)
				{
					// Slots beyond the end of the list are cleared to null.
					item.SetContent(n < list.Count ? list[n] : null, null);
				}
			}
		}
		NotifyUpdate();
	} 
	
	private DeckProxy GetProxy()
	{
		return ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
	}
}
