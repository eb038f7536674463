using UnityEngine;

/**
 * Shows card pictures on plain textures.
 */
public static class CardUtils
{
	/** loads the card's 126x126 picture into the texture */
	public static void SetCard_126(UITexture icon, int imgID)
	{
		if (icon == null)
		{
			return;
		}
		TextureHelper.GetCardTexture(imgID, Card.CardSizeT.SIZE_126_126, (Texture tex) =>
		{
			TextureHelper.SetTexture(icon, tex as Texture2D);
		});
	}

	/** clears the texture's card picture */
	public static void SetCardNull(UITexture icon)
	{
		if (icon != null && icon.material != null)
		{
			icon.material.mainTexture = null;
		}
	}

	/** the combos worth showing: no empty entry, no skill twice */
	public static ComboItemVO[] FilterCombos(ComboItemVO[] combos)
	{
		if (combos == null)
		{
			return null;
		}
		System.Collections.Generic.List<ComboItemVO> ret = new System.Collections.Generic.List<ComboItemVO>();
		foreach (ComboItemVO combo in combos)
		{
			if (combo != null && combo.skill > 0 && !ret.Exists((c) => c.skill == combo.skill))
			{
				ret.Add(combo);
			}
		}
		return ret.ToArray();
	}
}
