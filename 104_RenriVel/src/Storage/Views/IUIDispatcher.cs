using System;

namespace RenriVel.Storage.Views {
    /// <summary>
    /// Provides dispatching of actions to UI thread.
    /// </summary>
    public interface IUIDispatcher {

        /// <summary>
        /// Dispatches the specified method delegate and its parameters to UI thread.
        /// </summary>
        /// <param name="methodDelegate">Delegate of the method to be dispatched to UI thread.</param>
        void Dispatch(Delegate methodDelegate, params object[] parameters);

        /// <summary>
        /// Determines whether the retrieved method has to be marshalled to the UI thread.
        /// </summary>
        /// <returns>True if the retrieved method can be called; false otherwise.</returns>
        bool CheckAccess();
    }
}
