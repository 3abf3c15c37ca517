namespace RenriVel.Storage.Query
{
	/// <summary>
	/// Represents queries for flags.
	/// </summary>
	[System.Serializable]
	public class FlagsQuery : QueryCondition
	{
		private string name;

		private ulong value;

        /// <summary>
        /// Gets the name of the query condition.
        /// </summary>
		public string Name
		{
			get
			{
				return this.name;
			}
		}

        /// <summary>
        /// Gets the flags to watch for.
        /// </summary>
		public ulong Value
		{
			get
			{
				return this.value;
			}
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="FlagsQuery"/> class against the flags field.
        /// </summary>
        /// <param name="value">The value.</param>
		public FlagsQuery(ulong value)
		{
			this.name = "flags";
			this.value = value;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="FlagsQuery"/> class against a custom field.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
		public FlagsQuery(string name, ulong value)
		{
			this.name = name;
			this.value = value;
		}

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
		public override int GetHashCode()
		{
			// A null name, possible through the two-argument constructor, throws
			// NullReferenceException here and in Equals.
			return this.Name.GetHashCode() ^ this.Value.GetHashCode();
		}

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        /// <exception cref="T:System.NullReferenceException">The <paramref name="obj"/> parameter is null.</exception>
		public override bool Equals(object obj)
		{
            FlagsQuery that = obj as FlagsQuery;
            if (that == null) return base.Equals(obj);
            if (this.Name.Equals(that.Name))
                return this.Value.Equals(that.Value);
            return false;
		}
	}
}
