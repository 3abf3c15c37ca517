/*
 * Holds one query suggestion: a caption and description to display, an optional value, and an
 * optional callback that removes the suggestion.
 */
namespace RenriVel.Storage.Query.TextConversion
{
    public class QuerySuggestion
    {
        private readonly string caption;
        private readonly string description;
        private readonly object value;
        private readonly RemoveSuggestionDelegate removeSuggestion;

        /// <summary>
        /// Leaves value and the removal callback null, so RemoveSuggestion must be checked before
        /// it is invoked, or the call throws.
        /// </summary>
        public QuerySuggestion(string caption, string description) :
            this(caption, description, null, null)
        {
        }

        public QuerySuggestion(string caption, string description, object value, RemoveSuggestionDelegate removeSuggestion)
        {
            this.caption = caption;
            this.description = description;
            this.value = value;
            this.removeSuggestion = removeSuggestion;
        }

        public string Caption
        {
            get { return this.caption; }
        }

        public string Description
        {
            get { return this.description; }
        }

        public object Value
        {
            get { return this.value; }
        }

        public RemoveSuggestionDelegate RemoveSuggestion
        {
            get { return this.removeSuggestion; }
        }

        /// <summary>
        /// Takes no parameters and returns nothing, so a callback has to capture whatever context
        /// it needs.
        /// </summary>
        public delegate void RemoveSuggestionDelegate();
    }
}
