/*
 * Test data helpers for the arena. GetCards returns three consecutive card ids from a shared
 * static cursor that wraps; with the cursor at 18 it yields 619, 620, 601. GetCombosIds keeps each
 * id with even odds and stops at size, so it can return fewer ids.
 */
using UnityEngine;

public class RandomArenaUnitTest
{
	public static readonly int[] CardId = new[] { 601, 602, 603, 604, 605, 606, 607, 608, 609, 610, 611, 612, 613, 614, 615, 616, 617, 618, 619, 620 };
	public static readonly int[] Clans = new int[] { };
	public static readonly int[] Combos = new[] { 3107, 3108, 3109, 3110, 3103, 3104, 3105, 3106,3071 };

	static int index = 0;

	public static int[] GetCombosIds()
	{
		return GetCombosIds(2, Combos);
	}

	public static int[] GetCards()
	{
		var _arr = new System.Collections.Generic.List<int>();
		for (int i = 0; i < 3; i++)
		{

			index %= CardId.Length;
			_arr.Add(CardId[index]);
			index++;
		}
		return _arr.ToArray();
	}


	public static int[] GetCombosIds(int size, int[] _arr)
	{
		var _result = new System.Collections.Generic.List<int>();
		foreach (var tmp in _arr)
		{
			// With int bounds the upper value 2 is excluded, so this is a coin flip between 0 and
			// 1.
			if (Random.Range(0, 2) == 1)
			{
				_result.Add(tmp);
				if (_result.Count >= size)
				{
					break;
				}
			}
		}
		return _result.ToArray();
	}
}
