/*
 * Drives the auto-explore screen through four panel states: area selection, plan selection, reward
 * preview and reward result. ShowPanelFormStatus stores the state and activates only the matching
 * panel. SetContent applies an entrance snapshot from the server: it animates the area items, and
 * while status is 1 it either shows progress and schedules a delayed proxy.ReqUpdateInfo refresh
 * or switches to the finished look. User actions leave in two ways: requests through the
 * QuestAutoExploreProxy fetched from ApplicationFacade, and named messages through Sender to the
 * mediator. The round buttons are rebuilt from the entrance status.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fenverix.QuestAutoExplore
{
    public class QuestAutoExploreModule : MonoBehaviour, IMediatorSender
    {
        [SerializeField]
        private GameObject go_AreaPanel;
        [SerializeField]
        private GameObject go_PlanPanel;
        [SerializeField]
        private GameObject go_RewardsPreviewPanel;
        [SerializeField]
        private BattleReplayItem deckOption;
        [SerializeField]
        private QuestAutoExploreAreaItem[] itemList;
        [SerializeField]
        private QuestAutoExplorePlanItem[] planItems;
        [SerializeField]
        private CommonReward[] rewardsList;
        [SerializeField]
        private RewardsModule rewardsView;
        [SerializeField]
        private RoundButton[] roundButtons;
        [SerializeField]
        private GameObject eff_ring;
        [SerializeField]
        private UILabel lab_countDown;

        private QuestAutoExploreRewardManager rewardManager;
        /// <summary>
        /// The last panel state shown; SetContent checks it so that a refresh does not close an
        /// open reward preview.
        /// </summary>
        private StatusEnum curStatus;

#pragma warning disable 67
        public event Action<string, object> Sender;
#pragma warning restore 67

        private QuestAutoExploreProxy proxy
        {
            // Fetched from the facade on every access rather than cached.
            get { return ApplicationFacade.Instance.RetrieveProxy("module_name_quest_auto_explore") as QuestAutoExploreProxy; }
        }

        void Awake()
        {
            rewardManager = transform.GetComponentInChildren<QuestAutoExploreRewardManager>();
        }

        void OnDisable()
        {
            // Cancels the pending refresh keyed by this component's hash code, so a disabled panel
            // stops requesting updates.
            FPSDisplay.Instance.RemoveDelayEvent(GetHashCode(), UpdateExploreInfo);
        }

        public void SetContent(EntranceVO entranceVO)
        {
            eff_ring.SetActive(false);
            SetAreaItems(entranceVO.maps);
            // 探索中
            rewardManager.gameObject.SetActive(entranceVO.status == 1);
            if (entranceVO.status == 1)
            {
                // A positive finishCountDown shows progress and schedules one UpdateExploreInfo
                // after nextCountDown through FPSDisplay, keyed by this component's hash code;
                // zero or less goes straight to the finished look.
                if (entranceVO.finishCountDown > 0)
                {
                    UpdateRewardItems(entranceVO);
                    FPSDisplay.Instance.SafeAddDelayEventWithOutTimeStamp(GetHashCode(), entranceVO.nextCountDown, UpdateExploreInfo);
                }
                else
                {
                    ExploringFinished();
                }
            }
            else
            {
                // Any status other than 1 clears queued feed lines and blanks the feed slots.
                rewardManager.StopShow();
            }
            deckOption.SetContent(entranceVO.deck);
            // A refresh while the reward preview is open keeps it open; every other state goes
            // back to area selection.
            if (curStatus != StatusEnum.RewardsPreview)
            {
                ShowPanelFormStatus(StatusEnum.AreaSelected);
            }
            UpdateRoundButton(entranceVO.status);
        }

        void UpdateExploreInfo()
        {
            proxy.ReqUpdateInfo();
        }

        public void ShowRewardPreview(RewardBaseVO[] rewards)
        {
            ShowPanelFormStatus(StatusEnum.RewardsPreview);
            for (int i = 0; i < rewardsList.Length; i++)
            {
                // Slots past the reward count are hidden; e.g. with 2 rewards and 5 slots, only
                // slots 0 and 1 show, and rewards past the last slot are not shown.
                rewardsList[i].gameObject.SetActive(i < rewards.Length);
                if (i < rewards.Length)
                {
                    rewardsList[i].SetItem(rewards[i]);
                }
            }
        }

        public void ShowRewardsView(RewardPreviewVO entranceVO)
        {
            ShowPanelFormStatus(StatusEnum.RewardsShow);
            rewardsView.SetContent(entranceVO.rewards, entranceVO.@return);
        }

        public void ExploringFinished()
        {
            // Cancels the refresh scheduled in SetContent and the scrolling feed, shows the ring
            // effect and hides the countdown label.
            FPSDisplay.Instance.RemoveDelayEvent(GetHashCode(), UpdateExploreInfo);
            rewardManager.StopShow();
            eff_ring.gameObject.SetActive(true);
            lab_countDown.gameObject.SetActive(false);
        }

        public void UpdateFinishedCountDown(int _finishedCountDown)
        {
            // Negative values clamp to 0 before formatting, e.g. -5 is shown as zero time; the
            // text goes on the second round button, the stop button.
            _finishedCountDown = _finishedCountDown < 0 ? 0 : _finishedCountDown;
            roundButtons[1].SetLabelDes(PrideRo.Utils.ts2HMS(_finishedCountDown));
        }

        void SetPlanItems(ExplorePlanVO[] plansVO)
        {
            if (plansVO == null) return;
            for (int i = 0; i < plansVO.Length; i++)
            {
                // index copies i so each click handler captures its own plan rather than the loop
                // variable's final value.
                var index = i;
                // planItems needs at least as many entries as plansVO, or this indexing throws.
                planItems[i].SetContent(plansVO[i]);
                planItems[i].OnPlanClick = () =>
                {
                    // A plan click asks for confirmation first; only a yes answer sends
                    // ReqStartExplore with that plan.
                    ConfirmationVO confirmVO = ConfirmationExtension.GetConfirmationVO("teamLeague.status.beforeBattle", null, 3).SetConfrimCallBack(
                        (bool _yes) =>
                        {
                            if (_yes)
                            {
                                proxy.ReqStartExplore(plansVO[index]);
                            }
                        });
                    confirmVO.ShowConfimView();
                };
            }
        }

        void SetAreaItems(MapItemVO[] maps)
        {
            bool noData = maps == null || maps.Length == 0;
            if (!noData)
            {
                // Map ids are compared as strings against "2": normal quests keep ids that sort
                // before it and other quests keep the rest, e.g. "1" and "10" are normal while "2"
                // and "25" are not.
                var isNormal = IsNormal();
                maps = Array.FindAll(maps, _item =>
                {
                    if (isNormal)
                    {
                        return _item.id.CompareTo("2") < 0;
                    }
                    return _item.id.CompareTo("2") >= 0;
                });
            }

            int itemNum = noData ? 0 : maps.Length;
            bool status;
            Queue<Transform> itemAniList = new Queue<Transform>();
            for (int i = 0; i < itemList.Length; i++)
            {
                status = i < itemNum;
                // Every slot is hidden first; slots that have data are queued so the coroutine
                // reveals them one at a time, and the rest stay hidden.
                itemList[i].gameObject.SetActive(false);
                if (status)
                {
                    itemAniList.Enqueue(itemList[i].transform);
                    // Copied so each click handler sends its own map.
                    int _indexTmp = i;
                    itemList[i].SetContent(maps[i]);
                    itemList[i].OnAreaItemClick = () =>
                    {
                        // Sends the clicked map to the mediator; Sender must have a subscriber by
                        // then, or this call throws.
                        Sender("command_map_item_click", maps[_indexTmp]);
                    };
                }
            }
            StartCoroutine(IE_AreaItemAnimation(itemAniList));
        }

        IEnumerator IE_AreaItemAnimation(Queue<Transform> _list)
        {
            // Touch is disabled while the items appear; each loop waits one frame, so items start
            // their 0.3 s rise from 130 units lower on consecutive frames.
            MainContainer.DisableTouch(true);
            Transform _cur = null;
            WaitForSeconds _seconds = new WaitForSeconds(0.1f);
            while (_list != null && _list.Count > 0)
            {
                _cur = _list.Dequeue();
                _cur.gameObject.SetActive(true);
                var _localY = _cur.localPosition.y;
                _cur.localPosition = _cur.localPosition + new Vector3(0, -130, 0);
                _cur.DOLocalMoveY(_localY, 0.3f).SetEase(Ease.InQuart);
                yield return null;
            }
            // Ends with DisableTouchForAWhile for 0.3 s, the length of each rise tween.
            MainContainer.DisableTouchForAWhile(0.3f);
        }

        public void AreaSeleced()
        {
            ShowPanelFormStatus(StatusEnum.PlanSelected);
            foreach (var item in planItems)
            {
                // Quests that are not normal show the texture cost icons instead of the sprite
                // icons.
                item.ShowCostItem(!proxy.IsNormalQuest());
            }
            SetPlanItems(proxy.GetPlanVOs());
        }

        void ShowPanelFormStatus(StatusEnum _status)
        {
            curStatus = _status;
            go_AreaPanel.SetActive(_status == StatusEnum.AreaSelected);
            go_PlanPanel.SetActive(_status == StatusEnum.PlanSelected);
            go_RewardsPreviewPanel.SetActive(_status == StatusEnum.RewardsPreview);
            rewardsView.gameObject.SetActive(_status == StatusEnum.RewardsShow);
        }

        void UpdateRewardItems(EntranceVO vo)
        {
            // With progress entries the scrolling feed takes over and the countdown hides; without
            // them a countdown from nextCountDown runs.
            if (vo.process != null && vo.process.Length > 0)
            {
                rewardManager.SetContent(vo);
                lab_countDown.gameObject.SetActive(false);
            }
            else
            {
                SetCountDown(vo.nextCountDown);
            }
        }

        void SetCountDown(int countDown)
        {
            // Counts down one step per second: each step tweens scale from 0.8 to 1 and alpha from
            // 1 to 0 over one second, and on completion calls itself with countDown - 1; e.g. 3
            // shows 3, 2, 1, then hides at 0. The chain stops early once the label is inactive in
            // the hierarchy.
            if (countDown > 0)
            {
                lab_countDown.gameObject.SetActive(true);
                lab_countDown.text = countDown.ToString();
                var _root = lab_countDown.transform.parent;
                DoTweenHelper.To(() => { return Vector3.one * 0.8f; }, _sca => { _root.localScale = _sca; }, Vector3.one, 1).OnComplete(() =>
                {
                    if (lab_countDown.gameObject.activeInHierarchy)
                    {
                        SetCountDown(countDown - 1);
                    }
                });
                DoTweenHelper.To(() => { return 1f; }, _alpha => { lab_countDown.alpha = _alpha; }, 0, 1);
            }
            else
            {
                lab_countDown.gameObject.SetActive(false);
            }
        }

        void UpdateRoundButton(int status)
        {
            // This local shadows the field, so the buttons depend only on the numeric entrance
            // status.
            var curStatus = (StatusEnum)status;
            RoundButtonVO[] rbVOs = null;
            switch (curStatus)
            {
                case StatusEnum.AreaSelected:
                    // Area selection gets deck edit, a quest-type switch whose icon depends on
                    // IsNormal, and back.
                    rbVOs = new RoundButtonVO[]{
                        new RoundButtonVO(DataStr.getString("deck.editButton.text"), "common_sprite_team_switch", OnEditorClick),
                        new RoundButtonVO(DataStr.getString("sidebar.deck.switch"), IsNormal() ? "common_sprite_quest02" : "common_sprite_quest", SwitchClickHandler),
                        new RoundButtonVO(DataStr.getString("class.talent.btn.noUpgrade"), "common_sprite_back", BackClickHandler) };
                    break;
                default:
                    // Every other status gets a null first entry, stop in the middle and reward
                    // preview last.
                    rbVOs = new RoundButtonVO[]{
                        null,
                        new RoundButtonVO(string.Empty,"common_sprite_cancel",OnStopClick),
                        new RoundButtonVO(DataStr.getString("ga.kof.button.preview"),"common_sprite_rewards",OnRewardClick)
                    };
                    break;
            }
            SetRoundButton(rbVOs);
        }

        void SetRoundButton(RoundButtonVO[] _vos)
        {
            // Loops over roundButtons, so _vos needs at least as many entries as there are
            // buttons.
            for (int i = 0; i < roundButtons.Length; i++)
            {
                roundButtons[i].SetContent(_vos[i]);
            }
        }

        private bool IsNormal()
        {
            return (ApplicationFacade.Instance.RetrieveProxy("module_name_quest_auto_explore") as QuestAutoExploreProxy).IsNormalQuest();
        }

        void OnEditorClick()
        {
            ApplicationFacade.Instance.SendNotification("sideBarClick", "module_deck_manager");
        }

        void OnStopClick()
        {
            proxy.ReqStop();
        }

        void OnRewardClick()
        {
            // The reward button toggles: while the preview is showing it returns to area
            // selection; otherwise it requests rewards from the proxy.
            if (curStatus == StatusEnum.RewardsPreview)
            {
                ShowPanelFormStatus(StatusEnum.AreaSelected);
            }
            else
            {
                proxy.ReqGetRewards();
            }
        }

        void OnCloseClick()
        {
            Sender("constants_close", null);
        }

        void SwitchClickHandler()
        {
            Sender("quest_auto_explore_switch", null);
        }

        void BackClickHandler()
        {
            // Back from plan selection sends constants_back; from any other state it closes the
            // module.
            if (curStatus == StatusEnum.PlanSelected)
            {
                Sender("constants_back", null);
            }
            else
            {
                Sender("constants_close", null);
            }
        }
    }
}
