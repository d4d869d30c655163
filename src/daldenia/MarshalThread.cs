/*
 * Owns one worker thread, started with the given apartment state, that runs CallObjects one at a
 * time. Call blocks its caller until the object signals ReturnEvent and then rethrows its
 * exception or returns its value. Dispose or the finalizer interrupts the worker and joins it.
 */
using System;
using System.Runtime.Remoting;
using System.Threading;

using daldenia.PSResourceLib;
using daldenia.Util;

namespace daldenia
{
	/// <summary>
	/// スレッド
	/// メンバ関数の呼び出しなどに使う
	/// </summary>
	internal class MarshalThread : IDisposable
	{
		/// <summary>MarshalThreadを構築したスレッド</summary>
		private Thread instantiateThread_;
		/// <summary>メンバ関数等を実行するスレッド</summary>
		private Thread callThread_;
		/// <summary>実行のためのイベント</summary>
		private AutoResetEvent callRequest_ = new AutoResetEvent(false);

		/// <summary>実行するメソッドのデータ</summary>
		private CallObject callObject_;

		internal MarshalThread( ApartmentState apartmentState)
		{
			instantiateThread_ = Thread.CurrentThread;
			callThread_ = new Thread( new ThreadStart( callThreadProc));
			callThread_.SetApartmentState( apartmentState);
			callThread_.Start();
		}

		~MarshalThread()
		{
			dispose();
		}

		public void Dispose()
		{
			dispose();
			GC.SuppressFinalize(this);
		}

		private void dispose()
		{
			if( callThread_ != null)
			{
				// Interrupting the worker while it waits raises ThreadInterruptedException, which
				// ends the loop without logging an error.
				callThread_.Interrupt();
				callThread_.Join();
				callThread_ = null;
			}
		}

		/// <summary>
		/// 指定されたスレッド上で指定されたメソッドを実行する
		/// </summary>
		/// <param name="callObject">メソッドの情報</param>
		internal object Call( CallObject callObject)
		{
			// Only one request slot exists, so calls from several threads are serialized
			// until each request has returned.
			lock( callRequest_)
			{
				callObject_ = callObject;
				callRequest_.Set();
				callObject.ReturnEvent.WaitOne();
			}
			if (callObject.ReturnException != null)
			{
				throw callObject.ReturnException;
			}
			return callObject.ReturnValue;
		}

		/// <summary>
		/// 実行したいメソッドを実行するスレッドのメソッド
		/// </summary>
		private void callThreadProc()
		{
			PSDebug.Log("MarshalThread started");
			try
			{
				while (true)
				{
					// The auto-reset event releases one Execute for each Set, and that Execute
					// runs on whichever object callObject_ holds.
					callRequest_.WaitOne();

					callObject_.Execute();
				}
			}
			catch (ThreadInterruptedException)
			{
			}
			catch (Exception e)
			{
				Util.ErrorTrap.LogException(e);
			}
			PSDebug.Log("MarshalThread stopped");
		}
    }
}
