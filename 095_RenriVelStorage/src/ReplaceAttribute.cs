namespace RenriVel.Storage;

/// <summary>
/// Replaces a placeholder with dynamically generated code in the documentation of the annotated member.
/// </summary>
[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
sealed class ReplaceAttribute : Attribute
{
    /// <summary>
    /// Gets the pattern to search for.
    /// </summary>
    /// <value>
    /// The placeholder to be replaced; for the <c>ReplaceAttribute(string)</c> overload, the source prefixed with a dollar sign.
    /// </value>
    public string Pattern { get; }

    /// <summary>
    /// Gets the source whose text is injected into the documentation of the annotated member.
    /// </summary>
    public string Source { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ReplaceAttribute"/> class.
    /// </summary>
    /// <param name="source">
    /// The source which will have its text injected as the documentation of the annotated member.
    /// </param>
    public ReplaceAttribute(string source)
    {
        // The single-argument form derives the placeholder from the source by prefixing a dollar
        // sign. For example, a source of "Summary" gives the pattern "$Summary", so the
        // documentation must contain that exact token.
        Pattern = $"${source}";
        Source = source;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ReplaceAttribute"/> class.
    /// </summary>
    /// <param name="pattern">
    /// The placeholder to be replaced.
    /// </param>
    /// <param name="source">
    /// The source which will have its text injected as the documentation of the annotated member.
    /// </param>
    public ReplaceAttribute(string pattern, string source)
    {
        // Here the pattern is used exactly as given, with no dollar sign added. Several of these
        // may sit on one method, one per placeholder.
        Pattern = pattern;
        Source = source;
    }
}
