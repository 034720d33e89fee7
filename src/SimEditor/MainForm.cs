/*
 * The main window and entry point of the SIM phone book editor. It owns one SIMControl, built with
 * this form's GetPIN as the prompt callback, and drives it from menu commands. Read SIM loads the
 * card; New, Edit and Delete change one record in memory and write it back; Export and Import move
 * records to and from a comma-separated file. After each command, UpdateWindow rebuilds the list
 * from sim.ADNs, and each row's Tag points at its ADN so later commands act on that same object.
 * Closing the window closes the reader through the static INFUNLTD class.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using INFUNLTD_SDK;

namespace SimEditor
{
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
	public delegate string GetPIN(int remainingtries);
	public delegate void ShowError(int e);
	public delegate void CardChangeEventHandler(int NewCardState);
	public delegate void SaveADNDialog();
	public delegate void UpdateStatusbar();

	/// <summary>
	/// The main window: the phone book of the SIM card, sorted by name, and the commands that read
	/// and change it.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem m_menu_file;
		private System.Windows.Forms.MenuItem m_readsim;
		private System.Windows.Forms.MenuItem m_export;
		private System.Windows.Forms.MenuItem m_import;
		private System.Windows.Forms.MenuItem m_menu_edit;
		private System.Windows.Forms.MenuItem m_new;
		private System.Windows.Forms.MenuItem m_edit;
		private System.Windows.Forms.MenuItem m_delete;
		private System.Windows.Forms.ListView m_list;
		private System.Windows.Forms.ColumnHeader m_name_column;
		private System.Windows.Forms.ColumnHeader m_phone_column;
		// Required designer variable.
		private System.ComponentModel.Container components = null;
		private SIMControl sim;

		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The callback lets SIMControl ask the user for a PIN through InputCHV without
			// depending on the form.
			sim = new SIMControl(new GetPIN(this.GetPIN));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.m_menu_file = new System.Windows.Forms.MenuItem();
			this.m_readsim = new System.Windows.Forms.MenuItem();
			this.m_export = new System.Windows.Forms.MenuItem();
			this.m_import = new System.Windows.Forms.MenuItem();
			this.m_menu_edit = new System.Windows.Forms.MenuItem();
			this.m_new = new System.Windows.Forms.MenuItem();
			this.m_edit = new System.Windows.Forms.MenuItem();
			this.m_delete = new System.Windows.Forms.MenuItem();
			this.m_list = new System.Windows.Forms.ListView();
			this.m_name_column = new System.Windows.Forms.ColumnHeader();
			this.m_phone_column = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.m_menu_file,
																					  this.m_menu_edit});
			// 
			// m_menu_file
			// 
			this.m_menu_file.Index = 0;
			this.m_menu_file.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.m_readsim,
																						this.m_export,
																						this.m_import});
			this.m_menu_file.Text = "&File";
			// 
			// m_readsim
			// 
			this.m_readsim.Index = 0;
			this.m_readsim.Text = "&Read SIM";
			this.m_readsim.Click += new System.EventHandler(this.m_readsim_Click);
			// 
			// m_export
			// 
			this.m_export.Index = 1;
			this.m_export.Text = "E&xport...";
			this.m_export.Click += new System.EventHandler(this.m_export_Click);
			// 
			// m_import
			// 
			this.m_import.Index = 2;
			this.m_import.Text = "&Import...";
			this.m_import.Click += new System.EventHandler(this.m_import_Click);
			// 
			// m_menu_edit
			// 
			this.m_menu_edit.Index = 1;
			this.m_menu_edit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.m_new,
																						this.m_edit,
																						this.m_delete});
			this.m_menu_edit.Text = "&Edit";
			// 
			// m_new
			// 
			this.m_new.Index = 0;
			this.m_new.Text = "&New";
			this.m_new.Click += new System.EventHandler(this.m_new_Click);
			// 
			// m_edit
			// 
			this.m_edit.Index = 1;
			this.m_edit.Text = "&Edit";
			this.m_edit.Click += new System.EventHandler(this.m_edit_Click);
			// 
			// m_delete
			// 
			this.m_delete.Index = 2;
			this.m_delete.Text = "&Delete";
			this.m_delete.Click += new System.EventHandler(this.m_delete_Click);
			// 
			// m_list
			// 
			this.m_list.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					 this.m_name_column,
																					 this.m_phone_column});
			this.m_list.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_list.FullRowSelect = true;
			this.m_list.HideSelection = false;
			this.m_list.MultiSelect = false;
			this.m_list.Name = "m_list";
			this.m_list.TabIndex = 0;
			this.m_list.View = System.Windows.Forms.View.Details;
			// 
			// m_name_column
			// 
			this.m_name_column.Text = "Name";
			this.m_name_column.Width = 160;
			// 
			// m_phone_column
			// 
			this.m_phone_column.Text = "Phone number";
			this.m_phone_column.Width = 180;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(360, 320);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_list});
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.Text = "SimEditor";
			this.Closed += new System.EventHandler(this.MainForm_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new MainForm());
		}

		#region Delegate methods
		/// <summary>
		/// Asks for the PIN with the tries left; null on Cancel.
		/// </summary>
		public string GetPIN(int remainingtries)
		{
			InputCHV input = new InputCHV(this);
			// The tries count is only shown; the entered text is returned unchecked, and an empty
			// box returns "" rather than null.
			input.m_text1.Text = "Please enter your PIN code (" + remainingtries + " tries left)";
			if (input.ShowForm(this) != DialogResult.OK)
				return null;
			return input.m_pin.Text;
		}

		/// <summary>
		/// Case labels must be constants, so SW_CHV_FAILED and SW_CHV_BLOCKED are constants that
		/// cannot equal 255 or 2. Any other code falls to the default, e.g. 4 (SDK_WRITE_ERROR)
		/// shows "Error 0x0004".
		/// </summary>
		public void ShowError(int e)
		{
			string message;
			switch (e)
			{
				case (int)INFUNLTD.ErrorCode.SDK_DEVICE_NOT_FOUND:
					message = "No card reader was found.";
					break;
				case (int)INFUNLTD.ErrorCode.SDK_READ_ERROR:
					message = "No SIM card answers. Is it in the reader?";
					break;
				case SIMControl.SW_CHV_FAILED:
					message = "The PIN was not verified.";
					break;
				case SIMControl.SW_CHV_BLOCKED:
					message = "The PIN is blocked.";
					break;
				default:
					message = "Error 0x" + e.ToString("X4");
					break;
			}
			MessageBox.Show(this, message, "SimEditor", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Lists the entries that are not empty, sorted by name.
		/// </summary>
		public void UpdateWindow()
		{
			ArrayList entries = new ArrayList();
			foreach (ADN adn in sim.ADNs)
				if (adn.ToStringArray() != null)
					entries.Add(adn);
			// ArrayList.Sort relies on ADN's own comparison, so ADN must implement IComparable or
			// the sort throws.
			entries.Sort();

			// BeginUpdate holds off redrawing until EndUpdate, so the list is redrawn once rather
			// than once per item.
			m_list.BeginUpdate();
			m_list.Items.Clear();
			foreach (ADN adn in entries)
			{
				ListViewItem item = new ListViewItem(adn.ToStringArray());
				// Tag keeps the ADN itself, which Edit, Delete and Export read back.
				item.Tag = adn;
				m_list.Items.Add(item);
			}
			m_list.EndUpdate();
		}
		#endregion

		#region Commands
		private void m_readsim_Click(object sender, System.EventArgs e)
		{
			// A failed read is reported, but the list is still rebuilt from whatever sim.ADNs
			// holds.
			int error = sim.InitializeSIM();
			if (error != 0)
				ShowError(error);
			UpdateWindow();
		}

		private void m_new_Click(object sender, System.EventArgs e)
		{
			// A new entry fills the first empty slot rather than appending; null means every
			// record is in use.
			ADN adn = FirstEmptyADN();
			if (adn == null)
				MessageBox.Show(this, "The SIM card is full.", "New entry");
			else
				EditADN(adn);
		}

		private void m_edit_Click(object sender, System.EventArgs e)
		{
			if (m_list.SelectedItems.Count > 0)
				EditADN((ADN)m_list.SelectedItems[0].Tag);
		}

		private void m_delete_Click(object sender, System.EventArgs e)
		{
			if (m_list.SelectedItems.Count == 0)
				return;
			ADN adn = (ADN)m_list.SelectedItems[0].Tag;
			// Clears the record in memory first; WriteADN then sends it to the card and refreshes
			// the list.
			adn.Delete();
			WriteADN(adn);
		}

		private void m_export_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = "Phone book (*.csv)|*.csv|All files (*.*)|*.*";
			if (dialog.ShowDialog(this) != DialogResult.OK)
				return;
			StreamWriter writer = new StreamWriter(dialog.FileName);
			// Only the listed, non-empty records are written, in the list's sorted order, one per
			// line.
			foreach (ListViewItem item in m_list.Items)
				writer.WriteLine(((ADN)item.Tag).ToCommaString());
			writer.Close();
		}

		/// <summary>
		/// Each line goes into the next empty record; FromCommaString reports a bad line itself.
		/// </summary>
		private void m_import_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "Phone book (*.csv)|*.csv|All files (*.*)|*.*";
			if (dialog.ShowDialog(this) != DialogResult.OK)
				return;
			StreamReader reader = new StreamReader(dialog.FileName);
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				ADN adn = FirstEmptyADN();
				if (adn == null)
				{
					MessageBox.Show(this, "The SIM card is full.", "Import");
					break;
				}
				// A zero result means the line was parsed; any other result skips the write and
				// the loop goes on with the next line.
				if (adn.FromCommaString(line) == 0)
				{
					// The byte cast keeps only the low 8 bits, so this relies on myIndex staying
					// within 0 to 255. The first failed write stops the import, and records
					// already written stay on the card.
					int error = sim.UpdateADN((byte)adn.myIndex, true);
					if (error != 0)
					{
						ShowError(error);
						break;
					}
				}
			}
			reader.Close();
			// Refreshes after the loop even when it stopped early.
			UpdateWindow();
		}

		private void MainForm_Closed(object sender, System.EventArgs e)
		{
			// Runs on every close, whether or not a device was opened.
			INFUNLTD.CloseDevice();
		}
		#endregion

		#region Helpers
		private ADN FirstEmptyADN()
		{
			// Scans in sim.ADNs order, so the lowest empty slot is chosen.
			foreach (ADN adn in sim.ADNs)
				if (adn.IsEmpty())
					return adn;
			return null;
		}

		/// <summary>
		/// Opens the editor; on Save the entry is written to the card.
		/// </summary>
		private void EditADN(ADN adn)
		{
			// In GSM 11.11 an ADN record is the name field plus 14 bytes, so a record length of 28
			// allows 14 name characters; a length of 14 or less gives 0 or less, and ADNEdit then
			// keeps its default. The dialog edits adn in place, so Cancel leaves it unchanged.
			ADNEdit edit = new ADNEdit(adn, this, SIMControl.ADNRecordLength - 14);
			if (edit.ShowDialog(this) == DialogResult.OK)
				WriteADN(adn);
		}

		private void WriteADN(ADN adn)
		{
			// Writes the record at adn.myIndex and refreshes the list whether or not the write
			// worked.
			int error = sim.UpdateADN((byte)adn.myIndex, true);
			if (error != 0)
				ShowError(error);
			UpdateWindow();
		}
		#endregion
	}
}
