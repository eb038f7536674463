/**
 * Notifications that open mediators by type (body: the mediator's Type, type: its data).
 */
public static class MediatorManager
{
	public const string SHOW_POPUP = "mediator_manager_show_popup";
}
