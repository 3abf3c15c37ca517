using System;

namespace RenriVel.Storage;

/// <summary>
/// Executes the database command
/// </summary>
/// <seealso cref="System.Attribute" />
[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
internal sealed class ExecuteDbCommandAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ExecuteDbCommandAttribute"/> class.
    /// </summary>
    /// <param name="commandText">The command text.</param>
    public ExecuteDbCommandAttribute(string commandText)
    {
        // The text is stored as given. Only one is allowed per method and it is not inherited, so
        // an override must declare its own. NoLock skips Client.QueryLock.
        CommandText = commandText;
    }

    /// <summary>
    /// Gets the SQL command text.
    /// </summary>
    /// <value>
    /// The command text.
    /// </value>
    public string CommandText { get; }

    /// <summary>
    /// Do not lock on <see cref="Client.QueryLock"/>.
    /// </summary>
    public bool NoLock { get; set; }
}
