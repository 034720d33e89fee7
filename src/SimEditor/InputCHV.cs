/*
 * A small modal PIN prompt: MainForm.GetPIN sets the prompt text, shows the dialog through
 * ShowForm and reads m_pin after OK. The box masks input with '*' and holds up to 8 characters.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SimEditor
{
	public class InputCHV : System.Windows.Forms.Form
	{
		public System.Windows.Forms.TextBox m_pin;
		public System.Windows.Forms.Label m_text1;
		private System.Windows.Forms.Button m_ok;
		private System.Windows.Forms.Button m_cancel;
		private System.Windows.Forms.GroupBox groupBox1;
		private MainForm Owner;
		// Required designer variable.
		private System.ComponentModel.Container components = null;

		public InputCHV(MainForm owner)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// KeyPreview lets the form's KeyPress handler see each key before m_pin does, so the
			// digit filter applies to the box.
			KeyPreview = true;
			this.KeyDown += new KeyEventHandler(this.InputCHV_KeyDown);
			this.KeyPress += new KeyPressEventHandler(this.InputCHV_KeyPress);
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
			this.m_pin = new System.Windows.Forms.TextBox();
			this.m_text1 = new System.Windows.Forms.Label();
			this.m_ok = new System.Windows.Forms.Button();
			this.m_cancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pin
			// 
			this.m_pin.Location = new System.Drawing.Point(60, 56);
			this.m_pin.MaxLength = 8;
			this.m_pin.Name = "m_pin";
			this.m_pin.PasswordChar = '*';
			this.m_pin.TabIndex = 0;
			this.m_pin.Text = "";
			// 
			// m_text1
			// 
			this.m_text1.Location = new System.Drawing.Point(29, 16);
			this.m_text1.Name = "m_text1";
			this.m_text1.Size = new System.Drawing.Size(179, 32);
			this.m_text1.TabIndex = 1;
			this.m_text1.Text = "Please enter your PIN code";
			// 
			// m_ok
			// 
			this.m_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_ok.Location = new System.Drawing.Point(29, 88);
			this.m_ok.Name = "m_ok";
			this.m_ok.TabIndex = 1;
			this.m_ok.Text = "OK";
			this.m_ok.Click += new System.EventHandler(this.m_ok_Click);
			// 
			// m_cancel
			// 
			this.m_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_cancel.Location = new System.Drawing.Point(117, 88);
			this.m_cancel.Name = "m_cancel";
			this.m_cancel.TabIndex = 2;
			this.m_cancel.Text = "Cancel";
			this.m_cancel.Click += new System.EventHandler(this.m_cancel_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.m_text1,
																					this.m_ok,
																					this.m_cancel,
																					this.m_pin
																				});
			this.groupBox1.Location = new System.Drawing.Point(0, -4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(220, 128);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			// 
			// InputCHV
			// 
			this.AcceptButton = this.m_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_cancel;
			this.ClientSize = new System.Drawing.Size(220, 125);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox1,
																		  });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InputCHV";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Enter PIN";
			this.Load += new System.EventHandler(this.InputCHV_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void m_ok_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void m_cancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Returns the result of the modal ShowDialog, which is OK or Cancel as set on the two
		/// buttons.
		/// </summary>
		public DialogResult ShowForm(Form form)
		{
			this.CenterToParent();
			return ShowDialog(form);
		}

		private void InputCHV_Load(object sender, System.EventArgs e)
		{
		}

		private void InputCHV_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}
		
		/// <summary>
		/// Only digits and backspace (8) get through; setting Handled keeps any other character out
		/// of m_pin.
		/// </summary>
		private void InputCHV_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if ((e.KeyChar<'0' || e.KeyChar>'9') && (e.KeyChar!=8))
			{
				e.Handled = true;
			}
		}

	}
}
