/*
 * Sends the migration requests for the season screen and keeps the last info reply.
 * GetMigrationInfo fills MigrationVO and hands it back to MigrationMediator as a server-response
 * ENTER. The delete callback and the applied-elsewhere check both read that stored reply, so the
 * info request must have completed first. Each request is a form of string pairs whose "action"
 * entry picks the service call.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

namespace Fenverix.Migration
{
    public class MigrationProxy : BaseProxy
    {

        public MigrationProxy() : base(MigrationMediator.NAME)
        {
        }

        /// <summary>
        /// Set only by MigrationInfoHandler; it stays null until the first info reply arrives.
        /// </summary>
        public MigrationVO MigrationVO { get; private set; }

        //请求主界面信息
        public void GetMigrationInfo()
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("action", "MigrationService.getInfo");

            Post<MigrationVO>(parameters, MigrationInfoHandler);
        }

        //报名接口   target 目标服的serverID
        // MigrationParams =》  saveList  最终留下的卡牌cardId
        public void MigrationApply(Int32 target, Int32[] saveList)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("action", "MigrationService.apply");
            parameters.Add("target", target.ToString());
            // A null list leaves saveList out entirely; otherwise JsonFx writes it as a JSON
            // array, so ids 3 and 8 post as "[3,8]".
            if (saveList != null)
            {
                parameters.Add("saveList", JsonWriter.Serialize(saveList));
            }
            Post<BaseVO>(parameters, MigrationApplyHandler);
        }

        //取消自己的报名
        public void DeleteMigration(Int32 target)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("action", "MigrationService.delete");
            parameters.Add("target", target.ToString());
            // On success, only the first target with the matching world id gets applied reset to 0
            // and is sent with REFRESH; when no target matches, nothing is sent.
            Post<BaseVO>(parameters, vo =>
            {
                foreach (var item in MigrationVO.targets)
                {
                    if (item.target.Equals(target))
                    {
                        item.applied = 0;
                        SendNotification(MigrationMediator.REFRESH, item);
                        break;
                    }
                }
            });
        }

        private void MigrationInfoHandler(MigrationVO vo)
        {
            MigrationVO = vo;
            SendNotification(MigrationMediator.ENTER, vo, "server_response");
        }

        private void MigrationApplyHandler(BaseVO baseVO)
        {
            //显示报名成功提示,跳转至主菜单  teamLeague.button.enrolled
            ConfirmationExtension.ShowConfimView(ConfirmationExtension.GetConfirmationVO("teamLeague.button.enrolled"));
            // After the confirmation, the go-home notification takes the player away from the
            // season view.
            SendNotification("menu_option_go_home");
        }

        //检查是否已经报名了另外的world
        //true 代表已在另一个world报名，false 代表没有在另一个world报名
        public Boolean AppliedInOtherWorld(MigrationItemVO _curItem)
        {
            if (_curItem == null)
            {
                return false;
            }
            MigrationItemVO appliedItem = FindAppliedItemVO();
            if (appliedItem == null)
            {
                return false;
            }
            // True only when the applied item differs from the current one in both type and
            // target. Example: applied type 1 target 5 against current type 2 target 7 gives true;
            // against type 2 target 5 it gives false.
            return !(appliedItem.type == _curItem.type ||
                     appliedItem.target == _curItem.target);
        }

        /// <summary>
        /// Returns the first target with a positive applied value, or null when there is no info
        /// yet or nothing is applied.
        /// </summary>
        private MigrationItemVO FindAppliedItemVO()
        {
            if (MigrationVO != null)
            {
                for (int i = 0; i < MigrationVO.targets.Length; i++)
                {
                    if (MigrationVO.targets[i].AlreadyApplied())
                    {
                        return MigrationVO.targets[i];
                    }
                }
            }
            return null;
        }
    }
}
