/*
 * Polls a subclass-supplied IPushInfo source on a background thread and passes each non-null
 * result to the caller's handler on that thread. StartQuery launches the loop once, and StopQuery
 * signals termEvent_, interrupts the thread and joins it. The sleepTime returned by QueryPushInfo
 * sets the pace: a positive value waits that many milliseconds, a negative one waits a minute, and
 * zero defers to WaitNextQuery.
 */
using System;
using System.Drawing;
using System.Threading;
using daldenia.PSResourceLib;
using daldenia.Util;
using daldenia.PSResourceLib.Controls;

namespace daldenia.PSXDTV.PushInfo
{
	internal class PushInfoPaintData
	{
		public Graphics Graphics;
		public Rectangle Bounds;
		public int Index;
		public bool Selected;
	}

	internal class PushInfoUpdateArgs : EventArgs
	{
		public IPushInfo PushInfo;

		public PushInfoUpdateArgs(IPushInfo pushInfo)
		{
			PushInfo = pushInfo;
		}
	}

	internal abstract class PushInfoQuery
	{
		private Thread thread_;
		private PushInfoUpdateHandler updateHandler_;
		private ManualResetEvent termEvent_ = new ManualResetEvent(false);

		protected abstract IPushInfo QueryPushInfo(out int sleepTime);

		protected PushInfoQuery()
		{
		}

		internal void StartQuery(PushInfoUpdateHandler pushInfoUpdateHandler)
		{
			if (pushInfoUpdateHandler == null)
			{
				throw new ArgumentNullException();
			}
			// A second start while a thread exists is ignored and keeps the first handler.
			if (thread_ == null)
			{
				PSDebug.Log("PushInfoQuery.StartQuery");
				updateHandler_ = pushInfoUpdateHandler;
				// Clears a signal left by an earlier StopQuery so the new thread does not exit at
				// once.
				termEvent_.Reset();
				thread_ = new Thread(pushInfoQueryProc);
				thread_.Start();
			}
		}

		internal void StopQuery()
		{
			if (thread_ != null)
			{
				PSDebug.Log("PushInfoQuery.StopQuery");
				termEvent_.Set();
				thread_.Interrupt();
				thread_.Join();
				thread_ = null;
			}
		}

		internal bool Running
		{
			get
			{
				try
				{
					// Only the exact Running state counts, so a worker blocked in a wait reads as
					// not running.
					return thread_ != null &&
					       thread_.ThreadState == ThreadState.Running;
				} catch
				{
					return false;
				}
			}
		}

		internal virtual void ReserveStopped()
		{
		}

		private void pushInfoQueryProc()
		{
			try
			{
				while (true)
				{
					int sleepTime = 0;
					IPushInfo info = QueryPushInfo(out sleepTime);
					if (info != null)
					{
						// Checked after the query so that a result fetched during shutdown is
						// dropped instead of delivered.
						if (termEvent_.WaitOne(0, false))
						{
							break;
						}
						updateHandler_(this, new PushInfoUpdateArgs(info));
					}
					if (sleepTime == 0)
					{
						if (!WaitNextQuery(termEvent_))
						{
							break;
						}
						continue;
					}
					if (sleepTime < 0)
					{
						sleepTime = 60000; // 1分待つ
					}
					if (termEvent_.WaitOne(sleepTime, false))
					{
						break;
					}
				}
			}
			catch (ThreadInterruptedException)
			{
			}
			catch (Exception exp)
			{
				ErrorTrap.LogException(exp);
			}
		}

		/// <summary>
		/// The default blocks until StopQuery and returns false, so a zero sleep time parks the
		/// worker until it is stopped.
		/// </summary>
		protected virtual bool WaitNextQuery(EventWaitHandle termEvent)
		{
			termEvent.WaitOne();
			return false;
		}
	}
}
