/**
 * A view that shows one thing picked by its id (a card, a combo, a clan).
 */
public interface IContentById
{
	void SetContent(int id);
}
