/*
 * Declares an interface that exposes a typed event handler, and a delegate that receives a handler
 * to unregister.
 */
#region Usings

using System;

#endregion


namespace RenriVel.Utils {
    public interface IWeakEventHandler<E> where E : EventArgs {

        EventHandler<E> Handler {
            get;
        }
    }
   
    public delegate void UnregisterCallback<E>(EventHandler<E> eventHandler) where E : EventArgs;

}
