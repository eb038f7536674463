/*
 * Runs the quest auto-explore flow against the quest server and keeps the latest EntranceVO as the
 * state every other method reads. Each enter, start or update reply passes through
 * EntranceVoHandler. That handler stores the reply and broadcasts quest_auto_explore_enter, and
 * Switch, Back and ResetEntranceVo re-broadcast the stored state the same way. A status of 1 means
 * an exploration is running, and finishCountDown above 0 means it is still counting down. A stop
 * reply is stored with status 0. ReqEnter has to complete before the other calls, since they read
 * _entranceVO without checking it for null.
 */
using UnityEngine;
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using PureMVC.Core;
using Fenverix.Pandora;

namespace Fenverix.QuestAutoExplore
{
    public class QuestAutoExploreProxy : BaseModuleProxy
    {
        EntranceVO _entranceVO;
        public QuestAutoExploreProxy(string name) : base(name) { }

        /// <summary>
        /// Map id sent with startAuto and looked up in the stored maps when plan AP is computed, so
        /// it must be set before StartExplore or GetPlanVOs.
        /// </summary>
        public string AreaId { get; set; }

        public QuestMode QuestType { get; set; }

        public EntranceVO EntranceVO
        {
            get { return _entranceVO; }
        }

        public void ReqEnter()
        {
            QuestType = PlayerPrefsProxy.crtQuestMode;
            var _parameter = GenericParamter();
            _parameter.Add("action", "QuestService.enterAuto");
            Post<EntranceVO>("api/quest/enterauto.php", _parameter, EntranceVoHandler);
        }

        public void ReqStartExplore(ExplorePlanVO planVO)
        {
            // Too little AP for the current mode stops here. Too little BP below only asks for
            // confirmation, and a yes still starts the explore.
            if (!ItemProxy.IsItemEnough(IsNormalQuest() ? ItemType.AP : ItemType.AP_Nightmare, planVO.NeedsAP, true, null))
                return;
            if (!ItemProxy.IsItemEnough(IsNormalQuest() ? ItemType.BP : ItemType.BP_Nightmare, planVO.maxBP, false, null))
            {
                ConfirmationExtension.GetConfirmationVO("AutomatischDetecteren.Tips.9", null, ConfirmationType.YesNo)
                    .SetConfrimCallBack(_yes =>
                    {
                        if (_yes)
                            StartExplore(planVO);
                    })
                    .ShowConfimView();
                return;
            }
            StartExplore(planVO);
        }

        void StartExplore(ExplorePlanVO planVO)
        {
            var _parameter = GenericParamter();
            _parameter.Add("action", "QuestService.startAuto");
            _parameter.Add("duration", planVO.duration.ToString());
            _parameter.Add("map", AreaId);
            Post<EntranceVO>("api/quest/startauto.php", _parameter, EntranceVoHandler);
        }

        public void ReqUpdateInfo()
        {
            if (!InExploring(false))
                return;
            var _parameter = GenericParamter();
            _parameter.Add("action", "QuestService.updateAuto");
            // The update reply is forced to status 1 and given the stored deck, so InExploring
            // stays true and the shown deck is kept after the refresh.
            Post<EntranceVO>("api/quest/updateauto.php", _parameter, _vo =>
            {
                _vo.status = 1;
                _vo.deck = _entranceVO.deck;
                EntranceVoHandler(_vo);
            });
        }

        public void ReqGetRewards()
        {
            if (!InExploring(true))
                return;
            var _parameter = GenericParamter();
            _parameter.Add("action", "QuestService.getAutoRewards");
            Post<RewardPreviewVO>("api/quest/getautorewards.php", _parameter, _vo =>
            {
                SendNotification(NotificationEnum.quest_auto_explore_rewards_preview.ToString(), _vo.rewards);
            });
        }

        public void ReqStop()
        {
            if (InExploring(true))
            {
                // Asks for confirmation only while the run is still counting down; once Finished
                // has set the count to -1, the stop request goes out at once.
                if (_entranceVO.finishCountDown > 0)
                    ConfirmationExtension.GetConfirmationVO("AutomatischDetecteren.Tips.6", null, ConfirmationType.YesNo)
                        .SetConfrimCallBack(confirmation =>
                        {
                            if (confirmation)
                                RealStop();
                        }).ShowConfimView();
                else
                    RealStop();
            }
        }

