/*
 * Looks up boss tower data through the GDS proxy: a boss image id parsed from a map event, and the
 * deck card for a boss id.
 */
namespace NewBossTower
{
    public class NBT_Helper : BaseSingleton<NBT_Helper>
    {
        public int GetBossImageId(int eventId)
        {
            var _event = GDSProxy.Instance.GetBossTowerMapEvent(eventId);
            string bossImageIdStr = _event != null ? _event.imageId : string.Empty;
            int bossImageId = 0;
            // A missing event or a non-numeric imageId leaves bossImageId at 0, because TryParse
            // writes 0 when it fails.
            int.TryParse(bossImageIdStr, out bossImageId);
            return bossImageId;
        }

        public DeckItemVO GetBossCard(int bossId)
        {
            GDSProxy gdsProxy = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
            return gdsProxy.gds_GetDeckItemVO(bossId);
        }
    }
}
