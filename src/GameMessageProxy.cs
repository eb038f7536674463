/*
 * Fetches system messages and caches the latest list for fifteen minutes, answering repeated
 * requests from the cache within that window. Requests are ignored until unLock is called. Each
 * fetched list is sorted by leftTime before it is cached and broadcast, and HasUnreadMsg reads the
 * cached copy without a server call.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Patterns;
using System;

using ICallBack = PrivetorLab.Net.CompleteCallBack<System.Object>;
using CallBack = PrivetorLab.Net.CompleteCallBack<SystemMessageVO>;
using PrivetorLab.Net;
using PrideRo;
public class GameMessageProxy : Proxy
{
    public new const string NAME = "GameMessageProxy";
    public GameMessageProxy()
        : base(NAME)
    {
    }

    SystemMessageListVO mCachedMsg = null;
    /// <summary>
    /// Unix seconds of the last fetch; starting at 0 means the first unlocked call always goes to
    /// the server.
    /// </summary>
    long mCacheTimestamp = 0;

    bool locked = true;
    public void unLock()
    {
        locked = false;
    }

    public void getSystemMessage()
    {
        if (locked)
            return;

        Dictionary<string, string> args = new Dictionary<string, string>();
        args.Add("action", "MessageService.getMsg");

        long now = Utils.getUnixTime_UTC_NOW();
        //60sec*15 = 15min
        if (now - mCacheTimestamp > 60 * 15)
            DServerConnection.instance.Post<SystemMessageListVO>("gateway.php", args, getSystemMessage_Complete);
        else
            SendNotification("msg_sysmsg_reply", mCachedMsg);
    }

    private void getSystemMessage_Complete(SystemMessageListVO vo)
    {
        SortMsgAsTime(vo);

        mCachedMsg = vo;
        mCacheTimestamp = Utils.getUnixTime_UTC_NOW();

        SendNotification("msg_sysmsg_reply", vo);
    }

    private void SortMsgAsTime(SystemMessageListVO vo)
    {
        SystemMessageVO[] arr = vo.msg;
        // Orders the array in place so messages with a larger leftTime come first.
        Array.Sort(arr, (SystemMessageVO lh, SystemMessageVO rh) => (lh == null ? 1 : lh.leftTime) > (rh == null ? 0 : rh.leftTime) ? -1 : 1);
    }

    public bool HasUnreadMsg()
    {
        // Returns false before any successful fetch, even if the server holds unread messages.
        if (mCachedMsg == null)
            return false;

        bool ret = false;
        ret = mCachedMsg.UnReadMsg() > 0;
        return ret;
    }
}
