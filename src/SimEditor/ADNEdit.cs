/*
 * A modal dialog that edits one phone book record in place. The constructor copies the ADN's name
 * and number into the two text boxes, Save copies them back before closing, and Cancel closes
 * without touching the record. The buttons carry DialogResult.OK and Cancel, and MainForm tests
 * that result to decide whether to write the record to the card.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SimEditor
{
	public class ADNEdit : System.Windows.Forms.Form
	{
		public System.Windows.Forms.TextBox m_name;
		public System.Windows.Forms.TextBox m_phonenumber;
		private System.Windows.Forms.Label m_name_label;
		private System.Windows.Forms.Label m_phone_label;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button m_save;
		private System.Windows.Forms.Button m_cancel;
		// Required designer variable.
		private System.ComponentModel.Container components = null;
		private ADN adn;

		public ADNEdit(ADN adn, MainForm owner, int NameLen)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.adn = adn;
			m_name.Text = adn.Name;
			m_phonenumber.Text = adn.PhoneNo;
			// A NameLen of 0 or less keeps the designer's limit of 15 characters.
			if (NameLen > 0) m_name.MaxLength = NameLen;
			// Centers on the owner, e.g. an owner at X=100 that is 400 wide, with a dialog 214
			// wide, gives 100 + 186/2 = 193.
			int xp = owner.Location.X + (owner.Width - this.Width) / 2;
			int yp = owner.Location.Y + (owner.Height - this.Height) / 2;
			this.Location = new Point(xp, yp);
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ADNEdit));
			this.m_name = new System.Windows.Forms.TextBox();
			this.m_phonenumber = new System.Windows.Forms.TextBox();
			this.m_name_label = new System.Windows.Forms.Label();
			this.m_phone_label = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_cancel = new System.Windows.Forms.Button();
			this.m_save = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_name
			// 
			this.m_name.Location = new System.Drawing.Point(16, 32);
			this.m_name.MaxLength = 15;
			this.m_name.Name = "m_name";
			this.m_name.Size = new System.Drawing.Size(144, 20);
			this.m_name.TabIndex = 0;
			this.m_name.Text = "textBox1";
			// 
			// m_phonenumber
			// 
			this.m_phonenumber.Location = new System.Drawing.Point(16, 80);
			this.m_phonenumber.MaxLength = 21;
			this.m_phonenumber.Name = "m_phonenumber";
			this.m_phonenumber.Size = new System.Drawing.Size(144, 20);
			this.m_phonenumber.TabIndex = 1;
			this.m_phonenumber.Text = "textBox2";
			this.m_phonenumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ADNEdit_KeyPress);
			this.m_phonenumber.TextChanged += new System.EventHandler(this.m_phonenumber_TextChanged);
			// 
			// m_name_label
			// 
			this.m_name_label.Location = new System.Drawing.Point(12, 16);
			this.m_name_label.Name = "m_name_label";
			this.m_name_label.Size = new System.Drawing.Size(100, 16);
			this.m_name_label.TabIndex = 2;
			this.m_name_label.Text = "Name";
			// 
			// m_phone_label
			// 
			this.m_phone_label.Location = new System.Drawing.Point(12, 66);
			this.m_phone_label.Name = "m_phone_label";
			this.m_phone_label.Size = new System.Drawing.Size(100, 16);
			this.m_phone_label.TabIndex = 3;
			this.m_phone_label.Text = "Phone number";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.m_cancel,
																					this.m_save,
																					this.m_name_label,
																					this.m_name,
																					this.m_phonenumber,
																					this.m_phone_label});
			this.groupBox1.Location = new System.Drawing.Point(0, -4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(208, 162);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
			// 
			// m_cancel
			// 
			this.m_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_cancel.Location = new System.Drawing.Point(111, 120);
			this.m_cancel.Name = "m_cancel";
			this.m_cancel.TabIndex = 5;
			this.m_cancel.Text = "Cancel";
			this.m_cancel.Click += new System.EventHandler(this.m_cancel_Click);
			// 
			// m_save
			// 
			this.m_save.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_save.Location = new System.Drawing.Point(23, 120);
			this.m_save.Name = "m_save";
			this.m_save.TabIndex = 4;
			this.m_save.Text = "Save";
			this.m_save.Click += new System.EventHandler(this.m_save_Click);
			// 
			// ADNEdit
			// 
			this.AcceptButton = this.m_save;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_cancel;
			this.ClientSize = new System.Drawing.Size(208, 159);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ADNEdit";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit";
			this.Load += new System.EventHandler(this.ADNEdit_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void groupBox1_Enter(object sender, System.EventArgs e)
		{
		
		}

		private void m_save_Click(object sender, System.EventArgs e)
		{
			adn.Name = m_name.Text;
			adn.PhoneNo = m_phonenumber.Text;
			Close();
		}

		private void m_cancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void ADNEdit_Load(object sender, System.EventArgs e)
		{
		
		}
		
		/// <summary>
		/// Accepts digits, backspace (8), +, *, # and a, b, c in either case; setting Handled
		/// swallows every other typed character.
		/// </summary>
		private void ADNEdit_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if ((e.KeyChar<'0' || e.KeyChar>'9') && (e.KeyChar!=8) && (e.KeyChar!='+')
				&& (e.KeyChar!='*') && (e.KeyChar!='#')
				&& (e.KeyChar!='a') && (e.KeyChar!='b') && (e.KeyChar!='c')
				&& (e.KeyChar!='A') && (e.KeyChar!='B') && (e.KeyChar!='C'))
			{
				e.Handled = true;
			}
		}

		private void m_phonenumber_TextChanged(object sender, System.EventArgs e)
		{
		
		}

	}
}
