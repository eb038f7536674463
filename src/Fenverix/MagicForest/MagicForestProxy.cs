/*
 * Wraps the enchanted-forest server calls and keeps the latest forest entrance data and predator
 * data that the rest of the module reads. Each request method posts to the forest endpoint with a
 * service action name. Entrance responses go through EnterHandler, which stores them, recomputes
 * the current forest's finish time and broadcasts "magicforest_enter". Enemy responses go through
 * FindEnemysHandler in the same way. Most checks and requests read EntranceVO, and the predator
 * methods also read PredatorVO, so an enter request and an enemy lookup must have completed first.
 */
namespace Fenverix.MagicForest
{
    public class MagicForestProxy : BaseModuleProxy
    {
        public const string FOREST_ONE = "forestOne";
        public const string FOREST_TWO = "forestTwo";
        public const string FOREST_THREE = "forestThree";
        public const string FOREST_FOUR = "forestFour";

        /// <summary>
        /// Maps a forest level to the forestType string the server expects. Index 0 gives forestOne
        /// and index 3 gives forestFour. Any other index throws IndexOutOfRangeException in
        /// ReqEnterTheForest.
        /// </summary>
        private string[] forestTypeMap = new string[] { FOREST_ONE, FOREST_TWO, FOREST_THREE, FOREST_FOUR };

        public MagicForestEntranceVO EntranceVO { get; private set; }

        public ForestEnemysVO PredatorVO { get; private set; }

        public ForestExploreVO CurForest
        {
            get
            {
                return EntranceVO != null ? EntranceVO.CurrenForestPlayerInfo : null;
            }
        }

        public MagicForestProxy()
            : base(null)
        {
        }

        public void ReqEnter()
        {
            // Uses the same service action as ReqRefreshExplore. This path initialises the
            // response and stores it as the new EntranceVO, while the refresh path only broadcasts
            // it.
            var requestData = GenericParamter("ForestCollectService.getcollectInfo");
            Post<MagicForestEntranceVO>("api/forest/forestCollect.php", requestData, (_vo) =>
            {
                _vo.Init();
                EnterHandler(_vo);
            });
        }

        public void ReqRefreshExplore()
        {
            var requestData = GenericParamter("ForestCollectService.getcollectInfo");
            Post<MagicForestEntranceVO>("api/forest/forestCollect.php", requestData, (_vo) =>
            {
                // The response is not stored and not initialised, so EntranceVO and the finish
                // times stay as they were.
                SendNotification("magicforest_total_rewards",_vo);
            });
        }

        /// <summary>
        /// 進入探險森林
        /// </summary>
        /// <param name="_forestLevel">
        /// Index into the forest type map.
        /// </param>
        public void ReqEnterTheForest(int _forestLevel)
        {
            //Early out when player don't have enough ticket.
            //SHOW ERROR.10965
            if (!IsTicketEnough())
            {
                // The key keeps its trailing space, so it is looked up exactly as written.
                var _confirmView = ConfirmationExtension.GetConfirmationVOWithOneButton("error.10965 ");
                ConfirmationExtension.ShowConfimView(_confirmView);
                return;
            }

            // Show don't have a team poup
            if (CheckPartyInfo())
            {
                return;
            }

            var confirmVO = ConfirmationExtension.GetConfirmationVO("enchanted_forest.description.14", null, 3);
            ConfirmationExtension.SetConfrimCallBack(confirmVO, _isConfirm =>
                {
                    if (_isConfirm)
                    {
                        var requestData = GenericParamter("ForestCollectService.setCollectInfo");
                        requestData.Add("forestType", forestTypeMap[_forestLevel]);
                        // Only forestPlayerInfo is copied from the reply into the existing
                        // EntranceVO, so its config and party flag are kept. Re-running
                        // EnterHandler recomputes the finish time and notifies views.
                        Post<MagicForestEntranceVO>("api/forest/forestCollect.php", requestData, (_vo) =>
                        {
                            _vo.Init();
                            EntranceVO.forestPlayerInfo = _vo.forestPlayerInfo;
                            EnterHandler(EntranceVO);
                        });
                    }
                });

            ConfirmationExtension.ShowConfimView(confirmVO);
        }



