/*
 * Gives derived proxies a two-step request helper. GenDic builds the parameter dictionary and,
 * when MergeProxy.CARD_SERVICE_POST is on, stores the target PHP path under a reserved key. Post
 * then takes that key out to pick the endpoint, falling back to gateway.php.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;

public class BaseProxy : Proxy
{
    private const string INNER_PHP_FILEKEY = "__PHP__";

    public BaseProxy(string name)
        : base(name)
    {
    }

    public Dictionary<String, String> GenDic(String action, string phpFile = null)
    {
        Dictionary<String, String> dic = new Dictionary<String, String>();
        dic.Add("action", action);

        if (MergeProxy.CARD_SERVICE_POST)
        {
            //一次性的功能可以不按某一模块的目录规则存储.
            if (phpFile == null)
            {
                // Derives the path from the action, which must contain a '.'. For example,
                // "CardService.getList" gives "api/card/getList.php", with only the service part
                // lowercased.
                string[] strs = action.Split('.');
                phpFile = "api/" + strs[0].Replace("Service", string.Empty).ToLower() + "/" + strs[1] + ".php";
            }

            dic.Add(INNER_PHP_FILEKEY, phpFile);
        }

        return dic;
    }

    public void Post<T>(Dictionary<String, String> dic, CompleteCallBack<T> callback, ErrorCallBack errorback = null)
    {
        string phpFile = "gateway.php";

        if (MergeProxy.CARD_SERVICE_POST && dic.ContainsKey(INNER_PHP_FILEKEY))
        {
            phpFile = dic[INNER_PHP_FILEKEY];
        }

        // The reserved key is removed even when the flag is off, so it is never sent as a request
        // parameter.
        if (dic.ContainsKey(INNER_PHP_FILEKEY))
        {
            dic.Remove(INNER_PHP_FILEKEY);
        }

        DServerConnection.instance.Post<T>(phpFile, dic, callback, errorback);
    }
}
