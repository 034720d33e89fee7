/*
 * Exposes the native infunltd.dll reader library to managed code as one static class: private
 * DllImport declarations bind the exported functions, and public static wrappers forward to them.
 * The wrappers that act on a device pass the shared static hDevice, which only OpenDeviceFromNum
 * fills in, so a device has to be opened before any of them is used, and every caller in the
 * process shares that one handle. Results come back as int status codes that callers compare with
 * ErrorCode values, while counts and states come back through ref parameters. GetNumDevicesRS232
 * does not use the library at all and probes serial ports through Win32 calls.
 */
using System;
using System.Runtime.InteropServices; 

namespace INFUNLTD_SDK
{

  /// <summary>
  /// Class for the INFUNLTD Programmers SDK
  /// </summary>
  public class INFUNLTD
  {
    #region Constants

    /// <summary>
    /// CARD_BOTH is CARD_SMARTCARD | CARD_SIMCARD (1 | 2 = 3), so a state read by GetCardState can
    /// be tested bit by bit.
    /// </summary>
    [Flags]
    public enum CardState:int
    {
      CARD_NONE     = 0,
      CARD_SMARTCARD= 1,
      CARD_SIMCARD  = 2,
      CARD_BOTH     = 3
    }

    /// <summary>
    /// Used by SetLEDState(LED), where each value selects its own switch case; a combined value
    /// matches no case.
    /// </summary>
    [Flags]
    public enum LED : byte
    {
      LED_USER            = 1,
      LED_VCP_CLOSED      = 8,
      LED_VCP_OPENED      = 9,
      LED_VCP_ACTIVITY_ON = 10,
      LED_VCP_ACTIVITY_OFF= 11
    }

    /// <summary>
    /// Status codes returned as int by the wrappers; SDK_SUCCESS (0) means the call worked, and
    /// MainForm.ShowError turns some of them into messages.
    /// </summary>
    [Flags]
    public enum ErrorCode : int
    {
      SDK_SUCCESS          =   0,
      SDK_INVALID_HANDLE   =   1,
      SDK_DEVICE_NOT_FOUND = 255,
      
      SDK_READ_ERROR       =   2,
      SDK_RX_QUEUE_NOT_READY=  3,
      
      SDK_WRITE_ERROR      =   4,
      
      SDK_INVALID_PARAMETER       =   6,
      SDK_INVALID_REQUEST_LENGTH  =   7,
      SDK_DEVICE_IO_FAILED        =   8,
      
      SDK_PHOENIX_NOT_ENABLED     = 96
      }

    [Flags]
    public enum Phoenix_Frequency:int
    {
			PHOENIX_FRQ_3579000 = 3579000,
			PHOENIX_FRQ_3680000 = 3680000,
			PHOENIX_FRQ_6000000 = 6000000
    }
    
    /// <summary>
    /// Parity codes use only the low three bits (0x00 to 0x04) and the stop-bit code uses 0x20, so
    /// one value can carry both, e.g. PHOENIX_ONESTOPBIT | PHOENIX_PARITY_EVEN = 0x22, matching the
    /// single stopbitparity argument of the Phoenix calls.
    /// </summary>
    [Flags]
    public enum Phoenix_Parity:int
    {
			PHOENIX_PARITY_NONE		= 0x00,
			PHOENIX_PARITY_ODD		= 0x01,
			PHOENIX_PARITY_EVEN		= 0x02,
			PHOENIX_PARITY_MARK		= 0x03,
			PHOENIX_PARITY_SPACE	= 0x04
    }

    [Flags]
    public enum Phoenix_Stopbit:int
    {
			PHOENIX_TWOSTOPBIT		= 0x00,
			PHOENIX_ONESTOPBIT		= 0x20
		}

    /// <summary>
    /// These are small codes from 0 to 6, not the rates themselves.
    /// </summary>
    [Flags]
    public enum Phoenix_Baud:int
    {
    	PHOENIX_BAUD_2400		= 0x00,
			PHOENIX_BAUD_9600		= 0x01,
			PHOENIX_BAUD_19200	= 0x02,
			PHOENIX_BAUD_28800	= 0x03,
			PHOENIX_BAUD_38400	= 0x04,
			PHOENIX_BAUD_57600	= 0x05,
			PHOENIX_BAUD_115200	= 0x06
		}
		#endregion
    