        public void ReqClaimReward()
        {
            var requestData = GenericParamter("ForestCollectService.claimReward");
            // CurForest must be non-null, so this only works while a forest exploration is active.
            requestData.Add("forestType", CurForest.forestType);
            Post<CommonlyVO.BaseRewardsVO>("api/forest/forestCollect.php", requestData, (_rewardVO) =>
            {
                if (!string.IsNullOrEmpty(_rewardVO.reward))
                {
                    var rewards = ItemHelper.ConvertToBaseItemVoArray(_rewardVO.reward);
                    SendNotification("show_anniversary_gift_view", new GiftVO(rewards));
                }
                // Clearing the stored player info before EnterHandler lets listeners redraw the
                // entrance with no forest in progress.
                EntranceVO.forestPlayerInfo = null;
                EnterHandler(EntranceVO);
            });
        }

        public void ReqAttackTarget(string targetId)
        {
            // With no predator attempts left, the call becomes a gem-purchase prompt, and the
            // attack must be started again after buying.
            if (GetPredatroTimes() <= 0)
            {
                ReqBuyPredatorTimes();
                return;
            }
            var requestData = GenericParamter("ForestCollectService.battle");
            requestData.Add("rivalUid", targetId);
            requestData.Add("selfUid", PlayerInfoProxy.Instance().data.uid);
            requestData.Add("forestType", CurForest.forestType);
            Post<MagicForestBattleResultVO>("api/forest/forestCollect.php", requestData, (_vo) =>
            {
                SendNotification("magicforest_predator_rewards", _vo.reward);
                SendNotification("getPvPBattleInfoOk", new PVPInfoVO() { battle = _vo.battle });
            });
        }

        public void ReqFindEnemys()
        {
            // Once the exploration time has passed, enemy search is refused with an error dialog
            // and no request is sent.
            if (IsExlporeFinished())
            {
                var _confirmView = ConfirmationExtension.GetConfirmationVOWithOneButton("error.10966");
                ConfirmationExtension.ShowConfimView(_confirmView);
                return;
            }
            var requestData = GenericParamter("ForestCollectService.enterBattle");
            requestData.Add("forestType", CurForest.forestType);
            // The wrapper is passed instead of FindEnemysHandler because the callback takes one
            // argument, and the optional second parameter keeps the handler itself from fitting
            // that signature.
            Post<ForestEnemysVO>("api/forest/forestCollect.php", requestData, FindEnemysHandlerWrap);
        }

        public void ReqSaveParty(string _cards)
        {
            var requestData = GenericParamter("ForestCollectService.editParty");
            requestData.Add("deck", _cards);
            Post<BaseVO>("api/forest/forestCollect.php", requestData, (_vo) =>
            {
                // The server accepted the deck, so the local flag is cleared to match. Without
                // this, CheckPartyInfo would keep opening the party editor.
                EntranceVO.isPartyNotSaved = 0;
                EnterHandler(EntranceVO);
            });
        }

        public void ReqGetDeck()
        {
            var requestData = GenericParamter("ForestCollectService.getForestCards");
            Post<GetCardsVO>("api/forest/forestCollect.php", requestData, (_vo) =>
            {
                var deckPorxy = Facade.RetrieveProxy("DeckProxy") as DeckProxy;
                deckPorxy.SetDeckAndCards(_vo);
                Facade.SendNotification("getDeckOk", _vo, "server_response");
            });
        }

        public void ReqBuyPredatorTimes()
        {
            // Buying is only offered once no attempts are left. Otherwise an error dialog is
            // shown.
            if (GetPredatroTimes() > 0)
            {
                var _confirmView = ConfirmationExtension.GetConfirmationVOWithOneButton("error.10959");
                ConfirmationExtension.ShowConfimView(_confirmView);
                return;
            }

            var confirmVO = ConfirmationExtension.GetConfirmationVO("error.10967", GetBuyPredatorTimesGemsCount(), 3);
            ConfirmationExtension.SetConfrimCallBack(confirmVO, _confirm =>
            {
                if (_confirm)
                {
                    var requestData = GenericParamter("ForestCollectService.spendGemTimes");
                    Post<ForestEnemysVO>("api/forest/forestCollect.php", requestData, (_vo) =>
                    {
                        // total counts used attempts, so lowering it by one raises
                        // GetPredatroTimes by one. The existing PredatorVO is kept and only its
                        // gem price is updated from the reply. Passing false skips Init on that
                        // already-initialised object.
                        PredatorVO.forestBattle.total--;
                        PredatorVO.nextSpendGem = _vo.nextSpendGem;
                        FindEnemysHandler(PredatorVO, false);
                    });
                }
            });

            ConfirmationExtension.ShowConfimView(confirmVO);
        }

