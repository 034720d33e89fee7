using System;
using System.Runtime.InteropServices;

namespace Win32Imports
{
	/// <summary>
	/// The calls of Windows' kernel32.dll that INFUNLTD.GetNumDevicesRS232 makes to probe the COM
	/// ports, with the values Windows gives them.
	/// </summary>
	public class Win32
	{
		#region Constants
		[Flags]
		public enum EFileAccess : uint
		{
			GenericRead  = 0x80000000,
			GenericWrite = 0x40000000
		}

		[Flags]
		public enum EFileShare : uint
		{
			None = 0x00000000
		}

		public enum ECreationDisposition : uint
		{
			OpenExisting = 3
		}

		[Flags]
		public enum EFileAttributes : uint
		{
			Device = 0x00000040
		}
		#endregion

		[DllImport("kernel32.dll", SetLastError=true)]
		public static extern IntPtr CreateFile(string lpFileName,
			EFileAccess dwDesiredAccess,
			EFileShare dwShareMode,
			IntPtr lpSecurityAttributes,
			ECreationDisposition dwCreationDisposition,
			EFileAttributes dwFlagsAndAttributes,
			IntPtr hTemplateFile);

		[DllImport("kernel32.dll", SetLastError=true)]
		public static extern bool CloseHandle(IntPtr hObject);
	}
}
