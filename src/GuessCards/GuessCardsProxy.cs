/*
 * Runs the guess-cards activity: Enter loads the activity data, and Claim checks that the player
 * can pay the current cost before sending the claim request. The stored enter reply is reused for
 * the cost check, and each claim reply replaces the stored cost so the next Claim checks the new
 * price. Both replies are broadcast with the "server_response" type.
 */
using System.Collections.Generic;

namespace GuessCards
{
    public class GuessCardsProxy : PureMVC.Patterns.Proxy
    {
        public new const string NAME = "GuessCardsMediator";

        /// <summary>
        /// Set by EnterHandler; Claim reads it, so Enter must have completed before Claim is
        /// called.
        /// </summary>
        private EnterVO data;

        private readonly string url = "gateway.php";

        public GuessCardsProxy() : base(NAME) { }

        public void Enter()
        {
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("action", "GuessCardsService.enter");
            DServerConnection.instance.Post<EnterVO>(url, args, EnterHandler);
        }

        public void Claim(int target)
        {
            bool enough = false;

            // Gems take priority over stones; if both are 0, enough stays false and no claim is
            // sent.
            if (data.cost.gems > 0)
            {
                enough = PlayerInfoProxy.Instance().HaveEnoughGems(data.cost.gems);
            }
            else if (data.cost.stones > 0)
            {
                enough = ItemProxy.IsItemEnough(data.costItem, data.cost.stones);
                if (!enough)
                {
                    // Only the stone path shows a confirmation dialog here; a gem shortfall sends
                    // nothing and shows nothing from this method.
                    ConfirmationExtension.ShowConfimView(ConfirmationExtension.GetConfirmationVO("error.10148"));
                }
            }

            if (enough)
            {
                CliamRequest(target);
            }
        }

        private void CliamRequest(int target)
        {
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("action", "GuessCardsService.claim");
            args.Add("target", target.ToString());
            DServerConnection.instance.Post<ClaimVO>(url, args, ClaimHandler);
        }

        private void EnterHandler(EnterVO vo)
        {
            data = vo;
            SendNotification("guesscardsmediatorenter", vo, "server_response");
        }

        private void ClaimHandler(ClaimVO claimVO)
        {
            // Only the cost is copied into the stored data; the stored map stays as it was after
            // Enter.
            data.cost = claimVO.cost;
            SendNotification("guess_cards_guess_card", claimVO, "server_response");
        }
    }
}
