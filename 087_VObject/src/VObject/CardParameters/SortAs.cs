using VObject.Parameters;

namespace VObject.CardParameters
{
	/// <summary>
	/// The SORT-AS parameter can be used to indicate the character sequence to be used when sorting a value.
	/// </summary>
	public class SortAs : Parameter
	{
		/// <summary>
		/// Holds the text exactly as passed to the constructor; no case folding or validation is
		/// applied here, so a null value is kept as null.
		/// </summary>
		private string value;

		/// <summary>
		/// Constructs a new SORT-AS parameter
		/// </summary>
		public SortAs(string value)
			: base("SORT-AS")
		{
			this.value = value;
		}

		/// <summary>
		/// Implicit string to class conversion
		/// </summary>
		/// <param name="value">The string value to convert</param>
		/// <returns>The converted class instance</returns>
		public static implicit operator SortAs(string value)
		{
			// A null string converts to a null parameter rather than a SORT-AS with a null value,
			// so assigning null clears it.
			return value != null ? new SortAs(value) : null;
		}

		/// <summary>
		/// Implicit class to string conversion
		/// </summary>
		/// <param name="sortAs">The class value to convert</param>
		/// <returns>The converted string value</returns>
		public static implicit operator string(SortAs sortAs)
		{
			// A null parameter converts back to a null string instead of throwing.
			return sortAs != null ? sortAs.Value : null;
		}

		/// <summary>
		/// The value of the parameter
		/// </summary>
		public override string Value
		{
			get { return value; }
		}
	}
}
