/*
 * Shows the near-expiry licence warning with the day count passed in, and reports the user's
 * choice through Program.dlgResult, which the caller reads after the form closes. The constructor
 * stores the count. The Load handler then resets dlgResult, fills every text from Program.GetMsg
 * and styles both buttons. Activate writes 1 and closes; Later only closes, so the value set in
 * Load stands.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Activate
{
	/// <summary>
	/// Count-down warning: fewer than 30 days of the licence are left.
	/// Activate sets dlgResult to 1 (Program opens FormActivate); Later or closing leaves 0.
	/// </summary>
	public class FormWarning3 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private ButtonDemo.clsTranButton BtnActivate;
		private ButtonDemo.clsTranButton BtnLater;
		private System.Windows.Forms.Label label_Title;
		private System.Windows.Forms.Label label_Days;
		private System.Windows.Forms.Label label1;

		//Days left before the licence expires
		private ushort nDays;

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
			this.label_Title = new System.Windows.Forms.Label();
			this.label_Days = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.BtnActivate = new ButtonDemo.clsTranButton();
			this.BtnLater = new ButtonDemo.clsTranButton();
			this.SuspendLayout();
			// 
			// label_Title
			// 
			this.label_Title.BackColor = System.Drawing.Color.Transparent;
			this.label_Title.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label_Title.Location = new System.Drawing.Point(53, 81);
			this.label_Title.Name = "label_Title";
			this.label_Title.Size = new System.Drawing.Size(440, 29);
			this.label_Title.TabIndex = 0;
			this.label_Title.Text = "Licence expires soon";
			// 
			// label_Days
			// 
			this.label_Days.BackColor = System.Drawing.Color.Transparent;
			this.label_Days.Location = new System.Drawing.Point(53, 130);
			this.label_Days.Name = "label_Days";
			this.label_Days.Size = new System.Drawing.Size(440, 45);
			this.label_Days.TabIndex = 1;
			this.label_Days.Text = "label_Days";
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(53, 185);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(440, 45);
			this.label1.TabIndex = 2;
			this.label1.Text = "label1";
			// 
			// BtnActivate
			// 
			this.BtnActivate.BackColor = System.Drawing.SystemColors.Control;
			this.BtnActivate.IsTransparent = false;
			this.BtnActivate.Location = new System.Drawing.Point(379, 404);
			this.BtnActivate.Name = "BtnActivate";
			this.BtnActivate.Size = new System.Drawing.Size(96, 26);
			this.BtnActivate.TabIndex = 3;
			this.BtnActivate.Click += new System.EventHandler(this.BtnActivate_Click);
			// 
			// BtnLater
			// 
			this.BtnLater.BackColor = System.Drawing.SystemColors.Control;
			this.BtnLater.IsTransparent = false;
			this.BtnLater.Location = new System.Drawing.Point(485, 404);
			this.BtnLater.Name = "BtnLater";
			this.BtnLater.Size = new System.Drawing.Size(96, 26);
			this.BtnLater.TabIndex = 4;
			this.BtnLater.Click += new System.EventHandler(this.BtnLater_Click);
			// 
			// FormWarning3
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = global::Activate.Properties.Resources.EWBG;
			this.ClientSize = new System.Drawing.Size(600, 445);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label_Days);
			this.Controls.Add(this.label_Title);
			this.Controls.Add(this.BtnLater);
			this.Controls.Add(this.BtnActivate);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormWarning3";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Licence Warning";
			this.Load += new System.EventHandler(this.FormWarning3_Load);
			this.ResumeLayout(false);

		}
		#endregion

		public FormWarning3(ushort days)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Kept until Load, where it is formatted into label_Days; a ushort holds 0 to 65535,
			// so a negative count can never reach the text.
			nDays = days;
		}

		private void FormWarning3_Load(object sender, System.EventArgs e)
		{
			// Reset on each Load because dlgResult is shared program state and may still hold a
			// value left by an earlier dialog; without this, closing by the title bar could report
			// that stale choice.
			Program.dlgResult = (int)Program.DLG_RESULT.DLG_OK;

			//-------------
			this.Text             = Program.GetMsg("W3_TITLE");
			this.label_Title.Text = Program.GetMsg("W3_HEAD");
			// W3_DAYS is used as a format string: if it reads "{0} days left", nDays = 12 gives
			// "12 days left"; text without {0} drops the number, and a stray brace makes
			// string.Format throw FormatException.
			this.label_Days.Text  = string.Format(Program.GetMsg("W3_DAYS"), nDays);
			this.label1.Text      = Program.GetMsg("W3_L1");
			this.BtnActivate.Text = Program.GetMsg("BTN_ACTIVATE");
			this.BtnLater.Text    = Program.GetMsg("W3_BTN_LATER");
			// This size and the button sizes and positions below repeat the values from
			// InitializeComponent, applied again after the texts are set.
			this.ClientSize = new System.Drawing.Size(600, 445);
			this.BtnActivate.Size = new System.Drawing.Size(96, 26);
			this.BtnActivate.FocusImage = Properties.Resources.StdBtn_Focus;
			this.BtnActivate.UnfocusImage = Properties.Resources.StdBtn_Unfocus;
			this.BtnActivate.DisableImage = Properties.Resources.StdBtn_Disable;
			this.BtnActivate.TransparentKey = System.Drawing.Color.Red;
			this.BtnActivate.BackColor = System.Drawing.Color.Transparent;
			this.BtnActivate.IsShowText = true;
			this.BtnActivate.UnfocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnActivate.FocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnActivate.DisableColor = System.Drawing.Color.FromArgb(105, 105, 105);
			this.BtnActivate.Left = 379;
			this.BtnActivate.Top = 404;
			this.BtnLater.Size = new System.Drawing.Size(96, 26);
			this.BtnLater.FocusImage = Properties.Resources.StdBtn_Focus;
			this.BtnLater.UnfocusImage = Properties.Resources.StdBtn_Unfocus;
			this.BtnLater.DisableImage = Properties.Resources.StdBtn_Disable;
			this.BtnLater.TransparentKey = System.Drawing.Color.Red;
			this.BtnLater.BackColor = System.Drawing.Color.Transparent;
			this.BtnLater.IsShowText = true;
			this.BtnLater.UnfocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnLater.FocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnLater.DisableColor = System.Drawing.Color.FromArgb(105, 105, 105);
			this.BtnLater.Left = 485;
			this.BtnLater.Top = 404;
		}

		private void BtnActivate_Click(object sender, System.EventArgs e)
		{
			// Set before Close so the value is already in place when the caller reads it after the
			// form has closed.
			Program.dlgResult = 1;	//Program opens FormActivate
			this.Close();
		}

		private void BtnLater_Click(object sender, System.EventArgs e)
		{
			//dlgResult stays 0: remind later
			this.Close();
		}
	}
}
