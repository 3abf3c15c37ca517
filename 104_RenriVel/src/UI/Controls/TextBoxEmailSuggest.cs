namespace RenriVel.UI.Controls
{
	using System.Linq;
	using TextBox;

	public class TextBoxEmailSuggest : ControlTextSuggestionTextBox
	{
        public TextBoxEmailSuggest()
        {
            MaxVisibleSuggestions = 10;
        }

        /// <summary>The addresses offered once '@' is typed; suggestions are filtered by the part after it.</summary>
        public TextSuggestion[]? SuggestionSource { get; set; }

		/// <inheritdoc/>
		protected override void OnSuggestionNeeded(SuggestionNeededEventArgs e)
		{
            if ((this.Text ?? string.Empty).Contains('@') && SuggestionSource != null)
            {
                // The last '@' is used, so for "a@b@ex" the typed domain is "ex".
                int atIndex = this.Text.LastIndexOf('@');
                string domainTyped = atIndex >= 0 ? this.Text.Substring(atIndex + 1) : string.Empty;

                // With nothing typed after '@' no new suggestions are set.
                if (!string.IsNullOrEmpty(domainTyped))
                {
                    // Filter suggestions by email addresses that start with what the user typed after '@'
                    var filteredSuggestions = SuggestionSource.Where(s => s.Value.ToString()?.StartsWith(domainTyped) ?? false).ToArray();
                    SetSuggestions(filteredSuggestions);
                }
            }
		}

        /// <inheritdoc/>
        protected override void ChooseSuggestion(TextSuggestion suggestion, ConfirmationSource confirmationSource)
        {
            if ((this.Text ?? string.Empty).Contains('@') && SuggestionSource != null)
            {
                // Both cases are checked so that only input the filter acted on is replaced.
                int atIndex = this.Text.LastIndexOf('@');
                string domainTyped = atIndex >= 0 ? this.Text.Substring(atIndex + 1) : string.Empty;
                string currentInputSuggestion = atIndex >= 0 ? this.Text.Substring(0, atIndex + 1) : string.Empty;

                if (!string.IsNullOrEmpty(domainTyped))
                {
                    // Replace the text after '@' with the selected suggestion
                    this.Text = currentInputSuggestion + suggestion.Caption;

                    // Move cursor to the end
                    ScrollToEnd(true);
                }
            }
        }
    }
}
