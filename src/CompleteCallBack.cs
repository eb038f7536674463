/**
 * Called with the decoded answer of a server request (see DServerConnection).
 */
public delegate void CompleteCallBack<T>(T vo);
