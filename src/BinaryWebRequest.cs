/*
 * Sends one POST request and collects the response body asynchronously into the memory stream ms.
 * The constructor opens the request stream, so the caller writes the body through writer and then
 * calls commitWrite. commitWrite closes the body and starts the async response; responseCallback
 * checks the status and starts a chain of BufferSize reads in readDataCallback, which runs until
 * the stream ends. Completion is signalled only through done and code, which are set on the async
 * callbacks and polled by the caller: code 0 means a full read, an HTTP status means a rejected
 * reply, and 1 means no usable response.
 */
using System.Net;
using System.IO;
public class BinaryWebRequest<T>
{
    public const int BufferSize = 1024;
    public CompleteCallBack<T> completeCallBack;
    public ErrorCallBack errorCallBack;
    public ReceiveDataComplete<T> receiveDataComplete;

    public BinaryWriter writer;

    protected Stream responseStream;
    protected byte[] Buffer;
    public MemoryStream ms;
    protected HttpWebRequest request;
    protected HttpWebResponse response;

    public BinaryWebRequest(string server)
    {
        _done = false;
        Buffer = new byte[BufferSize];
        ms = new MemoryStream();
        request = (HttpWebRequest)WebRequest.Create(server);
        request.Method = "POST";
        request.ContentType = string.Empty;
        // The request stream is opened here, so every body write must come before commitWrite
        // closes it.
        writer = new BinaryWriter(request.GetRequestStream());
    }

    private bool _done;
    private int _code;
    public bool done
    {
        get { return _done; }
    }
    public int code
    {
        get { return _code; }
    }

    public void commitWrite()
    {
        writer.Flush();
        // Closing the writer closes the request stream, which must happen before BeginGetResponse
        // is called.
        writer.Close();
        startRead();
    }

    protected void startRead()
    {
        request.BeginGetResponse(new System.AsyncCallback(responseCallback), request);
    }
    public void readCompleted()
    { 
        if (receiveDataComplete != null)
        {
            receiveDataComplete(this);
        }
    }

    protected void readDataCallback(System.IAsyncResult ar)
    {
        // EndRead returns 0 at the end of the stream; a positive length is appended and the next
        // read reuses the same Buffer, since only one read is outstanding at a time.
        int len = responseStream.EndRead(ar);

        if (len > 0)
        {
            ms.Write(Buffer, 0, len);
            responseStream.BeginRead(Buffer, 0, BufferSize, new System.AsyncCallback(readDataCallback), this);
        }
        else
        {
            responseStream.Close();
            response.Close();

            _code = 0;
            // done is set only after both streams are closed and ms holds the whole body.
            _done = true;
        }
    }

    protected void responseCallback(System.IAsyncResult ar)
    {
        HttpWebRequest httpRequest = ar.AsyncState as HttpWebRequest;

        if (httpRequest == null)
        {
            // Code 1 marks a missing or wrong async state, with no HTTP status to report.
            _code = 1;
            _done = true;
            return;
        }

        try
        {
            response = httpRequest.EndGetResponse(ar) as HttpWebResponse;
        }
        catch (WebException e)
        {
            // An HTTP error status arrives as a WebException carrying the response, so a 404 reply
            // yields code 404; a failure with no response yields 1.
            response = e.Response as HttpWebResponse;
            if (response != null)
            {
                _code = (int)response.StatusCode;
                response.Close();
            }
            else
            {
                _code = 1;
            }
            _done = true;
            return;
        }

        // Any status other than 200, for example 204, is reported as its numeric code and the body
        // is not read.
        if (response.StatusCode != HttpStatusCode.OK)
        {
            _code = (int)response.StatusCode;
            response.Close();
            _done = true;
            return;
        }
        responseStream = response.GetResponseStream();

        responseStream.BeginRead(Buffer, 0, BufferSize, new System.AsyncCallback(readDataCallback), this);
    }
}
