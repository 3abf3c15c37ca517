/*
 * Holds one suggestion for query text: a caption, a description, an optional value and an optional
 * callback that removes the suggestion.
 */
namespace RenriVel.Storage.Query.TextConversion
{
	public class QuerySuggestion
	{
		#region Members

		string caption;
		string description;
		object value;
		RemoveSuggestionDelegate removeSuggestion;

		#endregion

		#region Constructors

		/// <summary>
		/// Leaves the value and the removal callback null, so RemoveSuggestion may return null.
		/// </summary>
		public QuerySuggestion(string caption, string description)
			: this(caption, description, null, null)
		{ }

		public QuerySuggestion(string caption, string description, object value, RemoveSuggestionDelegate removeSuggestion)
		{
			this.caption = caption;
			this.description = description;
			this.value = value;
			this.removeSuggestion = removeSuggestion;
		}

		#endregion

		#region Properties

		public string Caption
		{
			get { return caption; }
		}

		public string Description
		{
			get { return description; }
		}

		public object Value
		{
			get { return value; }
		}

		public RemoveSuggestionDelegate RemoveSuggestion
		{
			get { return removeSuggestion; }
		}

		#endregion

		#region Delegates

		public delegate void RemoveSuggestionDelegate();

		#endregion
	}
}
