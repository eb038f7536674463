/**
 * Tags of the dialog frames (ConfirmationVO.frameType): 0 is the small fixed frame,
 * any other value the big frame with a scroll bar for long texts (see ConfirmDialogView).
 */
public static class TransformStore
{
	public static class FrameTag
	{
		/** the big scrolling frame, e.g. for the release notes of an upgrade */
		public const int Single = 1;
	}
}