    /// <summary>
    /// ExactSpelling stops the runtime from searching for A or W suffixed names, and StdCall has to
    /// match how the library exports its functions or the stack is left unbalanced; every import
    /// below uses the same settings.
    /// </summary>
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_GetNumDevices", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_GetNumDevices(ref int lpdwNumDevices);

    /// <summary>
    /// The library writes the opened handle back through the ref argument, which here is the static
    /// hDevice; the byte array is passed as a pointer to its first element.
    /// </summary>
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_OpenDeviceFromNum", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_OpenDeviceFromNum(int dwDevice, 
              ref IntPtr hDevice, 
              byte[] lpDeviceString);

    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_CloseDevice", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_CloseDevice(IntPtr hDevice);

    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_SetLEDState", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_SetLEDState(IntPtr hDevice,  //Handle
          UInt16 R, UInt16 G, UInt16 B,
          Byte PWMFrq //Frequency
          );

    /// <summary>
    /// The state arrives through lpdwCardState, leaving the return value for the status code.
    /// </summary>
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_GetCardState", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_GetCardState(IntPtr hDevice, 
                ref int lpdwCardState);

    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_GetFirmwareVersion", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_GetFirmwareVersion(IntPtr hDevice); //Handle
    
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_GetSDKVersion", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_GetSDKVersion();

    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_SetVoltage", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_SetVoltage(IntPtr hDevice, //Handle
          int dwVolt //Voltage [none, 3V, 1.8V]
          );
    // UART functions

    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_Write", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_Write(IntPtr hDevice, //Handle
          Byte[] buffer,
          int nNumberOfBytesToWrite,
          ref int lpdwBytesWritten);
    
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_Read", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_Read(IntPtr hDevice, //Handle
          Byte[] buffer,
          int nNumberOfBytesToRead,
          ref int lpdwBytesRead);

    /// <summary>
    /// Takes no device handle, unlike the other UART calls, so the timeouts are not tied to
    /// hDevice.
    /// </summary>
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_SetTimeouts", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_SetTimeouts(int dwRead, 
                int dwWrite);
    
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_BytesInFifo", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_BytesInFifo(IntPtr hDevice); //Handle

    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_EmptyFifo", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_EmptyFifo(IntPtr hDevice); //Handle
  
    // Phoenix UART
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_Phoenix_Write", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_Phoenix_Write(IntPtr hDevice, //Handle
          Byte[] buffer,
          int nNumberOfBytesToWrite,
          ref int lpdwBytesWritten);
    
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_Phoenix_Read", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_Phoenix_Read(IntPtr hDevice, //Handle
          Byte[] buffer,
          int nNumberOfBytesToRead,
          ref int lpdwBytesRead);

    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_Phoenix_Enable", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_Phoenix_Enable(IntPtr hDevice, //Handle
          UInt16 baud,
          UInt16 stopbitparity);

    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_Phoenix_Change", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_Phoenix_Change(IntPtr hDevice, //Handle
          UInt16 baud,
          UInt16 stopbitparity);

    /// <summary>
    /// actualbaud is written back by the library, so callers read it after the call instead of
    /// assuming custombaud was applied.
    /// </summary>
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_Phoenix_ChangeCustomBaud", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_Phoenix_ChangeCustomBaud(IntPtr hDevice, //Handle
          UInt16 custombaud,
          ref UInt16 actualbaud,
          UInt16 stopbitparity);

    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_Phoenix_SetFrequency", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_Phoenix_SetFrequency(IntPtr hDevice, //Handle
          int dwFrq);
    
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_Phoenix_Disable", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_Phoenix_Disable(IntPtr hDevice); //Handle
   
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_Phoenix_SetRST", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_Phoenix_SetRST(IntPtr hDevice, //Handle
          UInt16 state);
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_Phoenix_ResetCard", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_Phoenix_ResetCard(IntPtr hDevice); //Handle
    
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_Phoenix_BytesInFifo", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_Phoenix_BytesInFifo(IntPtr hDevice); //Handle

    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_Phoenix_EmptyFifo", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_Phoenix_EmptyFifo(IntPtr hDevice);  //Handle

    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_Phoenix_Trap", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int
    INFUNLTD_Phoenix_Trap(IntPtr hDevice,
    				byte Delay,
    				byte TrapValue);

    /// <summary>
    /// Same arguments as Phoenix_Trap plus dwSleep.
    /// </summary>
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_Phoenix_TrapDelay", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int
    INFUNLTD_Phoenix_TrapDelay(IntPtr hDevice,
    				byte Delay,
    				byte TrapValue,
    				int dwSleep);

    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_Phoenix_BreakTrap", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int
    INFUNLTD_Phoenix_BreakTrap(IntPtr hDevice,
    				byte Delay,
    				byte TrapValue);

    // Multi Application functions
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_MultiApp_EnterExclusiveAccess", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_MultiApp_EnterExclusiveAccess(int iDeviceNo,
	                                  int iLockNo, 
	                                  uint iTimeout);

    /// <summary>
    /// Like EnterExclusiveAccess above, this and AlreadyOpened take a device number and a lock
    /// number rather than a handle, so they do not depend on hDevice.
    /// </summary>
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_MultiApp_ExitExclusiveAccess", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_MultiApp_ExitExclusiveAccess(int iDeviceNo,
	                                 int iLockNo);
	  
    [DllImport("infunltd.dll", EntryPoint="INFUNLTD_AlreadyOpened", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
    private static extern int 
    INFUNLTD_AlreadyOpened(int iDeviceNo);


    //****************************************

    public static UInt16 LED_R_ENDSTATE = 0;
    /// <summary>
    /// Together with LED_R_ENDSTATE above, these hold the RGB values that SetLEDState(LED.LED_USER)
    /// sends; callers set them before that call, and until then all three are 0.
    /// </summary>
    public static UInt16 LED_G_ENDSTATE = 0;
    public static UInt16 LED_B_ENDSTATE = 0;    
    /// <summary>
    /// Records the number last passed to OpenDeviceFromNum; it is stored before the native call, so
    /// it is set even when the open fails.
    /// </summary>
    public static int iDeviceOpened = 0;
    /// <summary>
    /// The single handle passed by every device-bound wrapper; it is IntPtr.Zero until
    /// OpenDeviceFromNum writes it, and a later open replaces it.
    /// </summary>
    public static IntPtr hDevice;  //Handle
    /// <summary>
    /// GetNumDevicesRS232 fills slots 0 to count-1 with port numbers; 30 slots cover the 29 ports
    /// the probe can find at most.
    /// </summary>
    private static uint[] comports = new uint[30];

    /// <summary>
    /// The count arrives in iNumDevices; the return value is the status code.
    /// </summary>
    public static int GetNumDevices(ref int iNumDevices)
    {
      return INFUNLTD_GetNumDevices(ref iNumDevices);
    }
    
    
    //**********************************************
    //********** for RS232 interface ***************
    //**********************************************

    public static int GetNumDevicesRS232(ref int iNumDevices)
    {
      IntPtr hDeviceLoc=IntPtr.Zero;
      int iNumDev = 0;
      uint i;

      //*** Get COM Ports for probing
      //***
      for(i=1; i<30; i++)
      {
        // Opens \\.\COMn for reading and writing with no sharing; the \\.\ prefix is what lets
        // ports from COM10 upward be opened by name. A port that does not exist, or that another
        // program holds, fails and gives INVALID_HANDLE_VALUE (-1).
        hDeviceLoc = Win32Imports.Win32.CreateFile(@"\\.\COM" + i, Win32Imports.Win32.EFileAccess.GenericRead | Win32Imports.Win32.EFileAccess.GenericWrite, Win32Imports.Win32.EFileShare.None, IntPtr.Zero, Win32Imports.Win32.ECreationDisposition.OpenExisting, Win32Imports.Win32.EFileAttributes.Device, IntPtr.Zero);
        // Only ports that opened are counted, e.g. if only COM1 and COM4 open, comports starts {1,
        // 4} and iNumDev ends at 2; nothing checks that a reader is behind the port.
        if (hDeviceLoc != new IntPtr(-1))
          comports[iNumDev++] = i;

        // Closes the probe handle at once so the probe does not keep the port open.
        Win32Imports.Win32.CloseHandle(hDeviceLoc);
      }
      iNumDevices=iNumDev;   

      // Always reports success; a count of 0 is the only sign that no port opened.
      return (int)INFUNLTD.ErrorCode.SDK_SUCCESS;
    }



    
    /// <summary>
    /// Must be called before the device-bound wrappers, because it supplies the hDevice they pass.
    /// </summary>
    public static int OpenDeviceFromNum(int iDevice, byte[] DeviceString)
    {
      iDeviceOpened = iDevice;
      return INFUNLTD_OpenDeviceFromNum(iDevice, ref hDevice, DeviceString);
    }
    
    //**********************************************
    //**********************************************

    public static int CloseDevice()
    {
      return INFUNLTD_CloseDevice(hDevice);
    }


    /// <summary>
    /// Raw form: the caller chooses R, G, B and PWMFrq directly, and the end-state fields are not
    /// used.
    /// </summary>
    public static int SetLEDState(UInt16 R, UInt16 G, UInt16 B, 
                                  byte PWMFrq)
    {
      return INFUNLTD_SetLEDState(hDevice, R, G, B, PWMFrq); //Frequency
    }




		/// <summary>
		/// Maps a named state onto device calls. LED_USER sends the end-state fields, the two VCP
		/// states send fixed RGB levels, and the two activity states send a 3-byte command through
		/// Write instead of the LED call. A value with no case sends nothing and returns
		/// SDK_SUCCESS.
		/// </summary>
		public static int SetLEDState(LED state)
    {
      int    error     = (int)ErrorCode.SDK_SUCCESS;
      byte   PWMFrq    = 0;
      
      UInt16 R = 0, G=0, B=0;
      byte[] cmd;
      int iBytesWritten;

      switch(state)
      {  case LED.LED_USER:
            R     = INFUNLTD.LED_R_ENDSTATE;
            G     = INFUNLTD.LED_G_ENDSTATE;
            B     = INFUNLTD.LED_B_ENDSTATE;
            PWMFrq= 255;
            error = INFUNLTD_SetLEDState(hDevice, R, G, B, PWMFrq); //Frequency
         break;

         // Fixed levels for the closed state, sent with PWMFrq 255 like the opened state below.
         case LED.LED_VCP_CLOSED:
            R     = 12032;
            G     = 1536;
            B     = 1536;
            PWMFrq= 255; //Frequency
            error = INFUNLTD_SetLEDState(hDevice, R, G, B, PWMFrq);
         break;
         
         case LED.LED_VCP_OPENED:
            R     = 32512;
            G     = 4608;
            B     = 4608;
            PWMFrq= 255; //Frequency
            error = INFUNLTD_SetLEDState(hDevice, R, G, B, PWMFrq);
         break;
     
         // Goes out through Write like any other data, so it needs the same open handle; the last
         // byte is the only difference between on (1) and off (0). The returned byte count is not
         // checked.
         case LED.LED_VCP_ACTIVITY_ON:
            cmd=new byte[3];
            iBytesWritten=0;
            
            cmd[0]=94;
            cmd[1]=3;
            cmd[2]=1;

            error = Write(cmd, 3, ref iBytesWritten);

         break;

         case LED.LED_VCP_ACTIVITY_OFF:
            cmd=new byte[3];
            iBytesWritten=0;
            
            cmd[0]=94;
            cmd[1]=3;
            cmd[2]=0;

            error = Write(cmd, 3, ref iBytesWritten);


         break;
      }         
     	return error;
  } 

    /// <summary>
    /// The state itself arrives in iCardState, to be compared with CardState.
    /// </summary>
    public static int GetCardState(ref int iCardState)
    {
      return INFUNLTD_GetCardState(hDevice, ref iCardState);
    }

    /// <summary>
    /// Unlike most wrappers there is no ref output; whatever int the library returns is handed back
    /// unchanged.
    /// </summary>
    public static int GetFirmwareVersion()
    {
      return  INFUNLTD_GetFirmwareVersion(hDevice); 
    }

    /// <summary>
    /// Needs no open device, as no handle is passed.
    /// </summary>
    public static int GetSDKVersion()
    {
      return  INFUNLTD_GetSDKVersion(); 
    }

    public static int SetVoltage(int iVolt)
    {
      return INFUNLTD_SetVoltage(hDevice, iVolt);
    }

    /// <summary>
    /// The number written arrives in iBytesWritten, separate from the status code.
    /// </summary>
    public static int Write(byte[] buffer, 
                            int iBytesToWrite, 
                            ref int iBytesWritten)
    {
      return INFUNLTD_Write(hDevice, buffer, iBytesToWrite, ref iBytesWritten);
    }

    /// <summary>
    /// buffer must hold at least iBytesToRead bytes, because the native side writes through a
    /// pointer and is given only the count, not the array's length.
    /// </summary>
    public static int Read(byte[] buffer, int iBytesToRead, 
                           ref int iBytesRead)
    {
      return INFUNLTD_Read(hDevice, buffer, iBytesToRead, ref iBytesRead);
    }

    /// <summary>
    /// Applies to the library as a whole rather than to hDevice.
    /// </summary>
    public static int SetTimeouts(int iRead, 
                                  int iWrite)
    {
      return INFUNLTD_SetTimeouts(iRead, iWrite);
    }

    #region FIFO 

    public static int BytesInFifo()
    {
      return INFUNLTD_BytesInFifo(hDevice);
    }

    public static int EmptyFifo()
    {
      return INFUNLTD_EmptyFifo(hDevice);
    }

    #endregion

    #region Phoenix-UART

    public static int Phoenix_Write(byte[] buffer, int iBytesToWrite, 
                            ref int iBytesWritten)
    {
      return INFUNLTD_Phoenix_Write(hDevice, buffer, iBytesToWrite, ref iBytesWritten);
    }


    /// <summary>
    /// The same buffer-size rule as Read applies here.
    /// </summary>
    public static int Phoenix_Read(byte[] buffer, int iBytesToRead, 
                            ref int iBytesRead)
    {
      return INFUNLTD_Phoenix_Read(hDevice, buffer, iBytesToRead, ref iBytesRead);
    }
    
    
    /// <summary>
    /// The Phoenix_Baud, Phoenix_Stopbit and Phoenix_Parity enums are int-based, so their values
    /// need a cast to UInt16 for these arguments.
    /// </summary>
    public static int Phoenix_Enable(UInt16 baud, UInt16 stopbitparity)
    {
      return INFUNLTD_Phoenix_Enable(hDevice, baud, stopbitparity);
    }


    public static int Phoenix_Change(UInt16 baud, UInt16 stopbitparity)
    {
      return INFUNLTD_Phoenix_Change(hDevice, baud, stopbitparity);
    }

    public static int Phoenix_ChangeCustomBaud(UInt16 custombaud,
                                        ref UInt16 actualbaud, 
                                        UInt16 stopbitparity)
    {
      return INFUNLTD_Phoenix_ChangeCustomBaud(hDevice, custombaud,
                                  ref actualbaud, stopbitparity);
    }

    /// <summary>
    /// The Phoenix_Frequency values are int-based and fit this argument after a cast to int.
    /// </summary>
    public static int Phoenix_SetFrequency(int iFrq)
    {
      return INFUNLTD_Phoenix_SetFrequency(hDevice, iFrq);
    }
  
    public static int Phoenix_Disable()
    {
      return INFUNLTD_Phoenix_Disable(hDevice);
    }

    public static int Phoenix_SetRST(UInt16 state)
    {
      return INFUNLTD_Phoenix_SetRST(hDevice, state);
    }

    public static int Phoenix_ResetCard()
    {
      return INFUNLTD_Phoenix_ResetCard(hDevice);
    }

    public static int Phoenix_BytesInFifo()
    {
      return INFUNLTD_Phoenix_BytesInFifo(hDevice);
    }


    public static int Phoenix_EmptyFifo()
    {
      return INFUNLTD_Phoenix_EmptyFifo(hDevice);
    }

    public static int Phoenix_Trap(Byte Delay, byte TrapValue)
    {
      return INFUNLTD_Phoenix_Trap(hDevice,Delay,TrapValue);
    }

    public static int Phoenix_TrapDelay(Byte Delay, byte TrapValue, int iSleep)
    {
      return INFUNLTD_Phoenix_TrapDelay(hDevice,Delay,TrapValue,iSleep);
    }

    public static int Phoenix_BreakTrap(Byte Delay, byte TrapValue)
    {
      return INFUNLTD_Phoenix_BreakTrap(hDevice,Delay,TrapValue);
    }

    #endregion

    #region Multi Applikations Funktionen
    
		/// <summary>
		/// Takes a device number, not hDevice, so it does not need a handle opened by this class.
		/// </summary>
		public static int MultiApp_EnterExclusiveAccess(int iDeviceNo,
	                                  		int iLockNo, 
	                                  		uint iTimeout)
		{
      return INFUNLTD_MultiApp_EnterExclusiveAccess(iDeviceNo,iLockNo,iTimeout);
    }

		public static int MultiApp_ExitExclusiveAccess(int iDeviceNo,
	                                 		int iLockNo)
		{                          
      return INFUNLTD_MultiApp_ExitExclusiveAccess(iDeviceNo,iLockNo);
    }

    /// <summary>
    /// Asks by device number rather than by handle.
    /// </summary>
    public static int AlreadyOpened(int iDeviceNo)
    {
      return INFUNLTD_AlreadyOpened(iDeviceNo);
    }

    #endregion 
  }
}
