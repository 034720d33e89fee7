/*
 * Checks the INFUNLTD SDK through reader 0, whose card is present while INFUNLTD_SIM names a file
 * and absent once it is cleared. xUnit builds a new instance for each test, so each test gets its
 * own card file and an open device, and Dispose closes that device even after a failed assertion.
 */
using System;
using System.IO;
using INFUNLTD_SDK;
using Xunit;

// The reader stand-in is one device for the whole process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SimEditor.Tests
{
	public class SDKTests : IDisposable
	{
		const int Success = (int)INFUNLTD.ErrorCode.SDK_SUCCESS;

		public SDKTests()
		{
			// GetTempFileName creates the empty file, so a card is present before the open.
			Environment.SetEnvironmentVariable("INFUNLTD_SIM", Path.GetTempFileName());
			Assert.Equal(Success, INFUNLTD.OpenDeviceFromNum(0, null));
		}

		public void Dispose()
		{
			INFUNLTD.CloseDevice();
		}

		[Fact]
		public void OpenCardStateAndClose()
		{
			int numDevices = 0, cardState = -1;
			Assert.Equal(Success, INFUNLTD.GetNumDevices(ref numDevices));
			Assert.Equal(1, numDevices);
			// Only one device exists, so number 1 is not found, and that failed open leaves device
			// 0 open.
			Assert.Equal((int)INFUNLTD.ErrorCode.SDK_DEVICE_NOT_FOUND, INFUNLTD.OpenDeviceFromNum(1, null));
			Assert.Equal(1, INFUNLTD.AlreadyOpened(0));
			Assert.Equal(Success, INFUNLTD.GetCardState(ref cardState));
			Assert.Equal((int)INFUNLTD.CardState.CARD_SIMCARD, cardState);
			// Clearing the variable takes the card out while the device stays open, so
			// GetCardState reports CARD_NONE without a reopen.
			Environment.SetEnvironmentVariable("INFUNLTD_SIM", null);
			INFUNLTD.GetCardState(ref cardState);
			Assert.Equal((int)INFUNLTD.CardState.CARD_NONE, cardState);

			Assert.Equal(Success, INFUNLTD.CloseDevice());
			Assert.Equal(0, INFUNLTD.AlreadyOpened(0));
			// A closed device refuses calls with SDK_INVALID_HANDLE; Dispose then closes it again
			// without checking the result.
			Assert.Equal((int)INFUNLTD.ErrorCode.SDK_INVALID_HANDLE, INFUNLTD.GetCardState(ref cardState));
		}

		[Fact]
		public void LEDStatesSetColoursOrWriteTheActivityCommand()
		{
			Assert.Equal(Success, INFUNLTD.SetLEDState(INFUNLTD.LED.LED_USER));
			Assert.Equal(Success, INFUNLTD.SetLEDState(INFUNLTD.LED.LED_VCP_OPENED));
			// The FIFO is emptied first so the three bytes read below come only from the activity
			// state.
			INFUNLTD.EmptyFifo();
			Assert.Equal(Success, INFUNLTD.SetLEDState(INFUNLTD.LED.LED_VCP_ACTIVITY_ON));
			byte[] cmd = new byte[3];
			int read = 0;
			INFUNLTD.Read(cmd, 3, ref read);
			Assert.Equal(new byte[] { 94, 3, 1 }, cmd);
		}

		[Fact]
		public void UARTLoopback()
		{
			INFUNLTD.EmptyFifo();
			int written = 0, read = 0;
			Assert.Equal(Success, INFUNLTD.Write(new byte[] { 1, 2, 3, 4 }, 4, ref written));
			Assert.Equal(4, written);
			// Written bytes come back through the same FIFO: 4 in and 3 read leave 1.
			Assert.Equal(4, INFUNLTD.BytesInFifo());
			byte[] buffer = new byte[8];
			Assert.Equal(Success, INFUNLTD.Read(buffer, 3, ref read));
			Assert.Equal(3, read);
			Assert.Equal(new byte[] { 1, 2, 3 }, new ArraySegment<byte>(buffer, 0, 3));
			Assert.Equal(1, INFUNLTD.BytesInFifo());
		}

		[Fact]
		public void PhoenixIsRefusedWhileDisabledAndGivesTheATRAfterAReset()
		{
			INFUNLTD.Phoenix_Disable();
			Assert.Equal((int)INFUNLTD.ErrorCode.SDK_PHOENIX_NOT_ENABLED, INFUNLTD.Phoenix_ResetCard());

			Assert.Equal(Success, INFUNLTD.Phoenix_Enable((UInt16)INFUNLTD.Phoenix_Baud.PHOENIX_BAUD_9600,
				(UInt16)INFUNLTD.Phoenix_Parity.PHOENIX_PARITY_EVEN));
			Assert.Equal(Success, INFUNLTD.Phoenix_ResetCard());
			byte[] atr = new byte[2];
			int read = 0;
			// After a reset the FIFO holds TS and T0, the two bytes InitializeSIM needs at least.
			Assert.Equal(Success, INFUNLTD.Phoenix_Read(atr, 2, ref read));
			Assert.Equal(new byte[] { 0x3B, 0x00 }, atr);
		}

		[Fact]
		public void MultiAppLockIsTakenOnceUntilFreed()
		{
			Assert.Equal(Success, INFUNLTD.MultiApp_EnterExclusiveAccess(0, 1, 100));
			// While the lock is held, a second request for it fails; the last exit frees it so
			// later tests start unlocked.
			Assert.NotEqual(Success, INFUNLTD.MultiApp_EnterExclusiveAccess(0, 1, 100));
			Assert.Equal(Success, INFUNLTD.MultiApp_ExitExclusiveAccess(0, 1));
			Assert.Equal(Success, INFUNLTD.MultiApp_EnterExclusiveAccess(0, 1, 100));
			INFUNLTD.MultiApp_ExitExclusiveAccess(0, 1);
		}

		[Fact]
		public void RS232CountsThePortsThatOpen()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "COM3"), "");
			File.WriteAllText(Path.Combine(folder, "COM12"), "");
			Environment.SetEnvironmentVariable("INFUNLTD_COM", folder);
			int numDevices = -1;
			Assert.Equal(Success, INFUNLTD.GetNumDevicesRS232(ref numDevices));
			// COM3 and COM12 give 2, so two-digit port names count too; the variable is cleared
			// before the assertion so a failure cannot leak it into later tests.
			Environment.SetEnvironmentVariable("INFUNLTD_COM", null);
			Assert.Equal(2, numDevices);
		}
	}
}
