/*
 * Data classes filled from the auto-explore server replies; the proxy reads status,
 * finishCountDown, maps, plans and deck from them.
 */
using UnityEngine;

namespace Fenverix.QuestAutoExplore
{
    public class EntranceVO : BaseVO
    {
        public int status;
        public ExplorePlanVO[] plans;
        public object restore;
        public BattleReplayItemVO deck;
        public RewardBaseVO[] rewards;

        public int nextCountDown;
        public int[][] process;
        public int[][] mustHave;
        public int lastSettled;
        public MapItemVO[] maps;
        public int finishCountDown;
    }

    public class MapItemVO
    {
        public string id;
        public int @lock;
        public int moveCost;// Actual cost action points

        public bool IsLocked()
        {
            return @lock == 1;
        }
    }

    public class ExplorePlanVO
    {
        public int duration;
        public int steps;
        public int maxBP;

        /// <summary>
        /// Set by the proxy's GetPlanVOs from duration, steps and the map's move cost.
        /// </summary>
        public int NeedsAP { get; set; }//需要的AP量
    }

    /// <summary>
    /// Extends EntranceVO so the stop reply can replace the stored entrance state.
    /// </summary>
    public class RewardPreviewVO : EntranceVO
    {
        public RewardBaseVO[] @return;
    }
}
