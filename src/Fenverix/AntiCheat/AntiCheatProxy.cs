/*
 * Generates anti-cheat picture questions on the client and checks the answers. A question is a
 * random type from 1 to 6 plus six icons, one per type, each drawn in one of three random styles;
 * it is stored as CurQuestion and broadcast as ANTI_CHEAT_QUESTION. Wrong answers bring a new
 * question until the third miss, which closes the popup, shows a restart confirmation and notifies
 * the server through the gateway. A right answer resets the count and closes the popup.
 */
using System.Collections.Generic;

namespace Fenverix.AntiCheat
{
    using Fenverix.AntiCheat.AntiCheatVO;

    public class AntiCheatProxy : BaseModuleProxy
    {

        private readonly int MAX_WRONG_COUNTER = 3;

        private static readonly int ROW = 6;//图集 每个图 6列

        //当前问题
        public QuestionVO CurQuestion { get; private set; }

        private int wrongCount; //错误计数
        public AntiCheatProxy(string name) : base(name)
        {
        }

        //请求问题
        public void ReqGetQuestion()
        {
            // 随机出现一个类型的问题，并随机选择6个问题种类图标出来
            QuestionVO vo = new QuestionVO
            {
                questionType = UnityEngine.Random.Range(1, 7),
                questionIcons = new int[6] {1, 2, 3, 4, 5, 6}
            };
            for (int i = 0; i < vo.questionIcons.Length; i++)
            {
                //随机选取图标样式(0-2)*6+(1-6)
                vo.questionIcons[i] += UnityEngine.Random.Range(0, 3) * ROW;
            }
            GetQuestionHandler(vo);
        }

        //请求回答
        public void ReqAnswer(int selected)
        {
            // The view sends the chosen index plus one, so a correct pick equals questionType
            // directly.
            var rst = CurQuestion.questionType == selected;
            if (!rst)
            {
                wrongCount++;
                // With a limit of 3, the first and second wrong answers get a fresh question and
                // the third ends the round.
                if (wrongCount < MAX_WRONG_COUNTER)
                {
                    ReqGetQuestion(); //再问一次
                }
                else
                {
                    GetQuestionHandler(null);
                    //启动封号
                    BanPlayer();
                }
            }
            else
            {
                wrongCount = 0;
                GetQuestionHandler(null);//关闭问题界面
            }
        }

        private void BanPlayer()
        {
            ConfirmationVO vo = ConfirmationExtension.GetConfirmationVO("anticheat.wrongAnswer", null, 1);
            vo.SetConfrimCallBack(_confirm =>
            {
                if (_confirm)
                {
                    SendNotification("restart_game", null);
                }
            });
            vo.ShowConfimView();
            Dictionary<string, string> param = new Dictionary<string, string> {{"action", "AntiCheatService.handleAnticheat"}};
            DServerConnection.instance.Post<BaseVO>("gateway.php", param, null, null);
        }

        private void GetQuestionHandler(QuestionVO questionVO)
        {
            // A null question tells listeners to close the popup.
            CurQuestion = questionVO;
            SendNotification("ANTI_CHEAT_QUESTION", questionVO);
        }

    }
}
