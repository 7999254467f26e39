/*
 * Asks whether to activate a product that isn't activated yet. Load resets the shared
 * Program.dlgResult to DLG_OK, fills the captions from Program.GetMsg and skins both buttons; each
 * button only writes dlgResult (Activate) or leaves it (Cancel) and closes, and Program acts on
 * the value after the form is gone.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Activate
{
	/// <summary>
	/// Shown before activation to a product that is not activated yet.
	/// Activate sets dlgResult to 1 (Program then opens FormActivate); Cancel or closing leaves 0.
	/// </summary>
	public class FormPreActivate : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stays null: InitializeComponent never assigns it, so Dispose skips it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ButtonDemo.clsTranButton BtnActivate;
		private ButtonDemo.clsTranButton BtnCancel;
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
			this.BtnActivate = new ButtonDemo.clsTranButton();
			this.BtnCancel = new ButtonDemo.clsTranButton();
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
			this.label_Title.Text = "Product Activation";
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
			// BtnCancel
			// 
			this.BtnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.BtnCancel.IsTransparent = false;
			this.BtnCancel.Location = new System.Drawing.Point(485, 404);
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new System.Drawing.Size(96, 26);
			this.BtnCancel.TabIndex = 4;
			this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
			// 
			// FormPreActivate
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = global::Activate.Properties.Resources.EWBG;
			this.ClientSize = new System.Drawing.Size(600, 445);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label_Title);
			this.Controls.Add(this.BtnCancel);
			this.Controls.Add(this.BtnActivate);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormPreActivate";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Product Activation";
			this.Load += new System.EventHandler(this.FormPreActivate_Load);
			this.ResumeLayout(false);

		}
		#endregion

		public FormPreActivate()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void FormPreActivate_Load(object sender, System.EventArgs e)
		{
			// Reset first because dlgResult is shared by every form; without it a value from an
			// earlier page would survive Cancel or a close by the title bar button.
			Program.dlgResult = (int)Program.DLG_RESULT.DLG_OK;

			//-------------
			this.Text             = Program.GetMsg("PRE_TITLE");
			this.label_Title.Text = Program.GetMsg("PRE_HEAD");
			this.label1.Text      = Program.GetMsg("PRE_L1");
			this.label2.Text      = Program.GetMsg("PRE_L2");
			this.BtnActivate.Text = Program.GetMsg("BTN_ACTIVATE");
			this.BtnCancel.Text   = Program.GetMsg("BTN_CANCEL");
			// Fixed sizes and positions set in code after the designer's; Activate at x 379 and
			// Cancel at 485 leave a 10-pixel gap between the 96-pixel buttons (379 + 96 = 475).
			this.ClientSize = new System.Drawing.Size(600, 445);
			this.BtnActivate.Size = new System.Drawing.Size(96, 26);
			// Both buttons take the same three state images and colours: red as TransparentKey,
			// black text when focused or not, grey 105,105,105 when disabled.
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
			this.BtnCancel.Size = new System.Drawing.Size(96, 26);
			this.BtnCancel.FocusImage = Properties.Resources.StdBtn_Focus;
			this.BtnCancel.UnfocusImage = Properties.Resources.StdBtn_Unfocus;
			this.BtnCancel.DisableImage = Properties.Resources.StdBtn_Disable;
			this.BtnCancel.TransparentKey = System.Drawing.Color.Red;
			this.BtnCancel.BackColor = System.Drawing.Color.Transparent;
			this.BtnCancel.IsShowText = true;
			this.BtnCancel.UnfocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnCancel.FocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnCancel.DisableColor = System.Drawing.Color.FromArgb(105, 105, 105);
			this.BtnCancel.Left = 485;
			this.BtnCancel.Top = 404;
		}

		private void BtnActivate_Click(object sender, System.EventArgs e)
		{
			Program.dlgResult = 1;	//Program opens FormActivate
			// Close returns control to the code that showed this form, which then reads dlgResult.
			this.Close();
		}

		private void BtnCancel_Click(object sender, System.EventArgs e)
		{
			//dlgResult stays 0: no activation
			this.Close();
		}
	}
}
