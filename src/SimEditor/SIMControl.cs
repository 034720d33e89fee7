using System;
using System.Threading;
using INFUNLTD_SDK;

namespace SimEditor
{
	#region Class SIMControl
	/// <summary>
	/// The program's link to the SIM card in reader 0: GSM 11.11 commands over T=0 through the
	/// reader's Phoenix UART. Status numbers are the SDK's ErrorCode values, or the card's SW1 SW2
	/// as one number; 0 is success.
	/// </summary>
	public class SIMControl
	{
		#region Constants
		private const byte CLA = 0xA0;
		private const byte INS_SELECT = 0xA4;
		private const byte INS_GET_RESPONSE = 0xC0;
		private const byte INS_VERIFY_CHV = 0x20;
		private const byte INS_READ_RECORD = 0xB2;
		private const byte INS_UPDATE_RECORD = 0xDC;
		// P2 of READ RECORD and UPDATE RECORD: the record number is P1.
		private const byte ABSOLUTE_MODE = 0x04;

		private const int MF = 0x3F00;
		private const int DF_TELECOM = 0x7F10;
		private const int EF_ADN = 0x6F3A;

		private const int SW_OK = 0x9000;
		public const int SW_CHV_FAILED = 0x9804;
		public const int SW_CHV_BLOCKED = 0x9840;

		// How long the card may keep the next byte waiting, in milliseconds.
		private const int Timeout = 500;
		#endregion

		/// <summary>
		/// The length of one EF_ADN record, from its GET RESPONSE.
		/// </summary>
		public static byte ADNRecordLength;
		/// <summary>
		/// The phone book, record n at index n - 1.
		/// </summary>
		public ADN[] ADNs = new ADN[0];
		private GetPIN getPIN;

		public SIMControl(GetPIN getPIN)
		{
			this.getPIN = getPIN;
		}

		#region InitializeSIM
		/// <summary>
		/// Opens the card, asks for the PIN until the card takes it, and reads the phone book.
		/// Cancel gives SW_CHV_FAILED; a blocked PIN SW_CHV_BLOCKED.
		/// </summary>
		public int InitializeSIM()
		{
			int e, cardState = 0;
			byte[] response = new byte[256];

			if (INFUNLTD.AlreadyOpened(0) == 0)
			{
				e = INFUNLTD.OpenDeviceFromNum(0, null);
				if (e != 0) return e;
			}
			e = INFUNLTD.GetCardState(ref cardState);
			if (e != 0) return e;
			if ((cardState & (int)INFUNLTD.CardState.CARD_SIMCARD) == 0)
				return (int)INFUNLTD.ErrorCode.SDK_READ_ERROR;

			e = INFUNLTD.Phoenix_Enable((UInt16)INFUNLTD.Phoenix_Baud.PHOENIX_BAUD_9600,
				(UInt16)((int)INFUNLTD.Phoenix_Stopbit.PHOENIX_TWOSTOPBIT | (int)INFUNLTD.Phoenix_Parity.PHOENIX_PARITY_EVEN));
			if (e != 0) return e;
			e = INFUNLTD.Phoenix_ResetCard();
			if (e != 0) return e;
			// The answer to reset is at most 33 bytes; its first two are TS and T0.
			if (ReadCard(new byte[33], 0, 33) < 2)
				return (int)INFUNLTD.ErrorCode.SDK_READ_ERROR;

			do
			{
				e = SelectWithResponse(DF_TELECOM, response);
				if (e != SW_OK) return e;
				// Byte 18 of a DF's response: CHV1 status, the tries left in the low nibble.
				int tries = response[18] & 0x0F;
				if (tries == 0) return SW_CHV_BLOCKED;
				string pin = getPIN(tries);
				if (pin == null) return SW_CHV_FAILED;
				e = VerifyCHV(pin);
			} while (e == SW_CHV_FAILED);
			if (e != SW_OK) return e;

			e = SelectWithResponse(EF_ADN, response);
			if (e != SW_OK) return e;
			// Bytes 2 and 3 of an EF's response: the file size; byte 14: the record length.
			ADNRecordLength = response[14];
			ADN[] adns = new ADN[((response[2] << 8) | response[3]) / ADNRecordLength];
			for (int i = 0; i < adns.Length; i++)
			{
				byte[] record = new byte[ADNRecordLength];
				e = Command(INS_READ_RECORD, (byte)(i + 1), ABSOLUTE_MODE, ADNRecordLength, null, record);
				if (e != SW_OK) return e;
				adns[i] = new ADN(record);
				adns[i].myIndex = i + 1;
			}
			ADNs = adns;
			return 0;
		}
		#endregion

