using System;

/// <summary>
/// One sort option of a SortSelector: the DeckItemVO field to sort by and the current direction.
/// </summary>
[Serializable]
public class SortOptionCfg
{
	public string prop;
	public bool isDesc = true;
}
