/*
 * Holds one immutable query suggestion: a caption, a description, an optional value and an
 * optional callback that removes the suggestion.
 */
namespace RenriVel.Storage.Query.TextConversion;

public class QuerySuggestion
{
    private readonly string caption;
    private readonly string description;
    private readonly object? value;
    private readonly RemoveSuggestionDelegate? removeSuggestion;

    public delegate void RemoveSuggestionDelegate();

    /// <summary>
    /// Creates a suggestion with no value and no removal callback.
    /// </summary>
    public QuerySuggestion(string caption, string description)
        : this(caption, description, null, null)
    {
    }

    public QuerySuggestion(string caption, string description, object? value, RemoveSuggestionDelegate? removeSuggestion)
    {
        this.caption = caption;
        this.description = description;
        this.value = value;
        this.removeSuggestion = removeSuggestion;
    }

    public string Caption => this.caption;

    public string Description => this.description;

    public object? Value => this.value;

    public RemoveSuggestionDelegate? RemoveSuggestion => this.removeSuggestion;
}
