/*
 * Provides two burning screens: a modal drive picker and a view that shows a disc burn while a
 * DiscBurner runs it. The view disables four navigation commands on activation, then starts the
 * burn on a posted call and blocks shutdown. Burner callbacks arrive through
 * IDiscBurnEventReceiver, possibly off the UI thread, and are marshaled to it. The first
 * completion re-enables the commands and opens the record list; deactivation releases the shutdown
 * block and disposes the burner.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TVAppUtility;
using daldenia;
using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using daldenia.PSResourceLib.Drawing;
using daldenia.PSResourceLib.Utils;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.DTV;
using daldenia.Util;

namespace daldenia.PSXDTV.Record
{
    namespace Burning
    {

        public class DriveSelectDialog : PSDialog
        {
            /// <summary>
            /// Font type used by the label, the combo box and both buttons.
            /// </summary>
            private const SpecialFontType DialogFontType = (SpecialFontType)3;

            private IContainer components = null;
            private PSLabel psLabel1;
            /// <summary>
            /// Internal so other code in the assembly can fill and read the drive list; the dialog
            /// adds no items itself.
            /// </summary>
            internal PSComboBox driveCombo;
            private PSButton okButton;
            private PSButton cancelButton;

            public DriveSelectDialog()
                : base()
            {
                this.InitializeComponent();
            }


            /// <summary>
            /// Setting DialogResult before Close lets a ShowDialog caller tell which button ended
            /// the dialog.
            /// </summary>
            private void okButton_Click(object sender, EventArgs e)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }

            private void cancelButton_Click(object sender, EventArgs e)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing && (this.components != null))
                {
                    this.components.Dispose();
                }
                base.Dispose(disposing);
            }

            private void InitializeComponent()
            {
                this.psLabel1 = new PSLabel();
                this.driveCombo = new PSComboBox();
                this.okButton = new PSButton();
                this.cancelButton = new PSButton();
                this.SuspendLayout();
                // 
                // psLabel1
                // 
                this.psLabel1.Font = new PSFont(DialogFontType, 22F, FontStyle.Regular, GraphicsUnit.Point);
                this.psLabel1.ForeColor = Color.FromArgb(0, 27, 113);
                this.psLabel1.Location = new Point(48, 120);
                this.psLabel1.Name = "psLabel1";
                this.psLabel1.NotifyEvent = false;
                this.psLabel1.Selectable = false;
                this.psLabel1.Size = new Size(576, 72);
                this.psLabel1.TabIndex = 0;
                this.psLabel1.Text = "ディスク書き込みに使用するドライブを\r\n選択してください。";
                // 
                // driveCombo
                // 
                this.driveCombo.Font = new PSFont(DialogFontType, 22F, FontStyle.Regular, GraphicsUnit.Point);
                this.driveCombo.Location = new Point(72, 216);
                this.driveCombo.Name = "driveCombo";
                this.driveCombo.Selectable = true;
                this.driveCombo.SelectedItem = null;
                this.driveCombo.SelectedItemIndex = -1;
                this.driveCombo.Size = new Size(576, 48);
                this.driveCombo.TabIndex = 0;
                // 
                // okButton
                // 
                this.okButton.Font = new PSFont(DialogFontType, 22F, FontStyle.Regular, GraphicsUnit.Point);
                this.okButton.Icon = null;
                this.okButton.Location = new Point(192, 312);
                this.okButton.Name = "okButton";
                this.okButton.Selectable = true;
                this.okButton.Size = new Size(216, 72);
                this.okButton.TabIndex = 2;
                this.okButton.Text = "設定";
                this.okButton.Click += new EventHandler(this.okButton_Click);
                // 
                // cancelButton
                // 
                this.cancelButton.Font = new PSFont(DialogFontType, 22F, FontStyle.Regular, GraphicsUnit.Point);
                this.cancelButton.Icon = null;
                this.cancelButton.Location = new Point(432, 312);
                this.cancelButton.Name = "cancelButton";
                this.cancelButton.Selectable = true;
                this.cancelButton.Size = new Size(216, 72);
                this.cancelButton.TabIndex = 2;
                this.cancelButton.Text = "キャンセル";
                this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
                // 
                // DriveSelectDialog
                // 
                this.AutoScaleMode = AutoScaleMode.None;
                this.ClientSize = new Size(696, 432);
                this.Controls.Add(this.cancelButton);
                this.Controls.Add(this.driveCombo);
                this.Controls.Add(this.okButton);
                this.Controls.Add(this.psLabel1);
                this.Name = "DriveSelectDialog";
                this.Text = "ドライブの選択";
                this.Controls.SetChildIndex(this.psLabel1, 0);
                this.Controls.SetChildIndex(this.okButton, 0);
                this.Controls.SetChildIndex(this.driveCombo, 0);
                this.Controls.SetChildIndex(this.cancelButton, 0);
                this.ResumeLayout(false);
            }

        }


        /// <summary>
        /// Kept out of the designer toolbox.
        /// </summary>
        [ToolboxItem(false)]
        internal class BurningProgressView : DTVView, IDiscBurnEventReceiver
        {
            private const SpecialFontType ViewFontType = (SpecialFontType)3;

            /// <summary>
            /// The only info-bar entry, which maps the Stop key to the abort label; a click
            /// re-raises that command through the app.
            /// </summary>
            private static InputInfoData[] infoData_ = new InputInfoData[] { 
                new InputInfoData(RCKeys.Stop, Properties.Resources.InputInfo_Abort) 
            };

            private IDTVApp app_ = null;
            private DiscBurner discBurner_ = null;
            private ViewBackgroundPainter bkgndPainter_;
            /// <summary>
            /// Set by the first BurnCompleted call; later completions are ignored, and aborts are
            /// skipped once it is true.
            /// </summary>
            private bool completed_ = false;

            private IContainer components = null;
            private PSLabel statusLabel;
            private PSProgressBar burnProgress;
            private PSInputInfoBar inputInfoBar;
            private PSClockLabel psClockLabel1;
            private PSLabel percentLabel;
            private PSLabel recordLabel;



            public BurningProgressView()
                : base(ViewOptions.None)
            {
                this.InitializeComponent();
            }


            public BurningProgressView(IDTVApp app, DiscBurner discBurner)
                : this()
            {
                // Both arguments are required; the exception carries no parameter name.
                if (app == null || discBurner == null)
                {
                    throw new ArgumentNullException();
                }
                this.app_ = app;
                this.discBurner_ = discBurner;
                this.FreezeBounds();
                // A DVD burn gets the DVD background; any other disc type gets the BD one.
                if (this.discBurner_.DiscType == DiscBurnFormat.DVD)
                {
                    this.bkgndPainter_ = new ViewBackgroundPainter(this, "burnProgressView_DVD");
                }
                else
                {
                    this.bkgndPainter_ = new ViewBackgroundPainter(this, "burnProgressView_BD");
                }
                this.bkgndPainter_.ShowSideArea = true;
                this.inputInfoBar.SetInfo(infoData_);
            }

            public override void OnViewActivated()
            {
                base.OnViewActivated();

                // These four commands stay disabled for the whole burn and are re-enabled only in
                // burnCompleted.
                this.app_.SetCommandEnable(PSCommands.Menu, false);
                this.app_.SetCommandEnable(PSCommands.TVView, false);
                this.app_.SetCommandEnable(PSCommands.RecordManager, false);
                this.app_.SetCommandEnable(PSCommands.RecordOperation, false);

                // BeginInvoke posts the start to the UI message queue, so it runs after activation
                // returns; a failure in starting or in creating the shutdown block is reported
                // through ErrorTrap and not rethrown.
                this.BeginInvoke(new MethodInvoker(delegate() {
                    try
                    {
                        this.discBurner_.StartBurning(this);
                        // The shutdown block is created only after StartBurning returns without
                        // throwing.
                        SystemServices.ShutdownBlockReson.Create(this.app_.MainForm.Handle, 
                            Properties.Resources.ShutdownBlock_DiscBurn);
                    }
                    catch (Exception ex)
                    {
                        ErrorTrap.ExceptionMessage(ex);
                    }
                }));
            }

            public override void OnViewDeactivated()
            {
                // The shutdown block is released and the burner disposed on every deactivation,
                // whatever the burn status.
                SystemServices.ShutdownBlockReson.Destroy(this.app_.MainForm.Handle);
                this.discBurner_.Dispose();

                base.OnViewDeactivated();
            }

            public override bool OnPSCommand(PSCommandEventArgs e)
            {
                switch (e.Command)
                {
                    case PSCommands.GoTo:
                        // While the status is neither Completed nor Failed, GoTo is refused with a
                        // message and consumed by returning true; otherwise false lets it proceed.
                        if (this.discBurner_.Status != DiscBurnStatus.Completed && this.discBurner_.Status != DiscBurnStatus.Failed)
                        {
                            MessageDialog.Show(Properties.Resources.DiscBurn_MoveViewFailed,
                                Properties.Resources.AppName, MessageBoxIcon.Exclamation);
                            return true;
                        }
                        return false;

                    case PSCommands.Stop:
                        {
                            // Stop is handled only during Burning; completed_ is checked after the
                            // Yes/No dialog closes because completion can arrive while the dialog
                            // is open.
                            if (this.discBurner_.Status == DiscBurnStatus.Burning)
                            {
                                var result = MessageDialog.Show(Properties.Resources.DiscBurn_CancelNotify,
                                    Properties.Resources.AppName, MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, false);
                                if (result == DialogResult.Yes)
                                {
                                    if (this.completed_ == false) this.discBurner_.AbortBurning();
                                }
                                return true;
                            }
                            return false;
                        }
                        
                    default:
                        return false;
                }
            }

            /// <summary>
            /// A burn still running after resume is reported as ended by sleep and aborted; any
            /// exception is only logged.
            /// </summary>
            internal override void OnPowerResumed()
            {
                try
                {
                    if (this.discBurner_.Status == DiscBurnStatus.Burning)
                    {
                        MessageDialog.Show(Properties.Resources.DiscBurn_AbortBySleep,
                                     Properties.Resources.AppName, MessageBoxButtons.OK,
                                     MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, false);
                        if (this.completed_ == false) this.discBurner_.AbortBurning();
                    }
                }
                catch (Exception e)
                {
                    ErrorTrap.LogException(e);
                }
            }

            private void inputInfoBar_InputInfoDataClicked(object sender, InputInfoBarEventArgs args)
            {
                this.app_.RaiseCommand(args.Command);
            }


            #region IDiscBurnEventReceiver メンバ

            /// <summary>
            /// May run on the burner's thread; completed_ is set before marshaling, so a second
            /// call that arrives before the posted one runs is still ignored.
            /// </summary>
            void IDiscBurnEventReceiver.BurnCompleted(DiscBurnResult result)
            {
                if (this.completed_ == false)
                {
                    this.completed_ = true;

                    MethodInvoker mi = null;
                    if (this.InvokeRequired)
                    {
                        if (mi == null) mi = delegate() { this.burnCompleted(result); };
                        this.BeginInvoke(mi);
                    }
                    else
                    {
                        this.burnCompleted(result);
                    }
                }
            }

            /// <summary>
            /// Runs on the UI thread and undoes the command disabling done in OnViewActivated
            /// before leaving for the record list.
            /// </summary>
            private void burnCompleted(DiscBurnResult result)
            {
                app_.SetCommandEnable(PSCommands.Menu, true);
                app_.SetCommandEnable(PSCommands.TVView, true);
                app_.SetCommandEnable(PSCommands.RecordManager, true);
                app_.SetCommandEnable(PSCommands.RecordOperation, true);

                this.app_.OpenView(TVViewType.RecordList);
            }

            void IDiscBurnEventReceiver.RecordChanged(RecordData rec)
            {
                MethodInvoker mi = null;
                if (this.InvokeRequired)
                {
                    if (mi == null) mi = delegate()
                    {
                        this.recordChanged(rec);
                    };
                    this.BeginInvoke(mi);
                }
                else
                {
                    this.recordChanged(rec);
                }
            }

            /// <summary>
            /// The title passes through ReplaceAribSpecChar before display; a null record clears
            /// the label.
            /// </summary>
            private void recordChanged(RecordData rec)
            {
                if (rec != null)
                {
                    this.recordLabel.Text = TVLib.ReplaceAribSpecChar(rec.Title);
                }
                else
                {
                    this.recordLabel.Text = "";
                }
            }

            /// <summary>
            /// The posted delegate has its own try because it runs later on the UI thread, outside
            /// the outer try.
            /// </summary>
            void IDiscBurnEventReceiver.StatusChanged(DiscBurnStatus status, string msg, int per)
            {
                MethodInvoker mi = null;

                try
                {
                    if (this.InvokeRequired)
                    {
                        if (mi == null) mi = delegate()
                        {
                            try
                            {
                                this.statusChanged(status, msg, per);
                            }
                            catch (Exception e)
                            {
                                ErrorTrap.LogException(e);
                            }
                        };
                        this.BeginInvoke(mi);
                    }
                    else
                    {
                        this.statusChanged(status, msg, per);
                    }
                }
                catch (Exception e)
                {
                    ErrorTrap.LogException(e);
                }
            }

            /// <summary>
            /// per feeds the bar and the text unchanged, so 42 shows "42%".
            /// </summary>
            private void statusChanged(DiscBurnStatus status, string msg, int per)
            {
                this.statusLabel.Text = msg;
                this.burnProgress.Value = per;
                this.percentLabel.Text = string.Format("{0}%", per);
            }

            /// <summary>
            /// Invoke is synchronous because the burner needs the button the user picked; result
            /// starts as OK and is overwritten by the dialog.
            /// </summary>
            DialogResult IDiscBurnEventReceiver.ShowMessage(string msg, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton)
            {
                try
                {
                    if (this.IsDisposed == false)
                    {
                        if (this.InvokeRequired)
                        {
                            var result = DialogResult.OK;
                            this.Invoke(new MethodInvoker(delegate
                            {
                                result = this.showMessage(msg, title, buttons, icon, defButton);
                            }));
                            return result;
                        }
                        else
                        {
                            return this.showMessage(msg, title, buttons, icon, defButton);
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorTrap.LogException(e);
                }

                // Reached when the view is already disposed or showing the dialog threw.
                return DialogResult.Abort;
            }

            private DialogResult showMessage(string msg, string title, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defButton)
            {
                return MessageDialog.Show(msg, title, buttons, icon, defButton);
            }
            #endregion

            protected override void Dispose(bool disposing)
            {
                if (disposing && (this.components != null))
                {
                    this.components.Dispose();
                }
                base.Dispose(disposing);
            }

            private void InitializeComponent()
            {
                this.statusLabel = new PSLabel();
                this.burnProgress = new PSProgressBar();
                this.inputInfoBar = new PSInputInfoBar();
                this.psClockLabel1 = new PSClockLabel();
                this.percentLabel = new PSLabel();
                this.recordLabel = new PSLabel();
                this.SuspendLayout();
                // 
                // statusLabel
                // 
                this.statusLabel.Font = new PSFont(ViewFontType, 16F, FontStyle.Regular, GraphicsUnit.Point);
                this.statusLabel.ForeColor = Color.White;
                this.statusLabel.Location = new Point(33, 146);
                this.statusLabel.Name = "statusLabel";
                this.statusLabel.Selectable = false;
                this.statusLabel.Size = new Size(747, 40);
                this.statusLabel.TabIndex = 1;
                this.statusLabel.TabStop = false;
                // 
                // burnProgress
                // 
                this.burnProgress.Font = new PSFont(ViewFontType, 9F, FontStyle.Regular, GraphicsUnit.Point);
                this.burnProgress.Location = new Point(144, 267);
                this.burnProgress.Name = "burnProgress";
                this.burnProgress.Selectable = false;
                this.burnProgress.Size = new Size(636, 33);
                this.burnProgress.TabIndex = 0;
                this.burnProgress.TabStop = false;
                this.burnProgress.Text = "psProgressBar1";
                // 
                // inputInfoBar
                // 
                this.inputInfoBar.Infos = new InputInfoData[0];
                this.inputInfoBar.Location = new Point(16, 497);
                this.inputInfoBar.Margin = new Padding(3, 3, 3, 0);
                this.inputInfoBar.Name = "inputInfoBar";
                this.inputInfoBar.Selectable = false;
                this.inputInfoBar.Size = new Size(928, 36);
                this.inputInfoBar.TabIndex = 9;
                this.inputInfoBar.TabStop = false;
                this.inputInfoBar.InputInfoDataClicked += new InputInfoBarEventHandler(this.inputInfoBar_InputInfoDataClicked);
                // 
                // psClockLabel1
                // 
                this.psClockLabel1.Font = new PSFont(ViewFontType, 11F, FontStyle.Regular, GraphicsUnit.Point);
                this.psClockLabel1.ForeColor = Color.White;
                this.psClockLabel1.Location = new Point(771, 48);
                this.psClockLabel1.Name = "psClockLabel1";
                this.psClockLabel1.Selectable = false;
                this.psClockLabel1.Size = new Size(162, 21);
                this.psClockLabel1.TabIndex = 11;
                this.psClockLabel1.TabStop = false;
                // 
                // percentLabel
                // 
                this.percentLabel.Font = new PSFont(ViewFontType, 24F, FontStyle.Regular, GraphicsUnit.Point);
                this.percentLabel.ForeColor = Color.White;
                this.percentLabel.Location = new Point(796, 262);
                this.percentLabel.Name = "percentLabel";
                this.percentLabel.Selectable = false;
                this.percentLabel.Size = new Size(95, 42);
                this.percentLabel.TabIndex = 12;
                this.percentLabel.Text = "100%";
                this.percentLabel.TextAlign = ContentAlignment.MiddleRight;
                // 
                // recordLabel
                // 
                this.recordLabel.Font = new PSFont(ViewFontType, 16F, FontStyle.Regular, GraphicsUnit.Point);
                this.recordLabel.ForeColor = Color.FromArgb(240, 240, 240);
                this.recordLabel.Location = new Point(144, 207);
                this.recordLabel.Name = "recordLabel";
                this.recordLabel.NoWrap = true;
                this.recordLabel.Selectable = false;
                this.recordLabel.Size = new Size(636, 32);
                this.recordLabel.TabIndex = 1;
                this.recordLabel.TabStop = false;
                // 
                // BurningProgressView
                // 
                this.AutoScaleDimensions = new SizeF(6F, 12F);
                this.AutoScaleMode = AutoScaleMode.Font;
                this.Controls.Add(this.percentLabel);
                this.Controls.Add(this.recordLabel);
                this.Controls.Add(this.statusLabel);
                this.Controls.Add(this.burnProgress);
                this.Controls.Add(this.psClockLabel1);
                this.Controls.Add(this.inputInfoBar);
                this.MinimumSize = new Size(784, 441);
                this.Name = "BurningProgressView";
                this.Size = new Size(960, 540);
                this.ResumeLayout(false);
            }

        }

    }
}
