using System;

namespace RenriVel.Storage;

/// <summary>
/// Represents a command wrapper that prepares and executes a statement
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
sealed class ExecuteDbCommandAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance
    /// </summary>
    /// <param name="commandText">The statement</param>
    public ExecuteDbCommandAttribute(string commandText)
    {
        // The text is kept verbatim. The command methods in DbWidgetRepository use the same string
        // as their command text.
        CommandText = commandText;
    }

    /// <summary>
    /// Gets the statement
    /// </summary>
    public string CommandText { get; }

    /// <summary>
    /// Gets or sets a value indicating whether to not lock the database
    /// </summary>
    public bool NoLock { get; set; }
}
