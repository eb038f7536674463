/// <summary>
/// 错误码常量
/// </summary>
public class ServerErrorCode
{
    /// <summary>
    /// 没有改 请求action
    /// </summary>
    public const int NO_SUCH_ACTION = 15;

    /// <summary>
    /// 您的帐号在别处进行了登录
    /// </summary>
    public const int LOGIN_TOCKEN = 2001;

    /// <summary>
    /// 服务器维护
    /// </summary>
    public const int SERVER_MAINTAINENCE = 2002;

    /// <summary>
    /// 该用户已经被踢出
    /// </summary>
    public const int USER_BAN = 3001;

    /// <summary>
    /// 该用户已经被暂停使用
    /// </summary>
    public const int USER_SUSPEND = 3002;

    /// <summary>
    /// 最大错误码 所有返回的错误码小于此数将直接返回登录界面
    /// </summary>
    public const int FATAL_MAX = 10000;

    /// <summary>
    /// 回到home的错误码
    /// </summary>
    public const int BACK_HOME_MIN = 100000;

    /// <summary>
    /// 11010 lies between FATAL_MAX and BACK_HOME_MIN, so GetErrorLevel classifies it as Normal.
    /// </summary>
    public const int SIGNIN_INVALID_TOKEN_NAID = 11010;

    /// <summary>
    /// 碰到这个错误码要弹出框
    /// </summary>
    public const int TIPS = 20000;

    /// <summary>
    /// id 不存在
    /// </summary>
    public const int PRIVETOR_ID_NOT_EXIST = 101007;

    /// <summary>
    /// email 已经存在
    /// </summary>
    public const int PRIVETOR_EMAIL_EXIST = 10379;

    /// <summary>
    /// 已经绑定
    /// </summary>
    public const int PRIVETOR_ID_EXIST = 112288;

    /// <summary>
    /// email 无效
    /// </summary>
    public const int PRIVETOR_ID_NOT_VALID_EMAIL = 112296;

    /// <summary>
    /// 错误码 功能关闭
    /// </summary>
    public const int FEATURE_CLOSE = 10199;

    /// <summary>
    /// 出征中
    /// </summary>
    public const int CASTLE_GARRISON_IN_BATTLE = 10103;

    /// <summary>
    /// 账号规则不正确
    /// </summary>
    public const int OPEN_ID_CHECK_ERROR = 10319;

    /// <summary>
    /// boss tower 等级不足10
    /// </summary>
    public const int BOSS_TOWER_ENTER_LEVEL_INSUFFICIENT = 10323;

    /// <summary>
    /// BOSS Tower 耐力不足
    /// </summary>
    public const int ENDURANCE_NOT_ENOUGH = 10324;

    /// <summary>
    /// 排行榜 时间已经到了 即将 开奖 跟新数据 进度条归0
    /// </summary>
    public const int LEADERBOARD_EXPIRED = 10328;

    /// <summary>
    /// 排行榜 关闭 boss reward 关闭
    /// </summary>
    public const int LEADERBOARD_CLOSED = 10331;

    /// <summary>
    /// 排行榜 boss 不达标
    /// </summary>
    public const int LEADERBOARD_LEVEL_UNREACHED = 10333;

    /// <summary>
    /// gvg 敌方就守军挂了
    /// </summary>
    public const int GVG_ENEMY_WAS_DEAD = 10354;
    /// <summary>
    /// gvg 敌方建筑挂了
    /// </summary>
    public const int GVG_ENEMY_BUILDING_WAS_DEAD = 10353;

    /// <summary>
    /// 战力不足
    /// </summary>
    public const int BP_NOT_ENOUGH = 10006;

    /// <summary>
    /// 您未加入任何行会
    /// </summary>
    public const int YOU_NOT_BLONG_GUILD = 10047;

    /// <summary>
    /// GVG关闭
    /// </summary>
    public const int GVG_SWITCH_CLOSE = 10377;

    /// <summary>
    /// GVG布防建筑已满
    /// </summary>
    public const int GVG_BUILDING_DEPLOY_FULL = 10630;

    /// <summary>
    /// GVG布防失败，该建筑已被部署
    /// </summary>
    public const int GVG_DEPLOYED_OTHER = 10631;

    /// <summary>
    /// GVG布防失败，超出布防时间
    /// </summary>
    public const int GVG_OUT_OF_SIGNUP_TIME = 10632;

    /// <summary>
    /// GVG布置失败，超出布防时间
    /// </summary>
    public const int GVG_OUT_OF_DEPLOYE_TIME = 10633;

    /// <summary>
    /// GVG失败，超出战斗时
    /// </summary>
    public const int GVG_OUT_OF_BATTLE_TIME = 10634;

    /// <summary>
    /// 节日排行榜活动时间到期
    /// </summary>
    public const int FESTIVAL_OUT_OF_TIME = 10660;

    /// <summary>
    /// 错误码 重复开启扫荡 弹出提示信息
    /// </summary>
    public const int CITY_EVENT_SWEEP_HAVE_START_SWEEP = 10138;

    /// <summary>
    /// Secret Area（舍不得）尚未开启
    /// </summary>
    public const int SECRET_AREA_NOT_OPEN = 10702;


    /// <summary>
    /// 获取错误类型
    /// </summary>
    public static ErrorLevel GetErrorLevel(int errorCode)
    {
        // Codes up to and including 10000 are Fatal, and codes of 100000 or more are BackHome. So
        // 2001 is Fatal, 10000 is Fatal, 10324 is Normal, and 101007 and 112288 are BackHome. Any
        // code in between is Normal, including TIPS at 20000. A new constant therefore gets its
        // level purely from its numeric range.
        if (errorCode <= FATAL_MAX)
            return ErrorLevel.Fatal;
        if (errorCode >= BACK_HOME_MIN)
            return ErrorLevel.BackHome;
        return ErrorLevel.Normal;
    }


}
