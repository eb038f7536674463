/*
 * One anti-cheat question: its type and the icon ids shown for it.
 */
namespace Fenverix.AntiCheat.AntiCheatVO
{
    public class QuestionVO
    {
        //问题类型
        public int      questionType;

        //问题对应的图标
        public int[]    questionIcons;
    }
}
