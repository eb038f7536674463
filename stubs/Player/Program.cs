// Stand-in for the Unity player: `dotnet run --project stubs/Player -- [--data DIR] [--prefs DIR]` starts the game and reads typed commands.
using System;
using System.IO;

namespace Player
{
	/// <summary>
	/// Takes --data and --prefs flag pairs, then runs each input line as a host command split into
	/// at most three words; an error is printed and reading continues until quit or input ends.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = Path.Combine(Host.SourceRoot(), "stubs", "GameServer", "data");
			string prefs = Path.Combine(Path.GetTempPath(), "game-player");
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--data") data = args[i + 1];
				else if (args[i] == "--prefs") prefs = args[i + 1];
			}
			using (Host host = new Host(Path.GetFullPath(data), prefs))
			{
				host.Start();
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
					if (words.Length == 0)
					{
						continue;
					}
					try
					{
						switch (words[0])
						{
							case "click": host.Click(words.Length > 2 ? words[1] + " " + words[2] : words[1]); break;
							case "send": host.Send(words[1], words[2].Split(' ')[0], words[2].Contains(" ") ? words[2].Substring(words[2].IndexOf(' ') + 1) : null); break;
							case "drag": host.Drag((words[1] + " " + words[2].Substring(0, words[2].LastIndexOf(' ') + 1)).Trim(), words[2].Substring(words[2].LastIndexOf(' ') + 1)); break;
							case "input": host.Input(words[1], words.Length > 2 ? words[2] : ""); break;
							case "key": host.Key(words[1]); break;
							case "wait": host.Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
							case "show": Console.Write(host.Show(words.Length > 2 ? words[1] + " " + words[2] : words.Length > 1 ? words[1] : null)); break;
							case "quit": return 0;
							default: Console.Error.WriteLine("unknown command: " + words[0]); break;
						}
					}
					catch (Exception e)
					{
						Console.Error.WriteLine("error: " + e.Message);
					}
				}
			}
			return 0;
		}
	}
}
