/*
 * Shows a dialog that either reserves a new EPG event or replaces an existing reservation with one
 * whose repeat weekdays have been edited. The constructors run in a chain: the parameterless one
 * builds the controls, the app constructor gets the data access object and the weekday array, and
 * one of the two internal constructors fills the labels from the event or from the stored
 * reservation. On create, any original reservation is cancelled first and the new one is stored.
 * If that fails, the code tries to store the original again. Callers read ReserveID and
 * ReserveChanged after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSResourceLib.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Properties;
using daldenia.Util;

namespace daldenia.PSXDTV.Reserve {
	internal class EventReserveDialog : PSDialog {
		private IContainer components;
		private PSLabel psLabel2;
		private PSLabel psLabel3;
		private PSLabel psLabel1;
		private PSLabel svcNameLabel;
		private PSLabel startTimeLabel;
		private PSTextView titleView;
		private PSButton createButton;
		private PSButton cancelButton;
		private PSLabel psLabel4;
		private PSPanel psPanel1;
		private PSCheckBox wdCheck1;
		private PSCheckBox wdCheck2;
		private PSCheckBox wdCheck3;
		private PSCheckBox wdCheck4;
		private PSCheckBox wdCheck7;
		private PSCheckBox wdCheck5;
		private PSCheckBox wdCheck6;

		private IDTVApp app_;
		private DTVDataAccess dataAccess_;
		private EPGEvent eventData_;
		private long reserveResultId_;
		private PSCheckBox[] repeatDayChecks_;
		private EventReserveData originalReserveData_;
		private bool reserveChanged_;

		#region Windows フォーム デザイナで生成されたコード

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.psLabel2 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.psLabel3 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.psLabel1 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.svcNameLabel = new daldenia.PSResourceLib.Controls.PSLabel();
			this.startTimeLabel = new daldenia.PSResourceLib.Controls.PSLabel();
			this.titleView = new daldenia.PSResourceLib.Controls.PSTextView();
			this.createButton = new daldenia.PSResourceLib.Controls.PSButton();
			this.cancelButton = new daldenia.PSResourceLib.Controls.PSButton();
			this.psLabel4 = new daldenia.PSResourceLib.Controls.PSLabel();
			this.psPanel1 = new daldenia.PSResourceLib.Controls.PSPanel();
			this.wdCheck1 = new daldenia.PSResourceLib.Controls.PSCheckBox();
			this.wdCheck2 = new daldenia.PSResourceLib.Controls.PSCheckBox();
			this.wdCheck3 = new daldenia.PSResourceLib.Controls.PSCheckBox();
			this.wdCheck4 = new daldenia.PSResourceLib.Controls.PSCheckBox();
			this.wdCheck7 = new daldenia.PSResourceLib.Controls.PSCheckBox();
			this.wdCheck5 = new daldenia.PSResourceLib.Controls.PSCheckBox();
			this.wdCheck6 = new daldenia.PSResourceLib.Controls.PSCheckBox();
			this.psPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dlgCloseButton
			// 
			this.dlgCloseButton.Location = new Point(348, 0);
			this.dlgCloseButton.Size = new Size(24, 24);
			// 
			// psLabel2
			// 
			this.psLabel2.Font = new daldenia.PSResourceLib.Drawing.PSFont(SpecialFontType.NormalMenu, 11F);
			this.psLabel2.ForeColor = Color.FromArgb(0, 27, 113);
			this.psLabel2.Location = new Point(24, 180);
			this.psLabel2.Name = "psLabel2";
			this.psLabel2.Selectable = false;
			this.psLabel2.Size = new Size(72, 24);
			this.psLabel2.TabIndex = 11;
			this.psLabel2.Text = "タイトル";
			this.psLabel2.TextAlign = ContentAlignment.MiddleRight;
			// 
			// psLabel3
			// 
			this.psLabel3.Font = new daldenia.PSResourceLib.Drawing.PSFont(SpecialFontType.NormalMenu, 11F);
			this.psLabel3.ForeColor = Color.FromArgb(0, 27, 113);
			this.psLabel3.Location = new Point(24, 96);
			this.psLabel3.Name = "psLabel3";
			this.psLabel3.Selectable = false;
			this.psLabel3.Size = new Size(72, 24);
			this.psLabel3.TabIndex = 8;
			this.psLabel3.Text = "開始時間";
			this.psLabel3.TextAlign = ContentAlignment.MiddleRight;
			// 
			// psLabel1
			// 
			this.psLabel1.Font = new daldenia.PSResourceLib.Drawing.PSFont(SpecialFontType.NormalMenu, 11F);
			this.psLabel1.ForeColor = Color.FromArgb(0, 27, 113);
			this.psLabel1.Location = new Point(24, 60);
			this.psLabel1.Name = "psLabel1";
			this.psLabel1.Selectable = false;
			this.psLabel1.Size = new Size(72, 27);
			this.psLabel1.TabIndex = 7;
			this.psLabel1.Text = "放送局";
			this.psLabel1.TextAlign = ContentAlignment.MiddleRight;
			// 
			// svcNameLabel
			// 
			this.svcNameLabel.BackgroundFrame = true;
			this.svcNameLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(SpecialFontType.NormalMenu, 11F);
			this.svcNameLabel.ForeColor = Color.FromArgb(0, 27, 113);
			this.svcNameLabel.Location = new Point(108, 60);
			this.svcNameLabel.Name = "svcNameLabel";
			this.svcNameLabel.Selectable = false;
			this.svcNameLabel.Size = new Size(241, 27);
			this.svcNameLabel.TabIndex = 7;
			this.svcNameLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// startTimeLabel
			// 
			this.startTimeLabel.BackgroundFrame = true;
			this.startTimeLabel.Font = new daldenia.PSResourceLib.Drawing.PSFont(SpecialFontType.NormalMenu, 11F);
			this.startTimeLabel.ForeColor = Color.FromArgb(0, 27, 113);
			this.startTimeLabel.Location = new Point(108, 96);
			this.startTimeLabel.Name = "startTimeLabel";
			this.startTimeLabel.Selectable = false;
			this.startTimeLabel.Size = new Size(241, 22);
			this.startTimeLabel.TabIndex = 7;
			this.startTimeLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// titleView
			// 
			this.titleView.Font = new daldenia.PSResourceLib.Drawing.PSFont(SpecialFontType.NormalMenu, 11F);
			this.titleView.ForeColor = Color.FromArgb(0, 27, 113);
			this.titleView.Location = new Point(108, 180);
			this.titleView.Name = "titleView";
			this.titleView.Selectable = true;
			this.titleView.Size = new Size(241, 36);
			this.titleView.TabIndex = 3;
			// 
			// createButton
			// 
			this.createButton.Font = new PSFont(SpecialFontType.NormalMenu, 11.0F);
			this.createButton.ForeColor = Color.FromArgb(60, 67, 91);
			this.createButton.Icon = null;
			this.createButton.Location = new Point(120, 240);
			this.createButton.Name = "createButton";
			this.createButton.Selectable = true;
			this.createButton.Size = new System.Drawing.Size(108, 36);
			this.createButton.TabIndex = 0;
			this.createButton.Text = "予約作成";
			this.createButton.Click += new global::System.EventHandler(this.createButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Font = new PSFont(SpecialFontType.NormalMenu, 11.0F);
			this.cancelButton.ForeColor = Color.FromArgb(60, 67, 91);
			this.cancelButton.Icon = null;
			this.cancelButton.Location = new Point(237, 240);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Selectable = true;
			this.cancelButton.Size = new System.Drawing.Size(111, 36);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "キャンセル";
			this.cancelButton.Click += new global::System.EventHandler(this.cancelButton_Click);
			// 
			// psLabel4
			// 
			this.psLabel4.Font = new daldenia.PSResourceLib.Drawing.PSFont(SpecialFontType.NormalMenu, 11F);
			this.psLabel4.ForeColor = Color.FromArgb(0, 27, 113);
			this.psLabel4.Location = new Point(24, 132);
			this.psLabel4.Name = "psLabel4";
			this.psLabel4.Selectable = false;
			this.psLabel4.Size = new Size(72, 24);
			this.psLabel4.TabIndex = 10;
			this.psLabel4.Text = "繰り返し";
			this.psLabel4.TextAlign = ContentAlignment.MiddleRight;
			// 
			// psPanel1
			// 
			this.psPanel1.BackgroundImage = null;
			this.psPanel1.Controls.Add(this.wdCheck1);
			this.psPanel1.Controls.Add(this.wdCheck2);
			this.psPanel1.Controls.Add(this.wdCheck3);
			this.psPanel1.Controls.Add(this.wdCheck4);
			this.psPanel1.Controls.Add(this.wdCheck7);
			this.psPanel1.Controls.Add(this.wdCheck5);
			this.psPanel1.Controls.Add(this.wdCheck6);
			this.psPanel1.Location = new Point(108, 132);
			this.psPanel1.Margin = new Padding(0);
			this.psPanel1.Name = "psPanel1";
			this.psPanel1.Size = new System.Drawing.Size(240, 36);
			this.psPanel1.TabIndex = 2;
			this.psPanel1.TabStop = true;
			// 
			// wdCheck1
			// 
			this.wdCheck1.Font = new daldenia.PSResourceLib.Drawing.PSFont(SpecialFontType.NormalMenu, 11F);
			this.wdCheck1.ForeColor = Color.FromArgb(0, 27, 113);
			this.wdCheck1.Location = new Point(0, 0);
			this.wdCheck1.Name = "wdCheck1";
			this.wdCheck1.Selectable = true;
			this.wdCheck1.Size = new System.Drawing.Size(24, 36);
			this.wdCheck1.TabIndex = 0;
			this.wdCheck1.Text = "月";
			this.wdCheck1.TextAlign = daldenia.PSResourceLib.Controls.PSCheckBoxBase.CheckBoxTextAlign.MiddleLeft;
			this.wdCheck1.CheckStateChanged += new EventHandler(weekDayCheckStateChanged);
			// 
			// wdCheck2
			// 
			this.wdCheck2.Font = new daldenia.PSResourceLib.Drawing.PSFont(SpecialFontType.NormalMenu, 11F);
			this.wdCheck2.ForeColor = Color.FromArgb(0, 27, 113);
			this.wdCheck2.Location = new Point(36, 0);
			this.wdCheck2.Name = "wdCheck2";
			this.wdCheck2.Selectable = true;
			this.wdCheck2.Size = new System.Drawing.Size(24, 36);
			this.wdCheck2.TabIndex = 1;
			this.wdCheck2.Text = "火";
			this.wdCheck2.TextAlign = daldenia.PSResourceLib.Controls.PSCheckBoxBase.CheckBoxTextAlign.MiddleLeft;
			this.wdCheck2.CheckStateChanged += new EventHandler(weekDayCheckStateChanged);
			// 
			// wdCheck3
			// 
			this.wdCheck3.Font = new daldenia.PSResourceLib.Drawing.PSFont(SpecialFontType.NormalMenu, 11F);
			this.wdCheck3.ForeColor = Color.FromArgb(0, 27, 113);
			this.wdCheck3.Location = new Point(72, 0);
			this.wdCheck3.Name = "wdCheck3";
			this.wdCheck3.Selectable = true;
			this.wdCheck3.Size = new System.Drawing.Size(24, 36);
			this.wdCheck3.TabIndex = 2;
			this.wdCheck3.Text = "水";
			this.wdCheck3.TextAlign = daldenia.PSResourceLib.Controls.PSCheckBoxBase.CheckBoxTextAlign.MiddleLeft;
			this.wdCheck3.CheckStateChanged += new EventHandler(weekDayCheckStateChanged);
			// 
			// wdCheck4
			// 
			this.wdCheck4.Font = new daldenia.PSResourceLib.Drawing.PSFont(SpecialFontType.NormalMenu, 11F);
			this.wdCheck4.ForeColor = Color.FromArgb(0, 27, 113);
			this.wdCheck4.Location = new Point(108, 0);
			this.wdCheck4.Name = "wdCheck4";
			this.wdCheck4.Selectable = true;
			this.wdCheck4.Size = new System.Drawing.Size(24, 36);
			this.wdCheck4.TabIndex = 3;
			this.wdCheck4.Text = "木";
			this.wdCheck4.TextAlign = daldenia.PSResourceLib.Controls.PSCheckBoxBase.CheckBoxTextAlign.MiddleLeft;
			this.wdCheck4.CheckStateChanged += new EventHandler(weekDayCheckStateChanged);
			// 
			// wdCheck7
			// 
			this.wdCheck7.Font = new daldenia.PSResourceLib.Drawing.PSFont(SpecialFontType.NormalMenu, 11F);
			this.wdCheck7.ForeColor = Color.FromArgb(0, 27, 113);
			this.wdCheck7.Location = new Point(216, 0);
			this.wdCheck7.Name = "wdCheck7";
			this.wdCheck7.Selectable = true;
			this.wdCheck7.Size = new System.Drawing.Size(24, 36);
			this.wdCheck7.TabIndex = 6;
			this.wdCheck7.Text = "日";
			this.wdCheck7.TextAlign = daldenia.PSResourceLib.Controls.PSCheckBoxBase.CheckBoxTextAlign.MiddleLeft;
			this.wdCheck7.CheckStateChanged += new EventHandler(weekDayCheckStateChanged);
			// 
			// wdCheck5
			// 
			this.wdCheck5.Font = new daldenia.PSResourceLib.Drawing.PSFont(SpecialFontType.NormalMenu, 11F);
			this.wdCheck5.ForeColor = Color.FromArgb(0, 27, 113);
			this.wdCheck5.Location = new Point(144, 0);
			this.wdCheck5.Name = "wdCheck5";
			this.wdCheck5.Selectable = true;
			this.wdCheck5.Size = new System.Drawing.Size(24, 36);
			this.wdCheck5.TabIndex = 4;
			this.wdCheck5.Text = "金";
			this.wdCheck5.TextAlign = daldenia.PSResourceLib.Controls.PSCheckBoxBase.CheckBoxTextAlign.MiddleLeft;
			this.wdCheck5.CheckStateChanged += new EventHandler(weekDayCheckStateChanged);
			// 
			// wdCheck6
			// 
			this.wdCheck6.Font = new daldenia.PSResourceLib.Drawing.PSFont(SpecialFontType.NormalMenu, 11F);
			this.wdCheck6.ForeColor = Color.FromArgb(0, 27, 113);
			this.wdCheck6.Location = new Point(180, 0);
			this.wdCheck6.Name = "wdCheck6";
			this.wdCheck6.Selectable = true;
			this.wdCheck6.Size = new System.Drawing.Size(24, 36);
			this.wdCheck6.TabIndex = 5;
			this.wdCheck6.Text = "土";
			this.wdCheck6.TextAlign = daldenia.PSResourceLib.Controls.PSCheckBoxBase.CheckBoxTextAlign.MiddleLeft;
			this.wdCheck6.CheckStateChanged += new EventHandler(weekDayCheckStateChanged);
			// 
			// EventReserveDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(372, 300);
			this.Controls.Add(this.svcNameLabel);
			this.Controls.Add(this.psLabel1);
			this.Controls.Add(this.startTimeLabel);
			this.Controls.Add(this.psPanel1);
			this.Controls.Add(this.titleView);
			this.Controls.Add(this.psLabel4);
			this.Controls.Add(this.psLabel2);
			this.Controls.Add(this.psLabel3);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.createButton);
			this.DesignTimeLayoutRatio = 0.5F;
			this.ForeColor = Color.FromArgb(60, 67, 91);
			this.Name = "EventReserveDialog";
			this.Text = "番組予約";
			this.Controls.SetChildIndex(this.dlgCloseButton, 0);
			this.Controls.SetChildIndex(this.createButton, 0);
			this.Controls.SetChildIndex(this.cancelButton, 0);
			this.Controls.SetChildIndex(this.psLabel3, 0);
			this.Controls.SetChildIndex(this.psLabel2, 0);
			this.Controls.SetChildIndex(this.psLabel4, 0);
			this.Controls.SetChildIndex(this.titleView, 0);
			this.Controls.SetChildIndex(this.psPanel1, 0);
			this.Controls.SetChildIndex(this.startTimeLabel, 0);
			this.Controls.SetChildIndex(this.psLabel1, 0);
			this.Controls.SetChildIndex(this.svcNameLabel, 0);
			this.psPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		internal EventReserveDialog() {
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		private EventReserveDialog(IDTVApp app) : this() {
			app_ = app;
			dataAccess_ = app.DataAccess;
			// The array starts with Sunday, so each index equals the (int)DayOfWeek value: 0 is
			// wdCheck7 (日) and 1 is wdCheck1 (月).
			repeatDayChecks_ = new PSCheckBox[] {
				wdCheck7, wdCheck1, wdCheck2, wdCheck3,
				wdCheck4, wdCheck5, wdCheck6,
			};
		}

		internal EventReserveDialog(IDTVApp app, EPGEvent ev) : this(app) {
			eventData_ = ev;
			originalReserveData_ = null;
			svcNameLabel.Text = ev.Service.ThreeDigitNumber.ToString() + " " +
				ev.Service.ServiceName;
			startTimeLabel.Text = DateTimeLib.GetDateRangeString(
				ev.StartTime, ev.EndTime);
			titleView.Text = ev.EventName;
			this.Text = Resources.ReserveDlg_NewEventReserveTitle;
			createButton.Text = Resources.ReserveDlg_CreateNew;
		}

		internal EventReserveDialog(IDTVApp app, EventReserveData erd) : this(app) {
			eventData_ = null;
			originalReserveData_ = erd;
			svcNameLabel.Text = erd.ThreeDigitNumber.ToString() + " " +
				erd.ServiceName;
			startTimeLabel.Text = DateTimeLib.GetDateRangeString(
				erd.StartTime, erd.EndTime);
			titleView.Text = erd.Title;
			this.Text = Resources.ReserveDlg_ModifyEventReserveTitle;
			createButton.Text = Resources.ReserveDlg_Modify;
			// originalReserveData_ is assigned first because each Checked change raises
			// weekDayCheckStateChanged, which reads its StartTime.
			foreach(DayOfWeek dw in erd.RepeatDays) {
				repeatDayChecks_[(int)dw].Checked = true;
			}
		}

		internal long ReserveID {
			get { return reserveResultId_; }
		}

		/// <summary>
		/// This becomes true as soon as the original is cancelled, even if storing the new
		/// reservation then fails and the dialog stays open.
		/// </summary>
		internal bool ReserveChanged {
			get { return reserveChanged_; }
		}

		protected override void OnMoveFocus(PSCommands cmd) {
			if(cmd == PSCommands.Next && titleView.Focused) {
				//タイトルから移動はじめを上に設定
				wdCheck1.Focus();
				return;
			} else if(cmd == PSCommands.Next &&
				(createButton.Focused || cancelButton.Focused)) {
				//ボタンから移動のときは下に
				titleView.Focus();
				return;
			} else {
				base.OnMoveFocus(cmd);
			}
		}

		/// <summary>
		/// If the original reservation is recording right now, the dialog closes with Cancel and
		/// nothing is changed.
		/// </summary>
		private void createButton_Click(object sender, EventArgs e) {
			//録音中だったら処理止める
			if(originalReserveData_ != null &&
				dataAccess_.IsRecording(originalReserveData_.ID)) {
				MessageDialog.Show(Resources.ReserveDlg_NowRecording, Resources.AppName, MessageBoxIcon.Exclamation);
				this.DialogResult = DialogResult.Cancel; Close();
				return;
			}
			// Only the broadcast, service and event identity are copied from the source, plus the
			// weekdays below; the text in titleView is not used.
			EventReserveData erd = new EventReserveData();
			if(eventData_ != null) {
				//新規の場合
				erd.Broadcast = eventData_.Service.Broadcast;
				erd.ServiceID = eventData_.Service.ServiceID;
				erd.EventID = eventData_.EventID;
			} else {
				//繰り返しの場合
				erd.Broadcast = originalReserveData_.Broadcast;
				erd.ServiceID = originalReserveData_.ServiceID;
				erd.EventID = originalReserveData_.EventID;
			}
			//曜日
			for(int i = 0; i < 7; i++) {
				erd.SetRepeatDay((DayOfWeek)i, repeatDayChecks_[i].Checked);
			}
			//原本の繰り返し設定かどうかのフラグ
			bool originalExists = false;
			// Cancelling comes before reserving, and originalExists records that the cancel
			// succeeded so the catch knows whether a restore is needed.
			try {
				//原本が渡ってきていれば削除する
				if(originalReserveData_ != null) {
					dataAccess_.CancelReserve(originalReserveData_.ID);
					reserveChanged_ = true;
					originalExists = true;
				}
				//繰り返し設定を作成
				reserveResultId_ = dataAccess_.Reserve(erd);
				reserveChanged_ = true;
			} catch(Exception ex) {
				ErrorTrap.ExceptionMessage(ex);
				//作成に失敗した場合は元に戻すことを試みる
				if(originalExists) {
					try {
						//原本を復帰してみる
						reserveResultId_ =
							dataAccess_.Reserve(originalReserveData_);
					} catch(Exception) {
						//復帰に失敗した場合には作成ボタンのテキストを
						//「新規登録」にしておく
						MessageDialog.Show(Resources.Reserve_FailRevertReserve, Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						// The original is gone and could not be stored again, so the dialog is
						// relabelled as creating a new reservation.
						originalReserveData_ = null;
						createButton.Text = Resources.ReserveDlg_CreateNew;
					}
				}
				// Returning here leaves the dialog open, so the user can try again or cancel.
				return;
			}
			//成功したらダイアログを閉じる
			this.DialogResult = DialogResult.OK; Close();
		}

		private void cancelButton_Click(object sender, EventArgs e) {
			this.DialogResult = DialogResult.Cancel; Close();
		}

		/// <summary>
		/// The weekday the broadcast starts on is kept checked and disabled while any other weekday
		/// is checked. For example, with a Wednesday start (3), checking Friday (5) disables and
		/// checks Wednesday; unchecking Friday enables Wednesday again and leaves it checked.
		/// </summary>
		private void weekDayCheckStateChanged(
			object sender, EventArgs e) {
			int originalDay;
			if(eventData_ != null) {
				originalDay = (int)eventData_.StartTime.DayOfWeek;
			} else {
				originalDay = (int)originalReserveData_.StartTime.DayOfWeek;
			}

			bool enabled = false;
			for(int i = 0; i < 7; i++) {
				if(i != originalDay && repeatDayChecks_[i].Checked) {
					enabled = true;
					break;
				}
			}
			repeatDayChecks_[originalDay].Enabled = !enabled;
			//予約元の日付がOFFになったらONにもどす
			if(enabled) {
				repeatDayChecks_[originalDay].Checked = true;
			}
		}
	}
}
