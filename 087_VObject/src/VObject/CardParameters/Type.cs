using System;
using VObject.Parameters;

namespace VObject.CardParameters
{
	/// <summary>
	/// An outlook-specific (not compliant) type parameter that specifies
	/// the type of a mailto property it is attached to. The allowed values
	/// are MAPIPDL (a private distribution list) and SMTP (SMTP address)
	/// </summary>
	public class Type : MultiValueParameter
	{
		/// <summary>
		/// Constructs a Type parameter
		/// </summary>
		/// <param name="value">The first value of the parameter</param>
		public Type(string value)
			: base("TYPE", new string[] { value })
		{
		}

		/// <summary>
		/// Constructs a Type parameter
		/// </summary>
		/// <param name="values">The values of the parameter</param>
		public Type(string[] values)
			: base("TYPE", values)
		{
		}

		/// <summary>
		/// Implicit string to class conversion
		/// </summary>
		/// <param name="value">The string value to convert</param>
		/// <returns>The converted class instance</returns>
		public static implicit operator Type(string value)
		{
			return value != null ? new Type(value) : null;
		}

		/// <summary>
		/// Implicit class to string conversion
		/// </summary>
		/// <param name="type">The class value to convert</param>
		/// <returns>The converted string value</returns>
		public static implicit operator string(Type type)
		{
			return type != null ? type.Value : null;
		}

		/// <summary>
		/// Implicit string[] to class conversion
		/// </summary>
		/// <param name="values">The string[] value to convert</param>
		/// <returns>The converted class instance</returns>
		public static implicit operator Type(string[] values)
		{
			return values != null ? new Type(values) : null;
		}

		/// <summary>
		/// Implicit class to string[] conversion
		/// </summary>
		/// <param name="type">The class value to convert</param>
		/// <returns>The converted string values</returns>
		public static implicit operator string[](Type type)
		{
			return type != null ? type.Values : null;
		}
	}
}
