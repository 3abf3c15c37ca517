/*
 * Raises a named event on a Component from outside the class by reflection. Raise finds the public
 * instance event and its declaring type. It then tries two ways that type may store handlers: a
 * delegate field named like the event, and the Component's Events handler list, keyed by a static
 * field. Only handlers with two parameters are called, and only if the second parameter accepts
 * TEventArgs. Each one gets source as the sender.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace RenriVel.Common.UI;

public static class RaisingEvents
{
	public static void Raise<TEventArgs>(this Component source, string eventName, TEventArgs eventArgs)
		where TEventArgs : EventArgs
	{
		// If no public instance event has this name, declaringType is null and nothing is raised;
		// no exception is thrown.
		var declaringType = source.GetType().GetEvent(eventName, BindingFlags.Instance | BindingFlags.Public)?.DeclaringType;
		if (declaringType != null)
		{
			source.RaiseWithField(declaringType, eventName, eventArgs);
			source.RaiseWithEventHandlerList(declaringType, "Events", "Event", eventName, eventArgs);
		}
	}

	public static void RaiseWithField<TEventArgs>(this Component source, Type type, string eventName, TEventArgs eventArgs)
		where TEventArgs : EventArgs
	{
		// With no subscribers the field holds null, so the pattern match fails and nothing is
		// invoked.
		if (((type.GetField(eventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ??
			type.GetField(eventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))?.GetValue(source)) is MulticastDelegate eh)
		{
			foreach (var item in eh.GetInvocationList())
			{
				var par = item.GetMethodInfo().GetParameters();
				if (par.Length == 2 && typeof(TEventArgs).IsAssignableTo(par[1].ParameterType))
				{
					// Calling through MethodInfo lets the handler's delegate type differ from
					// EventHandler<TEventArgs>, as long as its parameters accept the arguments.
					item.Method.Invoke(item.Target, [source, eventArgs]);
				}
			}
		}
	}

	public static void RaiseWithEventHandlerList<TEventArgs>(this Component source, Type type, string eventHandlerListName,
		string fieldPrefix, string eventName, TEventArgs eventArgs)
		where TEventArgs : EventArgs
	{
		// The null-forgiving operators mean a type without a non-public instance property of this
		// name fails here with a NullReferenceException.
		var list = (EventHandlerList)type.GetProperty(eventHandlerListName, BindingFlags.Instance | BindingFlags.NonPublic)!
			.GetValue(source, null)!;
		// With prefix "Event" and name "Click", the key field tried first is "EventClick", then
		// "ClickEvent".
		var f = type.GetField(fieldPrefix + eventName, BindingFlags.Static | BindingFlags.NonPublic) ??
			type.GetField(eventName + fieldPrefix, BindingFlags.Static | BindingFlags.NonPublic);
		if(f != null)
		{
			var key = f.GetValue(source);
			if (key != null)
			{
				if (list[key] is MulticastDelegate eh)
				{
					foreach (var item in eh.GetInvocationList())
					{
						var par = item.GetMethodInfo().GetParameters();
						if (par.Length == 2 && typeof(TEventArgs).IsAssignableTo(par[1].ParameterType))
						{
							item.Method.Invoke(item.Target, [source, eventArgs]);
						}
					}
				}
			}
		}
	}
}
