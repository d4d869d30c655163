using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using daldenia.PSResourceLib;

namespace daldenia.PSXDTV.Controls
{
    /// <summary>
    /// Borderless floating window painted with the "backgnd" image of its skin resource; the Form
    /// twin of TVControlBox, whose PSControl children take their background from it.
    /// </summary>
    [ToolboxItem(false)]
    class TVControlForm : Form, IBackgroundPainter
    {
        private ImageElement bkgndImage_;

        public TVControlForm(string resName)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            if (!PSDebug.IsDesignMode)
            {
                // As in TVControlBox, a missing resource throws here.
                bkgndImage_ = PSResource.Instance.GetControl(resName).GetImage("backgnd");
            }
        }

        /// <summary>
        /// Called by the window's buttons with their command; true when it was handled. The base
        /// handles nothing.
        /// </summary>
        protected virtual bool RaiseCommand(PSCommands cmd)
        {
            return false;
        }

        /// <summary>
        /// Closing by the user only hides the window, so its owner can show the same window again.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (bkgndImage_ == null)
                base.OnPaintBackground(e);
            else
                GraphicsLib.DrawImage(e.Graphics, ClientRectangle, bkgndImage_);
        }

        #region IBackgroundPainter

        /// <summary>
        /// Draws the part of the window's image that lies behind a child at rec.
        /// </summary>
        public bool PaintBackground(Graphics g, Rectangle rec)
        {
            if (bkgndImage_ == null)
                return false;
            GraphicsLib.DrawImage(g, new Rectangle(-rec.X, -rec.Y, ClientSize.Width, ClientSize.Height), bkgndImage_);
            return true;
        }

        #endregion
    }
}
