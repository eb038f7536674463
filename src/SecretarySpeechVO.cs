/// <summary>
/// One speech entry with trigger, priority, level, flag and text content.
/// </summary>
public class SecretarySpeechVO
{
    public int id;
    public int type;
    public int level;
    public string trigger;
    public int priority;
    public int fteFlag;
    public string content;
}
