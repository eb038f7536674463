/**
 * The logic result code the server puts in quest / boss list answers (logicCode).
 * OK and SUCCESS are the same code, the callers use either name.
 */
public enum ELogicCode
{
	OK = 0,
	SUCCESS = 0,
	CITY_EVENT_END_ERROR = 1,
	CITY_EVENT_HIDE_ERROR = 2,
}
