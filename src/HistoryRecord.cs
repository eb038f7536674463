/*
 * Shows recent slot machine results, newest first. ResetRecord replaces the list, and UpdateRecord
 * puts one result in front. Show gives each mark a win or lose sprite and hides the marks past the
 * end of the list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 老虎机最近的输赢记录: 最新的在前, 最多显示 marks.Length 条
/// </summary>
public class HistoryRecord : MonoBehaviour
{
	public UISprite[] marks;
	public string winSpriteName;
	public string loseSpriteName;

	private List<bool> records = new List<bool>();

	/// <summary>
	/// 服务器的记录: 每个字节非 0 为赢
	/// </summary>
	public void ResetRecord(byte[] history)
	{
		records.Clear();
		if (history != null)
		{
			foreach (byte b in history)
			{
				records.Add(b != 0);
			}
		}
		Show();
	}

	public void UpdateRecord(bool win)
	{
		records.Insert(0, win);
		if (marks != null && records.Count > marks.Length)
		{
			// With 5 marks and 6 records, the record at index 5, the oldest one, is dropped.
			records.RemoveRange(marks.Length, records.Count - marks.Length);
		}
		Show();
	}

	void Show()
	{
		if (marks == null)
		{
			return;
		}
		for (int i = 0; i < marks.Length; i++)
		{
			// With 2 records and 5 marks, only the first 2 marks show.
			marks[i].gameObject.SetActive(i < records.Count);
			if (i < records.Count)
			{
				marks[i].spriteName = records[i] ? winSpriteName : loseSpriteName;
			}
		}
	}
}
