/*
 * Requests the special gifts from the server gateway and passes the returned gift data on as a
 * notification tagged "server_response".
 */
using System.Collections.Generic;
using PureMVC.Patterns;

public class AnniversaryGiftProxy : Proxy {
    public new const string NAME = "AnniversaryGiftProxy";

    public AnniversaryGiftProxy() : base(NAME) {
    }

    public void ClaimSpecialGifts() {
        var dictionary = new Dictionary<string, string> {
                {"action", "MailService.claimSpecialGifts"}
            };

        DServerConnection.instance.Post<SpecialGiftsVO>("gateway.php", dictionary, ClaimSpecialGiftsHandler);
    }

    private void ClaimSpecialGiftsHandler(SpecialGiftsVO specialGiftsVO) {
        // The whole response object is forwarded unchanged as the notification body.
        SendNotification("module_home_sepecial_gifts", specialGiftsVO, "server_response");
    }
}
