// Stand-in for the maker's shared SDK, PrivetorLab.Core: the action-handler interface, calls put off to the next frame, and the platform's device description.
using System;
using System.Globalization;
using UnityEngine;

namespace PrivetorLab.Core
{
	/** A view or mediator that reacts to named actions sent by its widgets. */
	public interface IActionHandler
	{
		void handleAction(string type, object data = null, object sender = null);
	}

	public static class Coroutines
	{
		/** Runs the action once, on the frame after the current one. */
		public static void NextFrame(Action action)
		{
			if (action != null)
			{
				After(Time.frameCount, action);
			}
		}

		static void After(int frame, Action action)
		{
			Engine.Later(0f, () =>
			{
				if (Time.frameCount > frame)
				{
					action();
				}
				else
				{
					After(frame, action);
				}
			});
		}
	}

	/** The platform the game runs on, as analytics name it. */
	public static class KPlat
	{
		public static string curPlatStr
		{
			get { return Environment.OSVersion.Platform.ToString(); }
		}
	}

	public static class KPlatform
	{
		/** A fresh description of this device (the caller may fill in gameVersion). */
		public static DeviceInfo getDeviceInfo()
		{
			return new DeviceInfo();
		}

		/** Bytes of memory the process uses. */
		public static long MemoryUsage()
		{
			return Environment.WorkingSet;
		}
	}

	/** What the game tells the server about the device; sent as JSON, so its fields are public. */
	public class DeviceInfo
	{
		public string model;
		public string osName;
		public string osVersion;
		public string systemLanguage;
		public string gameVersion;

		public DeviceInfo()
		{
			model = SystemInfo.deviceModel;
			switch (Application.platform)
			{
				case RuntimePlatform.IPhonePlayer:
					osName = "iPhone OS";
					break;
				case RuntimePlatform.Android:
					osName = "Android";
					break;
				default:
					osName = Application.platform.ToString();
					break;
			}
			osVersion = Environment.OSVersion.Version.ToString();
			systemLanguage = LanguageCode(Application.systemLanguage);
			gameVersion = Application.version;
		}

		/** The language code of a Unity system language: "en", "fr", "zh-Hans"...; empty when unknown. */
		static string LanguageCode(SystemLanguage language)
		{
			switch (language)
			{
				case SystemLanguage.Chinese:
				case SystemLanguage.ChineseSimplified:
					return "zh-Hans";
				case SystemLanguage.ChineseTraditional:
					return "zh-Hant";
				case SystemLanguage.Unknown:
					return string.Empty;
			}
			string name = language.ToString();
			foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
			{
				if (culture.EnglishName == name)
				{
					return culture.TwoLetterISOLanguageName;
				}
			}
			return string.Empty;
		}
	}
}
