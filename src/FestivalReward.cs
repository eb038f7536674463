/*
 * One reward entry in the scroll list, drawn as a two-faced card that rotates about axis. At 0° it
 * shows positive with the earned card; at 180° it shows opposite with a star sprite and the
 * festival card back. SetContent sets the face directly from the data. Flip reveals a card and
 * FlipReverse turns it back, each in two 0.275 s halves with the face swap at 90°. isOpposite
 * reports whether the back is showing.
 */
using System.Collections;
using UnityEngine;

public class FestivalReward : MonoBehaviour
{
	[Header("Objects")]
	public GameObject axis;
	public GameObject positive;
	public GameObject opposite;

	[Header("Contents")]
	public string spriteStarPrefix;
	public UISprite spriteStar;
	public Card card;

	[Header("OTA Res")]
	public OTA_UITexture otaTex;
	public bool isOpposite
	{
		get
		{
			return opposite.activeSelf;
		}
	}
	/// 有两个大类：1是已经获得的东西，card，2种可以获得的东西，star， 3种不可获得的东西，使用贴图
	public void SetContent(FestivalRewardVO vo)
	{
		axis.transform.localRotation = Quaternion.Euler(0f, vo.card != null ? 0f : 180f, 0f);
		positive.SetActive(vo.card != null);
		opposite.SetActive(vo.card == null);

		if(vo.card != null)
		{
			card.SetContent(vo.card);
			card.TouchToOpenCardProfile = true;
			// The star sprite name is the prefix plus the star count, taken from the card when one
			// is held.
			spriteStar.spriteName = spriteStarPrefix + vo.card.star;
		}
		else if(vo.star > 0 && vo.star < 10)
		{
			// Without a card, the star sprite changes only for counts 1 to 9; other values keep
			// the previous sprite.
			spriteStar.spriteName = spriteStarPrefix + vo.star;
		}

		if(vo.card == null && otaTex != null)
		{
			SetOTABgTexture();
		}
	}

	public void SetOTABgTexture()
	{
		var homeProxy = ApplicationFacade.Instance.RetrieveProxy("HomeProxy") as HomeProxy;
		// Returns without loading when the home data has no festival info.
		if(homeProxy.loadInfoVO == null || homeProxy.loadInfoVO.festival_info == null)
		{
			return;
		}
		otaTex.SetMiscRes("festival_card_" + homeProxy.loadInfoVO.festival_info.id, false, AssetPoolId.DEFAULT, true);
	}

	public void Flip(DeckItemVO vo)
	{
		// The card data is set before turning, so it is in place when the front becomes visible at
		// 90°.
		card.SetContent(vo);
		card.TouchToOpenCardProfile = true;

		var hash = new Hashtable();
		hash.Add("rotation", new Vector3(0f, 90f, 0f));
		hash.Add("islocal", true);
		hash.Add("time", 0.275f);
		hash.Add("easetype", "linear");

		hash.Add("oncomplete", "OnFlipHalf");
		hash.Add("oncompletetarget", gameObject);

		iTween.RotateTo(axis, hash);
	}

	public void OnFlipHalf()
	{
		positive.gameObject.SetActive(true);
		opposite.gameObject.SetActive(false);

		var hash = new Hashtable();
		hash.Add("rotation", new Vector3(0f, 0f, 0f));
		hash.Add("islocal", true);
		hash.Add("time", 0.275f);
		hash.Add("easetype", "linear");

		iTween.RotateTo(axis, hash);
	}

	public void FlipReverse()
	{
		// Opening the card profile is turned off for a face-down card, and the back texture is
		// reloaded.
		card.TouchToOpenCardProfile = false;

		if(otaTex != null)
		{
			SetOTABgTexture();
		}

		var hash = new Hashtable();
		hash.Add("rotation", new Vector3(0f, 90f, 0f));
		hash.Add("islocal", true);
		hash.Add("time", 0.275f);
		hash.Add("easetype", "linear");

		hash.Add("oncomplete", "OnFlipReverse");
		hash.Add("oncompletetarget", gameObject);

		iTween.RotateTo(axis, hash);
	}

	public void OnFlipReverse()
	{
		positive.gameObject.SetActive(false);
		opposite.gameObject.SetActive(true);

		var hash = new Hashtable();
		hash.Add("rotation", new Vector3(0f, 180f, 0f));
		hash.Add("islocal", true);
		hash.Add("time", 0.275f);
		hash.Add("easetype", "linear");

		iTween.RotateTo(axis, hash);
	}
}
