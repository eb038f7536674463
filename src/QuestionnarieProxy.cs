using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Core;
using cn.sharesdk.unity3d;
using Fenverix.UnityStub;
using Fenverix.DynamicServer;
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
        DServerConnection.instance.Post<BaseVO>(QuestionnarieUrlPath, parameter);
    }

    void GetQustionnarieCallBack(LoadInfoVO vo)
    {
        if (isFirst || vo.qId != 0)
            SendNotification("questionnair_popup", vo.qId);
    }
}

public class QuestionVO : BaseVO
{
    public int qid;
    public int rewardCount;
    public string titleContent;
    public QuestionnarieEntity[] questions;

    public QuestionVO(int id, int rewardCount, string titleContent, QuestionnarieEntity[] question)
    {
        this.qid = id;
        this.rewardCount = rewardCount;
        this.titleContent = titleContent;
        this.questions = question;
    }
}

public class QuestionnarieEntity
{
    public int id;
    public int redirect;
    public string content;

    public QuestionnarieEntity(int id, int redirect, string content)
    {
        this.id = id;
        this.redirect = redirect;
        this.content = content;
    }

    public QuestionnarieEntity()
    {

    }
}

public class SubmitSurveyVO
{
    public int qid;
    public int ans;
    public string info;
}
