/// <summary>
/// Display text of a deck rank name (GDS_DeckRank.name, as DeckProxy.GetDeckRank gives it or the server sends it).
/// </summary>
public static class DeckRankUtil
{
	/** the localized rank text (string key "deck.rank.&lt;name&gt;"); empty when there is no rank */
	public static string GetDeckRank(string rank)
	{
		if (string.IsNullOrEmpty(rank))
		{
			return string.Empty;
		}
		return DataStr.getString("deck.rank." + rank.Trim().ToLower());
	}
}
