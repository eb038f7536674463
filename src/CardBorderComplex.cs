/*
 * Builds a card frame from six sprites whose names join a part name with a clan suffix. The "g"
 * variant is added when borderType is 1.
 */
using UnityEngine;

public class CardBorderComplex : CardBorder {

	
	public UISlicedSprite sp_frame;
	public UISprite sp_top;
	public UISprite sp_clan;
	public UISprite sp_cost;
	public UISprite sp_bottom;
	public UISprite sp_level;
	
	public GameObject go_evolveList;
	
	public override void UpdateBorder (DeckItemVO vo , Card.CardSizeT cardSize , bool bNoLevel )
	{
		// Clan 1 maps to camelot, clan 2 to druid, and any other value to boss.
		string suffix = (vo.clan == 1) ? "camelot" : ((vo.clan == 2) ? "druid" : "boss");
		
		_setSprite(sp_frame  , "frame"  , suffix , vo.borderType == 1);
		_setSprite(sp_top    , "top"    , suffix , vo.borderType == 1);
		_setSprite(sp_clan   , "clan"   , suffix , false);
		_setSprite(sp_cost   , "cost"   , suffix , vo.borderType == 1);
		_setSprite(sp_level  , "level"  , suffix , vo.borderType == 1);
		_setSprite(sp_bottom , "bottom" , suffix , vo.borderType == 1);
	}
	
	/// <summary>
	/// Example: a golden top for clan 1 becomes card_border_top_bossg, while a golden cost becomes
	/// card_border_cost_camelotg. The clan sprite never takes the golden variant.
	/// </summary>
	void _setSprite(UISprite sp , string name , string suffix , bool golden = false)
	{
		if(sp != null)
		{
			string tmpstring = "card_border_" + name + "_"+suffix;
			if(golden == true)
			{
				if( (suffix != "boss") && (suffix != "bos"))
				{  
					if(  (name == "top") || (name== "bottom") || (name == "frame"))
						tmpstring = "card_border_" + name + "_boss" ;
				}
				tmpstring += "g";
			}
			
			sp.spriteName = tmpstring;
		}
	}
}
