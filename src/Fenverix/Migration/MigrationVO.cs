/*
 * Data shapes for the migration info reply: the whole reply, one entry per target world, and a
 * holder for a save list.
 */
using System;

namespace Fenverix.Migration
{
    public class MigrationVO : BaseVO
    {
        public MigrationItemVO[] targets;

        public DeckItemVO[] cards;
    }

    public class MigrationItemVO
    {
        public const Int32 TYPE_X = 1;
        public const Int32 TYPE_S = 2;
        public Int32 type;
        public Int32 target;
        public Int32 applied;   //判断是否已经申请了具体的服
        public Int32[] saveList;
        public Int32 countDown;     //申请的倒计时
        public Int32 selectLimit;   //申请可保留的卡牌数量
        public String[] config;
        public Boolean AlreadyApplied()
        {
            return applied > 0 ;
        }

        /// <summary>
        /// True only when applied is positive and equals the given world. For example, applied 5
        /// with 5 gives true, and applied 0 with 0 gives false.
        /// </summary>
        public Boolean IsCurrentWorld(Int32 _curWorld)
        {
            return AlreadyApplied() && applied == _curWorld;
        }
    }

    public class MigrationParams
    {
        public Int32[] saveList;
    }
}
