/*
 * Swaps a small grow table into GDSProxy to check its experience sums, and puts the earlier table
 * back afterwards unless there was none.
 */
using System;
using Xunit;

namespace Game.Tests
{
	/** GDSProxy's sums over the game data's tables. */
	public class GdsTests
	{
		[Fact]
		public void ExpSumsFollowTheGrowTableByStar()
		{
			GDSVO previous = GDSProxy.Instance.gdsVO;
			GDSProxy.Instance.gdsVO = JsonFx.Json.JsonReader.Deserialize<GDSVO>(
				"{\"ota\":[],\"grow\":{\"1\":{\"exp1\":10,\"exp2\":20},\"2\":{\"exp1\":15,\"exp2\":30},\"3\":{\"exp1\":40,\"exp2\":80}}}");
			try
			{
				// Star 2 sums exp2 of levels 1 and 2, 20 + 30 = 50; the card gets 10 + 15 + 5 =
				// 30; level 5 throws, as the table has no level 4.
				Assert.Equal(50, GDSProxy.Instance.CalculateExpToLevel(1, 3, 2));
				Assert.Equal(0, GDSProxy.Instance.CalculateExpToLevel(2, 2, 2));
				DeckItemVO card = new DeckItemVO();
				card.level = 3;
				card.star = 1;
				card.exp = 5;
				Assert.Equal(30, GDSProxy.Instance._Get_Card_Total_Exp(card));
				Assert.Throws<Exception>(() => GDSProxy.Instance.CalculateExpToLevel(3, 5, 1));
			}
			finally
			{
				if (previous != null)
				{
					GDSProxy.Instance.gdsVO = previous;
				}
			}
		}
	}
}
