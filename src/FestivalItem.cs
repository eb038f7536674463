/*
 * A single tile with a front face (positive) and a back face (opposite) that shows a Miss or Get
 * texture. Rotation 0 shows the front and 180 shows the back. Flip turns the tile to 90° over
 * 0.275 s, then OnFlipHalf swaps the faces and finishes at 180°, so a flip takes 0.55 s plus an
 * optional 0.55 s delay. Textures are chosen per state from the current festival id, and a click
 * sends the notification set in the inspector, carrying the tile's index.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The values come from server ints cast directly: 0 is Miss, 1 is Get and 2 is Front.
/// </summary>
public enum FestivalItemState
{
	Miss,
	Get,
	Front
}

public class FestivalItem : MonoBehaviour
{
	[HideInInspector]
	public int index;

	[Header("Components")]
	public OTA_UITexture positive;
	public OTA_UITexture opposite;
	public TweenScale tween;

	[Header("Flip Notification")]
	public string notification;

	public void SetContent(FestivalItemState state)
	{
		transform.localRotation = Quaternion.Euler(0f, state == FestivalItemState.Front ? 0f : 180f, 0f);
		positive.gameObject.SetActive(state == FestivalItemState.Front);
		opposite.gameObject.SetActive(state != FestivalItemState.Front);

		SetTextures(state);
	}

	public void SetTextures(FestivalItemState state)
	{
		var homeProxy = ApplicationFacade.Instance.RetrieveProxy("HomeProxy") as HomeProxy;
		// Without festival info no texture is requested, and the faces keep what they already had.
		if(homeProxy.loadInfoVO == null || homeProxy.loadInfoVO.festival_info == null)
		{
			return;
		}

		if(state == FestivalItemState.Front)
		{
			positive.SetMiscRes("festival_item_front_" + homeProxy.loadInfoVO.festival_info.id, false, AssetPoolId.DEFAULT, true);
		}
		else if(state == FestivalItemState.Miss)
		{
			opposite.SetMiscRes("festival_item_miss_" + homeProxy.loadInfoVO.festival_info.id, false, AssetPoolId.DEFAULT, true);
		}
		else if(state == FestivalItemState.Get)
		{
			opposite.SetMiscRes("festival_item_get_" + homeProxy.loadInfoVO.festival_info.id, false, AssetPoolId.DEFAULT, true);
		}
	}

	public void Flip(FestivalItemState state, bool delay)
	{
		// Loads the texture for the new state before the turn, so the face is ready when it
		// becomes visible at the half-way point.
		SetTextures(state);

		var hash = new Hashtable();
		hash.Add("rotation", new Vector3(0f, 90f, 0f));
		hash.Add("islocal", true);
		hash.Add("delay", delay ? 0.55f : 0f);
		hash.Add("time", 0.55f * 0.5f);
		hash.Add("easetype", "linear");

		// OnFlipHalf is called by name on this object when the first half of the turn ends.
		hash.Add("oncomplete", "OnFlipHalf");
		hash.Add("oncompletetarget", gameObject);

		iTween.RotateTo(gameObject, hash);
	}

	public void OnFlipHalf()
	{
		positive.gameObject.SetActive(false);
		opposite.gameObject.SetActive(true);

		var hash = new Hashtable();
		hash.Add("rotation", new Vector3(0f, 180f, 0f));
		hash.Add("islocal", true);
		hash.Add("time", 0.55f * 0.5f);
		hash.Add("easetype", "linear");

		iTween.RotateTo(gameObject, hash);
	}

	public void MoveTo(Vector3 toValue)
	{
		var hash = new Hashtable();
		hash.Add("position", toValue);
		hash.Add("islocal", true);
		hash.Add("time", 0.55f);
		hash.Add("easetype", "linear");

		iTween.MoveTo(gameObject, hash);
	}

	public void ScaleTo(Vector3 toValue)
	{
		var hash = new Hashtable();
		hash.Add("scale", toValue);
		hash.Add("time", 0.55f);
		hash.Add("easetype", "linear");

		iTween.ScaleTo(gameObject, hash);
	}

	private void OnItemClick(GameObject go)
	{
		ApplicationFacade.Instance.SendNotification(notification, index);
	}
}
