using System;

namespace RenriVel.Utils
{
    /// <summary>
    /// The weak wrapper that <see cref="EventHandlerUtils.MakeWeak{E}"/> builds for a handler declared
    /// on <typeparamref name="T"/>: it holds the handler's target weakly, calls the handler while the
    /// target lives and, once the target is collected, unregisters itself with the callback (once).
    /// </summary>
    internal sealed class WeakEventHandler<T, E> : IWeakEventHandler<E> where T : class where E : EventArgs
    {
        private delegate void OpenEventHandler(T target, object sender, E e);

        private readonly WeakReference targetReference;
        private readonly OpenEventHandler openHandler;
        private readonly EventHandler<E> handler;
        private UnregisterCallback<E> unregister;

        public WeakEventHandler(EventHandler<E> eventHandler, UnregisterCallback<E> unregister)
        {
            targetReference = new WeakReference(eventHandler.Target);
            openHandler = (OpenEventHandler)Delegate.CreateDelegate(typeof(OpenEventHandler), null, eventHandler.Method);
            handler = Invoke;
            this.unregister = unregister;
        }

        public EventHandler<E> Handler => handler;

        private void Invoke(object sender, E e)
        {
            if (targetReference.Target is T target)
            {
                openHandler(target, sender, e);
            }
            else if (unregister != null)
            {
                unregister(handler);
                unregister = null;
            }
        }
    }
}
