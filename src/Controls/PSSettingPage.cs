/*
 * Base panel for a settings page. It turns off focus selection, fills its parent outside design
 * mode, and supplies virtual hooks that pages override for input validation, entering and leaving
 * the page, moving focus and handling commands. The defaults allow leaving, do nothing on enter
 * and leave, and report that no focus moved and no command was processed.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;
using Drawing = System.Drawing;

namespace daldenia.PSXDTV.Controls
{
    [ToolboxItem(false),
    Designer(typeof( ParentControlDesigner ))]
    class PSSettingPage : PSPanel, IPSCommandReceiver
    {
        public PSSettingPage() 
        {
            InitializeComponent();
            // フォーカスをセットできないように設定
            SetStyle(ControlStyles.Selectable, false);

            // Docking is skipped in design mode, so the page keeps the fixed 758 x 377 size that
            // InitializeComponent gives it.
            if (!PSDebug.IsDesignMode)
            {
                this.Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// Overridden so that Text shows in the property grid and the designer writes its value
        /// out.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text { get; set; }

        /// <summary>
        /// 入力値をチェックし、ページを抜けて良いかを返す
        /// </summary>
        public virtual bool ValidateInput(bool next)
        {
            return true;
        }

        /// <param name="args">このページに遷移して来る前にフォーカスを持っていたコントロール。BottomRightPanelからの遷移時には、その一つ前のコントロール. 最初にこの設定ページが立ち上がるときのみ、nullが入る</param>
        public virtual void EnterPage(EnterPageEventArgs args)
        { }

        /// <summary>
        /// このページから出て行くときに呼ばれるメソッド
        /// </summary>
        public virtual void LeavePage()
        { }

        /// <summary>
        /// PSCommandを受けて、Focusを移動したら、trueを返すこと
        /// </summary>
        public virtual bool OnMoveFocus(PSCommands cmd)
        {
            return false;
        }

        /// <summary>
        /// Pages that do not override this report every command as not processed.
        /// </summary>
        public virtual PSCommandResult OnPSCommand(PSCommandEventArgs args) 
		{
			return PSCommandResult.NOTPROCESSED;	
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Required
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SettingPage
            // 
            this.Name = "SettingPage";
            this.Size = new Drawing.Size(758, 377);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
