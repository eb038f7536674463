/*
 * Resolves text by dotted keys against a nested dictionary supplied once through initData, and
 * separately from a bundled local string table chosen by app language with an English fallback.
 * Any key that cannot be resolved comes back as "@_" plus the key, so missing entries stay visible
 * on screen. getString also records each distinct key it sees into a running batch. GetStrKeyTick
 * advances a counter on every call, and once the batch reaches ten keys the counter is pushed to
 * one below GetStrKeyTime. ResetCurrentStrKeyList clears the batch and the counter.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using DG.Tweening;
using Fabric;

public class DataStr
{
    /// <summary>
    /// Batch size of newly seen keys that forces the tick to one below its limit.
    /// </summary>
    private const int                     getStrKeyCount = 10;
    private const int                     getStrKeyTime = 60;    

    protected   Dictionary<string,object>   dict;
    protected	bool						_inited = false;
    protected   DataLocalStrVO              localStrings = null;
    private     string                      _tipCtx = null;
    public      static bool                 bUpdateKeyList = false;

    /// <summary>
    /// Every key reported so far; unlike the current batch, it is never cleared, so a key is
    /// reported only once.
    /// </summary>
    private HashSet<string>                 getStrKeyTotalList = new HashSet<string>();
    private HashSet<string>                 getStrKeyCurrentList = new HashSet<string>();
    private int                             _stringKeyTick = 0;

    protected DataStr()
    {

    }

    // 以下函數統一由 _instance 實作
    private static DataStr _instance = null;
    protected static DataStr instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DataStr();
            }
            return _instance;
        }
    }

    protected bool inited
    {
        get { return _inited; }
    }

    protected void _initData(Dictionary<string,object> data)
    {
        dict = data;
        _inited = true;
    }

    private string tip
    {
        get { return _tipCtx; }
        set { _tipCtx = value; }
    }

    protected string _getString(string key)
    {
        string res = "@_" + key;
        string[] keys = key.Split('.');
        Dictionary<string, object> dict = this.dict;
        object o;
        for (int i = 0; i < keys.Length; i++)
        {
            if (dict != null && dict.TryGetValue(keys[i], out o))
            {
                if (o == null)
                {
                    tip = "key: " + key + "\tvalue: " + "null ";
                    return res;
                }
                else
                {
                    System.Type t = o.GetType();
                    if (t == typeof(Dictionary<string, object>))
                    {
                        dict = (Dictionary<string, object>)o;
                    }
                    else if (t == typeof(string))
                    {
                        tip = "key: " + key + "\tvalue: " + o;
                        return o.ToString();
                    }
                    else
                    {
                        tip = "key: " + key + "\tvalue: " + "unknown object ";
                        return res;
                    }
                }
            }
            else
            {
                break;
            }
        }
        tip = "key: " + key + "\tvalue: " + "not match";
        return res;
    }

    //	===
    //	以下為 Public 介面
    //	===

    public static bool IsInitialized()
    {
        return instance.inited;
    }

    public static void initData(Dictionary<string, object> data)
    {
        instance._initData(data);
    }

    public static string getStringWithSymbol(string key, string s = ":")
    {
        return getString(key) + s;
    }

    public static string getString(string key)
    {
        if (_instance != null && key != null)
        {
            // The key is lowercased for both reporting and lookup, so stored keys must be
            // lowercase to match.
            _instance._checkStringKey(key.ToLower());
            return _instance._getString(key.ToLower());
        }
        // Uses the key as passed, without lowercasing.
        return "@_" + key;
    }

    public static string getString(string key, params object[] vars)
    {
        key = key.Trim();       // 最尾端的空白都是後端 string server 產生的，必須 trim。
        string res = getString(key.ToLower());
        int index = 0;
        if (vars != null)
        {
            // When the key is unresolved, the arguments are appended, as in "@_key (5, abc)", so a
            // missing entry still shows its values.
            if (res.StartsWith("@_"))
            {
                res += " (";
                for (int i = 0; i < vars.Length; i++)
                {
                    res += (i > 0) ? ", " : string.Empty;
                    res += (vars[i] == null) ? string.Empty : vars[i].ToString();
                }
                res += ")";
            }

            // The placeholder index advances only for non-null arguments. With vars ("a", null,
            // "b"), "a" fills {0} and "b" fills {1}.
            for (int i = 0; i < vars.Length; i++)
            {
                if (vars[i] != null)
                {
                    res = res.Replace("{" + index + "}", vars[i].ToString());
                    index++;
                }
            }
        }
        return res;
    }

    public static string formatString(string str, params object[] vars)
    {
        string res = str;
        int index = 0;
        string varStr;
        // Unlike getString, a null argument becomes the text "null" and still takes its own index.
        for (int i = 0; i < vars.Length; i++)
        {
            if (vars[i] == null)
            {
                varStr = "null";
            }
            else
            {
                varStr = vars[i].ToString();
            }
            res = res.Replace("{" + index + "}", varStr);
            index++;
        }
        return res;
    }

    public static string getLocalString(string key)
    {
        if (_instance != null)
        {
            return _instance._getLocalString(key);
        }
        return string.Empty;
    }

    public static string getLocalString(string key, params object[] vars)
    {
        string res = getLocalString(key.ToLower());
        int index = 0;
        if (vars != null)
        {
            for (int i = 0; i < vars.Length; i++)
            {
                res = res.Replace("{" + index + "}", vars[i].ToString());
                index++;
            }
        }
        return res;
    }

    public string _getLocalString(string key)
    {
        key = key.ToLower();
        if (localStrings == null)
        {
            TextAsset csv = Resources.Load("Lang/localStrings", typeof(TextAsset)) as TextAsset;
            if (csv == null)
            {
                return key;
            }
            localStrings = JsonReader.Deserialize<DataLocalStrVO>(csv.text);
        }

        if (localStrings != null && localStrings.root != null)
        {
            // Looks the key up in the app language first, then in "en". A key missing from both
            // gives "@_" plus the key.
            var languageString = PlayerPrefsProxy.GetAppLanguage();
            if (localStrings.root.ContainsKey(languageString) && localStrings.root[languageString].ContainsKey(key))
            {
                return localStrings.root[languageString][key];
            }
            else if (languageString != "en")
            {
                languageString = "en";
                if (localStrings.root.ContainsKey(languageString) && localStrings.root[languageString].ContainsKey(key))
                {
                    return localStrings.root[languageString][key];
                }
            }
        }
        return "@_" + key;
    }

    // --- 
    // --- Report String Key
    // --- 
    private void _checkStringKey(string key)
    {
        if (getStrKeyTotalList.Contains(key))
        {
            return;
        }
        if (getStrKeyCurrentList.Contains(key))
        {
            return;
        }

        getStrKeyTotalList.Add(key);
        getStrKeyCurrentList.Add(key);

        // Setting the tick to 59 makes the next GetStrKeyTick call return 60, the value of
        // GetStrKeyTime.
        if (getStrKeyCurrentList.Count >= getStrKeyCount)
        {
            _stringKeyTick = getStrKeyTime - 1;
        }
    }

    public static int GetStrKeyTime()
    {
        return getStrKeyTime;
    }

    public static HashSet<string> GetStrKeyCurrentList()
    {
        return _instance.getStrKeyCurrentList;
    }

    public static int GetStrKeyTick()
    {
       // Pre-increment, so the returned value already includes this call; for example, the first
       // call after a reset returns 1.
       return ++(_instance._stringKeyTick);
    }

    public static void ResetCurrentStrKeyList()
    {
        _instance._stringKeyTick = 0;
        _instance.getStrKeyCurrentList.Clear();
    }
}
