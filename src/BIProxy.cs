/*
 * Sends battle start, retreat and skip events to gateway.php, each carrying the source, rival type
 * and rival id held in the public fields. Callers must set those fields before a record call,
 * because the methods read them at send time; unset fields go out as empty strings. No completion
 * or error handler is passed, so replies are not handled here.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;

public class BIProxy : Proxy
{
    public new const string NAME = "BIProxy";

    /// <summary>
    /// All three record methods share these fields. They are not cleared after sending, so a later
    /// event reuses the last values unless they are reassigned.
    /// </summary>
    public string battleRivalType = string.Empty;
    public string battleSource = string.Empty;
    public string battleRivalID = string.Empty;

    public BIProxy() : base("BIProxy") { }

    public void recordBattleEvent()
    {
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "BIService.battleStart");
        _params.Add("ignoreRetry", "true");
        _params.Add("source", battleSource);
        _params.Add("rivalType", battleRivalType);
        _params.Add("rivalId", battleRivalID);

        DServerConnection.instance.Post<ErrorVO>("gateway.php", _params, null, null);
    }

    public void recordBattleRetreatEvent()
    {
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "BIService.battleRetreat");
        _params.Add("ignoreRetry", "true");
        _params.Add("source", battleSource);
        _params.Add("rivalType", battleRivalType);
        _params.Add("rivalId", battleRivalID);

        DServerConnection.instance.Post<ErrorVO>("gateway.php", _params, null, null);
    }

    public void recordBattleSkipEvent()
    {
        Dictionary<String, String> _params = new Dictionary<String, String>();
        _params.Add("action", "BIService.battleSkip");
        _params.Add("ignoreRetry", "true");
        _params.Add("source", battleSource);
        _params.Add("rivalType", battleRivalType);
        _params.Add("rivalId", battleRivalID);

        DServerConnection.instance.Post<ErrorVO>("gateway.php", _params, null, null);
    }
}
