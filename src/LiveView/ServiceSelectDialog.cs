/*
 * Modal list for picking a broadcast service. The caller fills it with SetServiceList, shows it,
 * and reads SelectedService after an OK result. Choosing a list entry stores that entry's service
 * and closes the dialog with OK. The close button closes with Cancel and leaves SelectedService
 * unchanged, which is null for a fresh dialog.
 */
using System;
using System.Windows.Forms;
using daldenia.PSResourceLib;
using daldenia.PSXDTV.DTV;

namespace daldenia.PSXDTV.LiveView
{
    internal class ServiceSelectDialog : daldenia.PSResourceLib.Controls.PSDialog
    {
        System.ComponentModel.IContainer components;
        daldenia.PSResourceLib.Controls.PSListBox serviceList;
        private daldenia.PSResourceLib.Controls.PSButton closeButton;
        IServiceData selService_;

        internal ServiceSelectDialog()
        {
            InitializeComponent();
            // Forces the control to be created before the caller fills the list.
            this.CreateControl();
        }

        /// <summary>
        /// Appends one entry per service without clearing earlier ones, and preselects the entry
        /// whose ID matches curService. For example, IDs {101, 102, 103} with curService 102 select
        /// index 1. With no match, index 0 is selected; with duplicate IDs, the last match wins.
        /// </summary>
        internal void SetServiceList(IServiceData[] svcData, ushort curService)
        {
            int idx = 0;

            serviceList.BeginUpdate();
            foreach (var svc in svcData) {
                if (svc.ServiceID == curService) {
                    idx = serviceList.Items.Count;
                }
                serviceList.Items.Add(new ServiceHolder(svc));
            }
            serviceList.SelectedItemIndex = idx;
            serviceList.EndUpdate();
        }

        protected override void OnShown(EventArgs e)
        {
            // Runs when the dialog is shown, by which time SetServiceList has already set the
            // selection.
            serviceList.VisibleSelection();
            base.OnShown(e);
        }

        internal IServiceData SelectedService
        {
            get { return selService_; }
        }

        #region Event handling
        private void serviceList_SelectionDetected(object sender, EventArgs e)
        {
            // The as-cast yields null when no entry is selected, and the dialog then stays open.
            ServiceHolder svcHolder = serviceList.SelectedItem as ServiceHolder;
            if (svcHolder != null) {
                selService_ = svcHolder.Service;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion

        #region Generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.serviceList = new daldenia.PSResourceLib.Controls.PSListBox();
            this.closeButton = new daldenia.PSResourceLib.Controls.PSButton();
            this.SuspendLayout();
            // 
            // serviceList
            // 
            this.serviceList.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UDTieHei, 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.serviceList.HasViewMode = false;
            this.serviceList.Location = new System.Drawing.Point(48, 120);
            this.serviceList.Name = "serviceList";
            this.serviceList.Selectable = true;
            this.serviceList.Size = new System.Drawing.Size(480, 336);
            this.serviceList.TabIndex = 0;
            this.serviceList.SelectionDetected += new System.EventHandler(this.serviceList_SelectionDetected);
            // 
            // closeButton
            // 
            this.closeButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.UDTieHei, 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.closeButton.Icon = null;
            this.closeButton.Location = new System.Drawing.Point(336, 480);
            this.closeButton.Name = "closeButton";
            this.closeButton.Selectable = true;
            this.closeButton.Size = new System.Drawing.Size(192, 72);
            this.closeButton.TabIndex = 1;
            this.closeButton.Text = "閉じる";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // ServiceSelectDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(576, 600);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.serviceList);
            this.Name = "ServiceSelectDialog";
            this.Text = "放送局の選択";
            this.Controls.SetChildIndex(this.serviceList, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Holds one service for the list. Its ToString gives the three-digit number, a space and
        /// the service name.
        /// </summary>
        class ServiceHolder
        {
            internal ServiceHolder(IServiceData sd)
            {
                Service = sd;
            }

            internal IServiceData Service { get; private set; }

            public override string ToString()
            {
                return Service.ThreeDigitNumber.ToString() + " " + Service.ServiceName;
            }
        }
    }
}
