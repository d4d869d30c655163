/*
 * Lets the user pick one day from a range. SetDateRange fills the list with one entry per day,
 * labels today specially, and marks and preselects the current day. selectedDate_ then follows the
 * list selection. Either confirming in the list or pressing the button closes the dialog with OK,
 * after which SelectedDate holds the choice.
 */
using System;
using System.Windows.Forms;

using daldenia.PSXDTV.Properties;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.EPG
{
    internal partial class DateSelectDialog : PSDialog
    {
        private DateTime selectedDate_;

        public DateSelectDialog()
        {
            InitializeComponent();
            dateList.Focus();
        }

        public DateTime SelectedDate
        {
            get { return selectedDate_; }
        }

        public void SetDateRange(DateTime begin, DateTime end, DateTime cur)
        {
            // Times are dropped so the loop steps by whole days and the equality tests against
            // Today and cur can match; a begin of 10:30 still yields that day.
            begin = begin.Date;
            end = end.Date;
            cur = cur.Date;

            dateList.BeginUpdate();

            // Both ends are inclusive; if begin is after end, the list stays empty.
            for (DateTime d = begin; d <= end; d = d.AddDays(1))
            {
                string dstr;
                if (d == DateTime.Today)
                {
                    dstr = Resources.Today;
                }
                else
                {
                    dstr = d.ToMonthDayString(true);
                }
                if (d == cur)
                {
                    dstr += Resources.CurrentDatePostfix;
                }
                dateList.Items.Add(new DateData(d, dstr));
                if (d == cur)
                {
                    dateList.SelectedItemIndex = dateList.Items.Count - 1;
                }
            }
            // Stored even when cur lies outside the range, so SelectedDate can then hold a date
            // with no list entry.
            selectedDate_ = cur;

            dateList.EndUpdate();
        }

        private void dateList_SelectionChanged(object sender, EventArgs e)
        {
            // Every item is a DateData, so the cast recovers the date behind the label.
            DateData dd = (DateData)dateList.SelectedItem;
            selectedDate_ = dd.Date;
        }

        private void dateList_SelectionDetected(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private class DateData
        {
            public DateTime Date;
            public string DateStr;

            public DateData(DateTime date, string dateStr)
            {
                this.Date = date;
                this.DateStr = dateStr;
            }

            public override string ToString()
            {
                return DateStr;
            }
        }

        private void DateSelectDialog_Load(object sender, EventArgs e)
        {

        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
