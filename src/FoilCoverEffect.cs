using UnityEngine;

/// <summary>
/// The shining cover of a foil card: a child object laid over the card's transform, taken off again when the card changes.
/// </summary>
public static class FoilCoverEffect
{
	const string NAME = "FoilCoverEffect";

	public static void AddFoilCoverEffect(Transform card)
	{
		if (card == null || card.Find(NAME) != null)
		{
			return;
		}
		GameObject cover = NGUITools.AddChild(card.gameObject);
		cover.name = NAME;
	}

	public static void DeleteFoilCoverEffect(Transform card)
	{
		if (card == null)
		{
			return;
		}
		Transform cover = card.Find(NAME);
		if (cover != null)
		{
			cover.parent = null;
			Object.Destroy(cover.gameObject);
		}
	}
}
