/*
 * Runs one slot machine reel. SetOrder sets the symbol strip, Roll starts spinning after a delay,
 * and Update moves a fractional position along the strip each frame and redraws the cells. Once
 * WaitForResult is cleared, the reel stops when the SetResult entry's cell reaches the first row.
 * It then raises RollStopEvent with BoxIndex and OnRollEndEvent with false.
 */
using System;
using UnityEngine;

/// <summary>
/// 老虎机的一列转轮: Roll 后一直转动, 直到 WaitForResult 被置为 false, 再转到 SetResult 给出的图案停下
/// </summary>
public class BoxItem : MonoBehaviour
{
	public UISprite[] cells;
	public string spritePrefix = string.Empty;
	public float speed = 12f;

	public Action<bool> OnRollEndEvent;
	public Action<int> RollStopEvent;

	public int BoxIndex { get; set; }
	public bool WaitForResult { get; set; }

	private SlotMachineConfigEntity[] order = new SlotMachineConfigEntity[0];
	private SlotMachineConfigEntity result;
	/// <summary>
	/// Fractional index into order: its floor is the entry shown in the first cell, and the modulo
	/// in Update keeps it in [0, order.Length).
	/// </summary>
	private float position;
	private float startTime;
	private bool rolling;

	public void SetOrder(SlotMachineConfigEntity[] _order)
	{
		// A null strip becomes empty, and an empty strip makes Update and ShowCells return at
		// once.
		order = _order ?? new SlotMachineConfigEntity[0];
		position = 0f;
		ShowCells();
	}

	public void Roll(float delay)
	{
		result = null;
		WaitForResult = true;
		startTime = Time.time + delay;
		rolling = true;
	}

	public void SetResult(SlotMachineConfigEntity entity)
	{
		result = entity;
	}

	void Update()
	{
		if (!rolling || Time.time < startTime || order.Length == 0)
		{
			return;
		}
		float next = position + speed * Time.deltaTime;
		if (!WaitForResult)
		{
			int target = ResultIndex();
			// stop when the result's cell passes the first row
			if (target < 0 || Mathf.FloorToInt(next) > Mathf.FloorToInt(position) && Mathf.FloorToInt(next) % order.Length == target)
			{
				position = Mathf.Floor(next) % order.Length;
				rolling = false;
				ShowCells();
				if (RollStopEvent != null)
				{
					RollStopEvent(BoxIndex);
				}
				if (OnRollEndEvent != null)
				{
					OnRollEndEvent(false);
				}
				return;
			}
		}
		position = next % order.Length;
		ShowCells();
	}

	int ResultIndex()
	{
		if (result == null)
		{
			return -1;
		}
		for (int i = 0; i < order.Length; i++)
		{
			if (order[i] != null && order[i].type == result.type)
			{
				return i;
			}
		}
		return -1;
	}

	void ShowCells()
	{
		if (cells == null || order.Length == 0)
		{
			return;
		}
		int first = Mathf.FloorToInt(position);
		for (int i = 0; i < cells.Length; i++)
		{
			// Wraps past the strip's end, so a position of 4 on a five-entry strip shows entries
			// 4, 0, 1, and so on.
			SlotMachineConfigEntity entity = order[(first + i) % order.Length];
			cells[i].spriteName = spritePrefix + (entity != null ? entity.type : string.Empty);
		}
	}
}
