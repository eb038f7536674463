/// <summary>
/// Handles every event of a UICardPage at once (UICardPage.SetHandeler(observer)).
/// </summary>
public interface ICardPageObserver
{
	PageEventHandlerResult OnCardDragIn(UICardPageItem item);
	PageEventHandlerResult OnCardItemClicked(UICardPageItem item);
	PageEventHandlerResult OnStartDragInCard(UICardPageItem item);
	PageEventHandlerResult OnCardItemMarkedInquire(UICardPageItem item, bool bDesiredMarked);
	void OnCardItemMarkedNotification(UICardPageItem item, bool bDesiredMarked);
}
