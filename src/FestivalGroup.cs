/*
 * Lays out a row of count FestivalItem tiles centred on the row's origin. The normal layout is
 * full-size and clickable; the small layout is smaller and not clickable. Awake creates the items
 * once with 1-based index values, which Flip compares with the selected index. The Move methods
 * slide the whole row over AC_DURATION while each item rescales and repositions over the same 0.55
 * s. MoveToDes destroys the row on arrival, and MoveToNor re-enables clicks on arrival.
 */
using System.Collections;
using UnityEngine;

public class FestivalGroup : MonoBehaviour
{
	/// <summary>
	/// Slide length shared by the row moves; the item tweens also take 0.55 s, so the row and its
	/// items finish together.
	/// </summary>
	public const float AC_DURATION = 0.55f;

	[Header("Prefab")]
	public FestivalItem itemPrefab;

	private FestivalItem[] items;

	[Header("Constants")]
	public float normalSize;
	public float normalInterval;
	public float smallSize;
	public float smallInterval;
	public int count;

	/// <summary>
	/// The x of the first item, chosen so the row is centred; count 3 and interval 100 give -100,
	/// placing the items at -100, 0 and 100.
	/// </summary>
	private float normalOrigin
	{
		get
		{
			return normalInterval * (count - 1) * -0.5f;
		}
	}

	private float smallOrigin
	{
		get
		{
			return smallInterval * (count - 1) * -0.5f;
		}
	}

	void Awake()
	{
		items = new FestivalItem[count];
		for(int i = 0; i < count; i++)
		{
			var item = Instantiate(itemPrefab) as FestivalItem;
			item.transform.parent = transform;
			item.transform.localPosition = Vector3.zero;
			item.transform.localRotation = Quaternion.identity;
			item.transform.localScale = Vector3.one;
			// 1-based, to match the select value that Flip receives and the value each item sends
			// when clicked.
			item.index = i + 1;

			items[i] = item;
		}
	}

	public void SetContentNormal(int[] states = null)
	{
		for(int i = 0; i < items.Length; i++)
		{
			var state = FestivalItemState.Front;
			// Missing or short states default to Front; the ints are cast straight to
			// FestivalItemState.
			if(states != null && i < states.Length)
			{
				state = (FestivalItemState)states[i];
			}

			items[i].transform.localPosition = new Vector3(normalOrigin + normalInterval * i, 0f, 0f);
			items[i].transform.localScale = new Vector3(normalSize, normalSize, 1f);
			// Only the normal layout accepts clicks and runs the item's scale tween.
			items[i].collider.enabled = true;
			items[i].tween.enabled = true;

			items[i].SetContent(state);
		}
	}

	public void SetContentSmall(int[] states = null)
	{
		for(int i = 0; i < items.Length; i++)
		{
			var state = FestivalItemState.Front;
			if(states != null && i < states.Length)
			{
				state = (FestivalItemState)states[i];
			}

			items[i].transform.localPosition = new Vector3(smallOrigin + smallInterval * i, 0f, 0f);
			items[i].transform.localScale = new Vector3(smallSize, smallSize, 1f);
			items[i].collider.enabled = false;
			items[i].tween.enabled = false;

			items[i].SetContent(state);
		}
	}

	/// 更换贴图元素，迎接下一个组合， delay 就select一个
	public void Flip(int[] states, int select)
	{
		for(int i = 0; i < items.Length; i++)
		{
			// Items without a state are shown as Miss.
			var state = FestivalItemState.Miss;
			if(states != null && i < states.Length)
			{
				state = (FestivalItemState)states[i];
			}

			// The selected item (index i + 1) flips at once, while every other item waits 0.55 s,
			// so the pick turns first and the rest follow. Clicks stay off during and after the
			// flip.
			items[i].Flip(state, !(i + 1 == select));
			items[i].collider.enabled = false;
			items[i].tween.enabled = false;
		}
	}

	public void MoveToDes(Vector3 position)
	{
		var hash = new Hashtable();
		hash.Add("position", position);
		hash.Add("islocal", true);
		hash.Add("time", AC_DURATION);
		hash.Add("easetype", "linear");

		// Destroys the row when the slide ends; oncompletetarget makes iTween call the named
		// method on this object.
		hash.Add("oncomplete", "OnMoveToDes");
		hash.Add("oncompletetarget", gameObject);

		iTween.MoveTo(gameObject, hash);
	}

	private void OnMoveToDes()
	{
		Destroy(gameObject);
	}

	/// 往左边的地址开始移动
	public void MoveToSmall(Vector3 position)
	{
		var hash = new Hashtable();
		hash.Add("position", position);
		hash.Add("islocal", true);
		hash.Add("time", AC_DURATION);
		hash.Add("easetype", "linear");

		iTween.MoveTo(gameObject, hash);

		// 小图标的缩放 0.55s
		for(int i = 0; i < items.Length; i++)
		{
			items[i].ScaleTo(new Vector3(smallSize, smallSize, 1f));
			items[i].MoveTo(new Vector3(smallOrigin + smallInterval * i, 0, 0));
		}
	}

	public void MoveToNor(Vector3 position)
	{
		var hash = new Hashtable();
		hash.Add("position", position);
		hash.Add("islocal", true);
		hash.Add("time", AC_DURATION);
		hash.Add("easetype", "linear");

		// Clicks and tweens come back only once the row has reached the centre.
		hash.Add("oncomplete", "OnMoveToNor");
		hash.Add("oncompletetarget", gameObject);

		iTween.MoveTo(gameObject, hash);

		for(int i = 0; i < items.Length; i++)
		{
			items[i].ScaleTo(new Vector3(normalSize, normalSize, 1f));
			items[i].MoveTo(new Vector3(normalOrigin + normalInterval * i, 0, 0));
		}
	}

	private void OnMoveToNor()
	{
		for(int i = 0; i < items.Length; i++)
		{
			items[i].collider.enabled = true;
			items[i].tween.enabled = true;
		}
	}
}