        private void EnterHandler(MagicForestEntranceVO _vo)
        {
            EntranceVO = _vo;
            // The finish time is always recalculated from the config in the reply, so the default
            // parameter values of UpdateFinishedTime are not used on this path.
            UpdateFinishedTime(CurForest, _vo.config.collectTime, _vo.config.outputInterval);
            SendNotification("magicforest_enter", _vo);
        }

        public void ReplyData()
        {
            EnterHandler(EntranceVO);
        }

        /// <summary>
        /// Sets FinishedTime to the status update time plus the collection time and the safety
        /// margin. Both are given in minutes and converted to seconds. With 360 and 5 the finish
        /// time is updateStatuesTime + 21600 + 300 = updateStatuesTime + 21900. Nothing happens
        /// when no forest is active.
        /// </summary>
        private void UpdateFinishedTime(ForestExploreVO _configVO, int collectTime = 360, int safeTimeMinute = 5)
        {
            var forest = _configVO;
            if (forest != null)
            {
                // API return time are all seconds.
                int totalTime = collectTime * 60;
                int safeTime = safeTimeMinute * 60;
                forest.FinishedTime = forest.updateStatuesTime + totalTime + safeTime;
            }
        }

        public bool IsExlporeFinished()
        {
            // When nothing is loaded or no forest is active, exploration counts as not finished.
            if (EntranceVO == null || EntranceVO.CurrenForestPlayerInfo == null)
            {
                return false;
            }
            return (int)ApplicationProxy.GameTime > EntranceVO.CurrenForestPlayerInfo.FinishedTime;
        }

        private void FindEnemysHandler(ForestEnemysVO _enemysVo, bool _initEnemyInfo = true)
        {
            PredatorVO = _enemysVo;
            if (_initEnemyInfo)
            {
                _enemysVo.Init();
            }
            SendNotification("magicforest_find_enemys", _enemysVo);
        }

        private void FindEnemysHandlerWrap(ForestEnemysVO _enemysVo)
        {
            FindEnemysHandler(_enemysVo);
        }

        public bool IsTicketEnough()
        {
            var tickStr = EntranceVO.config.ticket;
            var item = ItemHelper.GetBaseItemVoFormString(tickStr);
            // A ticket string that is not an item is treated as always enough.
            if (item.IsItem)
            {
                return ItemProxy.IsItemEnough(item.Id, item.count);
            }
            return true;
        }

        public int GetRefreshPredatorTime()
        {
            if (PredatorVO == null || EntranceVO == null)
            {
                return 0;
            }
            // Gives the seconds left until the next attempt recovers: last recovery time +
            // recovery minutes × 60 − now. For example 1000 + 30×60 − 2000 = 800. The result is
            // negative once the moment has passed, and it is 0 when either VO is missing.
            return PredatorVO.forestBattle.recoverNumberTime + EntranceVO.config.timesRecoveryTime * 60 - (int)ApplicationProxy.GameTime;
        }

        public int GetPredatroTimes()
        {
            // Allowed attempts minus used ones, so 5 allowed with 3 used gives 2. Both VOs must
            // already be loaded.
            return EntranceVO.config.predatoryTimes - PredatorVO.forestBattle.total;
        }

        public int GetBuyPredatorTimesGemsCount()
        {
            return PredatorVO.nextSpendGem;
        }

        /// <summary>
        /// Returns true, after requesting the party editor, when the party is unsaved, so callers
        /// must stop their own flow.
        /// </summary>
        public bool CheckPartyInfo()
        {
            if (IsPartyNotSaved())
            {
                SendNotification("magicforest_edit_party");
                return true;
            }
            return false;
        }

        public bool IsPartyNotSaved()
        {
            return EntranceVO.isPartyNotSaved == 1;
        }

        /// <summary>
        /// Each recovery lowers the used count by one. It stops at zero, so remaining attempts
        /// never exceed predatoryTimes through this path.
        /// </summary>
        public void PredatorRefreshTimeUp()
        {
            if (PredatorVO.forestBattle.total == 0)
            {
                return;
            }
            PredatorVO.forestBattle.total--;
            FindEnemysHandler(PredatorVO, false);
        }
    }
}
