/**
 * Opens the deck editor ("module_new_deck_editor"): what is edited, which squad tab is shown first (editor),
 * and which squad tabs are locked (null: the ones past DeckProxy.maxSquadIndex).
 */
public class DeckEditVO
{
	public DeckEditMode editMode;
	public int editor;
	public bool[] locked;

	public DeckEditVO(DeckEditMode editMode, int editor = 0, bool[] locked = null)
	{
		this.editMode = editMode;
		this.editor = editor;
		this.locked = locked;
	}
}
