// Stand-in for UnityEngine.SystemInfo: a fixed description of a mid-range phone, and a device id kept in the data folder.
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		/** A random id made once per Application.persistentDataPath and kept there in device-id.txt. */
		public static string deviceUniqueIdentifier
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "device-id.txt");
				if (File.Exists(path))
				{
					string id = File.ReadAllText(path).Trim();
					if (id.Length > 0)
					{
						return id;
					}
				}
				string made = Guid.NewGuid().ToString("N");
				File.WriteAllText(path, made);
				return made;
			}
		}

		public static string deviceModel { get; set; } = "Stand-in Phone";

		public static string deviceName { get; set; } = "stand-in";

		public static string operatingSystem
		{
			get { return Environment.OSVersion.ToString(); }
		}

		public static int systemMemorySize { get; set; } = 2048;

		public static int graphicsMemorySize { get; set; } = 512;

		public static int processorCount
		{
			get { return Environment.ProcessorCount; }
		}
	}
}
