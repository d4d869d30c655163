/*
 * Lets the user create a new timed recording reservation, or edit an existing one when given its
 * data. The constructor fills the service list, sets the allowed start and end ranges and loads
 * any existing values. Changing the start time limits the end time and clears the repeat days when
 * the start date moves. A one-second timer started on Load keeps the start time from falling
 * behind the current minute. The create button checks the input, cancels the old reservation,
 * books the new one and tries to restore the old one if booking fails; callers then read ReserveID
 * and ReserveChanged.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSXDTV.DTV;
using daldenia.PSXDTV.Properties;
using daldenia.Util;

namespace daldenia.PSXDTV.Reserve
{
    partial class UserReserveDialog : PSDialog
    {
        private PDBROADCAST curBroadcast_;
        /// <summary>
        /// Service type used both to query the service list and to drop any returned entry of
        /// another type.
        /// </summary>
        private PDSERVICE_TYPE curServiceType_ = PDSERVICE_TYPE.TV;
        private IDTVApp app_;
        private DTVDataAccess dataAccess_;
        /// <summary>
        /// Null means the dialog creates a new reservation; otherwise the reservation with this ID
        /// is cancelled and replaced on confirm.
        /// </summary>
        private UserReserveData originalReserveData_;

        /// <summary>
        /// Indexed by the numeric DayOfWeek value, so Sunday (0) maps to the 日 box and Monday (1)
        /// to the 月 box.
        /// </summary>
        private PSCheckBox[] repeatDayChecks_;
        /// <summary>
        /// Set only after a successful Reserve call, so it keeps its default of 0 if nothing was
        /// booked.
        /// </summary>
        private long reserveResultId_;
        /// <summary>
        /// Date part of the last start time, compared in startTimeSelect_DateTimeChanged to detect
        /// a change of day.
        /// </summary>
        private DateTime lastStartDate_;
        private System.Windows.Forms.Timer startTimeCheckTimer_;
        /// <summary>
        /// Becomes true as soon as a cancel or reserve succeeds, even if a later step fails and the
        /// dialog stays open.
        /// </summary>
        private bool reserveChanged_ = false;

        internal UserReserveDialog()
        {
            InitializeComponent();
        }

        internal UserReserveDialog(IDTVApp app, UserReserveData urd)
        {
            InitializeComponent();
            app_ = app;
            dataAccess_ = app.DataAccess;
            originalReserveData_ = urd;

            // Order follows DayOfWeek so that repeatDayChecks_[(int)day] picks the box for that
            // day.
            repeatDayChecks_ = new PSCheckBox[] { wdCheck7, wdCheck1, wdCheck2, wdCheck3, wdCheck4, wdCheck5, wdCheck6 };

            DateTime now = DateTime.Now;
            
            // 開始時間開始設定
            DateTime oneYearAfter = now.AddMonths( 12 );
            // Midnight twelve months ahead minus one minute, so the last allowed start is 23:59 of
            // the day before that date.
            oneYearAfter = new DateTime( oneYearAfter.Year, oneYearAfter.Month, oneYearAfter.Day, 0, 0, 0 ).AddMinutes( -1 );  // 1年先の最終値

            // Next full hour: at 15:20 the default start becomes 16:00.
            DateTime defaultStartTime = new DateTime( now.Year, now.Month, now.Day, now.Hour, 0, 0);
            defaultStartTime = defaultStartTime.AddHours( 1 );

            startTimeSelect.SetDateRange( now, oneYearAfter );
            startTimeSelect.Date = defaultStartTime;
            lastStartDate_ = defaultStartTime.Date;

            // 終了時間開始設定
            endTimeSelect.SetDateRange( now.AddMinutes( 1 ), defaultStartTime.AddHours( 24 ));
            // With a 16:00 start the end defaults to 17:00 and may range up to 24 hours after the
            // start.
            endTimeSelect.Date = defaultStartTime.AddHours( 1 );

            // 予約対象サービス
            serviceCombo.BeginUpdate();
            IServiceData[] serviceDatas = dataAccess_.GetServiceList( curBroadcast_, curServiceType_ );
            foreach ( IServiceData serviceData in serviceDatas )
            {
                if ( serviceData.ServiceType != curServiceType_ )
                    continue;

                string comboText = serviceData.ThreeDigitNumber.ToString() + " " + serviceData.ServiceName;
                PSComboBox.ComboBoxItemData item = new PSComboBox.ComboBoxItemData();
                item.Text = comboText;
                item.Tag = serviceData;

                ((List<PSComboBox.ComboBoxItemData>)serviceCombo.Items).Add( item );
                if ( urd != null )
                {
                    if ( urd.Broadcast == serviceData.Broadcast &&
                        urd.ServiceID == serviceData.ServiceID )
                    {
                        serviceCombo.SelectedItem = item;
                    }
                }
            }
            serviceCombo.EndUpdate();

            // 各種設定
            if ( urd == null )
            {
                this.Text = Resources.ReserveDlg_NewReserveTitle;
                createButton.Text = Resources.ReserveDlg_CreateNew;
                // New reservations keep the defaults above and skip loading existing values.
                return;
            }

            this.Text = Resources.ReserveDlg_ModifyReserveTitle;
            createButton.Text = Resources.ReserveDlg_Modify;

            startTimeSelect.Date = urd.StartTime;
            // In edit mode the end may lie from one minute to six hours after the stored start,
            // the same window startTimeSelect_DateTimeChanged applies.
            endTimeSelect.SetDateRange( urd.StartTime.AddMinutes( 1 ), urd.StartTime.AddHours( 6 ));
            endTimeSelect.Date = urd.EndTime;
            foreach ( DayOfWeek wd in urd.RepeatDays )
            {
                // Each stored repeat day ticks its box; other boxes stay unchecked.
                repeatDayChecks_[ (int)wd ].Checked = true;
            }
            titleEdit.Text = urd.Title;
        }

        protected override void Dispose( bool disposing )
        {
            //
            // 使用されているリソースに後処理を実行します。
            //
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // The timer is created in Load, not by the designer, so it is disposed here
            // separately.
            if ( disposing && startTimeCheckTimer_ != null )
            {
                startTimeCheckTimer_.Dispose();
                startTimeCheckTimer_ = null;
            }

            base.Dispose( disposing );
        }

        internal long ReserveID
        {
            get { return reserveResultId_; }
        }

        internal bool ReserveChanged
        {
            get { return reserveChanged_; }
        }

        private void UserReserveDialog_Load(object sender, EventArgs e)
        {
            // The timer runs once a second for as long as the dialog is open.
            startTimeCheckTimer_ = new System.Windows.Forms.Timer();
            startTimeCheckTimer_.Interval = 1000;
            startTimeCheckTimer_.Enabled = true;
            startTimeCheckTimer_.Tick += ( (s, args) =>
            {
                // 開始時刻が今の時刻よりも前になったら、超えないようにする
                DateTime now = DateTime.Now;

                // Seconds are dropped, so at 16:05:40 a start earlier than 16:05 is moved to
                // 16:05; the handler is then called directly so the end range and repeat days
                // follow the new start.
                now = new DateTime( now.Year, now.Month, now.Day, now.Hour, now.Minute, 0 );
                if ( startTimeSelect.Date < now )
                {
                    startTimeSelect.Date = now;
                    startTimeSelect_DateTimeChanged( startTimeSelect, EventArgs.Empty );
                }
            });
        }

        #region イベントハンドラ

        protected override void OnMoveFocus( PSCommands cmd )
        {
            // Down from the end time, or right from either button, moves focus to the Monday box.
            if ( (cmd == PSCommands.MoveFocusDown && endTimeSelect.Focused ) ||
                cmd == PSCommands.MoveFocusRight &&
                (createButton.Focused || cancelButton.Focused ))
            {
                wdCheck1.Focus();
                return;
            }

            if ( cmd == PSCommands.MoveFocusDown )
            {
                // Down from any weekday box goes to the create button instead of the default
                // movement.
                int numberOfFocusis = Array.FindAll( repeatDayChecks_, c=> c.Focused ).Length;
                if ( numberOfFocusis > 0 )
                {
                    createButton.Focus();
                    return;
                }
            }

            base.OnMoveFocus( cmd );
        }

        private void createButton_Click( object sender, EventArgs e )
        {
            // -予約作成処理---
            if ( originalReserveData_ != null &&
                dataAccess_.IsRecording( originalReserveData_.ID ))
            {
                MessageDialog.Show( Resources.ReserveDlg_NowRecording,
                    Resources.AppName, MessageBoxIcon.Warning );

                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            UserReserveData reserveData = new UserReserveData();
            IServiceData serviceData = null;
            PSComboBox.ComboBoxItemData comboItem = serviceCombo.SelectedItem;
            if ( comboItem != null )
            {
                serviceData = comboItem.Tag as IServiceData;
            }

            if ( serviceData == null )
            {
                // サービス未選択---
                MessageDialog.Show( Resources.ReserveDlg_ServiceNotSelected,
                    Resources.AppName, MessageBoxIcon.Warning );
                return;
            }

            reserveData.Broadcast = serviceData.Broadcast;
            reserveData.ServiceID = serviceData.ServiceID;
            reserveData.StartTime = startTimeSelect.Date;
            reserveData.EndTime = endTimeSelect.Date;
            // The end must be strictly later than the start; equal times are rejected.
            if ( reserveData.EndTime <= reserveData.StartTime )
            {
                // 予約時間故障---
                MessageDialog.Show( Resources.ReserveDlg_InvalidReserveTime,
                    Resources.AppName, MessageBoxIcon.Warning );
                return;
            }
            // MaxRecHour is added to a DateTime, so it is a time span giving the longest allowed
            // recording.
            if ( reserveData.EndTime > reserveData.StartTime + Constants.MaxRecHour )
            {
                // 予約時間過長---
                MessageDialog.Show( Resources.ReserveDlg_TimeTooLong,
                    Resources.AppName, MessageBoxIcon.Warning );
                return;
            }

            // i runs through DayOfWeek values 0 (Sunday) to 6 (Saturday), matching the order of
            // repeatDayChecks_.
            for ( int i=0; i<7; i++ )
            {
                reserveData.SetRepeatDay( (DayOfWeek)i, repeatDayChecks_[ i ].Checked );
            }
            reserveData.Title = titleEdit.Text;


            // Records whether the old reservation was removed, so only that case needs a restore
            // after a failure.
            bool originalReserveDeleted = false;
            try
            {
                if ( originalReserveData_ != null )
                {
                    // The old reservation is cancelled before the new one is booked.
                    dataAccess_.CancelReserve( originalReserveData_.ID );
                    reserveChanged_ = true;
                    originalReserveDeleted = true;
                }

                reserveResultId_ = dataAccess_.Reserve( reserveData );
                reserveChanged_ = true;
            }
            catch ( Exception ex )
            {
                // 失敗して戻せないのに消した場合のメッセージをさせる
                ErrorTrap.ExceptionMessage( ex );

                // Re-books the original data if it was removed but its replacement failed.
                if ( originalReserveDeleted )
                {
                    try
                    {
                        dataAccess_.Reserve( originalReserveData_ );
                    }
                    catch ( Exception )
                    {
                        MessageDialog.Show( Resources.Reserve_FailRevertReserve, 
                            Resources.AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning );
                        // The old reservation is gone, so clearing this makes the next click
                        // create a new reservation instead of cancelling a missing ID.
                        originalReserveData_ = null;
                        createButton.Text = Resources.ReserveDlg_CreateNew;
                    }
                }
                return;
            }

            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cancelButton_Click( object sender, EventArgs e )
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void startTimeSelect_DateTimeChanged( object sender, EventArgs e )
        {
            DateTime current = startTimeSelect.Date;

            // The end must lie from one minute to six hours after the start.
            DateTime startTimeMin = current.AddMinutes(1);
            endTimeSelect.SetDateRange( startTimeMin, current.AddHours( 6 ));
            if ( endTimeSelect.Date < startTimeMin )
            {
                // If the end falls below the minimum it jumps to the next full hour after it: a
                // 16:30 start gives a 16:31 minimum and a 17:00 end.
                endTimeSelect.Date = new DateTime( startTimeMin.Year, startTimeMin.Month, startTimeMin.Day, startTimeMin.Hour, 0, 0 ).AddHours( 1 );
            }

            // Moving the start to another day clears and re-enables every repeat box, since the
            // start weekday may have changed.
            if ( lastStartDate_ != startTimeSelect.Date.Date )
            {
                // 開始日が変わった場合は繰り返し設定をリセットする
                lastStartDate_ = startTimeSelect.Date.Date;
                for ( int i=0; i<7; i++ )
                {
                    repeatDayChecks_[ i ].Enabled = true;
                    repeatDayChecks_[ i ].Checked = false;
                }
            }
        }

        private void weekDayCheckStateChanged( object sender, EventArgs e )
        {
            // Weekday of the start date, used as an index into repeatDayChecks_.
            int staryWeekDay = (int)startTimeSelect.Date.DayOfWeek;

            bool otherDayAllowed = false;
            for ( int i=0; i<7; i++ )
            {
                if ( i == staryWeekDay )
                    continue;
                if ( repeatDayChecks_[ i ].Checked )
                {
                    otherDayAllowed = true;
                    break;
                }
            }

            // While any other day is ticked, the start day's box is forced on and disabled; with a
            // Wednesday start and Friday ticked, Wednesday is locked on. Once no other day is
            // ticked it is enabled again but keeps its checked state.
            repeatDayChecks_[ staryWeekDay ].Enabled = !otherDayAllowed;
            if ( otherDayAllowed )
            {
                repeatDayChecks_[ staryWeekDay ].Checked = true;
            }
        }

        #endregion

    }
}
