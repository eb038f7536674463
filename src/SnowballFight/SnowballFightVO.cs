/*
 * Models a snowball fight minigame: a level snapshot with the player's HP and shield, a grid of
 * fields, weapon cards and countdowns; round results made of player turns and one enemy turn; and
 * art edition settings. Small domain helpers turn integer flags into bools, and only the value 1
 * counts as finished. Field checks combine land and HP, so a field at HP 0 stops counting as snow
 * or monster but can still count as empty. Both the level and the round results carry a weapons
 * array, and both derive from ItemChangedBaseVO.
 */
using System.Collections.Generic;

namespace SnowballFight
{
    public class SnowballFightVO : ItemChangedBaseVO
    {
        public int level;
        public int weaponPrice; //武器初始售价,玩家购买武器后会更改当前价格为吃掉的武器
        public PlayerHpVO HP;
        public int clearItem; //每一次全局清除需要牌数量  FROM GDS
        public int weaponItem; //需要牌数量 FROM GDS
        public FieldVO[] map;
        public WeaponVO[] weapons;
        public string[] usefulCards;
        public int eventCountDown; //下一次全局怪物倒计时
        public int respawnCountDown; //下一次装备刷新倒计时
        public int allFinished; //是否全部通关

        public string bg; //背景图，top\bottom\missing各一张 from arts

        public int artsType; //资源key FROM GDS

        //domain functions
        public bool AllFinished()
        {
            // Only the exact value 1 gives true; 0, 2 or any other value gives false.
            return allFinished == 1;
        }
    }

    public class PlayerHpVO
    {
        //玩家生命值
        public int current;
        public int max;
        public int add; //最大HP增加每过1天重置0，因为不会间隔超过一天，所以加这个值会覆盖增加的
        public int addPrice;
        public int shield; //玩家当前护盾值
    }

    public class FieldVO
    {
        //目标
        public int land; //-1雪地，0空地，2怪物
        public int HP;
        public int ATK; //monster's ATK
        public int icon; //（怪或雪地）图标：雪地[1-10],空地[1-7], 怪物[1-74]
        public int hurtHP; //实际造成玩家的伤害
        public int sleep; //<=0表示可以行动

        public QuestRewardNewVO[] reward;

        //domain functions
        public bool IsAlive()
        {
            // A field is alive only with strictly positive HP; 0 or negative means dead.
            return HP > 0;
        }

        public bool IsSnowField()
        {
            // A snow field with HP 0 returns false, so a cleared snow cell is reported as neither
            // snow nor monster.
            return land == -1 && IsAlive();
        }

        public bool IsMonster()
        {
            return land == 2 && IsAlive();
        }

        public bool IsEmpty()
        {
            // Unlike the two checks above, this ignores HP, so land 0 counts as empty whatever its
            // HP.
            return land == 0;
        }

        public bool IsReward()
        {
            // Any non-null array counts as a reward, even an empty one.
            return reward != null;
        }

        public bool InSleep()
        {
            return sleep > 0;
        }
    }

    public class RoundsVO : ItemChangedBaseVO
    {
        public PlayerTurnVO[] rounds;
        public WeaponVO[] weapons;
        public EnemyTurnVO settle;
        public int finished; //当前关卡是否打通了

        //domain functions
        public bool IsFinished()
        {
            // As with AllFinished, only 1 means the level is finished.
            return finished == 1;
        }
    }

    public class PlayerTurnVO
    {
        public Dictionary<string, FieldVO> effect;
        public ComboVO combo;
        public ComboVO common;
        public int shield; //玩家本回合的护盾值
        public int HP; //可以当前玩家HP了，不需要其他计算了
        public int damage; //传统的是用对怪物造成了多少伤害计算玩家的血量, 这个是剩余血量
    }

    public class ComboVO
    {
        public string type; //投掷卡组类型: 对子、顺子..
        public string form;
        public string range; //范围
        public int damage;
    }

    public class EnemyTurnVO
    {
        public Dictionary<string, FieldVO> effect;
        public EnmyAttackVO[] settle; //以客户端安装顺时针方向进行攻击，依次为([0]物体1, [1]物体2, [2]物体3, [id]-1玩家)
    }

    public class EnmyAttackVO
    {
        public string from; //1、2、3：物体ID，  1：玩家本身
        public int[] source; //防守方
        public int HP; //怪物的HP
        public int shield; //玩家本回合剩余护盾值
    }

    public class WeaponVO
    {
        //对应一张装备牌
        public int id; //1为增加血量, 其他为护盾 FROM GDS
        public int type; //装备牌类型: 1-Normal, 2-Rare, 3-Epic, 由大到小    
        public int[] cards; //解锁装备需要投掷的牌
        public int buy; //1小于带有购买这张牌  = 0 拥有这张牌
    }

    public class SnowFightConfig
    {
        public EditionConfig[] artsType;

        public class EditionConfig
        {
            public string monsterType; //怪物背景类型
            public string weaponType; //武器类型
            public string floorType; //地板类型

            public string animationAtlas; //动画文件的URL
            public AnimationState[] animState;
        }

        public class AnimationState
        {
            public int start;
            public int frameCount;
        }
    }
}
