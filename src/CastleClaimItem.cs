/*
 * Shows one row of the claim table: the guild name and its vote count over the castle's required
 * claim count.
 */
using UnityEngine;

public class CastleClaimItem : MonoBehaviour {
    public UILabel nameLabel;
    public UILabel voteLabel;

    private CastleClaimItemVO data;
    public void SetContent(CastleClaimItemVO vo) {
        data = vo;
        nameLabel.text = data.guildName.ToString();
        // "-" is shown as the denominator while the siege data pack or its common section is not
        // loaded.
        string claimNum="-";
       if (CastleSiegeProxy.castleSiegeDataPack!=null&&CastleSiegeProxy.castleSiegeDataPack.castleCommon!=null) {
            claimNum = CastleSiegeProxy.castleSiegeDataPack.castleCommon.claimNum.ToString();
        }
        voteLabel.text = data.vote + "/" + claimNum;
        // The row is activated here because CastleClaimView hides rows that have no entry.
        gameObject.SetActive(true);
    }
}
