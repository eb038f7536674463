/*
 * Holds anti-cheat settings: question types, an answer table and a wrong-answer limit.
 */
namespace Fenverix.AntiCheat.AntiCheatVO
{
    public class ConfigVO
    {
        public int[]        questionType;

        public int[,]       answers;

        public int          maxWrongCount;//最大错误计数
    }
}
