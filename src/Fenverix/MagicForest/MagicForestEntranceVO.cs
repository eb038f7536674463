/*
 * Holds the magic forest response data: entrance state, exploration config, enemies to raid and
 * battle results. After deserialization, call MagicForestEntranceVO.Init to copy each dictionary
 * key into that ForestExploreVO's forestType. Call ForestEnemysVO.Init to flatten the nested
 * randomPlayers dictionary into EnemyInfo entries. Reward strings are turned into item arrays on
 * first access and then cached.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fenverix.MagicForest
{
//魔法森林入口协议数据
	public class MagicForestEntranceVO : BaseVO
	{
		public ForesetConfigVO config;

		//主角探险数据
		public Dictionary<string,ForestExploreVO> forestPlayerInfo;
		
		//组队数据是否存在
		public int isPartyNotSaved;

		public ForestExploreVO CurrenForestPlayerInfo
		{
			get
			{
				if (forestPlayerInfo!=null)
					return forestPlayerInfo.Values.FirstOrDefault();

				return null;
			}
		}

		public bool IsInExploring
		{
			get
			{
				// A status above zero counts as exploring.
				return CurrenForestPlayerInfo != null && CurrenForestPlayerInfo.status > 0;
			}
		}
		
		public void Init()
		{
			if (forestPlayerInfo!=null)
			{
				foreach (var KV in forestPlayerInfo)
				{
					// Until Init runs, forestType stays unset on every entry.
					KV.Value.forestType = KV.Key;
				}
			}
		}
		
	}
//探险配置数据
	public class ForesetConfigVO
	{
		public int start;
		public int end;
		public int outputInterval;
		public int collectTime;
		public int protectionTime;
		public int returnTime;
		public int attackTimes;
		public int predatoryTimes;
		public int predatoryTimesSpend;
		public int timesRecoveryTime;

		public ForestDetailVO[] forest;
		
		public string ticket;
	}
//探险地图详情
	public class ForestDetailVO
	{
		public int forestId;
		public string materialA;
		public string materialB;
		public string materialC;
		public string materialD;
		
		//抽成
		public string deduction;
	}
//主角探险数据
	public class ForestExploreVO
	{
		public int giveItemTime;
		public int updateStatuesTime;
		public int status;
		public string reward;

		public string forestType;

		private CommonlyVO.BaseItemVO[] m_rewards;
		
		//加速完成时间
		public int FinishedTime { get; set; }

		public CommonlyVO.BaseItemVO[] BaseItemRewards
		{
			get
			{
				// The array is built once; later changes to reward are not picked up.
				if (m_rewards == null)
				{
					m_rewards = ItemHelper.ConvertToBaseItemVoArray(reward, false);
				}
				return m_rewards;
			}
		}
	
	}
//魔法森林掠夺敌人数据
	public class ForestEnemysVO:BaseVO
	{
		public Dictionary<string, Dictionary<string, int>> randomPlayers;
		public ForestPredatorVO forestBattle;
		public int nextSpendGem;//下次刷新宝石消耗


		public List<EnemyInfo> realRandomPlayers;

		public void Init()
		{
			// The list is created before the null check, so realRandomPlayers is empty rather than
			// null when randomPlayers is missing.
			realRandomPlayers = new List<EnemyInfo>();
			if(randomPlayers == null) return;
			foreach (var kv in randomPlayers)
			{
				var arr = kv.Value.ToArray();
				List<string> list = new List<string>();
				foreach (var i in arr)
				{
					// An inner entry with key 101 and value 3 becomes "101:3".
					list.Add(i.Key + ":" + i.Value);
				}
				realRandomPlayers.Add(new EnemyInfo()
				{
					enemyId = kv.Key,
					rewards = list.ToArray()
				});
			}
		}

		//魔法森林敌人数据
		public class EnemyInfo
		{
			public string enemyId;
			public string[] rewards;
			private CommonlyVO.BaseItemVO[] m_baseItemVOs;
			
			public CommonlyVO.BaseItemVO[] BaseItemVOs
			{
				get
				{
					if (m_baseItemVOs == null)
					{
						// Built from rewards on first access and cached afterwards.
						m_baseItemVOs = ItemHelper.GetBaseItemVos(rewards);
					}
					return m_baseItemVOs;
				}
			}
		}
		
	}

	public class MagicForestBattleResultVO : BaseVO
	{
		public BattleInfoVO battle;
		public ForestPredatorVO forestBattle;
		public string reward;
	}
//魔法森林掠夺次数数据
	public class ForestPredatorVO
	{
		public int total;
		public int totalWin;
		public int totalLose;
		public int recoverNumberTime;
	}

}
