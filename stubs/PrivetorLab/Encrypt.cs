// Stand-in for the maker's shared SDK, PrivetorLab.Encrypt: the binary channel's keyed stream cipher (KBEncrypt) and the AES text cipher used for cached files (SymmetricMethod).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace PrivetorLab.Encrypt
{
	/**
	 * Encodes with a keystream made from the channel and its seed (SHA-256 blocks), so encoding and decoding are the same
	 * XOR; with check set, a 4-byte tag of the plain bytes follows, and decoding fails (gives 0) when it does not match.
	 */
	public static class KBEncrypt
	{
		const int TagSize = 4;
		static readonly Dictionary<int, string> seeds = new Dictionary<int, string>();

		public static void setSeed(int channel, string seed)
		{
			lock (seeds)
			{
				seeds[channel] = seed ?? string.Empty;
			}
		}

		public static void setSeed(int channel, long seed)
		{
			setSeed(channel, seed.ToString());
		}

		/** Encodes the text's UTF-8 bytes into dst; gives the length written, or 0 when it does not fit. */
		public static int kbEncodeStr2Byte(int channel, string src, byte[] dst, int dstSize, bool check)
		{
			byte[] plain = Encoding.UTF8.GetBytes(src ?? string.Empty);
			int len = plain.Length + (check ? TagSize : 0);
			if (dst == null || len > Math.Min(dstSize, dst.Length))
			{
				return 0;
			}
			byte[] key = Key(channel);
			Xor(key, plain, dst, plain.Length);
			if (check)
			{
				Array.Copy(Tag(key, plain, plain.Length), 0, dst, plain.Length, TagSize);
			}
			return len;
		}

		/** Decodes srcLen bytes of src into dst; gives the length written, or 0 when it does not fit or the tag is wrong. */
		public static int kbDecodeByte2Byte(int channel, byte[] src, int srcLen, byte[] dst, int dstSize, bool check)
		{
			if (src == null || dst == null)
			{
				return 0;
			}
			int len = Math.Min(srcLen, src.Length) - (check ? TagSize : 0);
			if (len <= 0 || len > Math.Min(dstSize, dst.Length))
			{
				return 0;
			}
			byte[] key = Key(channel);
			Xor(key, src, dst, len);
			if (check)
			{
				byte[] tag = Tag(key, dst, len);
				for (int i = 0; i < TagSize; i++)
				{
					if (tag[i] != src[len + i])
					{
						Array.Clear(dst, 0, len);
						return 0;
					}
				}
			}
			return len;
		}

		static byte[] Key(int channel)
		{
			string seed;
			lock (seeds)
			{
				seeds.TryGetValue(channel, out seed);
			}
			return SHA256.HashData(Encoding.UTF8.GetBytes("kb:" + channel + ":" + (seed ?? string.Empty)));
		}

		static void Xor(byte[] key, byte[] src, byte[] dst, int count)
		{
			byte[] block = new byte[key.Length + 4];
			Array.Copy(key, block, key.Length);
			byte[] stream = null;
			for (int i = 0; i < count; i++)
			{
				int k = i % 32;
				if (k == 0)
				{
					BitConverter.TryWriteBytes(new Span<byte>(block, key.Length, 4), i / 32);
					stream = SHA256.HashData(block);
				}
				dst[i] = (byte)(src[i] ^ stream[k]);
			}
		}

		static byte[] Tag(byte[] key, byte[] plain, int count)
		{
			using (HMACSHA256 hmac = new HMACSHA256(key))
			{
				return hmac.ComputeHash(plain, 0, count);
			}
		}
	}

	/** AES-256 (key from SHA-256 of a fixed pass phrase) over UTF-8 text; the result is Base64 of a random IV followed by the cipher text. */
	public class SymmetricMethod
	{
		static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("PrivetorLab.SymmetricMethod"));

		public string Encrypto(string source)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				aes.GenerateIV();
				byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(source ?? string.Empty), aes.IV);
				byte[] all = new byte[aes.IV.Length + cipher.Length];
				aes.IV.CopyTo(all, 0);
				cipher.CopyTo(all, aes.IV.Length);
				return Convert.ToBase64String(all);
			}
		}

		/** The text that Encrypto gave this from; throws (FormatException or CryptographicException) on text it did not make. */
		public string Decrypto(string source)
		{
			byte[] all = Convert.FromBase64String(source ?? string.Empty);
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				int ivSize = aes.BlockSize / 8;
				if (all.Length < ivSize)
				{
					throw new CryptographicException("Too short to be encrypted text.");
				}
				byte[] iv = new byte[ivSize];
				Array.Copy(all, iv, ivSize);
				byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(all, ivSize, all.Length - ivSize), iv);
				return Encoding.UTF8.GetString(plain);
			}
		}
	}
}
