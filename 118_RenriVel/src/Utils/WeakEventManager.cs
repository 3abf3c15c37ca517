/*
 * Declares a handler-holder interface and an unregister callback delegate, both generic over
 * EventArgs.
 */
using System.Collections.Immutable;

namespace RenriVel.Utils;

internal interface IWeakEventHandler<E> where E : EventArgs
{
	EventHandler<E> Handler { get; }
}

internal delegate void UnregisterCallback<E>(EventHandler<E> eventHandler) where E : EventArgs;
