using System;

namespace RenriVel.Storage
{
	/// <summary>
	/// Interface for dispatching tasks to the main UI thread
	/// </summary>
	public interface IUIDispatcher
	{
		/// <summary>
		/// Dispatches the task to the main UI thread.
		/// </summary>
		/// <param name="methodDelegate">The method delegate.</param>
		/// <param name="parameters">The method parameters.</param>
		void Dispatch(Delegate methodDelegate, params object[] parameters);

		/// <summary>
		/// Returns true if the current thread is a Main-UI-Thread.
		/// </summary>
		bool CheckAccess();
	}
}
