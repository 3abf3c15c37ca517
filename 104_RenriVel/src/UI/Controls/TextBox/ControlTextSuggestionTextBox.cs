using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace RenriVel.UI.Controls.TextBox;

/// <summary>
/// Text box that, while the user types, suggests the texts of <see cref="SuggestionTexts"/> (e.g.
/// known server names) that contain what was typed; choosing one replaces the text.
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

    /// <summary>
    /// The texts to suggest from.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IEnumerable<string> SuggestionTexts { get; set; } = Enumerable.Empty<string>();

    protected override void OnSuggestionNeeded(SuggestionNeededEventArgs e)
    {
        base.OnSuggestionNeeded(e);

        // A handler that set Handled has supplied its own suggestions.
        if (e.Handled)
            return;

        SetSuggestions(GetSuggestions(e.Text).ToArray());
    }

    /// <summary>
    /// The suggestions for the typed text: the texts that contain it, ignoring case.
    /// </summary>
    protected virtual IEnumerable<TextSuggestion> GetSuggestions(string text)
    {
        return SuggestionTexts
            .Where(s => string.IsNullOrEmpty(text) || s.IndexOf(text, System.StringComparison.CurrentCultureIgnoreCase) >= 0)
            .Select(s => new TextSuggestion(s));
    }

    protected override void ChooseSuggestion(TextSuggestion suggestion, ConfirmationSource confirmationSource)
    {
        Text = suggestion.Caption;
    }
}
