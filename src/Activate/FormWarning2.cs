/*
 * Warning page for an expired licence, built the same way as the other wizard pages: Load resets
 * the shared Program.dlgResult to DLG_OK, fills captions from the W2_ message keys and skins the
 * two buttons. Each button only writes a number into dlgResult and closes; the choice between
 * online activation and the free wizard is made by Program after the form has closed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Activate
{
	/// <summary>
	/// Licence of a non-Silver product has expired (licence status 5 or 6).
	/// Activate online sets dlgResult to 1, Free activation sets 2 (wizard from FormWelcome); closing leaves 0.
	/// </summary>
	public class FormWarning2 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Never assigned by InitializeComponent here, so Dispose only reaches base.Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ButtonDemo.clsTranButton BtnOnline;
		private ButtonDemo.clsTranButton BtnFree;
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
			this.BtnFree = new ButtonDemo.clsTranButton();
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
			this.label_Title.Text = "Licence expired";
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
			// BtnFree
			// 
			this.BtnFree.BackColor = System.Drawing.SystemColors.Control;
			this.BtnFree.IsTransparent = false;
			this.BtnFree.Location = new System.Drawing.Point(485, 404);
			this.BtnFree.Name = "BtnFree";
			this.BtnFree.Size = new System.Drawing.Size(96, 26);
			this.BtnFree.TabIndex = 4;
			this.BtnFree.Click += new System.EventHandler(this.BtnFree_Click);
			// 
			// FormWarning2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = global::Activate.Properties.Resources.EWBG;
			this.ClientSize = new System.Drawing.Size(600, 445);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label_Title);
			this.Controls.Add(this.BtnFree);
			this.Controls.Add(this.BtnOnline);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormWarning2";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Licence Warning";
			this.Load += new System.EventHandler(this.FormWarning2_Load);
			this.ResumeLayout(false);

		}
		#endregion

		public FormWarning2()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void FormWarning2_Load(object sender, System.EventArgs e)
		{
			// Without this reset a 1 or 2 left in the shared dlgResult by an earlier form would
			// survive a close by the title bar.
			Program.dlgResult = (int)Program.DLG_RESULT.DLG_OK;

			//-------------
			this.Text             = Program.GetMsg("W2_TITLE");
			this.label_Title.Text = Program.GetMsg("W2_HEAD");
			this.label1.Text      = Program.GetMsg("W2_L1");
			this.label2.Text      = Program.GetMsg("W2_L2");
			this.BtnOnline.Text   = Program.GetMsg("W2_BTN_ONLINE");
			this.BtnFree.Text     = Program.GetMsg("W2_BTN_FREE");
			// Size and button positions set again as fixed pixels; Online spans x 379 to 475,
			// leaving 10 pixels before Free at 485.
			this.ClientSize = new System.Drawing.Size(600, 445);
			this.BtnOnline.Size = new System.Drawing.Size(96, 26);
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
			// The Free button gets the same state images, red TransparentKey and black/grey text
			// colours as Online above.
			this.BtnFree.Size = new System.Drawing.Size(96, 26);
			this.BtnFree.FocusImage = Properties.Resources.StdBtn_Focus;
			this.BtnFree.UnfocusImage = Properties.Resources.StdBtn_Unfocus;
			this.BtnFree.DisableImage = Properties.Resources.StdBtn_Disable;
			this.BtnFree.TransparentKey = System.Drawing.Color.Red;
			this.BtnFree.BackColor = System.Drawing.Color.Transparent;
			this.BtnFree.IsShowText = true;
			this.BtnFree.UnfocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnFree.FocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnFree.DisableColor = System.Drawing.Color.FromArgb(105, 105, 105);
			this.BtnFree.Left = 485;
			this.BtnFree.Top = 404;
		}

		private void BtnOnline_Click(object sender, System.EventArgs e)
		{
			Program.dlgResult = 1;	//Program opens FormActivate
			// Close returns control to the code that showed this form; the value set above is what
			// it then reads.
			this.Close();
		}

		private void BtnFree_Click(object sender, System.EventArgs e)
		{
			Program.dlgResult = 2;	//Program runs the free-activation wizard from FormWelcome
			// No licence work happens on this form; both buttons only choose the next step.
			this.Close();
		}
	}
}
