using System;
using INFUNLTD_SDK;

namespace SDKExample
{
	/// <summary>
	/// Opens the first reader, tells what it is and which card it holds, lights its LED, resets the
	/// card through Phoenix and prints the card's answer to reset, then closes the reader.
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			int error = INFUNLTD.OpenDeviceFromNum(0, null);
			if (error != (int)INFUNLTD.ErrorCode.SDK_SUCCESS)
			{
				Console.WriteLine("No reader: error " + error);
				return 1;
			}
			Console.WriteLine("Firmware version: 0x" + INFUNLTD.GetFirmwareVersion().ToString("X4"));
			Console.WriteLine("SDK version: 0x" + INFUNLTD.GetSDKVersion().ToString("X4"));

			int cardState = 0;
			INFUNLTD.GetCardState(ref cardState);
			Console.WriteLine("Card state: " + (INFUNLTD.CardState)cardState);

			INFUNLTD.LED_G_ENDSTATE = 32512;
			Console.WriteLine("LED: error " + INFUNLTD.SetLEDState(INFUNLTD.LED.LED_USER));

			INFUNLTD.Phoenix_Enable((UInt16)INFUNLTD.Phoenix_Baud.PHOENIX_BAUD_9600,
				(UInt16)((int)INFUNLTD.Phoenix_Stopbit.PHOENIX_TWOSTOPBIT | (int)INFUNLTD.Phoenix_Parity.PHOENIX_PARITY_EVEN));
			INFUNLTD.Phoenix_ResetCard();
			byte[] atr = new byte[INFUNLTD.Phoenix_BytesInFifo()];
			int read = 0;
			INFUNLTD.Phoenix_Read(atr, atr.Length, ref read);
			Console.WriteLine("ATR: " + BitConverter.ToString(atr, 0, read));

			INFUNLTD.Phoenix_Disable();
			return INFUNLTD.CloseDevice();
		}
	}
}
