namespace daldenia.PSXDTV.LiveView
{
	partial class TVLiveView
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// TVLiveView
			// 
			this.BackColor = System.Drawing.Color.Black;
			this.MinimumSize = new System.Drawing.Size(200, 112);
			this.Name = "TVLiveView";
			this.Size = new System.Drawing.Size(430, 320);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
