/*
 * Shows the full details of one EPG event. The constructor fills every label once from the event:
 * service, time, genre, description with its extended items, video and audio types, and recording
 * permission. It also decides whether reservation is enabled and which info-bar entries appear.
 * While the view is active, the active TV player's control is attached to an off-screen panel and
 * detached again on deactivation. Remote commands, button clicks and info-bar clicks end in the
 * reservation dialog, the event's web page, or a Back command raised through the app.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSResourceLib.Utils;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Event;
using daldenia.PSXDTV.Reserve;
using daldenia.SystemServices;
using daldenia.Util;

namespace daldenia.PSXDTV.EPG {
	/// <summary>番組の詳細情報を表示するユーザインターフェースを提供します。</summary>
	class EventDetailView : DTVView {
		private IContainer components;
		private PSClockLabel psClockLabel1;
		private PSInputInfoBar inputInfoBar;
		private PSLabel eventNameLbl, psLabel1, serviceNameLbl, psLabel2, timeLbl, psLabel3, eventGenreLbl, psLabel4, psLabel5;
		private PSTextView detailTextView;
		private PSButton closeButton;
		private PSButton reserveButton;
		private PSLabel psLabel6, videoQualityLbl, psLabel7, audioQualityLbl;
		private PSPanel dummyTvParentPanel;
		private PSLabel recNotAllowLabel;
		private PSLabel psLabel9;
		private PSLabel recAllowLabel;

		private IDTVApp app_;
		private EPGEvent ev_;
		private ViewBackgroundPainter bkgndPainter_;
		private string hpurl_;
		/// <summary>
		/// Entries are indexed by InfoBarIndex. Reserve and OpenHP start hidden, and the
		/// constructor shows them before passing the array to SetInfo.
		/// </summary>
		private InputInfoData[] epgInfoBar_ = new InputInfoData[] {
			new InputInfoData(RCKeys.Back, Properties.Resources.InputInfo_Back),
			new InputInfoData(RCKeys.Key_B, Properties.Resources.InputInfoEPG_Reserve) {Visible = false},
			new InputInfoData(RCKeys.Key_C, Properties.Resources.InputInfoEPG_OpenHp) {Visible = false},
		};
		private enum InfoBarIndex { Back, Reserve, OpenHP };

		private ITVPlayer tvPlayer_;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
        private void InitializeComponent()
        {
            this.dummyTvParentPanel = new daldenia.PSResourceLib.Controls.PSPanel();
            this.reserveButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.closeButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.detailTextView = new daldenia.PSResourceLib.Controls.PSTextView();
            this.eventNameLbl = new daldenia.PSResourceLib.Controls.PSLabel();
            this.inputInfoBar = new daldenia.PSResourceLib.Controls.PSInputInfoBar();
            this.audioQualityLbl = new daldenia.PSResourceLib.Controls.PSLabel();
            this.videoQualityLbl = new daldenia.PSResourceLib.Controls.PSLabel();
            this.eventGenreLbl = new daldenia.PSResourceLib.Controls.PSLabel();
            this.psClockLabel1 = new daldenia.PSResourceLib.Controls.PSClockLabel();
            this.timeLbl = new daldenia.PSResourceLib.Controls.PSLabel();
            this.psLabel1 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.serviceNameLbl = new daldenia.PSResourceLib.Controls.PSLabel();
            this.psLabel2 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.psLabel5 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.psLabel3 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.recNotAllowLabel = new daldenia.PSResourceLib.Controls.PSLabel();
            this.psLabel7 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.psLabel6 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.psLabel4 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.psLabel9 = new daldenia.PSResourceLib.Controls.PSLabel();
            this.recAllowLabel = new daldenia.PSResourceLib.Controls.PSLabel();
            this.SuspendLayout();
            // 
            // dummyTvParentPanel
            // 
            this.dummyTvParentPanel.BackgroundImage = null;
            this.dummyTvParentPanel.Location = new System.Drawing.Point(918, 176);
            this.dummyTvParentPanel.Name = "dummyTvParentPanel";
            this.dummyTvParentPanel.Size = new System.Drawing.Size(176, 99);
            this.dummyTvParentPanel.TabIndex = 22;
            this.dummyTvParentPanel.TabStop = true;
            // 
            // reserveButton
            // 
            this.reserveButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 14F);
            this.reserveButton.ForeColor = System.Drawing.Color.White;
            this.reserveButton.Icon = null;
            this.reserveButton.Location = new System.Drawing.Point(696, 444);
            this.reserveButton.Name = "reserveButton";
            this.reserveButton.ResourceName = "ButtonView1";
            this.reserveButton.Selectable = true;
            this.reserveButton.Size = new System.Drawing.Size(120, 36);
            this.reserveButton.TabIndex = 1;
            this.reserveButton.Text = "番組を予約";
            this.reserveButton.Click += new System.EventHandler(this.reserveButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 14F);
            this.closeButton.ForeColor = System.Drawing.Color.White;
            this.closeButton.Icon = null;
            this.closeButton.Location = new System.Drawing.Point(828, 444);
            this.closeButton.Name = "closeButton";
            this.closeButton.ResourceName = "ButtonView1";
            this.closeButton.Selectable = true;
            this.closeButton.Size = new System.Drawing.Size(84, 36);
            this.closeButton.TabIndex = 0;
            this.closeButton.Text = "閉じる";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // detailTextView
            // 
            this.detailTextView.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.detailTextView.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(27)))), ((int)(((byte)(113)))));
            this.detailTextView.Location = new System.Drawing.Point(504, 120);
            this.detailTextView.Name = "detailTextView";
            this.detailTextView.Selectable = true;
            this.detailTextView.Size = new System.Drawing.Size(384, 240);
            this.detailTextView.TabIndex = 2;
            // 
            // eventNameLbl
            // 
            this.eventNameLbl.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 12F);
            this.eventNameLbl.ForeColor = System.Drawing.Color.White;
            this.eventNameLbl.Location = new System.Drawing.Point(144, 96);
            this.eventNameLbl.Name = "eventNameLbl";
            this.eventNameLbl.ResourceName = "LabelView";
            this.eventNameLbl.Selectable = false;
            this.eventNameLbl.Size = new System.Drawing.Size(312, 72);
            this.eventNameLbl.TabIndex = 1;
            // 
            // inputInfoBar
            // 
            this.inputInfoBar.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.inputInfoBar.Infos = new InputInfoData[0];
            this.inputInfoBar.Location = new System.Drawing.Point(18, 494);
            this.inputInfoBar.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.inputInfoBar.Name = "inputInfoBar";
            this.inputInfoBar.Selectable = false;
            this.inputInfoBar.Size = new System.Drawing.Size(924, 36);
            this.inputInfoBar.TabIndex = 21;
            this.inputInfoBar.TabStop = false;
            this.inputInfoBar.InputInfoDataClicked += new daldenia.PSResourceLib.Controls.InputInfoBarEventHandler(this.inputInfoBar_InputInfoDataClicked);
            // 
            // audioQualityLbl
            // 
            this.audioQualityLbl.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.audioQualityLbl.ForeColor = System.Drawing.Color.White;
            this.audioQualityLbl.Location = new System.Drawing.Point(144, 312);
            this.audioQualityLbl.Name = "audioQualityLbl";
            this.audioQualityLbl.ResourceName = "LabelView";
            this.audioQualityLbl.Selectable = false;
            this.audioQualityLbl.Size = new System.Drawing.Size(312, 24);
            this.audioQualityLbl.TabIndex = 0;
            // 
            // videoQualityLbl
            // 
            this.videoQualityLbl.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.videoQualityLbl.ForeColor = System.Drawing.Color.White;
            this.videoQualityLbl.Location = new System.Drawing.Point(144, 276);
            this.videoQualityLbl.Name = "videoQualityLbl";
            this.videoQualityLbl.ResourceName = "LabelView";
            this.videoQualityLbl.Selectable = false;
            this.videoQualityLbl.Size = new System.Drawing.Size(312, 24);
            this.videoQualityLbl.TabIndex = 0;
            // 
            // eventGenreLbl
            // 
            this.eventGenreLbl.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.eventGenreLbl.ForeColor = System.Drawing.Color.White;
            this.eventGenreLbl.Location = new System.Drawing.Point(144, 240);
            this.eventGenreLbl.Name = "eventGenreLbl";
            this.eventGenreLbl.ResourceName = "LabelView";
            this.eventGenreLbl.Selectable = false;
            this.eventGenreLbl.Size = new System.Drawing.Size(312, 36);
            this.eventGenreLbl.TabIndex = 0;
            // 
            // psClockLabel1
            // 
            this.psClockLabel1.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.psClockLabel1.ForeColor = System.Drawing.Color.White;
            this.psClockLabel1.Location = new System.Drawing.Point(771, 48);
            this.psClockLabel1.Name = "psClockLabel1";
            this.psClockLabel1.Selectable = false;
            this.psClockLabel1.Size = new System.Drawing.Size(162, 20);
            this.psClockLabel1.TabIndex = 12;
            // 
            // timeLbl
            // 
            this.timeLbl.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.timeLbl.ForeColor = System.Drawing.Color.White;
            this.timeLbl.Location = new System.Drawing.Point(144, 204);
            this.timeLbl.Name = "timeLbl";
            this.timeLbl.ResourceName = "LabelView";
            this.timeLbl.Selectable = false;
            this.timeLbl.Size = new System.Drawing.Size(312, 24);
            this.timeLbl.TabIndex = 0;
            // 
            // psLabel1
            // 
            this.psLabel1.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.psLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(186)))), ((int)(((byte)(255)))));
            this.psLabel1.Location = new System.Drawing.Point(24, 96);
            this.psLabel1.Name = "psLabel1";
            this.psLabel1.Selectable = false;
            this.psLabel1.Size = new System.Drawing.Size(96, 24);
            this.psLabel1.TabIndex = 0;
            this.psLabel1.Text = "タイトル";
            this.psLabel1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // serviceNameLbl
            // 
            this.serviceNameLbl.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.serviceNameLbl.ForeColor = System.Drawing.Color.White;
            this.serviceNameLbl.Location = new System.Drawing.Point(144, 168);
            this.serviceNameLbl.Name = "serviceNameLbl";
            this.serviceNameLbl.ResourceName = "LabelView";
            this.serviceNameLbl.Selectable = false;
            this.serviceNameLbl.Size = new System.Drawing.Size(312, 24);
            this.serviceNameLbl.TabIndex = 0;
            // 
            // psLabel2
            // 
            this.psLabel2.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.psLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(186)))), ((int)(((byte)(255)))));
            this.psLabel2.Location = new System.Drawing.Point(24, 168);
            this.psLabel2.Name = "psLabel2";
            this.psLabel2.Selectable = false;
            this.psLabel2.Size = new System.Drawing.Size(96, 24);
            this.psLabel2.TabIndex = 0;
            this.psLabel2.Text = "放送局";
            this.psLabel2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // psLabel5
            // 
            this.psLabel5.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.psLabel5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(186)))), ((int)(((byte)(255)))));
            this.psLabel5.Location = new System.Drawing.Point(480, 96);
            this.psLabel5.Name = "psLabel5";
            this.psLabel5.Selectable = false;
            this.psLabel5.Size = new System.Drawing.Size(80, 24);
            this.psLabel5.TabIndex = 0;
            this.psLabel5.Text = "詳細情報";
            this.psLabel5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // psLabel3
            // 
            this.psLabel3.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.psLabel3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(186)))), ((int)(((byte)(255)))));
            this.psLabel3.Location = new System.Drawing.Point(24, 204);
            this.psLabel3.Name = "psLabel3";
            this.psLabel3.Selectable = false;
            this.psLabel3.Size = new System.Drawing.Size(96, 24);
            this.psLabel3.TabIndex = 0;
            this.psLabel3.Text = "放送時間";
            this.psLabel3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // recNotAllowLabel
            // 
            this.recNotAllowLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.recNotAllowLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(186)))), ((int)(((byte)(255)))));
            this.recNotAllowLabel.Location = new System.Drawing.Point(504, 372);
            this.recNotAllowLabel.Name = "recNotAllowLabel";
            this.recNotAllowLabel.Selectable = false;
            this.recNotAllowLabel.Size = new System.Drawing.Size(312, 24);
            this.recNotAllowLabel.TabIndex = 0;
            this.recNotAllowLabel.Text = "この番組は録画が許可されていません";
            this.recNotAllowLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // psLabel7
            // 
            this.psLabel7.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.psLabel7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(186)))), ((int)(((byte)(255)))));
            this.psLabel7.Location = new System.Drawing.Point(24, 312);
            this.psLabel7.Name = "psLabel7";
            this.psLabel7.Selectable = false;
            this.psLabel7.Size = new System.Drawing.Size(96, 24);
            this.psLabel7.TabIndex = 0;
            this.psLabel7.Text = "音声";
            this.psLabel7.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // psLabel6
            // 
            this.psLabel6.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.psLabel6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(186)))), ((int)(((byte)(255)))));
            this.psLabel6.Location = new System.Drawing.Point(24, 276);
            this.psLabel6.Name = "psLabel6";
            this.psLabel6.Selectable = false;
            this.psLabel6.Size = new System.Drawing.Size(96, 24);
            this.psLabel6.TabIndex = 0;
            this.psLabel6.Text = "画質";
            this.psLabel6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // psLabel4
            // 
            this.psLabel4.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.psLabel4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(186)))), ((int)(((byte)(255)))));
            this.psLabel4.Location = new System.Drawing.Point(24, 240);
            this.psLabel4.Name = "psLabel4";
            this.psLabel4.Selectable = false;
            this.psLabel4.Size = new System.Drawing.Size(96, 24);
            this.psLabel4.TabIndex = 0;
            this.psLabel4.Text = "ジャンル";
            this.psLabel4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // psLabel9
            // 
            this.psLabel9.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.psLabel9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(186)))), ((int)(((byte)(255)))));
            this.psLabel9.Location = new System.Drawing.Point(24, 348);
            this.psLabel9.Name = "psLabel9";
            this.psLabel9.Selectable = false;
            this.psLabel9.Size = new System.Drawing.Size(96, 24);
            this.psLabel9.TabIndex = 0;
            this.psLabel9.Text = "録画可能";
            this.psLabel9.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // recAllowLabel
            // 
            this.recAllowLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.Message, 11F);
            this.recAllowLabel.ForeColor = System.Drawing.Color.White;
            this.recAllowLabel.Location = new System.Drawing.Point(144, 348);
            this.recAllowLabel.Name = "recAllowLabel";
            this.recAllowLabel.ResourceName = "LabelView";
            this.recAllowLabel.Selectable = false;
            this.recAllowLabel.Size = new System.Drawing.Size(312, 24);
            this.recAllowLabel.TabIndex = 0;
            // 
            // EventDetailView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dummyTvParentPanel);
            this.Controls.Add(this.reserveButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.detailTextView);
            this.Controls.Add(this.eventNameLbl);
            this.Controls.Add(this.inputInfoBar);
            this.Controls.Add(this.recAllowLabel);
            this.Controls.Add(this.audioQualityLbl);
            this.Controls.Add(this.videoQualityLbl);
            this.Controls.Add(this.eventGenreLbl);
            this.Controls.Add(this.psClockLabel1);
            this.Controls.Add(this.timeLbl);
            this.Controls.Add(this.psLabel1);
            this.Controls.Add(this.serviceNameLbl);
            this.Controls.Add(this.psLabel2);
            this.Controls.Add(this.psLabel5);
            this.Controls.Add(this.psLabel3);
            this.Controls.Add(this.recNotAllowLabel);
            this.Controls.Add(this.psLabel9);
            this.Controls.Add(this.psLabel7);
            this.Controls.Add(this.psLabel6);
            this.Controls.Add(this.psLabel4);
            this.Name = "EventDetailView";
            this.Size = new System.Drawing.Size(960, 540);
            this.ResumeLayout(false);

        }

		public EventDetailView()
			: base(ViewOptions.NotifyManager) {
			InitializeComponent();
		}

		public EventDetailView(IDTVApp app, EPGEvent ev)
			: this() {
			// Places the panel 100 pixels past the view's right edge, so the player control
			// attached to it stays off screen.
			dummyTvParentPanel.Left = Width + 100;

			app_ = app;
			ev_ = ev;

			FreezeBounds();

			bkgndPainter_ = new ViewBackgroundPainter(this, "epgDetailView");
			bkgndPainter_.ShowSideArea = true;

			DTVDataAccess data = app.DataAccess;
			string txt;

			// The service line is filled even when HasData is false, so Service must be present on
			// every event.
			serviceNameLbl.Text = ev.Service.ThreeDigitNumber + " " + ev_.Service.ServiceName;
			if (ev_.HasData) {
				timeLbl.Text = DateTimeLib.GetDateRangeString(ev_.StartTime, ev_.EndTime);
				eventNameLbl.Text = ev_.EventName;
				// A genre or subgenre of 0xff means none. With a genre but subgenre 0xff, only the
				// genre name is shown.
				if (ev.EventGenre != 0xff) {
					txt = data.GetGenreName(ev.Service.Broadcast, ev.EventGenre);
					if (ev.EventSubGenre != 0xff)
						txt += "  (" + data.GetSubGenreName(ev.Service.Broadcast, ev.EventGenre, ev.EventSubGenre) + ")";
					eventGenreLbl.Text = txt;
				}
				// Each extended item follows a blank line, as its name then its text. For example,
				// description "A" plus item ("Cast", "B") gives "A\n\nCast\nB".
				txt = ev.Description;
				foreach (EPGEvent.ExtendData d in ev.GetExtendData()) {
					txt += "\n\n" + d.Name + "\n" + d.Text;
				}
				detailTextView.Text = txt;
				// The URL is searched in the combined text, extended items included. Only an
				// absolute http or https URI is kept, stored in its normalized AbsoluteUri form.
				string url = TVLib.ParseUrlFromString(txt);
				Uri hpuri;
				if (!string.IsNullOrEmpty(url)
					&& Uri.TryCreate(url, UriKind.Absolute, out hpuri)
					&& (hpuri.Scheme == Uri.UriSchemeHttp || hpuri.Scheme == Uri.UriSchemeHttps)) {
					epgInfoBar_[(int)InfoBarIndex.OpenHP].Visible = true;
					hpurl_ = hpuri.AbsoluteUri;
				}

				byte[] videoStreamTypes = ev.GetVideoStreamTypes();
				if (videoStreamTypes != null && videoStreamTypes.Length > 0) {
					// Only the first video stream type is shown.
					videoQualityLbl.Text = TVLib.GetVideoInfoString(videoStreamTypes[0]);
				}
				TVAudioType[] audioTypes = ev.GetAudioStreamType();
				if (audioTypes != null && audioTypes.Length > 0) {
					string s = "";
					// Audio types are joined with " / ", so two types give "X / Y".
					foreach (TVAudioType audioType in audioTypes) {
						if (!string.IsNullOrEmpty(s)) s += " / ";
						s += TVLib.GetAudioTypeStr(audioType);
					}
					audioQualityLbl.Text = s;
				}

				bool allowrec = ev.IsRecordingAllowed;
				recAllowLabel.Text = allowrec ? Properties.Resources.Yes : Properties.Resources.No;
				recNotAllowLabel.Visible = !allowrec;
				reserveButton.Enabled = allowrec;

				//放送終了後は [番組を予約] ボタンを無効にする。
				reserveButton.Enabled = allowrec && (DateTime.Now < ev.EndTime);
				epgInfoBar_[(int)InfoBarIndex.Reserve].Visible = true;
			}
			else {
				// Without event data, the Reserve info-bar entry stays hidden as well.
				reserveButton.Enabled = false;
			}
			inputInfoBar.SetInfo(epgInfoBar_);
		}

		public override void OnViewActivated() {
			base.OnViewActivated();

			// The player is looked up on each activation, and its notifications are routed to
			// Notify.
			tvPlayer_ = app_.GetActiveTVPlayer();
			tvPlayer_.AttachControlTo(dummyTvParentPanel, new DTVEventNotifier(app_, Notify));
		}
		public override void OnViewDeactivated() {
			// The null check covers deactivation without a prior activation.
			if (tvPlayer_ != null) {
				tvPlayer_.DetachControlFrom(dummyTvParentPanel);
				tvPlayer_ = null;
			}

			base.OnViewDeactivated();
		}

		public override bool OnPSCommand(PSCommandEventArgs e) {
			switch (e.Command) {
				case PSCommands.Red:
					//番組を予約
					if (reserveButton.Enabled) showReserveDialog();
					// Red is consumed even when the button is disabled, so the base class never
					// sees it.
					return true;
				case PSCommands.Green:
					//番組URLを開く
					openEventHp();
					return true;
				default:
					return base.OnPSCommand(e);
			}
		}

		private void openEventHp() {
			// Nothing happens unless the build option is on and the constructor found a URL. A
			// failed launch is logged and reported to the user.
			if (BuildOptions.SupportOpenEventHp && !string.IsNullOrEmpty(hpurl_)) {
				try {
					System.Diagnostics.Process.Start(hpurl_);
				}
				catch (Exception ex) {
					ErrorTrap.LogException(ex);
					MessageDialog.Show(Properties.Resources.ProgramUrlOpenFailed + ex.Message, Properties.Resources.AppName, MessageBoxIcon.Exclamation);
				}
			}
		}

		#region Event Handlers

		protected override void OnMoveFocus(PSCommands cmd) {
			// Moving down from the text view jumps straight to the close button instead of the
			// base focus navigation.
			if (detailTextView.Focused && cmd == PSCommands.MoveDown) {
				closeButton.Focus();
				return;
			}

			base.OnMoveFocus(cmd);
		}

		private void reserveButton_Click(object sender, EventArgs e) {
			showReserveDialog();
		}

		private void closeButton_Click(object sender, EventArgs e) {
			// Closing goes through the app's Back command rather than closing the view directly.
			app_.RaiseCommand(PSCommands.Back);
		}

		private void inputInfoBar_InputInfoDataClicked(object sender, InputInfoBarEventArgs args) {
			app_.RaiseCommand(args.Command);
		}

		#endregion Event Handlers

		private void showReserveDialog() {
			try {
				EventReserveDialog dialog = new EventReserveDialog(this.app_, ev_);
				if (dialog.ShowDialog() == DialogResult.OK) {
					string msg;

					// After a confirmed reservation, the message differs when the machine runs on
					// battery.
					if (SystemPower.IsBatteryMode()) {
						msg = Properties.Resources.Epg_ReserveCreatedNoAc;
					}
					else {
						msg = Properties.Resources.Epg_ReserveCreated;
					}

					MessageDialog.Show(msg, Properties.Resources.AppName,
						MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

					closeButton.Focus();
				}
			}
			catch (Exception ex) {
				ErrorTrap.ExceptionMessage(ex);
			}
		}
	}
}
