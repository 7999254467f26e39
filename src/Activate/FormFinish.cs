/*
 * Final wizard page: at load it fills every caption from Program.GetMsg by key, skins the single
 * Finish button and records DLG_OK in the shared Program.dlgResult. Pressing the button writes the
 * same value and closes the form, so Program sees DLG_OK whether the user clicks Finish or closes
 * the window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Activate
{
	/// <summary>
	/// Last page of the free-activation wizard: activation is finished.
	/// </summary>
	public class FormFinish : System.Windows.Forms.Form
	{
		/// <summary>
		/// Never assigned in InitializeComponent here, so Dispose finds it null and only the base
		/// form's disposal runs.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ButtonDemo.clsTranButton BtnFinish;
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
			this.BtnFinish = new ButtonDemo.clsTranButton();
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
			this.label_Title.Text = "Activation finished";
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
			// BtnFinish
			// 
			this.BtnFinish.BackColor = System.Drawing.SystemColors.Control;
			this.BtnFinish.IsTransparent = false;
			this.BtnFinish.Location = new System.Drawing.Point(485, 404);
			this.BtnFinish.Name = "BtnFinish";
			this.BtnFinish.Size = new System.Drawing.Size(96, 26);
			this.BtnFinish.TabIndex = 3;
			this.BtnFinish.Click += new System.EventHandler(this.BtnFinish_Click);
			// 
			// FormFinish
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = global::Activate.Properties.Resources.EWBG;
			this.ClientSize = new System.Drawing.Size(600, 445);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label_Title);
			this.Controls.Add(this.BtnFinish);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormFinish";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Activation finished";
			this.Load += new System.EventHandler(this.FormFinish_Load);
			this.ResumeLayout(false);

		}
		#endregion

		public FormFinish()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void FormFinish_Load(object sender, System.EventArgs e)
		{
			// Written first so the shared result is reset to DLG_OK even if the user closes the
			// form by its border instead of the button.
			Program.dlgResult = (int)Program.DLG_RESULT.DLG_OK;

			//-------------
			this.Text             = Program.GetMsg("FINISH_TITLE");
			this.label_Title.Text = Program.GetMsg("FINISH_HEAD");
			this.label1.Text      = Program.GetMsg("FINISH_L1");
			this.label2.Text      = Program.GetMsg("FINISH_L2");
			this.BtnFinish.Text   = Program.GetMsg("FINISH_BTN");
			// Fixed pixel values set again in code; any change to size or button position since
			// InitializeComponent is replaced by these numbers.
			this.ClientSize = new System.Drawing.Size(600, 445);
			this.BtnFinish.Size = new System.Drawing.Size(96, 26);
			this.BtnFinish.FocusImage = Properties.Resources.StdBtn_Focus;
			this.BtnFinish.UnfocusImage = Properties.Resources.StdBtn_Unfocus;
			this.BtnFinish.DisableImage = Properties.Resources.StdBtn_Disable;
			this.BtnFinish.TransparentKey = System.Drawing.Color.Red;
			this.BtnFinish.BackColor = System.Drawing.Color.Transparent;
			this.BtnFinish.IsShowText = true;
			this.BtnFinish.UnfocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnFinish.FocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnFinish.DisableColor = System.Drawing.Color.FromArgb(105, 105, 105);
			this.BtnFinish.Left = 485;
			this.BtnFinish.Top = 404;
		}

		private void BtnFinish_Click(object sender, System.EventArgs e)
		{
			Program.dlgResult = (int)Program.DLG_RESULT.DLG_OK;	//ends the wizard
			this.Close();
		}
	}
}
