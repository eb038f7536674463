/**
 * The HTTP method of a DServerConnection request; PUT and DELETE are sent as POST with a "_method" field.
 */
public enum DRequestMethodType
{
	GET,
	POST,
	PUT,
	DELETE
}
