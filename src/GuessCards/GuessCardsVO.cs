/*
 * Reply shapes for the guess-cards server calls: EnterVO for entering and ClaimVO for a claim,
 * with CostVO giving the next claim's price in gems or stones.
 */
using System.Collections.Generic;

namespace GuessCards
{
    public class EnterVO : BaseVO
    {
        /// <summary>
        /// Item whose count is checked against cost.stones when the price is in stones.
        /// </summary>
        public int costItem;
        public int nextDay;
        public CostVO cost;
        public Dictionary<string, QuestRewardNewVO> map;
        public QuestRewardNewVO[] preview;
    }

    public class ClaimVO : ItemChangedBaseVO
    {
        public CostVO cost;
        public Dictionary<string, QuestRewardNewVO> map;
    }

    public class CostVO
    {
        /// <summary>
        /// Claim checks gems first when it is above 0 and only then looks at stones.
        /// </summary>
        public int gems;
        public int stones;
    }
}
