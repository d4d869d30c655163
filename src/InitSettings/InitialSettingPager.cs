/*
 * Drives a wizard of setup pages. It holds the ordered page types, creates one page object at a
 * time, hands it to the view, and tells the view when the wizard completes or fails. Each move
 * asks the current page to validate in the direction of travel, then calls LeavePage on it and
 * EnterPage on the new page, passing the previous page's type. ErrorFailed switches to an error
 * page with the sentinel index -1; after that, NextPage only reports failure and SetPage does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using daldenia.PSXDTV.Controls;

namespace daldenia.PSXDTV.InitSettings
{
    internal class InitialSettingPager : IDisposable
    {
        /// <summary>
        /// Built once per instance by the field initializer. DataAreaSelectPage is dropped when
        /// data broadcast is not supported, so PageCount is 8 or 7 and the indexes of later pages
        /// shift down by one.
        /// </summary>
        private static Type[] initPageTypes()
        {
            var lst = new List<Type>() {
                typeof(WelcomePage),
                typeof(HDDSelectPage),
                typeof(SoundDeviceSelectPage),
                typeof(TVAreaSelectPage),
                typeof(DataAreaSelectPage),
                typeof(ScanNotifyPage),
                typeof(ScanPage),
                typeof(ResultPage),
            };
            if (!BuildOptions.SupportDataBroadcast)
            {
                lst.Remove(typeof(DataAreaSelectPage));
            }
            return lst.ToArray();
        }

        internal InitialSettingPager(InitialSettingView pageView, InitialSettingExec exec)
        {
            exec_ = exec;
            pageView_ = pageView;
        }

        /// <summary>
        /// The finalizer takes the same path as Dispose, but the current page is disposed only
        /// from Dispose.
        /// </summary>
        ~InitialSettingPager()
        {
            dispose(false);
        }

        #region IDisposable メンバ

        public void Dispose()
        {
            dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// The page is touched only when disposing. It is disposed unless it already is, and the
        /// reference is dropped so a second call does nothing.
        /// </summary>
        private void dispose(bool disposing)
        {
            if (disposing && curPage_ != null)
            {
                if (!curPage_.IsDisposed)
                {
                    curPage_.Dispose();
                }
                curPage_ = null;
            }
        }

        internal int PageCount
        {
            get
            {
                return pageTypes_.Length;
            }
        }

        /// <summary>
        /// Starts at 0 while Current is still null, until SetPage is first called, and becomes -1
        /// after ErrorFailed.
        /// </summary>
        internal int PageIndex
        {
            get
            {
                return curPageIndex_;
            }
        }

        internal PSSettingPage Current
        {
            get
            {
                return curPage_;
            }
        }

        // -- function -- //
        internal void NextPage()
        {
            // In the error state, Next reports failure instead of moving on.
            if (PageIndex == ERR_PAGE_INDEX)
            {
                pageView_.WizardFailed();
                return;
            }
            else
            if (PageIndex == PageCount - 1)
            {
                if (curPage_ != null && curPage_.ValidateInput(true))
                {
                    pageView_.WizardCompleted();
                }
                return;
            }
            else
            {
                SetPage(PageIndex + 1);
            }
        }

        internal void BackPage()
        {
            // Going back from the first page needs the page's backward validation to pass, and
            // then the wizard is reported as failed. In the error state the index is -1, so this
            // branch is skipped and the resulting SetPage(-2) is ignored by its own guard.
            if (PageIndex == 0)
            {
                if (curPage_ != null && curPage_.ValidateInput(false))
                {
                    pageView_.WizardFailed();
                }
                return;
            }
            else
            {
                SetPage(PageIndex - 1);
            }
        }

        internal void SetPage(int page)
        {
            if (PageIndex == ERR_PAGE_INDEX)
            {
                return;
            }
            // Asking for the current index counts as moving backward, so ValidateInput receives
            // false.
            bool forward = (page > PageIndex);
            if (curPage_ != null && !curPage_.ValidateInput(forward))
            {
                return;
            }

            if (curPage_ != null)
            {
                curPage_.LeavePage();
            }

            var prevPage = curPage_;
            curPageIndex_ = page;
            // page must lie in 0..PageCount-1 because it indexes pageTypes_ directly. Each page
            // type needs a constructor taking the exec object and then this pager, in that order,
            // or Activator.CreateInstance throws.
            curPage_ = (PSSettingPage)Activator.CreateInstance(pageTypes_[page], exec_, this);
            pageView_.SetPage(curPage_, forward);
            curPage_.EnterPage(new daldenia.PSXDTV.Controls.EnterPageEventArgs() { PreviewPageType = (prevPage!=null)?prevPage.GetType():null });
        }

        internal void SetObjectState(PageObjectType objType, Boolean enable)
        {
            pageView_.SetObjectState(objType, enable);
        }

        internal void SetObjectText(PageObjectType objType, String text)
        {
            pageView_.SetObjectText(objType, text);
        }

        internal void ErrorFailed(String msg)
        {
            // Unlike SetPage, no validation is asked for, so an error always replaces the current
            // page. The error page gets its message and EnterPage before the view receives it.
            var prevPage = curPage_;
            ErrorPage page = new ErrorPage(exec_, this);
            if (curPage_ != null)
            {
                curPage_.LeavePage();
            }
            curPage_ = page;
            curPageIndex_ = ERR_PAGE_INDEX;
            page.SetErrorMessage(msg);
            page.EnterPage(new daldenia.PSXDTV.Controls.EnterPageEventArgs() { PreviewPageType = (prevPage != null) ? prevPage.GetType() : null });
            pageView_.SetPage(page, true);
        }

        private const int ERR_PAGE_INDEX = -1;
        private Type[] pageTypes_ = initPageTypes();
        private InitialSettingExec exec_;
        private InitialSettingView pageView_;

        private PSSettingPage curPage_;
        private int curPageIndex_;
    }
}
