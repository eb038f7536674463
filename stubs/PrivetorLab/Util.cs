// Stand-in for the maker's shared SDK, PrivetorLab.Util: an MD5 helper and formatted debug logging.
using System.Security.Cryptography;
using System.Text;

namespace PrivetorLab.Util
{
	public static class KUtil
	{
		/** The MD5 of the text's UTF-8 bytes, as 32 lower-case hex digits. */
		public static string getMD5Hash(string text)
		{
			byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty));
			StringBuilder sb = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}

	public static class KDebug
	{
		/** Logs the format filled with the arguments, as string.Format does. */
		public static void Log(string format, params object[] args)
		{
			UnityEngine.Debug.Log(args == null || args.Length == 0 ? format : string.Format(format, args));
		}
	}
}
