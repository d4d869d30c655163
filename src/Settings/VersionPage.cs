/*
 * A settings page that lists the application's product name and version, firmware version, card
 * type and card ID, and opens a license dialog from its button. The labels are filled each time
 * EnterPage runs, from the SettingExec given to the two-argument constructor. Each value is
 * queried in its own try block, so a failure replaces only that label's text with a failure
 * message. Holding Shift and Control while the page is entered also shows the build configuration.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using daldenia.PSResourceLib.Notify;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.Settings
{
	/// <summary>
	/// VersionPage の概要の説明です。
	/// </summary>
	internal class VersionPage : daldenia.PSXDTV.Controls.PSSettingPage
	{
		private System.ComponentModel.IContainer components;

		private daldenia.PSResourceLib.Controls.PSLabel psLabel1;
		private daldenia.PSResourceLib.Controls.PSLabel fwVerLabel;
		private daldenia.PSResourceLib.Controls.PSLabel psLabel2;
		private daldenia.PSResourceLib.Controls.PSLabel cardIDLabel;
		private daldenia.PSResourceLib.Controls.PSLabel psLabel3;
		private daldenia.PSResourceLib.Controls.PSLabel appVerLabel;
		private daldenia.PSResourceLib.Controls.PSLabel cardTypeLabel;
		private daldenia.PSResourceLib.Controls.PSLabel psLabel4;
		private daldenia.PSResourceLib.Controls.PSButton licenseButton;
		private daldenia.PSResourceLib.Controls.PSLabel configLabel;

		private SettingExec exec_;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// InitializeComponent never assigns components, so the null check keeps disposal from
			// throwing.
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.psLabel1 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.fwVerLabel = new daldenia.PSResourceLib.Controls.PSLabel();
			this.psLabel2 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.cardIDLabel = new daldenia.PSResourceLib.Controls.PSLabel();
			this.psLabel3 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.appVerLabel = new daldenia.PSResourceLib.Controls.PSLabel();
			this.cardTypeLabel = new daldenia.PSResourceLib.Controls.PSLabel();
			this.psLabel4 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.licenseButton = new daldenia.PSResourceLib.Controls.PSButton();
			this.configLabel = new daldenia.PSResourceLib.Controls.PSLabel();
			this.SuspendLayout();
			// 
			// psLabel1
			// 
			this.psLabel1.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psLabel1.ForeColor = System.Drawing.Color.White;
			this.psLabel1.Location = new System.Drawing.Point( 0, 64 );
			this.psLabel1.Name = "psLabel1";
			this.psLabel1.Selectable = false;
			this.psLabel1.Size = new System.Drawing.Size( 288, 32 );
			this.psLabel1.TabIndex = 3;
			this.psLabel1.Text = "ファームウェアバージョン :";
			this.psLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// fwVerLabel
			// 
			this.fwVerLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.fwVerLabel.ForeColor = System.Drawing.Color.White;
			this.fwVerLabel.Location = new System.Drawing.Point( 288, 64 );
			this.fwVerLabel.Name = "fwVerLabel";
			this.fwVerLabel.Selectable = false;
			this.fwVerLabel.Size = new System.Drawing.Size( 512, 32 );
			this.fwVerLabel.TabIndex = 0;
			this.fwVerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// psLabel2
			// 
			this.psLabel2.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psLabel2.ForeColor = System.Drawing.Color.White;
			this.psLabel2.Location = new System.Drawing.Point( 0, 192 );
			this.psLabel2.Name = "psLabel2";
			this.psLabel2.Selectable = false;
			this.psLabel2.Size = new System.Drawing.Size( 288, 32 );
			this.psLabel2.TabIndex = 2;
			this.psLabel2.Text = "B-CASカードID :";
			this.psLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cardIDLabel
			// 
			this.cardIDLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.cardIDLabel.ForeColor = System.Drawing.Color.White;
			this.cardIDLabel.Location = new System.Drawing.Point( 288, 192 );
			this.cardIDLabel.Name = "cardIDLabel";
			this.cardIDLabel.Selectable = false;
			this.cardIDLabel.Size = new System.Drawing.Size( 512, 32 );
			this.cardIDLabel.TabIndex = 1;
			this.cardIDLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// psLabel3
			// 
			this.psLabel3.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psLabel3.ForeColor = System.Drawing.Color.White;
			this.psLabel3.Location = new System.Drawing.Point( 0, 0 );
			this.psLabel3.Name = "psLabel3";
			this.psLabel3.Selectable = false;
			this.psLabel3.Size = new System.Drawing.Size( 288, 32 );
			this.psLabel3.TabIndex = 3;
			this.psLabel3.Text = "ソフトウェアバージョン :";
			this.psLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// appVerLabel
			// 
			this.appVerLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.appVerLabel.ForeColor = System.Drawing.Color.White;
			this.appVerLabel.Location = new System.Drawing.Point( 288, 0 );
			this.appVerLabel.Name = "appVerLabel";
			this.appVerLabel.Selectable = false;
			this.appVerLabel.Size = new System.Drawing.Size( 512, 32 );
			this.appVerLabel.TabIndex = 0;
			this.appVerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cardTypeLabel
			// 
			this.cardTypeLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.cardTypeLabel.ForeColor = System.Drawing.Color.White;
			this.cardTypeLabel.Location = new System.Drawing.Point( 288, 128 );
			this.cardTypeLabel.Name = "cardTypeLabel";
			this.cardTypeLabel.Selectable = false;
			this.cardTypeLabel.Size = new System.Drawing.Size( 512, 32 );
			this.cardTypeLabel.TabIndex = 1;
			this.cardTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// psLabel4
			// 
			this.psLabel4.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.psLabel4.ForeColor = System.Drawing.Color.White;
			this.psLabel4.Location = new System.Drawing.Point( 0, 128 );
			this.psLabel4.Name = "psLabel4";
			this.psLabel4.Selectable = false;
			this.psLabel4.Size = new System.Drawing.Size( 288, 32 );
			this.psLabel4.TabIndex = 2;
			this.psLabel4.Text = "B-CASカードタイプ :";
			this.psLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// licenseButton
			// 
			this.licenseButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.licenseButton.Icon = null;
			this.licenseButton.Location = new System.Drawing.Point( 624, 272 );
			this.licenseButton.Name = "licenseButton";
			this.licenseButton.ResourceName = "ButtonView1";
			this.licenseButton.Selectable = true;
			this.licenseButton.Size = new System.Drawing.Size( 176, 48 );
			this.licenseButton.TabIndex = 4;
			this.licenseButton.Text = "ライセンス情報";
			this.licenseButton.Click += new System.EventHandler( this.licenseButton_Click );
			// 
			// configLabel
			// 
			this.configLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Standard, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.configLabel.ForeColor = System.Drawing.Color.White;
			this.configLabel.Location = new System.Drawing.Point( 288, 32 );
			this.configLabel.Name = "configLabel";
			this.configLabel.Selectable = false;
			this.configLabel.Size = new System.Drawing.Size( 512, 32 );
			this.configLabel.TabIndex = 0;
			this.configLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.configLabel.Visible = false;
			// 
			// VersionPage
			// 
			this.Controls.Add( this.licenseButton );
			this.Controls.Add( this.cardTypeLabel );
			this.Controls.Add( this.cardIDLabel );
			this.Controls.Add( this.configLabel );
			this.Controls.Add( this.appVerLabel );
			this.Controls.Add( this.fwVerLabel );
			this.Controls.Add( this.psLabel4 );
			this.Controls.Add( this.psLabel2 );
			this.Controls.Add( this.psLabel3 );
			this.Controls.Add( this.psLabel1 );
			this.Name = "VersionPage";
			this.Size = new System.Drawing.Size(820, 340);
			this.Text = Properties.Resources.HdrRecordList_Genre;
			this.ResumeLayout(false);

		}
		#endregion

		public static string PageName
		{
			get{ return Properties.Resources.StgPage_Version; }
		}

		public VersionPage()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// The pager argument is accepted but not stored.
		/// </summary>
		public VersionPage(SettingExec exec, SettingPager pager) : this()
		{
			// Without this, exec_ stays null and the hardware labels fall into their catch blocks.
			exec_ = exec;
		}

		/// <summary>
		/// Runs on every entry, so values are re-queried rather than cached.
		/// </summary>
		public override void EnterPage(daldenia.PSXDTV.Controls.EnterPageEventArgs args)
		{
			try{
				this.appVerLabel.Text = System.Windows.Forms.Application.ProductName + " " 
										+ System.Windows.Forms.Application.ProductVersion;
			}
			catch{
				this.appVerLabel.Text = Properties.Resources.StgVer_QueryVersionFailed;
			}
			try {
				this.fwVerLabel.Text = exec_.FWVersion;
			}
			catch{
				this.fwVerLabel.Text = Properties.Resources.StgVer_QueryVersionFailed;
			}
			try {
				this.cardTypeLabel.Text = exec_.CardType;
			}
			catch{
				this.cardTypeLabel.Text = Properties.Resources.StgVer_QueryHwInfoFailed;
			}
			try {
				this.cardIDLabel.Text = exec_.CardID;
			}
			catch{
				this.cardIDLabel.Text = Properties.Resources.StgVer_QueryHwInfoFailed;
			}
			Keys keys = Keys.Shift | Keys.Control;
			// Both modifiers must be down: Shift alone masks to Shift, which is not equal to
			// Shift|Control, so the label stays hidden.
			configLabel.Visible = ((ModifierKeys & keys) == keys);
			configLabel.Text = BuildOptions.Configuration;
		}

		private void licenseButton_Click( object sender, System.EventArgs e )
		{
			// The build option picks the dialog class; using disposes the modal dialog once
			// ShowDialog returns.
			if (BuildOptions.SupportDiscWritting)
			{
				using (LicenseDialog ld = new LicenseDialog())
				{
					ld.ShowDialog();
				}
			}
			else
			{
				using (LicenseDialogNoDolby ld = new LicenseDialogNoDolby())
				{
					ld.ShowDialog();
				}
			}
		}
	}
}
