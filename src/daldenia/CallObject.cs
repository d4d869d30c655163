/*
 * Abstract base for a call whose result is handed back: subclasses implement Execute and set
 * ReturnValue or ReturnException, and ReturnEvent starts unsignaled.
 */
using System;
using System.Threading;

namespace daldenia
{
	abstract class CallObject : IDisposable
	{
		public ManualResetEvent ReturnEvent { get; private set; }
		public object ReturnValue { get; protected set; }
		public Exception ReturnException { get; protected set; }

		protected CallObject()
		{
			ReturnEvent = new ManualResetEvent(false);
		}

		public void Dispose()
		{
			ReturnEvent.Close();
		}

		public abstract void Execute();
	}
}
