/**
 * A warning the server attaches to an answer (BaseVO.warnings; ServerProxy then sends "result_warning"),
 * to be shown to the player; ServerProxy.ReportClientWarning sends the shown warnings back as confirmed.
 */
public class WarningVO
{
	/** the warning's id on the server */
	public int id;
	/** the text to show */
	public string msg;
}
