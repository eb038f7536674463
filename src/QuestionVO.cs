/*
 * One questionnaire step: id, reward count, title text key and answer entities, which stay null
 * for steps without choices.
 */
using UnityEngine;

public class QuestionVO
{
    public int qid;   //唯一ID
    public int rewardCount;
    public string titleContent;
    public QuestionnarieEntity[] questions = null;

    public QuestionVO(int qid , int count , string title , QuestionnarieEntity[] answers)
    {
        this.qid = qid;
        this.rewardCount = count;
        this.titleContent = title;
        questions = answers;
    }
}
