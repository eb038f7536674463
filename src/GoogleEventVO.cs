/**
 * A Google Play Games event the server asks the client to submit: its id and how much to add.
 */
public class GoogleEventVO
{
	public string eventId;
	public int count;
}
