/*
 * Warning page offering two ways forward when a free licence wasn't confirmed. Load resets
 * Program.dlgResult to DLG_OK, fills captions from the W1_ message keys and skins both buttons;
 * the buttons write 1 or 2 into dlgResult and close, and Program picks the next step from that
 * number after the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Activate
{
	/// <summary>
	/// Silver product whose free licence could not be confirmed by the server (licence status 5 or 6).
	/// Activate online sets dlgResult to 1, Register sets 2 (wizard from enrolment); closing leaves 0.
	/// </summary>
	public class FormWarning1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Never assigned by InitializeComponent here, so Dispose skips it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ButtonDemo.clsTranButton BtnOnline;
		private ButtonDemo.clsTranButton BtnRegister;
		private System.Windows.Forms.Label label_Title;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;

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
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.BtnOnline = new ButtonDemo.clsTranButton();
			this.BtnRegister = new ButtonDemo.clsTranButton();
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
			this.label_Title.Text = "Licence not confirmed";
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(53, 130);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(440, 45);
			this.label1.TabIndex = 1;
			this.label1.Text = "label1";
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Location = new System.Drawing.Point(53, 185);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(440, 45);
			this.label2.TabIndex = 2;
			this.label2.Text = "label2";
			// 
			// BtnOnline
			// 
			this.BtnOnline.BackColor = System.Drawing.SystemColors.Control;
			this.BtnOnline.IsTransparent = false;
			this.BtnOnline.Location = new System.Drawing.Point(379, 404);
			this.BtnOnline.Name = "BtnOnline";
			this.BtnOnline.Size = new System.Drawing.Size(96, 26);
			this.BtnOnline.TabIndex = 3;
			this.BtnOnline.Click += new System.EventHandler(this.BtnOnline_Click);
			// 
			// BtnRegister
			// 
			this.BtnRegister.BackColor = System.Drawing.SystemColors.Control;
			this.BtnRegister.IsTransparent = false;
			this.BtnRegister.Location = new System.Drawing.Point(485, 404);
			this.BtnRegister.Name = "BtnRegister";
			this.BtnRegister.Size = new System.Drawing.Size(96, 26);
			this.BtnRegister.TabIndex = 4;
			this.BtnRegister.Click += new System.EventHandler(this.BtnRegister_Click);
			// 
			// FormWarning1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = global::Activate.Properties.Resources.EWBG;
			this.ClientSize = new System.Drawing.Size(600, 445);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label_Title);
			this.Controls.Add(this.BtnRegister);
			this.Controls.Add(this.BtnOnline);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormWarning1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Licence Warning";
			this.Load += new System.EventHandler(this.FormWarning1_Load);
			this.ResumeLayout(false);

		}
		#endregion

		public FormWarning1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void FormWarning1_Load(object sender, System.EventArgs e)
		{
			// Reset first: dlgResult is shared across forms, and a close by the title bar must not
			// carry over a 1 or 2 from an earlier page.
			Program.dlgResult = (int)Program.DLG_RESULT.DLG_OK;

			//-------------
			this.Text             = Program.GetMsg("W1_TITLE");
			this.label_Title.Text = Program.GetMsg("W1_HEAD");
			this.label1.Text      = Program.GetMsg("W1_L1");
			this.label2.Text      = Program.GetMsg("W1_L2");
			this.BtnOnline.Text   = Program.GetMsg("W1_BTN_ONLINE");
			this.BtnRegister.Text = Program.GetMsg("W1_BTN_REGISTER");
			// Fixed pixel layout set in code: the 96-pixel Online button at x 379 ends at 475, 10
			// pixels left of Register at 485.
			this.ClientSize = new System.Drawing.Size(600, 445);
			this.BtnOnline.Size = new System.Drawing.Size(96, 26);
			// Same skin for both buttons: standard state images, red as TransparentKey, black
			// text, grey 105,105,105 when disabled.
			this.BtnOnline.FocusImage = Properties.Resources.StdBtn_Focus;
			this.BtnOnline.UnfocusImage = Properties.Resources.StdBtn_Unfocus;
			this.BtnOnline.DisableImage = Properties.Resources.StdBtn_Disable;
			this.BtnOnline.TransparentKey = System.Drawing.Color.Red;
			this.BtnOnline.BackColor = System.Drawing.Color.Transparent;
			this.BtnOnline.IsShowText = true;
			this.BtnOnline.UnfocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnOnline.FocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnOnline.DisableColor = System.Drawing.Color.FromArgb(105, 105, 105);
			this.BtnOnline.Left = 379;
			this.BtnOnline.Top = 404;
			this.BtnRegister.Size = new System.Drawing.Size(96, 26);
			this.BtnRegister.FocusImage = Properties.Resources.StdBtn_Focus;
			this.BtnRegister.UnfocusImage = Properties.Resources.StdBtn_Unfocus;
			this.BtnRegister.DisableImage = Properties.Resources.StdBtn_Disable;
			this.BtnRegister.TransparentKey = System.Drawing.Color.Red;
			this.BtnRegister.BackColor = System.Drawing.Color.Transparent;
			this.BtnRegister.IsShowText = true;
			this.BtnRegister.UnfocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnRegister.FocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnRegister.DisableColor = System.Drawing.Color.FromArgb(105, 105, 105);
			this.BtnRegister.Left = 485;
			this.BtnRegister.Top = 404;
		}

		private void BtnOnline_Click(object sender, System.EventArgs e)
		{
			Program.dlgResult = 1;	//Program opens FormActivate
			// Close hands control back to the code that showed this form, which then reads
			// dlgResult.
			this.Close();
		}

		private void BtnRegister_Click(object sender, System.EventArgs e)
		{
			Program.dlgResult = 2;	//wizard from step 2 (FormEnroll)
			// Register and Online differ only in the number written; neither touches the licence
			// itself here.
			this.Close();
		}
	}
}
