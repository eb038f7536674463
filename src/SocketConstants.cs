/// <summary>
/// String constants for chat socket traffic. They cover the join and message event flags and the
/// parameter names for player, alliance, message, time, room, and the sender's name, level, might
/// and alliance. The last one is a ":alliance_" room fragment.
/// </summary>
public class SocketConstants
{
    public const string JOIN_ROOM_NOTIFICATION_FLAG = "chat_join";

    public const string MESSAGE_NOTIFICATION_FLAG = "chat_message";

    public const string PLAYER_ID_PARAM = "player_id";

    public const string ALLIANCE_ID_PARAM = "alliance_id";

    public const string MESSAGE_PARAM = "message";

    public const string TIME_PARAM = "time";

    public const string ROOM_PARAM = "room";

    public const string SENDER_NAME_PARAM = "sender_name";

    public const string SENDER_LEVEL_PARAM = "sender_level";

    public const string SENDER_MIGHT_PARAM = "sender_might";

    public const string SENDER_ALLIANCE_ID_PARAM = "sender_allianceID";

    public const string SENDER_ALLIANCE_NAME_PARAM = "sender_alliance_name";

    public const string ALLIANCE_ROOM_FLAG = ":alliance_";
}
