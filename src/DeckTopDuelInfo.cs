/**
 * The party screen's top for a duel challenge or an answered challenge: leaving it sends the duel
 * with the party shown (PlayerBattleProxy), as the GvG top saves its stronghold's party.
 */
public class DeckTopDuelInfo : DeckTopInfo
{
    protected override void HandleBackHome ()
    {
        SoundHelper.PlaySFX ("UI/Button/Tap", 1);
        PlayerBattleProxy proxy = ApplicationFacade.Instance.RetrieveProxy (PlayerBattleProxy.NAME) as PlayerBattleProxy;
        if (MainContainer._instance.deckManagerPanel.editMode == DeckEditMode.DuelChallenge)
        {
            proxy.SaveChallengeParty ();
        }
        else
        {
            proxy.SaveFightParty ();
        }
    }
}
