/*
 * Issues the boss-tower service requests to the shared gateway and republishes each typed reply as
 * a notification, most of them tagged with the server_response type. The constructor stores the
 * newest instance in a static property for global access. The map fetch and the enter call reuse
 * one shared parameter dictionary, clearing it first; the other calls build their own local
 * dictionaries. Interaction replies are cached so that a correct answer can replay the last
 * interaction, which makes a reply to Interact a prerequisite for Answer.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using JsonFx.Json;
using JsonFx.Serialization;
using JsonFx.IO;
using JsonFx.Serialization.Resolvers;
using JsonFx.Json.Resolvers;
namespace NewBossTower
{
    /// <summary>
    ///  korea 追加魔塔 代理
    ///  NewBossTower 是为了和 原来 bosstower 
    ///  区分开来 重新定义的类名
    /// </summary>
    public class NewBossTowerProxy : Proxy
    {
        /// <summary>
        /// Set in the constructor, so it refers to whichever instance was created last.
        /// </summary>
        public static NewBossTowerProxy Instance { get; private set; }
        string url = "gateway.php";

        /// <summary>
        /// Shared only by GetTowerMap and EnterTower. Each clears it before adding its keys, so
        /// values from the previous call don't linger.
        /// </summary>
        Dictionary<string, string> param = new Dictionary<string, string>();
        
        public int EnterDungeonLevel { get; private set; }
        public int EnterDungeonFloorId { get; private set; }
        NewBossTowerData.InteractVO lastInteractVO;
        public NewBossTowerProxy() : base("newbosstowermediator")
        {
            Instance = this;
        }
        
        /// <summary>
        /// 获取塔的地图信息
        /// </summary>
        public void GetTowerMap()
        {
            param.Clear();
            param.Add("action", "NewTowerService.getTower");
            DServerConnection.instance.Post<NewBossTowerData.TowerMapVO>(url, param, GetTowerMapHandler);
        }

        void GetTowerMapHandler(NewBossTowerData.TowerMapVO mapVO)
        {
            // The tower keys go to TowerMapProxy before the map notification, so listeners reading
            // that proxy already see them. A proxy must be registered under that name for the
            // assignment to work.
            TowerMapProxy towerMapProxy = Facade.RetrieveProxy("TowerMapProxy") as TowerMapProxy;
            towerMapProxy.keyList = mapVO.towerKeys;

            this.SendNotification(" newbosstower_enter_map", mapVO, "server_response");
        }

        /// <summary>
        /// 进入塔地图
        /// </summary>
        /// <param name="level">第几级的塔</param>
        /// <param name="floor">第几层的塔</param>
        public void EnterTower(int level,int floor)
        {
            // Level and floor are recorded before the request is posted, so they are readable
            // through the properties as soon as the enter call is made, whatever the reply.
            this.EnterDungeonFloorId = floor;
            this.EnterDungeonLevel = level;
            param.Clear();
            param.Add("action", "NewTowerService.enter");
            param.Add("level", level.ToString());
            param.Add("floor", floor.ToString());
            DServerConnection.instance.Post<NewBossTowerData.EnterTowerVO>(url, param, (NewBossTowerData.EnterTowerVO vo) =>
            {
                this.SendNotification(" newbosstower_enter_floor", vo, "server_response");
            });
        }

        /// <summary>
        /// 互动 行进中进行的互动
        /// </summary>
        public void Interact(int position,int target)
        {
            // This local dictionary shadows the shared field, so these parameters never mix with
            // those of the map or enter calls.
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("action", "NewTowerService.interact");
            param.Add("position", position.ToString());
            param.Add("target", target.ToString());
            DServerConnection.instance.Post<NewBossTowerData.InteractVO>(url, param, InteractHandler);
        }

        /// <summary>
        /// 获取目标Vs信息
        /// </summary>
        /// <param name="position">玩家</param>
        /// <param name="target">目标NPC</param>
        public void GetVsInfo(int position,int target)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("action", "NewTowerService.getVSInfo");
            param.Add("position", position.ToString());
            param.Add("target", target.ToString());
            DServerConnection.instance.Post<NewBossTowerData.BattleVO>(url, param, HandleGetVSInfoComplteHandler);

        }
        private void HandleGetVSInfoComplteHandler(NewBossTowerData.BattleVO vo)
        {  
            // The same VS reply feeds the versus animation first and then the tower map listener.
            this.SendNotification("module_versus_anim", vo);

            this.SendNotification("notification_boss_tower_map_getvs_reply", vo);
        }
        /// <summary>
        /// 战斗 调用后回返回端局数据
        /// </summary>
        public void Battle(int target,string battlebg,int deckId)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("action", "NewTowerService.battle");
            param.Add("target", target.ToString());
            param.Add("deckId", deckId.ToString());
            DServerConnection.instance.Post<NewBossTowerData.BattleInfoVO>(url, param, HandleBattleComplteHandler);
        }
        private void HandleBattleComplteHandler(NewBossTowerData.BattleInfoVO vo)
        {
            // The source tag lets consumers of getBattleInfoOk tell this battle apart from other
            // battle sources.
            vo.source = "bosstower";
            this.Facade.SendNotification("getBattleInfoOk", vo);
            this.Facade.SendNotification("notification_boss_tower_map_battle_reply", vo);
        }

        public void ExitFloor()
        {
            

        }

        /// <summary>
        /// 放弃当前塔层 将当前层的积分清零
        /// </summary>
        public void Giveup()
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("action", "NewTowerService.giveUp");
            DServerConnection.instance.Post<NewBossTowerData.RewardsVO>(url, param, (NewBossTowerData.RewardsVO vo) =>
            {
            });
        }

        /// <summary>
        /// 获取初始奖励
        /// </summary>
        public void RewardsPreview()
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("action", "NewTowerService.rewardsPreview");
            DServerConnection.instance.Post<NewBossTowerData.RewardsVO>(url, param, (NewBossTowerData.RewardsVO vo) =>
            {
                this.SendNotification("nbt_show_rewards", vo, "server_response");
            });
        }

        public void Shop()
        { 

        }

        public void Buy()
        { 
        }

        /// <summary>
        /// 回答问题
        /// </summary>
        /// <param name="answerTime">回答问题的时间</param>
        /// <param name="answerId">答案的 id</param>
        public void Answer(int answerTime, int answerId)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("action", "NewTowerService.answer");
            param.Add("costTime", answerTime.ToString());
            param.Add("answerId", answerId.ToString());
            DServerConnection.instance.Post<NewBossTowerData.AnswerVO>(url, param, (NewBossTowerData.AnswerVO vo) =>
            {
                // Status 0 marks a correct answer. The cached interaction has its question removed
                // and is re-sent through InteractHandler, so listeners get it again without the
                // question. Any other status sends nothing.
                if (vo.status == 0)
                {//回答问题成功
                    lastInteractVO.question = null;
                    InteractHandler(lastInteractVO);
                }
            });
        }

        private void InteractHandler(NewBossTowerData.InteractVO interactVO)
        {
            // Cached so that Answer can replay it.
            lastInteractVO = interactVO;
            this.SendNotification(" newbosstower_dungeon_interact", lastInteractVO, "server_response");
        }
    }

    

}
