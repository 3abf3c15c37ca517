using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CardProperties
{
	/// <summary>
	/// Represents the CATEGORIES property of a VCard object.
	/// </summary>
	public class Categories : MultiTextProperty
	{
		/// <summary>
		/// Create a new instance of the Categories class.
		/// </summary>
		/// <param name="categories">the value of the property.</param>
		public Categories(string[] categories) : base("CATEGORIES", categories) { }

		/// <summary>
		/// Create a new instance of the Categories class.
		/// </summary>
		/// <param name="parameters">A set of property parameters.</param>
		/// <param name="categories">the value of the property.</param>
		public Categories(ParameterCollection parameters, string[] categories) : base("CATEGORIES", parameters, categories) { }

		/// <summary>
		/// Create a new instance of the Categories class.
		/// </summary>
		/// <param name="parameters">A set of property parameters.</param>
		/// <param name="values">the value of the property.</param>
		public Categories(ParameterCollection parameters, Value[] values) : base("CATEGORIES", parameters, values) { }

        /// <inheritdoc/>
		public override Property Clone()
        {
			// The clone gets its own parameter collection, so parameter edits on the copy leave
			// this instance untouched; the value array is passed over as it stands. The property
			// name here is a literal, unlike the note version, which uses a constant.
			return new Categories(new ParameterCollection(Parameters), Values);
        }
    }
}
