/*
 * Posts request parameters to apiServer plus a URL through Unity WWW coroutines, then decrypts and
 * deserializes each reply into T. Send moves the keys named in DEFAULT_NO_ENCRYPT_LIST into a
 * plaintext JSON line and encrypts the rest of the dictionary as JSON into encode_Cache.
 * wwwCommitRequest, run on container, decrypts into decode_Cache and hands the object first to
 * connectSuccessCallBack. Only when that returns true does the per-request completeCallBack run.
 * Failures become an ErrorVO passed to globalErrorCallBack, which decides whether the per-request
 * errorCallBack also runs. container, apiServer and connectSuccessCallBack must be set before the
 * first Send.
 */
using UnityEngine;
using JsonFx.Json;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System;
using PrivetorLab.Encrypt;

public class DServerBinaryConnection
{
    // 不加密的参数列表
    public const string NO_ENCRYPT_LIST_KEY = "NO_ENCRYPT_LIST";

    /// <summary>
    /// Comma-separated key names; Send removes these keys from the caller's dictionary.
    /// </summary>
    public const String DEFAULT_NO_ENCRYPT_LIST = "mobileId,action";

    /// <summary>
    /// 服务器端解密时用的key
    /// </summary>
    public const String ENCRYPT_HEADER = "FFFFFF";
    public const int ENCRYPT_CHANEL = 0;

    public const int ENCODE_CACHE_SIZE = 1024;
    /// <summary>
    /// Passed to the decoder as the capacity for a decrypted reply.
    /// </summary>
    public const int DECODE_CACHE_SIZE = 65536;

    protected static DServerBinaryConnection _instance;

