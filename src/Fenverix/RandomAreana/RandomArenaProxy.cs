/*
 * Client side of the random arena: entering, enrolling, each pick, fetching cards, saving the deck
 * and refreshing the field all post to the server. Most replies go through EntranceStatusHandler,
 * which stores the reply as curVO and as the proxy's Data. It then either hands a tournament-stage
 * state to TournamentProxy or notifies the arena module. The RA_STATUS constants number the stages
 * from not enrolled, through the clan, option, combo and card picks and the deck editor, to the
 * tournament. Picks index into curVO, so Enter must have produced a state first.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using Fenverix.RandomAreana;
using Fenverix.Pandora;

namespace Fenverix.RandomAreana
{
    public class RandomArenaProxy : Proxy, IRelease
    {
        public new const string NAME = "module_random_arena";
        public const int RA_STATUS_NOT_ENROLL = 0;
        public const int RA_STATUS_CLAN_SELECTED = 1;
        public const int RA_STATUS_SECOND_OPTIONS_SELECTED = 2;
        public const int RA_STATUS_COMBO_SELECTED = 3;
        public const int RA_STATUS_CARDS_SELECTED = 4;
        public const int RA_STATUS_CARDS_EDITOR = 5;
        public const int RA_STATUS_TOURNAMENT = 6;
        /// <summary>
        /// Latest arena state; cleared by Release, replaced by each reply and patched in place by
        /// GetCards.
        /// </summary>
        EntranceStatusVO curVO;

        public RandomArenaProxy()
            : base(NAME)
        {
        }

        public RandomArenaModule View { get; set; }

        /// <summary>
        /// 进入随机竞技场，统一处理所有进入业务
        /// </summary>
        public void Enter()
        {
            // Drops the previous state first; curVO stays null until the enter reply arrives.
            Release();
            var _param = new Dictionary<string, string>
            {
                {"action", "RandomArenaService.enter"}
            };
            DServerConnection.instance.Post<EntranceStatusVO>("api/randomarena/enter.php", _param, EntranceStatusHandler);
        }

        /// <summary>
        /// 报名参加随机竞技场
        /// </summary>
        public void Enroll(int useGems)
        {
            // A useGems of 1 pays the gem price from curVO, and any other value pays with one
            // entrance-fee item. The callback shows error.10148 when the item check reports a
            // shortfall. The enroll request goes out only when the chosen payment suffices.
            var entranceIsSellGem = 1;
            var notEnough = false;
            if (useGems != entranceIsSellGem)
            {
                Action<bool> entranceITemEnough = _enough =>
                {
                    if (!_enough)
                        ConfirmationExtension.GetConfirmationVO("error.10148").ShowConfimView();
                };
                notEnough = !ItemProxy.IsItemEnough((ItemType)curVO.entranceFeeItem, 1, false, entranceITemEnough);
            }
            else
            {
                notEnough = !PlayerInfoProxy.Instance().HaveEnoughGems(curVO.entrancePrice, true);
            }
            if (!notEnough)
            {
                ReqEnroll(useGems);
            }

        }

        private void ReqEnroll(int useGems)
        {
            var _param = new Dictionary<string, string>
            {
                {"action", "RandomArenaService.enroll"},
                {"useGems", useGems.ToString()}
            };
            DServerConnection.instance.Post<EntranceStatusVO>("api/randomarena/enroll.php", _param, EntranceStatusHandler);
        }

        void EntranceStatusHandler(EntranceStatusVO _vo)
        {
            curVO = _vo;
            Data = curVO;

            // Any reply carrying cards is treated as the deck-editor stage, whatever status it
            // reported, so it never takes the tournament branch.
            if (_vo.cards != null)
                _vo.status = RA_STATUS_CARDS_EDITOR;

            if (_vo.status == RA_STATUS_TOURNAMENT)
            {
                TournamentDataHandler(curVO);
            }
            else
            {
                SendNotification(NotificationEnum.enter_module_random_arena.ToString(), _vo, "server_response");
            }
        }

        /// <summary>
        /// 选择START,
        /// </summary>
        public void ClanSelect(int _clan)
        {
            // Sends the id of the option at that index, not the index itself.
            Choose(curVO.options[_clan].id);
        }


        /// <summary>
        /// 转战
        /// </summary>
        public void RefreshBattleFiled()
        {
            // Uses the general arena service with arenaId RandomArena; the reply goes through the
            // same state handler.
            var _parameter = new Dictionary<string, string>();
            _parameter.Add("action", "ArenaService.refreshGlobalArena");
            _parameter.Add("arenaId", "RandomArena");
            DServerConnection.instance.Post<EntranceStatusVO>("api/arena/refreshglobalarena.php", _parameter, EntranceStatusHandler);
        }

        void Choose(int targetId)
        {
            ReqChoose(targetId);
        }

        void ReqChoose(int targetId)
        {
            var _param = new Dictionary<string, string>
            {
                {"action", "RandomArenaService.choose"},
                {"type", curVO.status.ToString()},
                {"targetId", targetId.ToString()}
            };
            DServerConnection.instance.Post<EntranceStatusVO>("api/randomarena/choose.php", _param, EntranceStatusHandler);
        }

        /// <summary>
        /// 选择(教会，学院，王国，空港，英仙)
        /// </summary>
        public void ComboSelect(int _comboIndex)
        {
            // Candidates hold target ids directly, unlike ClanSelect, which reads an option's id.
            var _target = curVO.candidates[_comboIndex];
            Choose(_target);
        }

        /// <summary>
        /// 获得5张卡片到达选卡界面
        /// </summary>
        public void CardSelcet(int _idx)
        {
            var _target = curVO.candidates[_idx];
            Choose(_target);
        }


        /// <summary>
        /// 获得最终卡组
        /// </summary>
        public void GetCards()
        {
            var _param = new Dictionary<string, string>
            {
                {"action", "RandomArenaService.getCards"}
            };
            DServerConnection.instance.Post<GetCardsVO>("api/randomarena/getcards.php", _param, _vo =>
            {
                // Merges the fetched deck and cards into the stored state and forces the editor
                // stage before re-running the handler.
                curVO.deck = _vo.deck;
                curVO.cards = _vo.cards;
                curVO.status = RA_STATUS_CARDS_EDITOR;
                EntranceStatusHandler(curVO);
            });
        }


        public void ReqGetRewards()
        {
            // Rewards already held in the state are shown without a request.
            if (curVO != null && curVO.rewards != null)
                RewardsPreviewHandler(curVO.rewards);
            else
            {
                var _param = new Dictionary<string, string>
                {
                    {"action", "RandomArenaService.getrewards"},
                };
                DServerConnection.instance.Post<RA_TounarmentRewardsVO>("api/randomarena/getrewards.php", _param, _vo =>
                {
                    RewardsPreviewHandler(_vo.rewards);
                });
            }
        }

        void RewardsPreviewHandler(RA_RewardsVO[] _rewards)
        {
            SendNotification(NotificationEnum.random_arena_rewards_preview_enter.ToString(), _rewards);
        }
        /// <summary>
        /// 保存卡组
        /// </summary>
        /// <param name="deck"></param>
        public void SaveDeck(string deck)
        {
            var _param = new Dictionary<string, string>
            {
                {"action", "RandomArenaService.editParty"},
                {"deck", deck}
            };
            DServerConnection.instance.Post<EntranceStatusVO>("api/randomarena/editparty.php", _param, _vo =>
            {
                // saveDeckOk goes out before the state is updated from the same reply.
                SendNotification("saveDeckOk", _vo);

                EntranceStatusHandler(_vo);
            });
        }


        /// <summary>
        /// 放弃以回出口
        /// </summary>
        public void ReqGiveUp()
        {
            // The quit request is sent only after a yes; its rewards go to the gift view.
            ConfirmationExtension.GetConfirmationVO("RandomArena.Title.2", null, ConfirmationType.YesNo)
                .SetConfrimCallBack(_yes =>
                {
                    if (_yes)
                    {
                        var _param = new Dictionary<string, string>
                        {
                            {"action", "RandomArenaService.quit"}
                        };
                        DServerConnection.instance.Post<SimpleRewardsWithBaseVO>("api/randomarena/quit.php", _param,
                            _vo => { QuitHandler(_vo.rewards); });
                    }
                })
                .ShowConfimView();
        }

        /// <summary>
        /// 获得排名
        /// </summary>
        public void ReqGetRank()
        {
            var _param = new Dictionary<string, string>
            {
                {"action", "RandomArenaService.getRankList"}
            };
            DServerConnection.instance.Post<RankeRewardVo>("api/randomarena/editparty.php", _param, _vo =>
                                                                                                        {
                                                                                                            SendNotification(NotificationEnum.set_content.ToString(), _vo);
                                                                                                        });
        }

        void QuitHandler(RewardBaseVO[] rewards)
        {
            // popModuleStack is sent once the gift view reports it has finished.
            SendNotification(NotificationEnum.show_anniversary_gift_view.ToString(), new GiftVO(rewards) { OnFinished = () => SendNotification("popModuleStack") });
        }

        public void Release()
        {
            // Data is cleared too, so the proxy's published data matches curVO.
            curVO = null;
            Data = null;
        }

        void TournamentDataHandler(EntranceStatusVO _vo)
        {
            // A finished battle, lost or won, ends the run with the quit rewards instead of
            // showing the field.
            if (_vo.battlefield.BattleFailuer() || _vo.battlefield.BattleVictory())
            {
                QuitHandler(_vo.battlefield.quit.rewards);
            }
            else
            {
                // Fills the battlefield the way TournamentProxy reads it: one battle left of one,
                // updatable, in-league, with this arena's id and league type.
                _vo.battlefield.name = DataStr.getString("RandomArena.Title.1");
                _vo.battlefield.leagueType = _vo.leagueType;
                _vo.battlefield.isInLeague = true;
                _vo.battlefield.id = _vo.id;
                _vo.battlefield.battleLeftCount = 1;
                _vo.battlefield.battleMaxCount = 1;
                _vo.battlefield.canUpdate = true;
                _vo.battlefield.streak = _vo.battlefield.lose;//这样就不会显示个柳

                foreach (ArenaRivalItemVO rival in _vo.battlefield.rivals)
                {
                    // Every rival's rank is set to -1 before the tournament view receives them.
                    rival.rank = -1;
                }
                // TournamentProxy's refresh and enroll events are routed back here, so a refresh
                // reloads the field through RefreshBattleFiled and an enroll fetches the cards.
                TournamentProxy _tour = Facade.RetrieveProxy("TournamentProxy") as TournamentProxy;
                _tour.EnterTournamentArenaCompleteHandler(_vo.battlefield);
                _tour.RefreshEvent = _refreshRival =>
                {
                    RefreshBattleFiled();
                };
                _tour.EnrollPartyEvent = _id =>
                {
                    GetCards();
                };
            }

        }
    }
}
