namespace RenriVel.Storage.Query
{
    /// <summary>
    /// Stores information usable for some form of auto suggestion box.
    /// </summary>
    public class QuerySuggestion
    {
        string caption;
        string description;
        object value;
        RemoveSuggestionDelegate removeSuggestion;

        /// <summary>
        /// Initializes a new instance of the <see cref="QuerySuggestion"/> class.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="description">The description.</param>
        public QuerySuggestion(string caption, string description)
            : this(caption, description, null, null)
        {
        }

        /// <summary>
        /// Removes the suggestion delegate.
        /// </summary>
        public delegate void RemoveSuggestionDelegate();

        /// <summary>
        /// Initializes a new instance of the <see cref="QuerySuggestion"/> class.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="description">The description.</param>
        /// <param name="value">The value.</param>
        /// <param name="removeSuggestion">The remove suggestion.</param>
        public QuerySuggestion(string caption, string description, object value, RemoveSuggestionDelegate removeSuggestion)
        {
            this.caption = caption;
            this.description = description;
            this.value = value;
            this.removeSuggestion = removeSuggestion;
        }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        /// <value>The caption.</value>
        public string Caption
        {
            get { return caption; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public object Value
        {
            get { return value; }
        }

        /// <summary>
        /// Gets the remove suggestion.
        /// </summary>
        /// <value>The remove suggestion.</value>
        public RemoveSuggestionDelegate RemoveSuggestion
        {
            get { return removeSuggestion; }
        }
    }
}
