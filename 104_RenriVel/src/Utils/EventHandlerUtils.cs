/*
 * Wraps an instance event handler in a WeakEventHandler built through reflection, and returns that
 * wrapper's handler for subscription in place of the original.
 */
using System;
using System.Reflection;

namespace RenriVel.Utils
{
    internal static class EventHandlerUtils
    {
        public static EventHandler<E> MakeWeak<E>(this EventHandler<E> eventHandler, UnregisterCallback<E> unregister) where E : EventArgs
        {
            if (eventHandler == null)
            {
                throw new ArgumentNullException("eventHandler");
            }
            // Only instance methods with a non-null target pass this check.
            if (eventHandler.Method.IsStatic || eventHandler.Target == null)
            {
                throw new ArgumentException("Only instance methods are supported.", "eventHandler");
            }

            // The first type argument is known only at run time, so the generic type is closed
            // through reflection; for example, a handler declared on Foo for MouseEventArgs yields
            // WeakEventHandler<Foo, MouseEventArgs>.
            Type wehType = typeof(WeakEventHandler<,>).MakeGenericType(eventHandler.Method.DeclaringType, typeof(E));
            // The constructor is found by its exact (EventHandler<E>, UnregisterCallback<E>)
            // parameter list.
            ConstructorInfo ctor = wehType.GetConstructor(new Type[] {typeof(EventHandler<E>), typeof(UnregisterCallback<E>)});
            IWeakEventHandler<E> weh = (IWeakEventHandler<E>)ctor.Invoke(new object[] {eventHandler, unregister});

            return weh.Handler;
        }
    }
}
