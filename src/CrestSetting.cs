using UnityEngine;

public class CrestSetting
{
	public int crestStyleId;
	public int crestBaseColor;
	public int crestPrimaryColor;
	public int crestEmblem;

	public CrestSetting(int basecol, int pricol, int emblem, int styleid)
	{
		crestStyleId = styleid;
		crestBaseColor = basecol;
		crestPrimaryColor = pricol;
		crestEmblem = emblem;
	}

	public CrestSetting()
	{
		crestStyleId = 0;
		crestBaseColor = 0;
		crestPrimaryColor = 0;
		crestEmblem = 0;
	}
	
	public bool IsEqual(CrestSetting other)
	{
		return 
			other.crestStyleId == crestStyleId &&
			other.crestBaseColor == crestBaseColor &&
			other.crestPrimaryColor == crestPrimaryColor &&
			other.crestEmblem == crestEmblem;
					
	}

	public void Log()
	{
		#if UNITY_EDITOR
		DebugConsole.Log("* crestStyleId: " + this.crestStyleId);
		DebugConsole.Log("* crestBaseColor: " + this.crestBaseColor);
		DebugConsole.Log("* crestPrimaryColor: " + this.crestPrimaryColor);
		DebugConsole.Log("* crestEmblem: " + this.crestEmblem);
		#endif
	}
	
	public void Clone(CrestSetting other)
	{
#if UNITY_EDITOR
		DebugConsole.Log("1 Clone other.crestStyleId: " + other.crestStyleId);
		DebugConsole.Log("1 Clone other.crestBaseColor: " + other.crestBaseColor);
		DebugConsole.Log("1 Clone other.crestPrimaryColor: " + other.crestPrimaryColor);
		DebugConsole.Log("1 Clone other.crestEmblem: " + other.crestEmblem);
#endif
		this.crestStyleId = other.crestStyleId;
		this.crestBaseColor = other.crestBaseColor;
		this.crestPrimaryColor = other.crestPrimaryColor;
		this.crestEmblem = other.crestEmblem;
#if UNITY_EDITOR
		DebugConsole.Log("2 Clone this.crestStyleId: " + this.crestStyleId);
		DebugConsole.Log("2 Clone this.crestBaseColor: " + this.crestBaseColor);
		DebugConsole.Log("2 Clone this.crestPrimaryColor: " + this.crestPrimaryColor);
		DebugConsole.Log("2 Clone this.crestEmblem: " + this.crestEmblem);
#endif		
	}
	
}
