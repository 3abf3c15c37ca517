using System;
using VObject.Parameters;

namespace VObject.CardParameters
{
	/// <summary>
	/// An encoding parameter which specifies the encoding format the parameter is applied to.
	/// The common values are 8BIT, B and quoted-printable, although other values are possible.
	/// </summary>
	public class Encoding : Parameter
	{
		private string value;

		/// <summary>
		/// The method of encoding binary properties as 8BIT. The binary properties are encoded
		/// using the same encoding that is used for the text elements they are related to.
		/// </summary>
		public static readonly Encoding EightBit = new Encoding("8BIT");

		/// <summary>
		/// The method of encoding binary properties as base64.
		/// </summary>
		public static readonly Encoding Base64 = new Encoding("B");

		/// <summary>
		/// The method of encoding properties as quoted-printable.
		/// </summary>
		public static readonly Encoding QuotedPrintable = new Encoding("quoted-printable");

		/// <summary>
		/// Constructs an encoding parameter
		/// </summary>
		/// <param name="value">The value of the parameter</param>
		public Encoding(string value)
			: base("ENCODING")
		{
			this.value = value;
		}

		/// <summary>
		/// Implicit string to class conversion
		/// </summary>
		/// <param name="value">The string value to convert</param>
		/// <returns>The converted class instance</returns>
		public static implicit operator Encoding(string value)
		{
			return value != null ? new Encoding(value) : null;
		}

		/// <summary>
		/// Implicit class to string conversion
		/// </summary>
		/// <param name="encoding">The class value to convert</param>
		/// <returns>The converted string value</returns>
		public static implicit operator string(Encoding encoding)
		{
			return encoding != null ? encoding.Value : null;
		}

		/// <summary>
		/// The value of the parameter
		/// </summary>
		public override string Value
		{
			get { return value; }
		}

		/// <summary>
		/// Determines whether the specified Object is equal to the current Object.
		/// </summary>
		/// <param name="obj">The Object to compare with the current Object.</param>
		/// <returns>True if the specified Object is equal to the current Object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			var encoding = obj as Encoding;

			return encoding != null && this.Value.Equals(encoding.Value, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		public override int GetHashCode()
		{
			return (Name + "=" + Value.ToLowerInvariant()).GetHashCode();
		}
	}
}
