/*
 * A suggestion box for AI rule prompts. Pressing '?' opens a grouped drop-down, with remembered
 * prompts first and preset suggestion prompts after them, and choosing an entry replaces the text
 * with its caption. RememberPrompt moves a prompt to the front of a history of at most ten, with
 * case-insensitive duplicates removed, and saves it to the app settings as one string. In that
 * string ';' separates entries and '\' escapes either character; SplitPromptHistory undoes that
 * encoding. SetSuggestions counts the distinct groups so that GetSuggestionRectangle can make the
 * popup tall enough for the group headers.
 */
using System.ComponentModel;
using System.Text;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.UI.Controls.TextBox;

public class ControlPromptSuggestionTextBox : ControlSuggestionTextBox<ControlPromptSuggestionTextBox.PromptSuggestion>
{
    private const int GroupHeaderHeight = 26;
    private const char PromptHistoryEscapeChar = '\\';
    private const char PromptHistorySeparator = ';';
    private const int MaxPromptHistory = 10;
    private const string PromptHistorySettingsKey = "CreateRuleByAIPromptHistory";
    private const int RowHeight = 36;

    /// <summary>
    /// Number of distinct GroupKey values in the last list given to SetSuggestions; each one adds a
    /// header row to the popup height.
    /// </summary>
    private int groupCount;
    /// <summary>
    /// Built by RefreshSuggestionSource; it is shown only when '?' is pressed.
    /// </summary>
    private PromptSuggestion[]? suggestionSource;
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PromptSuggestion[]? SuggestionSource { get => suggestionSource; set => suggestionSource = value; }

    private string[] suggestionPrompts = [];

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string[] SuggestionPrompts
    {
        get => suggestionPrompts;
        set
        {
            // Null is stored as an empty array so the refresh loop can always enumerate it.
            suggestionPrompts = value ?? [];
            RefreshSuggestionSource();
        }
    }

    public ControlPromptSuggestionTextBox()
    {
        AutoselectSuggestion = false;
    }

    public void RememberPrompt(string prompt)
    {
        // Trimmed before comparing, so "  foo " and "foo" count as the same entry. Blank prompts
        // are ignored, and the designer never touches the settings.
        prompt = prompt.Trim();
        if (string.IsNullOrWhiteSpace(prompt) || UIUtils.DesignMode)
        {
            return;
        }

        // The new prompt replaces any case-insensitive match and goes first. For example,
        // remembering "Foo" with history ["foo","bar"] gives ["Foo","bar"]; with ten entries
        // already stored, the oldest is dropped.
        var promptHistory = LoadPromptHistory()
            .Where(p => !string.Equals(p, prompt, StringComparison.OrdinalIgnoreCase))
            .Prepend(prompt)
            .Take(MaxPromptHistory)
            .ToArray();

        SavePromptHistory(promptHistory);
        RefreshSuggestionSource(promptHistory);
    }

    protected override void CreateDataGrid()
    {
        base.CreateDataGrid();

        dataGrid.UseGroups = true;
        dataGrid.HandleGroupsAutomatically = true;
        // Rows are grouped by GroupKey, so history and preset prompts appear under separate
        // headers.
        dataGrid.SetGroupBinding<PromptSuggestion>(item => item.GroupKey);
        dataGrid.GroupHeaderHeight = GroupHeaderHeight;
        dataGrid.RowHeight = RowHeight;
        dataGrid.HoverSelection = true;
        dataGrid.AllowGroupHeaderSelection = false;
    }

    public override void SetSuggestions(PromptSuggestion[]? suggestions)
    {
        // For example, three history prompts and two presets give two groups.
        groupCount = suggestions!.Select(s => s.GroupKey).Distinct().Count();
        base.SetSuggestions(suggestions);
    }

