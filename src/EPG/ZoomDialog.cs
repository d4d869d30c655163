/*
 * A zoom dialog built from one slider and minus/plus buttons. The caller sets the range and step
 * with SetValue, listens for ZoomChanged and reads Value. ZoomChanged fires on every slider value
 * change, whether it comes from dragging or from the buttons. The close button sets DialogResult
 * to OK and closes the dialog.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.EPG
{
	class ZoomDialog : PSDialog
	{
		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.zoomSliderBar = new daldenia.PSResourceLib.Controls.PSSliderBar();
			this.zoomOutButton = new daldenia.PSResourceLib.Controls.PSImageButton();
			this.zoomInButton = new daldenia.PSResourceLib.Controls.PSImageButton();
			this.closeButton = new daldenia.PSResourceLib.Controls.PSButton();
			this.SuspendLayout();
			// 
			// zoomSliderBar
			// 
			this.zoomSliderBar.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.BD, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.zoomSliderBar.Location = new System.Drawing.Point(48, 120);
			this.zoomSliderBar.Maximum = 0;
			this.zoomSliderBar.Name = "zoomSliderBar";
			this.zoomSliderBar.ResourceName = "epgZoomDlg/zoomSlider";
			this.zoomSliderBar.Selectable = false;
			this.zoomSliderBar.Size = new System.Drawing.Size(336, 48);
			this.zoomSliderBar.SmallChange = 0;
			this.zoomSliderBar.TabIndex = 3;
			this.zoomSliderBar.ValueChanged += new System.EventHandler(this.zoomSliderBar_ValueChanged);
			// 
			// zoomOutButton
			// 
			this.zoomOutButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.BD, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.zoomOutButton.Location = new System.Drawing.Point(48, 192);
			this.zoomOutButton.Name = "zoomOutButton";
			this.zoomOutButton.ResourceName = "ButtonMinus";
			this.zoomOutButton.Selectable = true;
			this.zoomOutButton.Size = new System.Drawing.Size(96, 72);
			this.zoomOutButton.TabIndex = 0;
			this.zoomOutButton.Click += new System.EventHandler(this.zoomOutButton_Click);
			// 
			// zoomInButton
			// 
			this.zoomInButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.BD, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.zoomInButton.Location = new System.Drawing.Point(288, 192);
			this.zoomInButton.Name = "zoomInButton";
			this.zoomInButton.ResourceName = "ButtonPlus";
			this.zoomInButton.Selectable = true;
			this.zoomInButton.Size = new System.Drawing.Size(96, 72);
			this.zoomInButton.TabIndex = 1;
			this.zoomInButton.Click += new System.EventHandler(this.zoomInButton_Click);
			// 
			// closeButton
			// 
			this.closeButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.BD, 28F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.closeButton.Icon = null;
			this.closeButton.Location = new System.Drawing.Point(192, 288);
			this.closeButton.Name = "closeButton";
			this.closeButton.Selectable = true;
			this.closeButton.Size = new System.Drawing.Size(192, 72);
			this.closeButton.TabIndex = 2;
			this.closeButton.Text = "閉じる";
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// ZoomDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(434, 410);
			this.Controls.Add(this.zoomSliderBar);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.zoomInButton);
			this.Controls.Add(this.zoomOutButton);
			this.Name = "ZoomDialog";
			this.Text = "表示の拡大/縮小";
			this.Controls.SetChildIndex(this.zoomOutButton, 0);
			this.Controls.SetChildIndex(this.zoomInButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.zoomSliderBar, 0);
			this.ResumeLayout(false);

		}
		#endregion

		private System.ComponentModel.IContainer components = null;
		private daldenia.PSResourceLib.Controls.PSSliderBar zoomSliderBar;
		private daldenia.PSResourceLib.Controls.PSImageButton zoomOutButton;
		private daldenia.PSResourceLib.Controls.PSImageButton zoomInButton;
		private daldenia.PSResourceLib.Controls.PSButton closeButton;

		private void closeBut_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		public event System.EventHandler ZoomChanged;

		private void zoomSliderBar_ValueChanged(object sender, System.EventArgs e)
		{
			// Raised for every slider change, including those caused by the buttons.
			if (ZoomChanged != null)
				ZoomChanged(this, EventArgs.Empty);
		}

		public ZoomDialog()
		{
			InitializeComponent();

			// Setting resource controls.
			if (PSResource.Initialized)
			{
				// Skipped when the resource system is not initialized, which leaves the slider
				// with only its designer settings.
				ResControl parentRes = PSResource.Instance.GetControl("epgZoomDlg");
				zoomSliderBar.AttachResource(parentRes.GetSubControl("zoomSlider"));
			}
		}

		public void SetValue(int min, int max, int cur, int step)
		{
			zoomSliderBar.Maximum = max;
			zoomSliderBar.Minimum = min;
			zoomSliderBar.Value = cur;
			// step is the number of button presses across the range, truncated by integer
			// division. For example, min 0, max 100 and step 10 give a SmallChange of 10. A step
			// of 0 throws DivideByZeroException.
			zoomSliderBar.SmallChange = (zoomSliderBar.Maximum - zoomSliderBar.Minimum) / step;
		}

		public int Value
		{
			get { return zoomSliderBar.Value; }
		}

		private void zoomOutButton_Click(object sender, System.EventArgs e)
		{
			// Moves the slider by one SmallChange. Setting Value raises ValueChanged, so this path
			// also fires ZoomChanged.
			zoomSliderBar.Value -= zoomSliderBar.SmallChange;
		}

		private void zoomInButton_Click(object sender, System.EventArgs e)
		{
			zoomSliderBar.Value += zoomSliderBar.SmallChange;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void closeButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
