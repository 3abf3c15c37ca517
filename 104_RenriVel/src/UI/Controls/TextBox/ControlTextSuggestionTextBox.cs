namespace RenriVel.UI.Controls.TextBox;

/// <summary>
/// Suggestion text box whose suggestions are plain texts (e.g. server names, example queries); choosing
/// one replaces the text.
/// </summary>
public class ControlTextSuggestionTextBox : ControlSuggestionTextBox<ControlTextSuggestionTextBox.TextSuggestion>
{
    /// <summary>
    /// A plain text offered as a suggestion.
    /// </summary>
    public class TextSuggestion : Suggestion
    {
        public TextSuggestion(string text)
            : base(text, null, text, 0)
        {
        }
    }

    protected override void ChooseSuggestion(TextSuggestion suggestion, ConfirmationSource confirmationSource)
    {
        Text = suggestion.Caption;
    }
}
