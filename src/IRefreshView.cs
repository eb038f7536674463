/** A view that can redraw itself from the data it holds. */
public interface IRefreshView
{
	void Refresh();
}
