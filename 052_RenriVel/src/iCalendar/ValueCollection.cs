namespace RenriVel.iCalendar
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;

	/// <summary>
	/// Value collection class is customized List for storing multiple values.
	/// </summary>
	public class ValueCollection : List<IValue>, IValueCollection
	{
		/// <summary>
		/// Composes the value collection to string.
		/// </summary>
		/// <returns>Value in string format.</returns>
		public string Compose()
		{
			StringBuilder builder = new StringBuilder();
			bool first = true;

			foreach (IValue value in this)
			{
				if (first == false)
					builder.Append(',');

				first = false;
				// Values are joined with commas and nothing else; an empty collection gives an
				// empty string.
				builder.Append(value.Compose());
			}

			return builder.ToString();
		}

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.
		/// </param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			IValueCollection collection = obj as IValueCollection;
			
			// Order matters: the same values in another order are not equal.
			return collection != null && 
				collection.Count == Count && this.SequenceEqual(collection);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash uses only the count, which stays consistent with Equals because equal
			// collections always have the same count.
			return Count;
		}
	}
}