        public ExplorePlanVO[] GetPlanVOs()
        {
            // NeedsAP is written onto the stored plan objects in place, so callers get the same
            // instances filled in; the stored state must not be null.
            var _plans = _entranceVO.plans;
            if (_plans != null)
            {
                for (int i = 0; i < _plans.Length; i++)
                {
                    _plans[i].NeedsAP = CalculateNeedsAp(AreaId, _plans[i]);
                }
            }
            return _plans;
        }

        void RealStop()
        {
            var _parameter = GenericParamter();
            _parameter.Add("action", "QuestService.stopAuto");
            Post<RewardPreviewVO>("api/quest/stopauto.php", _parameter, _vo =>
            {
                // Listeners get the stop reply before it is stored; it then becomes the state with
                // status 0, so InExploring reports false afterwards.
                SendNotification(NotificationEnum.quest_auto_explore_rewards_show.ToString(), _vo);
                _vo.status = 0;
                _entranceVO = _vo;
            });
        }

        void EntranceVoHandler(EntranceVO _vo)
        {
            _entranceVO = _vo;
            SendNotification(NotificationEnum.quest_auto_explore_enter.ToString(), _vo);
        }

        /// <summary>
        /// 当退出探索后重置主VO的状态
        /// </summary>
        public void ResetEntranceVo()
        {
            _entranceVO.status = 0;
            EntranceVoHandler(_entranceVO);
        }

        public void Finished()
        {
            // -1 makes IsExploringFinished true and lets ReqStop skip its confirmation.
            _entranceVO.finishCountDown = -1;
        }


        public bool InExploring(bool showConfirm = true)
        {
            // A null state counts as not exploring; with showConfirm set, the player also gets the
            // tip dialog.
            bool _inExploring = _entranceVO != null && _entranceVO.status == 1;
            if (!_inExploring && showConfirm)
                ConfirmationExtension.GetConfirmationVO("AutomatischDetecteren.Tips.7").ShowConfimView();
            return _inExploring;
        }

        public bool IsExploringFinished()
        {
            return InExploring(false) && !(_entranceVO.finishCountDown > 0);
        }

        public void Switch()
        {
            // Toggles between normal and nightmare. The re-broadcast lets views refresh, and the
            // next GetPlanVOs uses the other mode's AP recovery speed.
            QuestType = IsNormalQuest() ? QuestMode.EQM_Nightmare : QuestMode.EQM_Normal;
            EntranceVoHandler(_entranceVO);
        }

        public bool IsNormalQuest()
        {
            return QuestType == QuestMode.EQM_Normal;
        }

        public void Back()
        {
            EntranceVoHandler(_entranceVO);
        }

        int CalculateNeedsAp(string _mapId, ExplorePlanVO planVO)
        {
            int _APRecoverSpeedByMode = PlayerInfoProxy.Instance().data.GetAPRecoverSpeedFromQuestMode(QuestType);
            int _timeCost = planVO.duration;
            // AreaId must match an id in the stored maps, since the found item's moveCost is read
            // directly.
            var _mapItemVO = Array.Find(_entranceVO.maps, _area => _area.id.Equals(_mapId));
            int _apCostPerClick = _mapItemVO.moveCost;
            int _stepCount = planVO.steps;
            int _playerMaxAp = PlayerInfoProxy.Instance().data.maxAP;
            // Worked example: duration 3600 at a recovery speed of 360 gives 10 recovered points,
            // and moveCost 2 over 30 steps costs 60, so (60 - 10) / maxAP 20 = 2.5, rounded up to
            // 3. The subtraction is in float, so the division is not truncated, and the result can
            // be zero or negative when recovery covers the cost.
            float _apRefreshCount = Mathf.FloorToInt((float)_timeCost / (float)_APRecoverSpeedByMode);
            int _needsAP = Mathf.CeilToInt((_apCostPerClick * _stepCount - _apRefreshCount) / _playerMaxAp);
            return _needsAP;
        }
    }
}