		#region UpdateADN
		/// <summary>
		/// Writes record ADNNo back to the card from its EncodeADN(), selecting EF_ADN first when
		/// SelectFile is set.
		/// </summary>
		public int UpdateADN(byte ADNNo, bool SelectFile)
		{
			int e;

			if (SelectFile)
			{
				foreach (int file in new int[] { MF, DF_TELECOM, EF_ADN })
				{
					e = Select(file);
					if ((e >> 8) != 0x9F) return e;
				}
			}
			e = Command(INS_UPDATE_RECORD, ADNNo, ABSOLUTE_MODE, ADNRecordLength, ADNs[ADNNo - 1].EncodeADN(), null);
			if (e != SW_OK) return e;
			return 0;
		}
		#endregion

		#region Card commands
		/// <summary>
		/// SELECT answers 9F and the length of the file's response, which GET RESPONSE then reads.
		/// </summary>
		private int SelectWithResponse(int file, byte[] response)
		{
			int e = Select(file);
			if ((e >> 8) != 0x9F) return e;
			return Command(INS_GET_RESPONSE, 0, 0, (byte)e, null, response);
		}

		private int Select(int file)
		{
			return Command(INS_SELECT, 0, 0, 2, new byte[] { (byte)(file >> 8), (byte)file }, null);
		}

		/// <summary>
		/// CHV1: the PIN's digits in ASCII, padded with FF to 8 bytes.
		/// </summary>
		private int VerifyCHV(string pin)
		{
			byte[] data = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
			for (int i = 0; i < pin.Length && i < 8; i++)
				data[i] = (byte)pin[i];
			return Command(INS_VERIFY_CHV, 0, 1, 8, data, null);
		}

		/// <summary>
		/// One command over T=0. The card answers the header with INS, then takes P3 bytes of data
		/// or gives P3 bytes of response, and ends with SW1 SW2, which is returned; a card that
		/// refuses gives SW1 SW2 alone.
		/// </summary>
		private int Command(byte ins, byte p1, byte p2, byte p3, byte[] data, byte[] response)
		{
			int e, written = 0;
			byte[] answer = new byte[2];

			INFUNLTD.Phoenix_EmptyFifo();
			e = INFUNLTD.Phoenix_Write(new byte[] { CLA, ins, p1, p2, p3 }, 5, ref written);
			if (e != 0) return e;
			if (ReadCard(answer, 0, 1) < 1)
				return (int)INFUNLTD.ErrorCode.SDK_READ_ERROR;
			if (answer[0] == ins)
			{
				if (data != null)
					e = INFUNLTD.Phoenix_Write(data, p3, ref written);
				else if (ReadCard(response, 0, p3) < p3)
					e = (int)INFUNLTD.ErrorCode.SDK_READ_ERROR;
				if (e != 0) return e;
				if (ReadCard(answer, 0, 1) < 1)
					return (int)INFUNLTD.ErrorCode.SDK_READ_ERROR;
			}
			if (ReadCard(answer, 1, 1) < 1)
				return (int)INFUNLTD.ErrorCode.SDK_READ_ERROR;
			return (answer[0] << 8) | answer[1];
		}

		/// <summary>
		/// Reads up to count bytes from the card into buffer at offset, waiting at most Timeout for
		/// each, and returns how many came.
		/// </summary>
		private int ReadCard(byte[] buffer, int offset, int count)
		{
			int got = 0;
			for (int waited = 0; got < count && waited < Timeout; waited += 10)
			{
				byte[] part = new byte[count - got];
				int read = 0;
				if (INFUNLTD.Phoenix_Read(part, part.Length, ref read) != 0) break;
				Buffer.BlockCopy(part, 0, buffer, offset + got, read);
				got += read;
				if (read > 0)
					waited = 0;
				else
					Thread.Sleep(10);
			}
			return got;
		}
		#endregion
	}
	#endregion
}
