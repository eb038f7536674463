using System.Collections.Generic;

/** SFX channels: a sound played on a channel stops the one played before on it */
public enum SoundChannel
{
	SAME2 = 2,
}

/**
 * Plays the background music and the sound effects (Fabric events, loaded over OTA by OTAFabricSoundsManager),
 * as the player's music / sfx settings allow. Old event names are translated by AudioEventTranslate.
 */
public static class SoundHelper
{
	public enum GroupAction
	{
		REPLACE = 1,		// stop the music now playing before the new one
	}

	/** the background music event now playing ("" when none); saved with a battle replay */
	public static string BGEventRecord = string.Empty;

	/** earlier musics still playing under BGEventRecord (played without REPLACE) */
	static List<string> layeredBG = new List<string>();
	static Dictionary<int, string> channelSounds = new Dictionary<int, string>();

	static PlayerPrefsProxy Prefs
	{
		get { return ApplicationFacade.Instance.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy; }
	}

	static bool MusicOn
	{
		get { return Prefs == null || Prefs.Music; }
	}

	static bool SfxOn
	{
		get { return Prefs == null || Prefs.Sfx; }
	}

	/**
	 * Plays a background music; restart plays it again even when it is the one already playing.
	 * Returns whether it started now (false: music off, or the sound is still being loaded).
	 */
	public static bool PlayBG(string eventName, bool restart = false, int groupAction = 0)
	{
		if (string.IsNullOrEmpty(eventName))
		{
			return false;
		}
		string name = AudioEventTranslate.Translate(eventName);
		if (name == BGEventRecord && !restart && MusicOn)
		{
			return true;
		}
		if (groupAction == (int)GroupAction.REPLACE)
		{
			StopBG();
		}
		else if (!string.IsNullOrEmpty(BGEventRecord) && !layeredBG.Contains(BGEventRecord))
		{
			layeredBG.Add(BGEventRecord);
		}
		BGEventRecord = name;
		if (!MusicOn)
		{
			return false;
		}
		return OTAFabricSoundsManager.PlaySoundBySoundName(name);
	}

	/** the home theme of the player's clan */
	public static void PlayDefaultBG()
	{
		PlayerInfo info = PlayerInfoProxy.Instance() != null ? PlayerInfoProxy.Instance().data : null;
		string theme = info != null && info.clan == 1 ? "MUS/Home/Camelot" : "MUS/Home/Druid";
		PlayBG(theme, false, (int)GroupAction.REPLACE);
	}

	public static void StopBG()
	{
		foreach (string name in PlayingBG())
		{
			OTAFabricSoundsManager.StopSoundBySoundName(name);
		}
		layeredBG.Clear();
		BGEventRecord = string.Empty;
	}

	public static void PauseBG()
	{
		foreach (string name in PlayingBG())
		{
			OTAFabricSoundsManager.PauseSoundBySoundName(name);
		}
	}

	public static void ContineBG()
	{
		if (!MusicOn)
		{
			return;
		}
		foreach (string name in PlayingBG())
		{
			OTAFabricSoundsManager.ResumeSoundBySoundName(name);
		}
	}

	static List<string> PlayingBG()
	{
		List<string> names = new List<string>(layeredBG);
		if (!string.IsNullOrEmpty(BGEventRecord))
		{
			names.Add(BGEventRecord);
		}
		return names;
	}

	/** plays a sound effect; on a channel above 0 it first stops the sound played before on that channel */
	public static void PlaySFX(string eventName, int channel = 0)
	{
		if (string.IsNullOrEmpty(eventName) || !SfxOn)
		{
			return;
		}
		string name = AudioEventTranslate.Translate(eventName);
		if (channel > 0)
		{
			string last;
			if (channelSounds.TryGetValue(channel, out last))
			{
				OTAFabricSoundsManager.StopSoundBySoundName(last);
			}
			channelSounds[channel] = name;
		}
		OTAFabricSoundsManager.PlaySoundBySoundName(name);
	}

	public static void StopSFX(string eventName)
	{
		if (string.IsNullOrEmpty(eventName))
		{
			return;
		}
		OTAFabricSoundsManager.StopSoundBySoundName(AudioEventTranslate.Translate(eventName));
	}

	public static void PlayClickSound(string eventName)
	{
		PlaySFX(eventName, (int)SoundChannel.SAME2);
	}
}
