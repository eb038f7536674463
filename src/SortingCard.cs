using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Sorting and rare filtering of card lists. Cards sort by the DeckItemVO field or property named prop,
/// then by level and id (the second sort), descending or ascending; empty entries go last.
/// </summary>
public static class SortingCard
{
	public static void TwiceSort(QuestRewardNewVO[] list, string prop, bool desc)
	{
		if (list != null)
		{
			Array.Sort(list, (a, b) => Compare(a == null ? null : a.card, b == null ? null : b.card, prop, desc));
		}
	}

	public static void TwiceSort2(List<UICardPageItemVO> list, string prop, bool desc)
	{
		if (list != null)
		{
			list.Sort((a, b) => Compare(a == null ? null : a.data, b == null ? null : b.data, prop, desc));
		}
	}

	/** cur becomes the cards of all with the given star count; rare 0 keeps them all (the same list) */
	public static void RareSelect(List<UICardPageItemVO> all, ref List<UICardPageItemVO> cur, int rare)
	{
		if (rare == 0 || all == null)
		{
			cur = all;
			return;
		}
		cur = all.FindAll(vo => vo != null && vo.data != null && vo.data.star == rare);
	}

	// cards first, then empty entries; ties broken by level, then id
	private static int Compare(DeckItemVO a, DeckItemVO b, string prop, bool desc)
	{
		int result = CompareBy(a, b, prop, desc);
		if (result == 0 && a != null && b != null && prop != "level")
		{
			result = CompareBy(a, b, "level", desc);
		}
		return result != 0 || a == null || b == null ? result : CompareBy(a, b, "id", desc);
	}

	/** compares two cards by one DeckItemVO field or property ("get": the order the cards were got in); empty entries go last */
	public static int CompareBy(DeckItemVO a, DeckItemVO b, string prop, bool desc)
	{
		if (a == null || b == null)
		{
			return (a == null).CompareTo(b == null);
		}
		int result = CompareValues(GetValue(a, prop), GetValue(b, prop));
		return desc ? -result : result;
	}

	private static object GetValue(DeckItemVO vo, string prop)
	{
		if (string.IsNullOrEmpty(prop))
		{
			return null;
		}
		if (prop == "get")
		{
			return vo.gid;
		}
		Type type = vo.GetType();
		FieldInfo field = type.GetField(prop, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
		if (field != null)
		{
			return field.GetValue(vo);
		}
		PropertyInfo property = type.GetProperty(prop, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
		return property != null && property.CanRead ? property.GetValue(vo, null) : null;
	}

	private static int CompareValues(object a, object b)
	{
		if (a == null || b == null)
		{
			return (b == null).CompareTo(a == null);
		}
		IComparable comparable = a as IComparable;
		return comparable != null && a.GetType() == b.GetType() ? comparable.CompareTo(b) : 0;
	}
}
