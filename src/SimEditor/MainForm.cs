using System;

namespace SimEditor
{
	/// <summary>
	/// Delegate types shared between forms. The int-returning ones hand back a status number.
	/// </summary>
	public delegate int InitializeSIMDelegate();
	public delegate int UpdateADNDelegate(byte ADNNo, bool SelectFile);
	public delegate int UpdateSMSDelegate(byte ADNNo, bool SelectFile);
	public delegate int LoadSMSDelegate(bool headeronly, bool ReadNonCachedOnly);
	public delegate int WriteDelegate(int iType);
	public delegate int EraseDelegate(int iType, Byte MsgNo);
	public delegate void CreateProgress(string Title);
	public delegate void CloseProgress();
	public delegate void UpdateProgress();
	public delegate void UpdateWindow();
	public delegate void ShowWizard(int Step);
	/// <summary>
	/// Gets the number of PIN attempts left and returns the PIN text entered.
	/// </summary>
	public delegate string GetPIN(int remainingtries);
	public delegate void ShowError(int e);
	public delegate void CardChangeEventHandler(int NewCardState);
	public delegate void SaveADNDialog();
	public delegate void UpdateStatusbar();
}
