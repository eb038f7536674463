public class DialogID
{
    /// <summary>召喚功能完成面板</summary>
    public const string XXOO = "xxoo";

    /// <summary>新的召唤面板</summary>
    public const string GACHA_PANEL = "gacha_panel";

    /// <summary>聊天</summary>
    public const string CHAT = "chat";
}

/// <summary>
/// Dialog levels. These are separate from the panel identifiers in DialogID.
/// </summary>
public class DialogType
{
    /// <summary>
    /// 系统级别
    /// </summary>
    public const string MAIN = "main";
    /// <summary>
    /// 抽屉级别
    /// </summary>
    public const string POPUP = "popup";
}
