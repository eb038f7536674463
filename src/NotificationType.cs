using PureMVC.Interfaces;

/**
 * Tells the two sides of a request/reply notification apart by its type:
 * the proxies answer with "server_response" (or, in the Fenverix proxies, with no type and the server's VO as body),
 * the views ask with "send_request".
 */
public static class NotificationType
{
	public static bool IsServerResponse(INotification notification)
	{
		return notification.Type == "server_response" || (string.IsNullOrEmpty(notification.Type) && notification.Body is BaseVO);
	}

	public static bool IsSendRequest(INotification notification)
	{
		return notification.Type == "send_request";
	}
}
