/*
 * Chat message data: Text maps onto body, sender returns ext, and Time is built from ts.
 */
using System;

using PrideRo;


public class ChatMessageVO : BaseVO
{
	public bool readed;
	
	public bool isGlobalMessage;
	public int Type;
    public int ch;
	public string body;
    public string uid;
    private DateTime _t;
    public PlayerInfo ext;
    public long ts;
	public string ThumbnailName;
	public string Text
	{
		get
		{
			return this.body;
		}
		set
		{
			this.body = value;
		}
	}

	
	public DateTime Time
	{
		get
		{
			return this._t.ToLocalTime();
		}
		set
		{
			this._t = value;
		}
	}
	
    public  PlayerInfo sender{
        get {
            return ext;
        }
    }

    /// <summary>
    /// Sets the timestamp to ts seconds after the Unix epoch with Unspecified kind, which
    /// ToLocalTime in Time treats as UTC.
    /// </summary>
    public void fixData()
    {
        _t = new DateTime(1970, 1, 1);
        _t = _t.AddSeconds(ts);
    }
}
