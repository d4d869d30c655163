/*
 * Text-entry dialog for data-broadcast strings. The caller sets the edit box limit, masking and
 * starting text through SetText, subscribes to TextEditCompleted or TextEditCancelled, and reads
 * InputText. Each button raises its event and then closes the form. The Load handler moves focus
 * into the edit box so typing can start at once.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.LiveView
{
	internal class UserInputDialog : PSDialog
	{
		private IContainer components;
		private PSEditBox editBox;
		private PSButton okButton;
		private PSButton cancelButton;

#region Initialize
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
			this.editBox = new daldenia.PSResourceLib.Controls.PSEditBox();
			this.okButton = new daldenia.PSResourceLib.Controls.PSButton();
			this.cancelButton = new daldenia.PSResourceLib.Controls.PSButton();
			this.SuspendLayout();
			// 
			// editBox
			// 
			this.editBox.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.BrowallayaNew, 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.editBox.Location = new System.Drawing.Point(48, 120);
			this.editBox.MaxLength = 32767;
			this.editBox.Name = "editBox";
			this.editBox.Selectable = true;
			this.editBox.Size = new System.Drawing.Size(528, 48);
			this.editBox.TabIndex = 0;
			// 
			// okButton
			// 
			this.okButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.BrowallayaNew, 28F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.okButton.Icon = null;
			this.okButton.Location = new System.Drawing.Point(48, 192);
			this.okButton.Name = "okButton";
			this.okButton.Selectable = true;
			this.okButton.Size = new System.Drawing.Size(216, 72);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Font = new daldenia.PSResourceLib.Drawing.PSFont(daldenia.PSResourceLib.Drawing.SpecialFontType.BrowallayaNew, 28F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.cancelButton.Icon = null;
			this.cancelButton.Location = new System.Drawing.Point(360, 192);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Selectable = true;
			this.cancelButton.Size = new System.Drawing.Size(216, 72);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "キャンセル";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// UserInputDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(624, 312);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.editBox);
			this.Name = "UserInputDialog";
			this.Text = "データ放送の文字列を入力してください";
			this.Load += new System.EventHandler(this.UserInputDialog_Load);
			this.Shown += new System.EventHandler(this.UserInputDialog_Shown);
			this.Controls.SetChildIndex(this.editBox, 0);
			this.Controls.SetChildIndex(this.okButton, 0);
			this.Controls.SetChildIndex(this.cancelButton, 0);
			this.ResumeLayout(false);

		}
#endregion
		internal UserInputDialog()
		{
			InitializeComponent();
		}

		internal string InputText
		{
			get
			{
				return editBox.Text;
			}
		}

		/// <summary>
		/// maxLength replaces the 32767 limit set in InitializeComponent. isPassword turns on
		/// character masking, and initVal becomes the starting text.
		/// </summary>
		internal void SetText(string type, bool isPassword, int maxLength, string initVal)
		{
			editBox.MaxLength = maxLength;
			editBox.UseSystemPasswordChar = isPassword;
			editBox.Text = initVal;
		}

		private void UserInputDialog_Load(object sender, EventArgs e)
		{
			editBox.Focus();
		}

		private void UserInputDialog_Shown(object sender, EventArgs e)
		{
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// The event fires before Close, so handlers can still read InputText from the open
			// dialog.
			if (TextEditCompleted != null)
			{
				TextEditCompleted(this, EventArgs.Empty);
			}
			this.Close();
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			if (TextEditCancelled != null)
			{
				TextEditCancelled(this, EventArgs.Empty);
			}
			this.Close();
		}

		public event EventHandler TextEditCompleted;

		public event EventHandler TextEditCancelled;
	}
}
