/**
 * Logic codes of the city event services.
 */
public class CityEventConstants
{
	public const int CE_OK = 0;	// the event goes on
}
