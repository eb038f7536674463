/**
 * What decomposing a card gives (GDSVO.CardSacrificeDrop, keyed by decompose level): shown as is.
 */
public class GDS_Decompose_New
{
	public string stone;
	public string shard;
}
