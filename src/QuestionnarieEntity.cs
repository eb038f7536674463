/*
 * One answer option: its id within the step, the id of the step it leads to, and a text key for
 * its label.
 */
using UnityEngine;

/// <summary>
/// 问题实体
/// </summary>
public class QuestionnarieEntity
{
    public int id;  //在题目中唯一id
    public int redirect;  //指向下一题
    public string content;  //描述文本

    public QuestionnarieEntity()
    {

    }

    public QuestionnarieEntity(int id ,int redirect, string content)
    {
        this.id = id;
        this.redirect = redirect;
        this.content = content;
    }

}
