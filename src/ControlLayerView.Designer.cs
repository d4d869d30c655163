using System;
using System.Drawing;

namespace daldenia.PSXDTV
{
    internal class ControlLayerView : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Form rootForm_ = null;
        private System.Drawing.StringFormat leftFmt_ = null;
        private System.Drawing.StringFormat rightFmt_ = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を、破棄しない場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ControlLayerView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(594, 422);
            this.Name = "ControlLayerView";
            this.Text = "ControlLayerView";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ControlLayerView_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ControlLayerView_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ControlLayerView_MouseDown);
            this.Resize += new System.EventHandler(this.ControlLayerView_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Drawing.Brush focusBrush_    = System.Drawing.Brushes.Blue;
        private System.Drawing.Brush disposeBrush_  = System.Drawing.Brushes.DarkRed;
        private System.Drawing.Brush canSelectBrush_= System.Drawing.Brushes.ForestGreen;
        private System.Drawing.Brush visibleBrush_  = System.Drawing.Brushes.Black;
        private System.Drawing.Brush hideBrush_     = System.Drawing.Brushes.Gray;

        private System.Drawing.Font nrmFont_ = 
            new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 
                10, 
                System.Drawing.FontStyle.Regular);
        private System.Drawing.Font boldFont_ = 
            new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 
                10, 
                System.Drawing.FontStyle.Italic|System.Drawing.FontStyle.Bold);

        private System.Windows.Forms.Timer updateTimer_ = new System.Windows.Forms.Timer();

        public ControlLayerView() 
        {
            InitializeComponent();
        }

        public ControlLayerView(System.Windows.Forms.Form rootForm) : this()
        {
            rootForm_ = rootForm;

            leftFmt_ = new System.Drawing.StringFormat();
            leftFmt_.LineAlignment = System.Drawing.StringAlignment.Center;
            leftFmt_.Alignment = System.Drawing.StringAlignment.Near;
            leftFmt_.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            leftFmt_.FormatFlags = System.Drawing.StringFormatFlags.NoWrap | System.Drawing.StringFormatFlags.NoClip;

            rightFmt_ = new System.Drawing.StringFormat();
            rightFmt_.LineAlignment = System.Drawing.StringAlignment.Center;
            rightFmt_.Alignment = System.Drawing.StringAlignment.Far;
            rightFmt_.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
            rightFmt_.FormatFlags = System.Drawing.StringFormatFlags.NoWrap | System.Drawing.StringFormatFlags.NoClip;
        }

        private void ControlLayerView_Load(object sender, EventArgs e)
        {
            updateTimer_.Interval = 3000;
            updateTimer_.Tick += (s, args) => {  Refresh(); };
            updateTimer_.Enabled = true;
        }

        private void ControlLayerView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Refresh();
        }

        private void ControlLayerView_Resize(object sender, EventArgs e)
        {
            Refresh();
        }

        private void ControlLayerView_Paint(object sender,System.Windows.Forms.PaintEventArgs e)
        {
            System.Drawing.Graphics g = e.Graphics;
            System.Drawing.Rectangle r = ClientRectangle;
            int itemHeight = 16;
            r.Height = itemHeight;

            g.FillRectangle(System.Drawing.Brushes.White, ClientRectangle);
            int cnt = 0;
            drawControls(e.Graphics, ref r, rootForm_, ref cnt); 
        }

        private void drawControls(System.Drawing.Graphics g, ref System.Drawing.Rectangle r, System.Windows.Forms.Control ctrl, ref int cnt)
        {
            System.Drawing.Brush brush;
            System.Drawing.Font font = nrmFont_;

            if (ctrl.Focused)
            {
                brush = focusBrush_;
                font = boldFont_;
            } 
            else if (ctrl.IsDisposed)
            {
                brush = disposeBrush_;
                font = boldFont_;
            }
            else if (ctrl.CanSelect)
            {
                brush = canSelectBrush_;
            }
            else if (ctrl.Visible)
            {
                brush = visibleBrush_;
            }
            else
            {
                brush = hideBrush_;
            }

            System.Drawing.Rectangle rect = r;
            rect.Width += rect.X;
            rect.X = 0;
            g.FillRectangle(
                new System.Drawing.SolidBrush(cnt%2==0 ? System.Drawing.Color.FromArgb(0xf0, 0xf0, 0xff) : Color.White), 
                rect);
            System.Drawing.Rectangle cr = ctrl.Bounds;
            g.DrawString(ctrl.GetType().Name + " : " + ctrl.Name, font, brush, r, leftFmt_);
            string coord = String.Format("  ({0},{1}) {2}x{3}", cr.X, cr.Y, cr.Width, cr.Height);
            g.DrawString(coord, nrmFont_, brush, r, rightFmt_);
            r.Y += r.Height;
            r.X += 16;
            r.Width -= 16;
            foreach (System.Windows.Forms.Control cc in ctrl.Controls)
            {
                cnt++;
                drawControls(g, ref r, cc, ref cnt);
            }
            r.X -= 16;
            r.Width += 16;
        }

    }
}
