/**
 * Called with a failed server answer (the decoded response, or an ErrorVO for a network failure).
 * DServerBinaryConnection's global handler returns true to skip the request's own error handler.
 */
public delegate bool ErrorCallBack(object vo);
