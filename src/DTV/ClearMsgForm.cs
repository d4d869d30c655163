/*
 * A small topmost message box that the user cannot close. Every close request is cancelled, and on
 * Windows NT the Close command is removed from its system menu. Message updates the label,
 * repaints it at once and, once the form exists, pumps pending messages so the text shows during
 * long work on the UI thread. It also hosts a hidden TVPlayView, reachable through PlayView.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.DTV
{
    class ClearMsgForm : Form
    {
        const uint MF_BYCOMMAND = 0x00000000;
        const int SC_CLOSE = 0xF060;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private Label msgLabel;
        [DllImport("user32.dll")]
        static extern IntPtr GetSystemMenu(HandleRef wnd, [MarshalAs(UnmanagedType.Bool)]bool revert);

        [DllImport("user32.dll")]
        static extern bool EnableMenuItem(IntPtr hmenu, int menuid, int ena);

        [DllImport("user32.dll")]
        static extern bool DeleteMenu(IntPtr hMenu, uint uPosition, uint uFlags);

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.msgLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // msgLabel
            // 
            this.msgLabel.BackColor = System.Drawing.SystemColors.Control;
            this.msgLabel.Location = new System.Drawing.Point(9, 8);
            this.msgLabel.Name = "msgLabel";
            this.msgLabel.Size = new System.Drawing.Size(324, 30);
            this.msgLabel.TabIndex = 0;
            this.msgLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ClearDataForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(341, 44);
            this.Controls.Add(this.msgLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ClearDataForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PureSpace TV";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ClearDataForm_Load);
            this.ResumeLayout(false);

        }

        TVPlayView playView_;
        internal TVPlayView PlayView
        {
            get { return playView_; }
        }

        internal string Message
        {
            set
            {
                msgLabel.Text = value;
                msgLabel.Refresh();
                // DoEvents runs only once the window exists; before that, setting the text and
                // refreshing is enough.
                if (Created)
                {
                    Application.DoEvents();
                }
            }
        }


        public ClearMsgForm()
        {
            // Required designer support
            InitializeComponent();
            playView_ = new TVPlayView();
            playView_.Visible = false;
            Controls.Add(playView_);
        }

        private void ClearDataForm_Load(object sender, EventArgs e)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return; // user32's system menu is Windows only
            IntPtr hMenu = GetSystemMenu(new HandleRef(this, Handle), false);
            // Removes the Close command from the window's system menu by command id rather than by
            // position.
            DeleteMenu(hMenu, SC_CLOSE, MF_BYCOMMAND);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Cancels every close request, including calls to Close from code.
            e.Cancel = true;
        }
    }
}
