/*
 * Dialog showing one EPG event's channel, time, title, genre and details, filled in by the
 * constructor from the app and event passed to it. The constructor joins the description and
 * extended items into one text and shows the homepage button only when the build option allows it
 * and that text holds an http or https URL. It also sets the reserve button from canReserve and
 * the event's recording permission. The homepage button opens the stored URL with Process.Start,
 * and the reserve button opens EventReserveDialog for the same app and event as a sub-dialog.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Reserve;
using daldenia.PSXDTV.Properties;
using daldenia.Util;

namespace daldenia.PSXDTV.EPG
{
    /// <summary>
    /// テレビソフト情報のダイアログです。
    /// </summary>
    internal class EventDetailDialog : PSDialog
    {
        public EventDetailDialog() {
            InitializeComponent();
		}
        /// <summary>
        /// Chains to the parameterless constructor so all controls exist before they are filled.
        /// </summary>
        public EventDetailDialog(IDTVApp app, EPGEvent ev, bool canReserve)
            : this() {
            FreezeBounds();

            var DataAccess = app.DataAccess;
            this.app_ = app;
            this.ev_ = ev;

            // チャンネル情報
            this.serviceNameLbl_.Text = ev.Service.ThreeDigitNumber.ToString() + " " + this.ev_.Service.ServiceName;

            // Without event data only the channel line is filled, and the reserve button stays
            // visible but disabled.
            if (ev.HasData)
            {
                // 番組時間
                this.timeLbl_.Text = DateTimeLib.GetDateRangeString(this.ev_.StartTime, this.ev_.EndTime);

                // 番組名
                this.eventNameView.Text = this.ev_.EventName;

                // 番組ジャンル
                byte genreID = ev.EventGenre;
                // A genre byte of 0xFF leaves the genre label empty.
                if (genreID != 0xFF)
                {
                    this.eventGenreLbl_.Text = DataAccess.GetGenreName(ev.Service.Broadcast, genreID);
                }
                
                // 番組情報
                string detail = ev.Description;
                // Each extended item is appended after a blank line; e.g. description "A" and one
                // item named "N" with text "B" gives "A\n\nN\nB".
                foreach (EPGEvent.ExtendData data in ev.GetExtendData()) {
                    detail += "\n\n" + data.Name + "\n" + data.Text;
                }

                this.eventDetailView.Text = detail;

				// 番組HPリンク
                if (BuildOptions.SupportOpenEventHp)
                {
                    // The URL is searched in the combined text, extended items included, and is
                    // kept only if isWebUrl accepts it.
                    var url = TVLib.ParseUrlFromString(detail);
                    if (!string.IsNullOrEmpty(url) && isWebUrl(url))
                    {
                        this.hpurl_ = url;
                        this.openHpButton.Visible = true;
                    }
                }

                // Three outcomes: reservable and allowed enables the button; reservable but not
                // allowed disables it and shows the notice; not reservable hides the button and
                // the notice.
                if (canReserve)
                {
                    if (ev.IsRecordingAllowed)
                    {
                        this.copyNeverLabel.Visible = false;
                        this.reserveButton.Enabled = true;
                    }
                    else
                    {
                        this.copyNeverLabel.Visible = true;
                        this.reserveButton.Enabled = false;
                    }
                }
                else
                {
                    this.copyNeverLabel.Visible = false;
                    this.reserveButton.Visible = false;
                }
            }
            else
            {
                this.reserveButton.Enabled = false;
            }
        }

        protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Fixed pixel layout with scaling off; openHpButton and copyNeverLabel start hidden, so
		/// the constructor alone decides when they appear.
		/// </summary>
		private void InitializeComponent() {	
            		this.serviceNameLbl_ = new daldenia.PSResourceLib.Controls.PSLabel();
            this.timeLbl_ = new daldenia.PSResourceLib.Controls.PSLabel();
            this.eventGenreLbl_ = new daldenia.PSResourceLib.Controls.PSLabel();
            this.closeButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.label2 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.eventDetailView = new daldenia.PSResourceLib.Controls.PSTextView();
            this.psLabel1 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.reserveButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.psLabel2 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.psLabel3 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.psLabel4 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.openHpButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.eventNameView = new daldenia.PSResourceLib.Controls.PSTextView();
            this.copyNeverLabel = new daldenia.PSResourceLib.Controls.PSLabel();
            this.SuspendLayout();
            // 
            // dlgCloseButton
            // 
            this.dlgCloseButton.Location = new System.Drawing.Point(444, 0);
            this.dlgCloseButton.Size = new System.Drawing.Size(24, 24);
            // 
            // serviceNameLbl_
            // 
            this.serviceNameLbl_.BackgroundFrame = true;
            this.serviceNameLbl_.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Meiryo, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.serviceNameLbl_.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
            this.serviceNameLbl_.Location = new System.Drawing.Point(120, 144);
            this.serviceNameLbl_.Name = "serviceNameLbl_";
            this.serviceNameLbl_.Selectable = false;
            this.serviceNameLbl_.Size = new System.Drawing.Size(324, 24);
            this.serviceNameLbl_.TabIndex = 3;
            this.serviceNameLbl_.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // timeLbl_
            // 
            this.timeLbl_.BackgroundFrame = true;
            this.timeLbl_.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Meiryo, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.timeLbl_.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
            this.timeLbl_.Location = new System.Drawing.Point(120, 108);
            this.timeLbl_.Name = "timeLbl_";
            this.timeLbl_.Selectable = false;
            this.timeLbl_.Size = new System.Drawing.Size(324, 24);
            this.timeLbl_.TabIndex = 3;
            this.timeLbl_.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // eventGenreLbl_
            // 
            this.eventGenreLbl_.BackgroundFrame = true;
            this.eventGenreLbl_.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Meiryo, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.eventGenreLbl_.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
            this.eventGenreLbl_.Location = new System.Drawing.Point(120, 180);
            this.eventGenreLbl_.Name = "eventGenreLbl_";
            this.eventGenreLbl_.Selectable = false;
            this.eventGenreLbl_.Size = new System.Drawing.Size(324, 24);
            this.eventGenreLbl_.TabIndex = 3;
            // 
            // closeButton
            // 
            this.closeButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Meiryo, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.closeButton.Icon = null;
            this.closeButton.Location = new System.Drawing.Point(336, 324);
            this.closeButton.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.closeButton.Name = "closeButton";
            this.closeButton.Selectable = true;
            this.closeButton.Size = new System.Drawing.Size(108, 36);
            this.closeButton.TabIndex = 0;
            this.closeButton.Text = "閉じる";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // label2
            // 
            this.label2.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Meiryo, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
            this.label2.Location = new System.Drawing.Point(24, 180);
            this.label2.Name = "label2";
            this.label2.Selectable = false;
            this.label2.Size = new System.Drawing.Size(70, 24);
            this.label2.TabIndex = 6;
            this.label2.Text = "ジャンル";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // eventDetailView
            // 
            this.eventDetailView.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Meiryo, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.eventDetailView.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
            this.eventDetailView.Location = new System.Drawing.Point(120, 216);
            this.eventDetailView.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.eventDetailView.Name = "eventDetailView";
            this.eventDetailView.Selectable = true;
            this.eventDetailView.Size = new System.Drawing.Size(324, 84);
            this.eventDetailView.TabIndex = 1;
            // 
            // psLabel1
            // 
            this.psLabel1.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Meiryo, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.psLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
            this.psLabel1.Location = new System.Drawing.Point(24, 216);
            this.psLabel1.Name = "psLabel1";
            this.psLabel1.Selectable = false;
            this.psLabel1.Size = new System.Drawing.Size(70, 24);
            this.psLabel1.TabIndex = 8;
            this.psLabel1.Text = "詳細情報";
            this.psLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // reserveButton
            // 
            this.reserveButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Meiryo, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.reserveButton.Icon = null;
            this.reserveButton.Location = new System.Drawing.Point(216, 324);
            this.reserveButton.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.reserveButton.Name = "reserveButton";
            this.reserveButton.Selectable = true;
            this.reserveButton.Size = new System.Drawing.Size(108, 36);
            this.reserveButton.TabIndex = 2;
            this.reserveButton.Text = "番組を予約";
            this.reserveButton.Click += new System.EventHandler(this.reserveButton_Click);
            // 
            // psLabel2
            // 
            this.psLabel2.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Meiryo, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.psLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
            this.psLabel2.Location = new System.Drawing.Point(24, 60);
            this.psLabel2.Name = "psLabel2";
            this.psLabel2.Selectable = false;
            this.psLabel2.Size = new System.Drawing.Size(70, 24);
            this.psLabel2.TabIndex = 11;
            this.psLabel2.Text = "タイトル";
            this.psLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // psLabel3
            // 
            this.psLabel3.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Meiryo, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.psLabel3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
            this.psLabel3.Location = new System.Drawing.Point(24, 144);
            this.psLabel3.Name = "psLabel3";
            this.psLabel3.Selectable = false;
            this.psLabel3.Size = new System.Drawing.Size(70, 24);
            this.psLabel3.TabIndex = 3;
            this.psLabel3.Text = "放送局";
            this.psLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // psLabel4
            // 
            this.psLabel4.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Meiryo, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.psLabel4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
            this.psLabel4.Location = new System.Drawing.Point(24, 108);
            this.psLabel4.Name = "psLabel4";
            this.psLabel4.Selectable = false;
            this.psLabel4.Size = new System.Drawing.Size(70, 24);
            this.psLabel4.TabIndex = 3;
            this.psLabel4.Text = "放送時間";
            this.psLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // openHpButton
            // 
            this.openHpButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Meiryo, 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.openHpButton.Icon = null;
            this.openHpButton.Location = new System.Drawing.Point(108, 324);
            this.openHpButton.Name = "openHpButton";
            this.openHpButton.Selectable = false;
            this.openHpButton.Size = new System.Drawing.Size(96, 36);
            this.openHpButton.TabIndex = 12;
            this.openHpButton.TabStop = false;
            this.openHpButton.Text = "番組HPへ";
            this.openHpButton.Visible = false;
            this.openHpButton.Click += new System.EventHandler(this.openHpButton_Click);
            // 
            // eventNameView
            // 
            this.eventNameView.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Meiryo, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.eventNameView.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
            this.eventNameView.Location = new System.Drawing.Point(120, 60);
            this.eventNameView.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.eventNameView.Name = "eventNameView";
            this.eventNameView.Selectable = true;
            this.eventNameView.Size = new System.Drawing.Size(324, 36);
            this.eventNameView.TabIndex = 1;
            // 
            // copyNeverLabel
            // 
            this.copyNeverLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Meiryo, 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.copyNeverLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
            this.copyNeverLabel.Location = new System.Drawing.Point(108, 300);
            this.copyNeverLabel.Name = "copyNeverLabel";
            this.copyNeverLabel.Selectable = false;
            this.copyNeverLabel.Size = new System.Drawing.Size(336, 24);
            this.copyNeverLabel.TabIndex = 8;
            this.copyNeverLabel.Text = "この番組は録画が許可されていません";
            this.copyNeverLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.copyNeverLabel.Visible = false;
            // 
            // EventDetailDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(468, 384);
            this.Controls.Add(this.openHpButton);
            this.Controls.Add(this.copyNeverLabel);
            this.Controls.Add(this.psLabel1);
            this.Controls.Add(this.eventNameView);
            this.Controls.Add(this.eventDetailView);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.reserveButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.psLabel2);
            this.Controls.Add(this.eventGenreLbl_);
            this.Controls.Add(this.timeLbl_);
            this.Controls.Add(this.psLabel4);
            this.Controls.Add(this.psLabel3);
            this.Controls.Add(this.serviceNameLbl_);
            this.DesignTimeLayoutRatio = 0.5F;
            this.Name = "EventDetailDialog";
            this.Text = "番組情報";
            this.Load += new System.EventHandler(this.EventDetailDialog_Load);
            this.Controls.SetChildIndex(this.dlgCloseButton, 0);
            this.Controls.SetChildIndex(this.serviceNameLbl_, 0);
            this.Controls.SetChildIndex(this.psLabel3, 0);
            this.Controls.SetChildIndex(this.psLabel4, 0);
            this.Controls.SetChildIndex(this.timeLbl_, 0);
            this.Controls.SetChildIndex(this.eventGenreLbl_, 0);
            this.Controls.SetChildIndex(this.psLabel2, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.reserveButton, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.eventDetailView, 0);
            this.Controls.SetChildIndex(this.eventNameView, 0);
            this.Controls.SetChildIndex(this.psLabel1, 0);
            this.Controls.SetChildIndex(this.copyNeverLabel, 0);
            this.Controls.SetChildIndex(this.openHpButton, 0);
            this.ResumeLayout(false);

		}

        // Event Handlers

        private void closeButton_Click(object sender, EventArgs e) {
            Close();
        }
        private void EventDetailDialog_Load(object sender, EventArgs e) {
		}

        private void openHpButton_Click(object sender, EventArgs e)
        {
            // The option and the URL are checked again at click time, so the button does nothing
            // unless all three hold.
            if (BuildOptions.SupportOpenEventHp && !string.IsNullOrEmpty(this.hpurl_) && isWebUrl(this.hpurl_))
            {
                try
                {
                    Process.Start(this.hpurl_);
                }
                catch (Exception ex)
                {
                    // A failure to open is logged, then reported with the exception message
                    // appended to the resource text.
                    ErrorTrap.LogException(ex);
                    MessageDialog.Show(Resources.ProgramUrlOpenFailed + ex.Message, Resources.AppName, MessageBoxIcon.Warning);
                }
            }
        }
        /// <summary>
        /// Accepts only absolute URIs whose scheme is http or https; relative strings and other
        /// schemes return false.
        /// </summary>
        private static bool isWebUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
        private void reserveButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception from creating or showing the reservation dialog is passed to
                // ErrorTrap.ExceptionMessage and the detail dialog stays open.
                var dlg = new EventReserveDialog(this.app_, this.ev_);
                ShowSubDialog(dlg);
            }
            catch (Exception ex)
            {
                ErrorTrap.ExceptionMessage(ex);
            }
        }

        // Fields

        private daldenia.PSResourceLib.Controls.PSButton closeButton;
        private daldenia.PSResourceLib.Controls.PSLabel copyNeverLabel;
        private IContainer components;
        private daldenia.PSResourceLib.Controls.PSLabel eventGenreLbl_;
        private daldenia.PSResourceLib.Controls.PSTextView eventDetailView;
        private daldenia.PSResourceLib.Controls.PSTextView eventNameView;
        private daldenia.PSResourceLib.Controls.PSLabel label2;
        private daldenia.PSResourceLib.Controls.PSButton openHpButton;
        private IDTVApp app_;
        private EPGEvent ev_;
        /// <summary>
        /// Set only when the homepage button is made visible, and null otherwise.
        /// </summary>
        private string hpurl_;
        private daldenia.PSResourceLib.Controls.PSLabel psLabel1;
        private daldenia.PSResourceLib.Controls.PSLabel psLabel2;
        private daldenia.PSResourceLib.Controls.PSLabel psLabel3;
        private daldenia.PSResourceLib.Controls.PSLabel psLabel4;
        private daldenia.PSResourceLib.Controls.PSButton reserveButton;
        private daldenia.PSResourceLib.Controls.PSLabel serviceNameLbl_;
        private daldenia.PSResourceLib.Controls.PSLabel timeLbl_;
    }
}
