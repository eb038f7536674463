/*
 * Reply shapes for the pumpkin event: a versioned, weighted item list with the time left until the
 * next day, and a claim result that may carry a refreshed list.
 */
namespace HalloweenData
{
    public class GDS_HallweenVO : BaseVO
    {
        public int version;
        public int toNextDay;
        public HallweenItemVO[] list;
    }

    public class ClaimSuccessVO : BaseVO
    {
        public GDS_HallweenVO syncGDS;
        public int cost;
        public RewardVO rewards;
        public int finished;
    }

    public class HallweenItemVO
    {
        public int id;
        public int type;
        public int cost;
        public int weight;
        public string text;
    }
}
