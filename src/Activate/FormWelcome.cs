/*
 * Shows the opening page of the activation wizard and hands control back through
 * Program.dlgResult. Load resets dlgResult, fills every text from Program.GetMsg and styles the
 * Next button. Clicking Next writes 2 and closes; closing the window any other way leaves the
 * value set in Load, which the caller can tell apart from 2.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Activate
{
	/// <summary>
	/// First page of the free-activation wizard.
	/// </summary>
	public class FormWelcome : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private ButtonDemo.clsTranButton BtnNext;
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
			this.BtnNext = new ButtonDemo.clsTranButton();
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
			this.label_Title.Text = "Welcome";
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
			// BtnNext
			// 
			this.BtnNext.BackColor = System.Drawing.SystemColors.Control;
			this.BtnNext.IsTransparent = false;
			this.BtnNext.Location = new System.Drawing.Point(485, 404);
			this.BtnNext.Name = "BtnNext";
			this.BtnNext.Size = new System.Drawing.Size(96, 26);
			this.BtnNext.TabIndex = 3;
			this.BtnNext.Click += new System.EventHandler(this.BtnNext_Click);
			// 
			// FormWelcome
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = global::Activate.Properties.Resources.EWBG;
			this.ClientSize = new System.Drawing.Size(600, 445);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label_Title);
			this.Controls.Add(this.BtnNext);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormWelcome";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Welcome";
			this.Load += new System.EventHandler(this.FormWelcome_Load);
			this.ResumeLayout(false);

		}
		#endregion

		public FormWelcome()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void FormWelcome_Load(object sender, System.EventArgs e)
		{
			// Reset on every Load so that a value left in the shared dlgResult by an earlier
			// dialog can't pass for a Next click.
			Program.dlgResult = (int)Program.DLG_RESULT.DLG_OK;

			//-------------
			this.Text             = Program.GetMsg("WELCOME_TITLE");
			this.label_Title.Text = Program.GetMsg("WELCOME_HEAD");
			this.label1.Text      = Program.GetMsg("WELCOME_L1");
			this.label2.Text      = Program.GetMsg("WELCOME_L2");
			this.BtnNext.Text     = Program.GetMsg("WELCOME_NEXT");
			// These repeat the designer's size and position after the texts are set; BtnNext sits
			// at the same spot, 485,404, as the Later button of FormWarning3.
			this.ClientSize = new System.Drawing.Size(600, 445);
			this.BtnNext.Size = new System.Drawing.Size(96, 26);
			this.BtnNext.FocusImage = Properties.Resources.StdBtn_Focus;
			this.BtnNext.UnfocusImage = Properties.Resources.StdBtn_Unfocus;
			this.BtnNext.DisableImage = Properties.Resources.StdBtn_Disable;
			this.BtnNext.TransparentKey = System.Drawing.Color.Red;
			this.BtnNext.BackColor = System.Drawing.Color.Transparent;
			this.BtnNext.IsShowText = true;
			this.BtnNext.UnfocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnNext.FocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnNext.DisableColor = System.Drawing.Color.FromArgb(105, 105, 105);
			this.BtnNext.Left = 485;
			this.BtnNext.Top = 404;
		}

		private void BtnNext_Click(object sender, System.EventArgs e)
		{
			// The caller must treat 2 as the go-on signal; it differs from the 1 that FormWarning3
			// writes for Activate.
			Program.dlgResult = 2;	//wizard step 2: FormEnroll (no DLG_RESULT member for it)
			this.Close();
		}
	}
}
