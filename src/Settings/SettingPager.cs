/*
 * Moves between settings pages. It keeps a stack of page types and one live page instance, which
 * is shown in SettingView. A page type is built by reflection with (SettingExec, SettingPager)
 * constructor arguments. A page can block leaving it by failing ValidateInput. The old page is
 * always sent LeavePage and then disposed before the new one is shown and sent EnterPage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

using daldenia.PSResourceLib;
using daldenia.PSResourceLib.Controls;

using daldenia.Util;
using daldenia.PSXDTV.Controls;
using daldenia.PSXDTV.Properties;

namespace daldenia.PSXDTV.Settings
{
	/// <summary>
	/// 設定画面ページ切り替え
	/// </summary>
	internal class SettingPager : IDisposable
	{
		#region コンストラクタ	//==================
		internal SettingPager(SettingView view, SettingExec exec)
		{
			view_ = view;
			exec_ = exec;
		}
		#endregion

		#region IDisposable メンバー	//==================
		public void Dispose()
		{
			if(curPage_ != null) {
				curPage_.LeavePage();
				curPage_.Dispose();
				curPage_ = null;
			}
		}
		#endregion

		#region プロパティ	//==================
		internal string PagePath
		{
			get {
				string s = null;
				// Stack.ToArray lists the newest page first, and each name is put in front of the
				// path so far. After pushing A then B, the array is [B, A] and the path becomes
				// "A\B".
				Type[] pages = pageStack_.ToArray();
				foreach(Type t in pages) {
					PropertyInfo pi = t.GetProperty("PageName", BindingFlags.Public | BindingFlags.Static | BindingFlags.GetProperty);
					// Page types without a public static PageName property add nothing. If none
					// has one, the result is null.
					if(pi != null) {
						if(!String.IsNullOrEmpty(s))
							s = "\\" + s;
						s = (string)pi.GetValue(null, null) + s;
					}
				}
				return s;
			}
		}
		#endregion

		#region ページ制御	//==================
		internal bool OpenPage(Type type)
		{
			// The type is pushed before opening and popped again if openPage refuses, so the stack
			// matches the page that is shown.
			pageStack_.Push(type);
			if(!openPage(type)) {
				pageStack_.Pop();
			}
			return true;
		}
		internal bool ValidateCurrentPage()
		{
			if(curPage_ != null && !curPage_.ValidateInput(true))
				return false;
			return true;
		}
		private bool openPage(Type type)
		{
			if(type == null)
				throw new ArgumentNullException();

			if(curPage_ != null) {
				// Leaving is refused while the current page's input does not validate.
				if(!curPage_.ValidateInput(true))
					return false;
			}

			PSSettingPage page;

			try {
				page = (PSSettingPage)Activator.CreateInstance(type, new object[] { exec_, this });
			}
			catch(TargetInvocationException tex) {
				if(tex.InnerException != null)
					MessageDialog.Show(tex.InnerException.Message, Resources.AppName, MessageBoxIcon.Exclamation);
				else
					MessageDialog.Show(tex.Message, Resources.AppName, MessageBoxIcon.Exclamation);
				return false;
			}
			catch(Exception ex) {
				MessageDialog.Show(ex.Message, Resources.AppName, MessageBoxIcon.Exclamation);
				return false;
			}

			PSSettingPage old = curPage_;

			if(curPage_ != null) {
				// The old page gets LeavePage, then Dispose, before the new page is placed in the
				// view.
				curPage_.LeavePage();
				curPage_.Dispose();
			}
			curPage_ = page;
			view_.SetPage(curPage_);

			EnterPageEventArgs ea = new EnterPageEventArgs();
			// EnterPage is given the type of the page just left, or null when nothing was open.
			ea.PreviewPageType = (old != null)? old.GetType(): null;
			curPage_.EnterPage(ea);
			return true;
		}
		// 初期設定(順序、チャンネルスキャン結果)
		internal void OpenInitialSetting()
		{
			PSSettingPage old = curPage_;
			if(curPage_ != null) {
				curPage_.LeavePage();
				curPage_ = null;
			}
			// The stack is cleared before the initial-setting view opens. The old page is disposed
			// only if opening succeeds.
			pageStack_.Clear();
			try {
				view_.OpenInitialSetting();
				if(old != null)
					old.Dispose();
			}
			catch(Exception x) {
				ErrorTrap.ExceptionMessage(x);
				// On failure, the previous page is reinstated as the only stack entry and entered
				// again with no preview page type.
				curPage_ = old;
				pageStack_.Push(curPage_.GetType());
				view_.SetPage(curPage_);
				curPage_.EnterPage(new EnterPageEventArgs() { PreviewPageType = null });
			}
		}
		// 一つ上位の設定ページへ
		internal bool BackPage()
		{
			if(curPage_ == null)
				return false;
			if(pageStack_.Count == 1) {
				pageStack_.Pop();
				if(curPage_ == null || curPage_.ValidateInput(true))
					return false;
			}
			else {
				// The current type is popped and the one beneath is reopened. If reopening is
				// refused, the popped type goes back on the stack.
				Type top = pageStack_.Pop();
				if(!openPage(pageStack_.Peek()))
					pageStack_.Push(top);
			}
			return true;
		}
		internal PSSettingPage CurrentPage {
			get { return curPage_; }
		}
		internal void SetCommandEnabled(PSCommands cmd, bool ena)
		{
			view_.SetCommandEnabled(cmd, ena);
		}
		#endregion

		#region プライベートデータ	//==================
		private SettingView view_;
		private SettingExec exec_;
		private PSSettingPage curPage_ = null;
		private Stack<Type> pageStack_ = new Stack<Type>();
		#endregion
	}
}
