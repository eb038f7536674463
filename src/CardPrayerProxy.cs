/*
 * Keeps the player's prayer state for the pray module and turns each user action into a POST
 * through DServerConnection.instance, announcing results as PureMVC notifications.
 * GetCardPrayerData loads prayerDataVo, which the choose-card, invite, stop, reward and
 * pray-for-other callbacks then edit in place before rebroadcasting it, so that load must have
 * completed first. All requests share one parameter dictionary that each call clears and refills.
 * Failures of the choose-card, stop, reward and pray-for-other requests raise a confirmation whose
 * OK reloads the prayer data, while a failed invite offers to reload the invite list.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class CardPrayerProxy : Proxy
{
    public new const string NAME = "module_pray";

    /// <summary>
    /// Shared request parameters; every request method clears it before adding its keys, so one
    /// call's cardId or playerId never rides along with the next action.
    /// </summary>
    Dictionary<string, string> para;
    PrayerDataVo prayerDataVo;
    /// <summary>
    /// Card list cache filled by GetPrayerCardsComplete; while it is set, GetPrayerCards answers
    /// from it without a request, and only Release clears it.
    /// </summary>
    PrayCardsVo prayCards;

    public PrayerDataVo prayerData
    {
        get
        {
            return prayerDataVo;
        }
    }

	public CardPrayerProxy() : base(NAME)
	{
        para = new Dictionary<string, string>();
	}

    /// <summary>
    /// Drops the loaded prayer state and the card cache, so the next GetCardPrayerData and
    /// GetPrayerCards calls fetch from the server again.
    /// </summary>
    public void Release()
    {
        prayerDataVo = null;
        prayCards = null;
    }

    public void GetCardPrayerData()
    {
        para.Clear();
        para.Add("action", "PrayService.enter");

        DServerConnection.instance.Post<PrayerData>("api/pray/getpraydata.php", para, GetCardPrayerDataComplete); 
    }


    public void GetPrayerCards()
    {
        if (prayCards != null)
        {
            GetPrayerCardsComplete(prayCards);
            return;
        }

        para.Clear();
        para.Add("action", "PrayService.getCards");

        DServerConnection.instance.Post<PrayCardsVo>("api/pray/getpraycards.php", para, GetPrayerCardsComplete);
    }

    public void GetInviteList()
    {
        para.Clear();
        para.Add("action", "GuildService.getMembersFromUid");

        DServerConnection.instance.Post<InviteMembersVo>("api/guild/getmembers.php", para,
            (InviteMembersVo vo) =>
            {
                // A missing member list is replaced by an empty array, so receivers of the
                // notification get an array even when the server sends none.
                if (vo.allMembers == null)
                {
                    vo.allMembers = new PrayerMembers[0];
                }

                SendNotification("module_prayer_get_invite_list", vo, "server_response");
            });
    }

    public void SendChooseCard(PrayCardItemVo prayCard)
    {
        para.Clear();
        para.Add("action", "PrayService.sendPrayerCard");
        para.Add("cardId", prayCard.cardId.ToString());

        DServerConnection.instance.Post<BaseVO>("api/pray/sendPrayerCard.php", para,
            (BaseVO vo) =>
            {
                // The reply carries no state, so the new prayer is mirrored locally as the chosen
                // card, its candle limit, zero lit candles and day 1, then rebroadcast as a push.
                prayerDataVo.prayCardId = prayCard.cardId;
                prayerDataVo.candleMax = prayCard.candleMax;
                prayerDataVo.candleCur = 0;
                prayerDataVo.prayDays = 1;

                RefreshPrayerData();
            }, OnErrorCallBack);
    }

    public void SendInviteInfo(PrayerMembers members)
    {
        if (members == null)
        {
            return;
        }

        para.Clear();
        para.Add("action", "PrayService.sendInvite");
        para.Add("playerId", members.uid.ToString());

        DServerConnection.instance.Post<InviteSuccessVo>("api/pray/sendInviteInfo.php", para,
            (InviteSuccessVo vo) =>
            {
                // Only the invite count comes back from the server; the rest of prayerDataVo is
                // kept as it is and rebroadcast.
                prayerDataVo.inviteTimes = vo.inviteTimes;

                RefreshPrayerData();
            }, MembersInviteErrCallback);
    }

    public void StopPrayer()
    {
        // Returns without a request unless prayerDataVo.IsPraying() is true.
        if (!prayerDataVo.IsPraying())
        {
            return;
        }

        para.Clear();
        para.Add("action", "PrayService.sendStop");

        DServerConnection.instance.Post<BaseVO>("api/pray/sendStopInfo.php", para,
            (BaseVO vo) =>
            {
                CleanPrayerCardData();
            }, OnErrorCallBack);
    }

    public void GetReward()
    {
        if (!prayerDataVo.IsPraying())
        {
            return;
        }

        para.Clear();
        para.Add("action", "PrayService.getReward");

        DServerConnection.instance.Post<BaseVO>("api/pray/getReward.php", para,
            (BaseVO vo) =>
            {
                GachaResultVO gachaResultVO = new GachaResultVO();
                gachaResultVO.drop = new DropVO();
                // The reward shown is a single card built from prayCardId, so this must run before
                // CleanPrayerCardData zeroes that id.
                gachaResultVO.drop.cardList = new DeckItemVO[1] { GDSProxy.Instance.gds_GetCard(prayerDataVo.prayCardId).ToDeckItemVO() };

                CleanPrayerCardData();

                SendNotification("module_gacha_summary_onlyshow", gachaResultVO, "server_response");
            }, OnErrorCallBack);
    }

    public void SendPrayerForOther(int inviteId)
    {
        para.Clear();
        para.Add("action", "PrayService.sendPray");
        para.Add("inviteId", inviteId.ToString());

        DServerConnection.instance.Post<BaseVO>("api/pray/sendPrayInfo.php", para,
            (BaseVO vo) =>
            {
                // Locates the entry for this invite, sets its inviteState to 0 and spends one
                // prayer, so prayTimes 3 becomes 2.
                int index = Array.FindIndex(prayerDataVo.inviteInfo, (InviteInfoVo voTmp) => voTmp.inviteId == inviteId);
                prayerDataVo.inviteInfo[index].inviteState = 0;
                prayerDataVo.prayTimes -= 1;

                RefreshPrayerData();
            }, OnErrorCallBack);
    }

    void GetCardPrayerDataComplete(PrayerData prayerData)
    {
        prayerDataVo = prayerData.prayData;

        bool isPush = false;

        // bool.ToString gives "False" here and "True" in RefreshPrayerData, so the notification
        // type tells listeners whether the data came from a full load or a local update.
        SendNotification("module_prayer_get_data", prayerDataVo, isPush.ToString());
    }

    void GetPrayerCardsComplete(PrayCardsVo prayCardsVo)
    {
        prayCards = prayCardsVo;
        SendNotification("module_prayer_get_cards", prayCardsVo, "server_response");
    }

    bool OnErrorCallBack(object obj)
    {
        ConfirmationVO.ConfirmCallback confirmCallback = (bool okBtn) =>
        {
            if (okBtn)
            {
                // Confirming retries by reloading the whole prayer state rather than repeating the
                // failed action.
                GetCardPrayerData();
            }
        };

        SendNotification("listener_confirmation", confirmCallback);

        return true;
    }

    bool MembersInviteErrCallback(object obj)
    {
        ConfirmationVO.ConfirmCallback confirmCallback = (bool okBtn) =>
        {
            if (okBtn)
            {
                // Confirming reloads the invite list instead of resending the invite.
                GetInviteList();
            }
        };

        SendNotification("listener_confirmation", confirmCallback);

        return true;
    }

    void CleanPrayerCardData()
    {
        if (prayerDataVo == null)
        {
            return;
        }

        // Clears the card, the candle limit and the day count but leaves candleCur and the invite
        // fields untouched, then rebroadcasts as a push.
        prayerDataVo.prayCardId = 0;
        prayerDataVo.candleMax = 0;
        prayerDataVo.prayDays = 0;

        RefreshPrayerData();
    }

    void RefreshPrayerData()
    {
        bool isPush = true;
        SendNotification("module_prayer_get_data", prayerDataVo, isPush.ToString());
    }
}
