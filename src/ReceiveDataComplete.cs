/// <summary>
/// Called when a BinaryWebRequest has read the whole response (its bytes are in req.ms).
/// </summary>
public delegate void ReceiveDataComplete<T>(BinaryWebRequest<T> req);
