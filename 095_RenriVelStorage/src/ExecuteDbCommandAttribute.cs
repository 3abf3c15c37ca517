/*
 * Method attribute holding command text fixed at construction, plus a settable NoLock option that
 * defaults to false.
 */
namespace RenriVel.Storage;

[AttributeUsage(AttributeTargets.Method, Inherited = false)]
sealed class ExecuteDbCommandAttribute : Attribute
{
    public string CommandText { get; }

    public bool NoLock { get; set; }

    public ExecuteDbCommandAttribute(string commandText)
    {
        CommandText = commandText;
    }
}
