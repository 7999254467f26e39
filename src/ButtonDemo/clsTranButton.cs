/*
 * A UserControl that draws a button from one of three bitmaps and text colours chosen by state
 * (Unfocus, Focus, Disable). A child Label shows the caption. Mouse enter and leave on either the
 * control or the label switch between Focus and Unfocus unless the button is disabled. Setting
 * Enabled picks Unfocus or Disable, and Draw applies the state's bitmap as BackgroundImage on each
 * Paint. Clicks on the label are forwarded to OnClick so Click fires across the whole surface.
 * Images, colours and text are write-only properties the host sets before display.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms ;

namespace ButtonDemo
{
	public class clsTranButton : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.Label lblText = new System.Windows.Forms.Label();
        private Color cTransparentKey = Color.White;
        private Color clrUnfocus  = new Color();
        private Color clrFocus  = new Color();
        private Color clrDisable = new Color();
        private System.ComponentModel.IContainer components;

		#region enum
		public enum ButtonStatus
		{
			Unfocus,
			Focus,
			Disable,
		};
		#endregion

		#region Properties

		/// <summary>
		/// When true, Draw calls MakeTransparent with cTransparentKey on the current bitmap each
		/// time, changing that bitmap object itself.
		/// </summary>
		private bool blnIsTransparent = false;
		public bool IsTransparent
		{
			set{this.blnIsTransparent=value;}
			get{return this.blnIsTransparent;}
		}
		public Color TransparentKey
		{
			set{this.cTransparentKey=value;}
		}
		/// <summary>
		/// 滑鼠焦點觸碰到按鈕時，顯示的圖檔
		/// </summary>
		private System.Drawing.Bitmap bFocus;
		public System.Drawing.Bitmap FocusImage
		{
			set{this.bFocus=value;}
		}
		/// <summary>
		/// 滑鼠焦點未觸碰到按鈕時，顯示的圖檔
		/// </summary>
		private System.Drawing.Bitmap bUnfocus;
		public System.Drawing.Bitmap UnfocusImage
		{
			set{this.bUnfocus=value;}
		}

		private System.Drawing.Bitmap bDisable;
		public System.Drawing.Bitmap DisableImage
		{
			set{this.bDisable=value;}
		}
		/// <summary>
		/// 鎖定按鈕
		/// </summary>
		public new bool Enabled
		{
			set
			{
				base.Enabled = value;
				if( value == true )
					bStatus = ButtonStatus.Unfocus;
				else
					bStatus = ButtonStatus.Disable;

				Draw();
			}
			get{return base.Enabled;}
		}
		public bool IsShowText
		{
			set{this.lblText.Visible = value;}
		}
		public new string Text
		{
			set{this.lblText.Text = value;}
		}
		public Color UnfocusColor
		{
			set
			{
				clrUnfocus = value;
			}
		}
		public Color FocusColor
		{
			set
			{
				clrFocus = value;
			}
		}
		public Color DisableColor
		{
			set
			{
				clrDisable = value;
			}
		}
		/// <summary>
		/// bStatus starts as Unfocus, the first enum value, so a button whose Enabled is never set
		/// draws bUnfocus.
		/// </summary>
		private ButtonStatus bStatus;
		/// <summary>
		/// The label is given the same size as the control so it covers it, which is why its mouse
		/// and click events are also wired up.
		/// </summary>
		public new Size Size
		{
			set
			{
				this.lblText.Size = value;
				this.Width = value.Width;
				this.Height = value.Height;
			}
		}

		public Font Font
		{
			set{this.lblText.Font = value;}
		}
		public new ContentAlignment TextAlign
		{
			set{this.lblText.TextAlign = value;}
		}
		#endregion

		#region Constructors
		public clsTranButton()
		{
			// The defaults are white text for the normal and hover states and grey (105,105,105)
			// when disabled; a host can override them.
			UnfocusColor =  Color.FromArgb(255,255,255);
			FocusColor = Color.FromArgb(255,255,255);
			DisableColor = Color.FromArgb(105,105,105);
			this.BackgroundImageLayout = ImageLayout.Stretch;

			InitializeComponent();
		}
		#endregion

		#region 內部函數
        /// <summary> 
        /// 清除所有正在使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null ) 
                    components.Dispose();
            }
            base.Dispose( disposing );
        }


        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器 
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Size = new System.Drawing.Size(96, 26);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TranButton_Paint);
            this.MouseEnter += new System.EventHandler(this.TranButton_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.TranButton_MouseLeave);

            this.lblText.AutoSize = false;
            this.lblText.Font = new System.Drawing.Font("Arial", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblText.Top = 0;
            this.lblText.Left = 0;
            this.lblText.MouseEnter += new System.EventHandler(this.TranButton_MouseEnter);
            this.lblText.MouseLeave += new System.EventHandler(this.TranButton_MouseLeave);
            this.lblText.Click += new System.EventHandler(this.lblText_Click);
            this.Controls.Add(this.lblText);
        }

        private void lblText_Click(object sender, EventArgs e)
        {
            this.OnClick(e);
        }

		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);
		}
		#region Action
        private void TranButton_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
			Draw();
        }
		private void TranButton_MouseEnter(object sender, System.EventArgs e)
		{
			// While disabled, hover does not change the state, so the Disable image stays.
			if(bStatus == ButtonStatus.Disable)
				return;
			bStatus = ButtonStatus.Focus;
			Draw();
		}
		private void TranButton_MouseLeave(object sender, System.EventArgs e)
		{
			if(bStatus == ButtonStatus.Disable)
				return;
			bStatus = ButtonStatus.Unfocus;
			Draw();
		}
        #endregion
		/// <summary>
		/// If the state's bitmap is null, nothing is changed, so the previous background image and
		/// text colour remain.
		/// </summary>
		private void Draw()
		{
			switch(bStatus)
			{
				case ButtonStatus.Unfocus:
					if(bUnfocus!=null)
					{
						if(blnIsTransparent==true)
							bUnfocus.MakeTransparent(cTransparentKey);
						lblText.ForeColor = this.clrUnfocus;
						this.BackgroundImage = bUnfocus;
					}
					return ;
				case ButtonStatus.Focus:
					if(bFocus!=null)
					{
						if(blnIsTransparent==true)
							bFocus.MakeTransparent(cTransparentKey);
						lblText.ForeColor = this.clrFocus;
						this.BackgroundImage = bFocus;
					}
					return ;
				case ButtonStatus.Disable:
					if(bDisable!=null)
					{
						if(blnIsTransparent==true)
							bDisable.MakeTransparent(cTransparentKey);
						lblText.ForeColor = this.clrDisable;
						this.BackgroundImage = bDisable;
					}
					return ;

			}
		}
		#endregion
	}
}
