/// <summary>
/// A view showing several items by id at once (the multi-id form of IContentById), e.g. the slots of a selector.
/// </summary>
public interface IMulitContentById
{
	/** ids: the items to show; index: the one shown first / selected */
	void SetContent(int[] ids, int index);
}
