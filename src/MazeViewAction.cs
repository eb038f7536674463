/// <summary>
/// Action codes that room event views pass to MazeModuleView's ModuleViewActionHandler.
/// </summary>
public class MazeViewAction {
	public const ushort MOVE_UP_TOP_BAR = 1;
	public const ushort HIDE_DOOR_AND_DIRECTION = 2;
	public const ushort FADE_IN_ANIMATION = 3;
	public const ushort GET_CHEST_POSITION = 4;
}
