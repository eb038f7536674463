// Stand-in for the KEncode native plug-in: signs a request body with a key, writing a short NUL-terminated ASCII code (sent as `timeSeq`).
using System;
using System.Security.Cryptography;
using System.Text;

public static class KEncode
{
	/**
	 * Writes into output the lower-case hex of HMAC-SHA256(key, mode + "\n" + text), cut to leave room for
	 * a closing NUL; gives the number of code characters written.
	 */
	public static int Encode(int mode, string text, string key, byte[] output)
	{
		if (output == null || output.Length == 0)
		{
			return 0;
		}
		byte[] mac;
		using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key ?? string.Empty)))
		{
			mac = hmac.ComputeHash(Encoding.UTF8.GetBytes(mode + "\n" + (text ?? string.Empty)));
		}
		byte[] hex = Encoding.ASCII.GetBytes(Convert.ToHexString(mac).ToLowerInvariant());
		int length = Math.Min(hex.Length, output.Length - 1);
		Array.Copy(hex, output, length);
		output[length] = 0;
		return length;
	}
}
