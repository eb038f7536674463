/*
 * Loads and submits survey answers through one shared parameter dictionary, which each request
 * clears and refills; both actions post to the same URL.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Core;
using Fenverix.Pandora;

public class QuestionnarieProxy : Proxy
{
    public new const string NAME = "QuestionnarieProxy";
    readonly string GetQuestionnarieAciton = "UserService.loadInfo";
    readonly string SendChooseIndextAciton = "UserService.subSurvey";
    readonly string QuestionnarieUrlPath = "api/user/subsurvey.php";
    bool isFirst;

    Dictionary<string, string> parameter;

    public QuestionnarieProxy()
        : base(NAME)
    {
        parameter = new Dictionary<string, string>();
    }

    public void GetQuestionarie(bool first)
    {
        parameter.Clear();
        parameter.Add("action", GetQuestionnarieAciton);
        // Kept for the reply, which pops up the survey when this was a first request or the server
        // returned a nonzero qId.
        isFirst = first;
        DServerConnection.instance.Post<LoadInfoVO>(QuestionnarieUrlPath, parameter, GetQustionnarieCallBack);
    }

    public void SendChooseServer(SubmitSurveyVO vo)
    {
        parameter.Clear();
        parameter.Add("action", SendChooseIndextAciton);
        parameter.Add("qId", vo.qid.ToString());
        parameter.Add("ans", vo.ans.ToString());
        parameter.Add("qInfo", vo.info);
        // No reply handler is given, so nothing is notified after the submit.
        DServerConnection.instance.Post<BaseVO>(QuestionnarieUrlPath, parameter);
    }

    void GetQustionnarieCallBack(LoadInfoVO vo)
    {
        if (isFirst || vo.qId != 0)
            SendNotification("questionnair_popup", vo.qId);
    }
}
