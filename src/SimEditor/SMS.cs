using System;

namespace SimEditor
{
	#region Class SMS
	/// <summary>
	/// Character and digit coding of GSM 03.38 and GSM 11.11, as ADN records use it.
	/// </summary>
	public class SMS
	{
		// The GSM 03.38 default alphabet, indexed by its code; 0x1B is the escape to its
		// extension. The Greek capitals have no byte of their own, so they read as '?'.
		private const string GsmAlphabet =
			"@\u00A3$\u00A5\u00E8\u00E9\u00F9\u00EC\u00F2\u00C7\n\u00D8\u00F8\r\u00C5\u00E5" +
			"\u0394_\u03A6\u0393\u039B\u03A9\u03A0\u03A8\u03A3\u0398\u039E\u001B\u00C6\u00E6\u00DF\u00C9" +
			" !\"#\u00A4%&'()*+,-./0123456789:;<=>?" +
			"\u00A1ABCDEFGHIJKLMNOPQRSTUVWXYZ\u00C4\u00D6\u00D1\u00DC\u00A7" +
			"\u00BFabcdefghijklmnopqrstuvwxyz\u00E4\u00F6\u00F1\u00FC\u00E0";

		// Dialling digits by their BCD value; F is the filler.
		private const string BCDDigits = "0123456789*#abc";

		#region convertByte2Gsm
		/// <summary>
		/// A character's byte to its GSM code; a character the alphabet lacks becomes '?'.
		/// </summary>
		public static byte convertByte2Gsm(byte b)
		{
			int code = GsmAlphabet.IndexOf((char)b);
			if (code < 0)
				return (byte)'?';
			return (byte)code;
		}
		#endregion

		#region convertGSM2byte
		/// <summary>
		/// A GSM code to the character's byte; a code outside the alphabet becomes '?'.
		/// </summary>
		public static byte convertGSM2byte(byte gsm)
		{
			if (gsm >= GsmAlphabet.Length || GsmAlphabet[gsm] > 0xFF)
				return (byte)'?';
			return (byte)GsmAlphabet[gsm];
		}
		#endregion

		#region Encode_ASCII_To_BCD
		/// <summary>
		/// Packs dialling digits two a byte, the first in the low nibble. An odd count leaves F in
		/// the last high nibble.
		/// </summary>
		public static void Encode_ASCII_To_BCD(byte[] src, byte[] dest)
		{
			for (int i = 0; i < src.Length; i++)
			{
				int digit = BCDDigits.IndexOf(Char.ToLower((char)src[i]));
				if (digit < 0)
					digit = 0x0F;
				if (i % 2 == 0)
					dest[i / 2] = (byte)(0xF0 | digit);
				else
					dest[i / 2] = (byte)((dest[i / 2] & 0x0F) | (digit << 4));
			}
		}
		#endregion

		#region Decode_BCD_to_ASCII
		/// <summary>
		/// Unpacks dialling digits, low nibble first. A nibble of F writes nothing, so what is
		/// left of dest stays as it was.
		/// </summary>
		public static void Decode_BCD_to_ASCII(byte[] src, byte[] dest)
		{
			int j = 0;
			for (int i = 0; i < src.Length * 2; i++)
			{
				int digit = (i % 2 == 0) ? src[i / 2] & 0x0F : src[i / 2] >> 4;
				if (digit < BCDDigits.Length)
					dest[j++] = (byte)BCDDigits[digit];
			}
		}
		#endregion
	}
	#endregion
}