    /// <summary>
    /// Created on first access; every caller shares its caches and callbacks.
    /// </summary>
    public static DServerBinaryConnection instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DServerBinaryConnection();
            }
            return _instance;
        }
    }

    public byte[] encode_Cache;
    public byte[] decode_Cache;
    public MonoBehaviour container;

    public String apiServer;

    public DServerConnection.ConnectSuccessCallback connectSuccessCallBack; // 使用这个的原因 请求数据里  于游戏数据里相同名称的数据 会交叉使用
    public ErrorCallBack globalErrorCallBack; // 使用这个的原因 请求数据里  于游戏数据里相同名称的数据 会交叉使用

    public DServerBinaryConnection()
    {
        encode_Cache = new byte[ENCODE_CACHE_SIZE];
        decode_Cache = new byte[DECODE_CACHE_SIZE];
    }

    public void Send<T>(string url, IDictionary<string, string> dic, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
    {
        //获得不加密的参数名
        string no_encrypt_list = DEFAULT_NO_ENCRYPT_LIST;
        string[] arr = no_encrypt_list.Split(',');

        Dictionary<string, string> no_encrypt_kv = new Dictionary<string, string>();
        // For example, with mobileId, action and classId present, the first two move into
        // no_encrypt_kv and only classId remains in dic to be encrypted.
        foreach (string key in arr)
        {
            if (!dic.ContainsKey(key))
            {
                continue;
            }
            no_encrypt_kv.Add(key, dic[key]);
            dic.Remove(key);
        }
        // 参数转变为jabc数据
        string kv = JsonWriter.Serialize(no_encrypt_kv) + "\n";
        string jsonStr = JsonWriter.Serialize(dic);

        //加密原始数据
        int len = KBEncrypt.kbEncodeStr2Byte(ENCRYPT_CHANEL, jsonStr, encode_Cache, ENCODE_CACHE_SIZE, true);

        MemoryStream ms2 = new MemoryStream();
        ms2.Write(Encoding.Default.GetBytes(kv), 0, kv.Length);
        // The body is the plaintext JSON line, ending in a newline, followed directly by the
        // ciphertext bytes.
        ms2.Write(encode_Cache, 0, len);
        container.StartCoroutine(wwwCommitRequest(apiServer + url, ms2.ToArray(), completeCallBack, errorCallBack));
    }

    public void Send<T>(string url, byte[] src, int off = 0, int count = -1, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
    {
        if (count < 0)
        {
            count = src.Length;
        }
    }

    /// <summary>
    /// 使用www库发送请求
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="url"></param>
    /// <param name="bytes"></param>
    /// <returns></returns>
    protected IEnumerator wwwCommitRequest<T>(string url, byte[] bytes, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
    {
        WWW wreq = new WWW(url, bytes);
        // The coroutine resumes once the WWW request has finished.
        yield return wreq;

        // Codes: 1 means a transport error or an empty body, 2 a decode that produced zero bytes,
        // 3 a null deserialization, 4 a rejection by connectSuccessCallBack, and 0 success.
        int err_code = 1;
        // The loop serves only as a block to break out of; the final break makes it run at most
        // once.
        while (wreq.error == null)
        {
            try
            {
                byte[] rb = wreq.bytes;
                if (rb == null || rb.Length == 0)
                {
                    break;
                }

                int len = KBEncrypt.kbDecodeByte2Byte(ENCRYPT_CHANEL, rb, rb.Length, decode_Cache, DECODE_CACHE_SIZE, true);
                if (len == 0)
                {
                    err_code = 2;
                    break;
                }

                String jsonStr = System.Text.Encoding.Default.GetString(decode_Cache, 0, len);
                T vo = JsonReader.Deserialize<T>(jsonStr);
                if (vo == null)
                {
                    err_code = 3;
                    break;
                }

                // Because 4 is set before the call, a false return or an exception from
                // connectSuccessCallBack ends in case 4, which fires no error callback.
                err_code = 4; //  马上设置成成功 是因为在成功回调后会设置cache 以及其他使用缓存的数据 但是无网络连接时会清空缓存 会自动该为 网络异常

                bool bOk = this.connectSuccessCallBack(vo);
                if (bOk)
                {
                    err_code = 0;
                    if (completeCallBack != null)
                    {
                        completeCallBack(vo);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("fatal error, message:" + e.Message);
                ServerProxy.ReportClientException(e, "102", true, true);
            }

            break;
        }


        // Codes 0 and 4 fall through without error callbacks.
        switch (err_code)
        {
            case 1:
            case 2:
            case 3:
                ErrorVO vo = new ErrorVO();
                vo.code = err_code;
                // This is the WWW error text, which is null for codes 2 and 3.
                vo.message = wreq.error;
                // bSkip starts true, so without a global handler the per-request errorCallBack
                // never runs; the global handler has to return false to pass the error on.
                bool bSkip = true;
                if (globalErrorCallBack != null)
                {
                    bSkip = globalErrorCallBack(vo);
                }
                if (!bSkip)
                {
                    if (errorCallBack != null)
                    {
                        errorCallBack(vo);
                    }
                }
                break;
            case 4:

                break;
        }
        if (wreq != null)
        {
            // Releases the WWW object whether the request succeeded or failed.
            wreq.Dispose();
        }
    }

    #region 这段代码由于温哥华库里的中文字符处理存在问题废弃

    // [废弃]
    protected IEnumerator commitRequest<T>(BinaryWebRequest<T> req)
    {
        // The request body is closed first, then the loop polls once per frame; readCompleted runs
        // after each yield until done is seen at the top of the loop.
        req.commitWrite();
        while (!req.done)
        {
            yield return null;
            req.readCompleted();
        }
    }
    /// <summary>
    /// 使用温哥华库发送请求
    /// [废弃]
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="url"></param>
    /// <param name="completeCallBack"></param>
    /// <param name="errorCallBack"></param>
    /// <returns></returns>
    protected BinaryWebRequest<T> createRequest<T>(string url, CompleteCallBack<T> completeCallBack = null, ErrorCallBack errorCallBack = null)
    {
        // The constructor already opens the POST body stream, and received data is routed to
        // SuccessReceiveData.
        var ret = new BinaryWebRequest<T>(apiServer + url);
        ret.completeCallBack = completeCallBack;
        ret.errorCallBack = errorCallBack;
        ret.receiveDataComplete = SuccessReceiveData;
        return ret;
    }

    /// <summary>
    /// 温哥华库处理接收到的数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="req"></param>
    protected void SuccessReceiveData<T>(BinaryWebRequest<T> req)
    {
        try
        {
            byte[] src = req.ms.ToArray();

            if (src == null || src.Length == 0)
            {
                // An empty body returns silently, without any callback.
                return;
            }

            int len = KBEncrypt.kbDecodeByte2Byte(ENCRYPT_CHANEL, src, src.Length, decode_Cache, DECODE_CACHE_SIZE, true);
            String jsonStr = System.Text.Encoding.Default.GetString(decode_Cache, 0, len);
            T vo = JsonReader.Deserialize<T>(jsonStr);
            if (vo == null)
            {
                return;
            }

            // Uses the same gate as wwwCommitRequest: the per-request callback runs only when
            // connectSuccessCallBack accepts the object.
            bool bOk = this.connectSuccessCallBack(vo);
            if (req.completeCallBack != null && bOk)
            {
                req.completeCallBack(vo);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("fatal error, message:" + e.Message);
            ServerProxy.ReportClientException(e, "102", true, true);
        }

    }
    #endregion
}
