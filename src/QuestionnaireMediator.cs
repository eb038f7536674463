/*
 * Connects the questionnaire panel to PureMVC notifications. module_question passes its bool body
 * on to the proxy's GetQuestionarie, while questionnair_popup takes an int question id, hooks the
 * view's commit callback, pushes the module and then shows that question. Commits from the view
 * arrive as SimpleEventArgs carrying a SubmitSurveyVO and are forwarded to the proxy's
 * SendChooseServer.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 问题调查
/// </summary>
public class QuestionnaireMediator : GameModuleMediator
{
    public new const string NAME = "QuestionnaireMediator";
    private QuestionnarieProxy questionnarieProxy;
    private QuestionnaireView view;
    public QuestionnaireMediator(QuestionnaireView view) : base(NAME, view)
    {
        this.view = view;
    }

    public QuestionnarieProxy QuestionnarieProxy
    {
        get
        {
            // Fetched from the facade on first use and cached; if the as cast yields null the
            // lookup simply repeats on the next access.
            if (questionnarieProxy == null)
                questionnarieProxy = ApplicationFacade.Instance.RetrieveProxy("QuestionnarieProxy") as QuestionnarieProxy;
            return questionnarieProxy;
        }
    }

    public override string GetModuleName()
    {
        return NAME;
    }

    public override System.Collections.Generic.IList<string> ListNotificationInterests()
    {
        System.Collections.Generic.IList<string> list = base.ListNotificationInterests();
        list.Add("module_question");
        list.Add("questionnair_popup");
        return list;
    }

    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            //打开问卷请求数据
            case "module_question":
                bool curActive = (bool)(notification.Body);
                QuestionnarieProxy.GetQuestionarie(curActive);
                break;
            //打开这个面板
            case "questionnair_popup":
                int qid = (int)(notification.Body);
                view.OnCommitEvent = Commit;
                Push(true);
                view.SetQuestion(qid);
                break;
        }
    }

    private void Commit(SimpleEventArgs args)
    {
        SubmitSurveyVO submitVO = (SubmitSurveyVO)args.data;
        QuestionnarieProxy.SendChooseServer(submitVO);
    }
}