    protected override Rectangle GetSuggestionRectangle(Size preferredSize)
    {
        // With two groups and a 26-pixel header, 52 pixels plus one are added to the preferred
        // height before the base class places the popup.
        var extraHeight = groupCount * dataGrid.CurrentGroupHeaderHeight;

        return base.GetSuggestionRectangle(new Size(preferredSize.Width, preferredSize.Height + extraHeight + 1));
    }

    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);

        // The grid is created lazily, so it may not exist yet when the font changes.
        if (dataGrid is not null)
        {
            dataGrid.GroupHeaderFont = Font;
        }
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        // '?' is consumed and never typed. It reloads the history and opens the full list, but
        // only when there is at least one entry.
        if (e.KeyChar == '?')
        {
            RefreshSuggestionSource();

            if (suggestionSource is { Length: > 0 })
            {
                SetSuggestions(suggestionSource);
            }

            e.Handled = true;
            return;
        }

        base.OnKeyPress(e);
    }

    protected override void OnSuggestionNeeded(SuggestionNeededEventArgs e)
    {
        base.OnSuggestionNeeded(e);
    }

    protected override void ChooseSuggestion(PromptSuggestion suggestion, ConfirmationSource confirmationSource)
    {
        // Only the caption is copied into the text; the confirmation source makes no difference.
        Text = suggestion.Caption;
    }

    /// <summary>
    /// Rebuilds the suggestion list from the remembered prompts (most recent first) followed
    /// by the suggestion prompts, each grouped under its own header.
    /// </summary>
    private void RefreshSuggestionSource()
    {
        RefreshSuggestionSource(LoadPromptHistory());
    }

    /// <summary>
    /// Rebuilds the suggestion list from the given remembered prompt history (most recent first)
    /// followed by the suggestion prompts, each grouped under its own header.
    /// </summary>
    private void RefreshSuggestionSource(IEnumerable<string> promptHistory)
    {
        var suggestions = new List<PromptSuggestion>();

        // Blank entries are skipped in both sources.
        foreach (var prompt in promptHistory.Where(p => !string.IsNullOrWhiteSpace(p)))
        {
            suggestions.Add(new PromptSuggestion(prompt, RenriVel.Resources.UI.Forms.FormCreateRulePromptSuggestionLastUsedGroup));
        }

        foreach (var prompt in suggestionPrompts.Where(p => !string.IsNullOrWhiteSpace(p)))
        {
            suggestions.Add(new PromptSuggestion(prompt, RenriVel.Resources.UI.Forms.FormCreateRulePromptSuggestionSuggestionsGroup));
        }

        // Replaces the whole list; nothing is shown until SetSuggestions is called with it.
        suggestionSource = suggestions.ToArray();
    }

    private static string[] LoadPromptHistory()
    {
        if (UIUtils.DesignMode)
        {
            return [];
        }

        // A missing setting reads as empty, which SplitPromptHistory turns into no prompts.
        var serializedPromptHistory = Program.Settings.GetDynamicKeyStringValue(PromptHistorySettingsKey, string.Empty);
        // Blanks, duplicates and entries past ten are filtered on load as well, so a stored value
        // that breaks these rules still gives a valid history.
        return SplitPromptHistory(serializedPromptHistory)
            .Where(prompt => !string.IsNullOrWhiteSpace(prompt))
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .Take(MaxPromptHistory)
            .ToArray();
    }

    private static void SavePromptHistory(IEnumerable<string> promptHistory)
    {
        // For example, the prompts "a;b" and "c" are saved as "a\;b;c".
        var serializedPromptHistory = string.Join(PromptHistorySeparator.ToString(), promptHistory.Select(SerializePrompt));
        Program.Settings.SetDynamicKeyStringValue(PromptHistorySettingsKey, serializedPromptHistory);
    }

    private static string SerializePrompt(string prompt)
    {
        var serializedPrompt = new StringBuilder();

        foreach (var character in prompt)
        {
            if (character == PromptHistorySeparator || character == PromptHistoryEscapeChar)
            {
                serializedPrompt.Append(PromptHistoryEscapeChar);
            }

            serializedPrompt.Append(character);
        }

        return serializedPrompt.ToString();
    }

    private static string[] SplitPromptHistory(string serializedPromptHistory)
    {
        // Without this check, an empty string would give one empty prompt from the final Add.
        if (string.IsNullOrEmpty(serializedPromptHistory))
        {
            return [];
        }

        var prompts = new List<string>();
        var currentPrompt = new StringBuilder();
        var escapeNextCharacter = false;

        foreach (var character in serializedPromptHistory)
        {
            // An escaped character is always kept literally, even if it is ';' or '\'.
            if (escapeNextCharacter)
            {
                currentPrompt.Append(character);
                escapeNextCharacter = false;
                continue;
            }

            if (character == PromptHistoryEscapeChar)
            {
                escapeNextCharacter = true;
                continue;
            }

            if (character == PromptHistorySeparator)
            {
                prompts.Add(currentPrompt.ToString());
                currentPrompt.Clear();
                continue;
            }

            currentPrompt.Append(character);
        }

        // A lone '\' at the very end has nothing to escape, so it is kept as a literal backslash.
        if (escapeNextCharacter)
        {
            currentPrompt.Append(PromptHistoryEscapeChar);
        }

        // The final segment is always added. After a trailing ';' it is empty, and
        // LoadPromptHistory then drops it.
        prompts.Add(currentPrompt.ToString());
        return prompts.ToArray();
    }

    public class PromptSuggestion : Suggestion
    {
        /// <summary>
        /// The prompt text is passed for both of the text-bearing base arguments.
        /// </summary>
        public PromptSuggestion(string text, string groupKey) : base(text, null, text, 0d)
        {
            GroupKey = groupKey;
        }

        public string GroupKey { get; }
    }
}
