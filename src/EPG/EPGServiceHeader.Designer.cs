namespace daldenia.PSXDTV.EPG
{
    partial class EPGServiceHeader
    {
        private System.ComponentModel.IContainer components = null;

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
            this.SuspendLayout();
            // 
            // EPGServiceHeader
            // 
            this.Name = "EPGServiceHeader";
            this.Size = new System.Drawing.Size(225, 76);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.EPGServiceHeader_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EPGServiceHeader_MouseDown);
            this.Resize += new System.EventHandler(this.EPGServiceHeader_Resize);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.EPGServiceHeader_MouseUp);
            this.ResumeLayout(false);
        }
    }
}
