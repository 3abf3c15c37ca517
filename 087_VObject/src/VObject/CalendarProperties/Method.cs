using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// Defines the inpplicit scheduling method
	/// </summary>
	public class Method : TextProperty
	{
		/// <summary>
		/// Implicit scheduling published
		/// </summary>
		public static readonly Method Publish = new ImmutableMethod("PUBLISH");

		/// <summary>
		/// Implicit scheduling request
		/// </summary>
		public static readonly Method Request = new ImmutableMethod("REQUEST");

		/// <summary>
		/// Implicit scheduling reply
		/// </summary>
		public static readonly Method Reply = new ImmutableMethod("REPLY");

		/// <summary>
		/// Implicit scheduling add
		/// </summary>
		public static readonly Method Add = new ImmutableMethod("ADD");

		/// <summary>
		/// Implicit scheduling cancel
		/// </summary>
		public static readonly Method Cancel = new ImmutableMethod("CANCEL");

		/// <summary>
		/// Implicit scheduling refresh
		/// </summary>
		public static readonly Method Refresh = new ImmutableMethod("REFRESH");

		/// <summary>
		/// Implicit scheduling counter
		/// </summary>
		public static readonly Method Counter = new ImmutableMethod("COUNTER");

		/// <summary>
		/// Implicit scheduling decline counter
		/// </summary>
		public static readonly Method DeclineCounter = new ImmutableMethod("DECLINECOUNTER");

		/// <summary>
		/// Constructs a scheduling method
		/// </summary>
		/// <param name="method">The scheduling method value</param>
		public Method(string method)
			: base("METHOD", method)
		{
		}

		/// <summary>
		/// Constructs a scheduling method
		/// </summary>
		/// <param name="parameters">The scheduling method parameters</param>
		/// <param name="method">The scheduling method value</param>
		public Method(ParameterCollection parameters, string method)
			: base("METHOD", parameters, method)
		{
		}

		/// <summary>
		/// Constructs a scheduling method from a given value
		/// </summary>
		/// <param name="parameters">The scheduling method parameters</param>
		/// <param name="value">The scheduling method value</param>
		public Method(ParameterCollection parameters, Value value)
			: base("METHOD", parameters, value)
		{
		}

		/// <summary>
		/// Base class for non-editable scheduling methods
		/// </summary>
		private class ImmutableMethod : Method
		{
			/// <summary>
			/// Backs the shared scheduling constants such as Request and Reply.
			/// </summary>
			public ImmutableMethod(string value)
				: base(value) { }

			/// <summary>
			/// Makes the static method instances read-only, so no caller can change, for example,
			/// Publish for everyone else.
			/// </summary>
			protected override bool IsImmutable
			{
				get { return true; }
			}
		}
	}
}
