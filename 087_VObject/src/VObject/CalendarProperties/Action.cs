using System;
using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// Defines an action in a calendar alarm
	/// </summary>
	public class Action : TextProperty
	{
		/// <summary>
		/// An audio alarm
		/// </summary>
		public static readonly Action Audio = new ImmutableAction("AUDIO");

		/// <summary>
		/// A display alarm
		/// </summary>
		public static readonly Action Display = new ImmutableAction("DISPLAY");

		/// <summary>
		/// An e-mail alarm
		/// </summary>
		public static readonly Action Email = new ImmutableAction("EMAIL");

		/// <summary>
		/// A procedure alarm
		/// </summary>
		public static readonly Action Procedure = new ImmutableAction("PROCEDURE");

		/// <summary>
		/// Constructs an alarm action
		/// </summary>
		/// <param name="action">The action value</param>
		public Action(string action)
			: base("ACTION", action)
		{
		}

		/// <summary>
		/// Constructs an alarm action
		/// </summary>
		/// <param name="parameters">The action parameters</param>
		/// <param name="action">The action value</param>
		public Action(ParameterCollection parameters, string action)
			: base("ACTION", parameters, action)
		{
		}

		/// <summary>
		/// Constructs an alarm action from a given value
		/// </summary>
		/// <param name="parameters">The action parameters</param>
		/// <param name="value">The action value</param>
		public Action(ParameterCollection parameters, Value value)
			: base("ACTION", parameters, value)
		{
		}

		private class ImmutableAction : Action
		{
			public ImmutableAction(string value)
				: base(value) { }

			protected override bool IsImmutable
			{
				get { return true; }
			}
		}
	}
}
