/// <summary>
/// 提交调查问卷数据
/// </summary>
public class SubmitSurveyVO
{
    public int qid;
    /// <summary>
    /// The picked answer's id, or 1 when nothing was picked. info holds the input text.
    /// </summary>
    public int ans;
    public string info;
}
