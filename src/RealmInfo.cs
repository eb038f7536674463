using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

/**
 * One realm (world) of the server list: its id, language, status, and the player's character on
 * it (PlayerName "-" or empty when the player has none there).
 */
public class RealmInfo
{
	public enum EWorldStatus
	{
		EWS_Disable = 0,
		EWS_Smooth = 1,
		EWS_Suspend = 2,
		EWS_Maintenance = 3,
	}

	public int WorldID;
	public string Language;
	public string PlayerName;
	public int SecondsSinceLastLogin;
	public EWorldStatus WorldStatus;

	/** language code -> language name, from the language options file */
	private static Dictionary<string, string> languageNames;

	public static string GetWorldName(int worldId)
	{
		return DataStr.getString("world.name." + worldId);
	}

	public static string GetLanguageName(string language)
	{
		if (languageNames == null)
		{
			languageNames = new Dictionary<string, string>();
			TextAsset textAsset = Resources.Load("Lang/options", typeof(TextAsset)) as TextAsset;
			if (textAsset != null)
			{
				AppLangVO langVO = JsonReader.Deserialize<AppLangVO>(textAsset.text);
				if (langVO != null && langVO.lang != null)
				{
					languageNames = langVO.lang;
				}
			}
		}
		string name;
		if (language != null && languageNames.TryGetValue(language, out name))
		{
			return name;
		}
		return language;
	}

	public static string GetDurationSinceLastLogin(int seconds)
	{
		int hours = seconds / 3600;
		int days = hours / 24;
		if (days > 9)
		{
			return DataStr.getString("guild.members.lastLogin_ago3");
		}
		if (days >= 1)
		{
			return DataStr.getString("guild.members.lastLogin_ago", days);
		}
		if (hours >= 1)
		{
			return DataStr.getString("guild.members.lastLogin_ago2", hours);
		}
		return DataStr.getString("guild.members.lastLogin_0");
	}
}
