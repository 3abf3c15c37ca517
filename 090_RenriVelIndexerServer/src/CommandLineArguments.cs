/*
 * Parses the raw argument list once into three values: a debug switch, a log directory and a
 * parent process id. Names match case-insensitively, only the first occurrence counts, and a value
 * is the item right after its name.
 */
using System.ComponentModel;

namespace RenriVel.Indexer.Server;

/// <summary>
/// Provides access to command line switches and values.
/// </summary>
public class CommandLineArguments
{
    public bool IsDebug { get; }

    public string? LogLocation { get; }

    public int ParentId { get; }

    public CommandLineArguments(IEnumerable<string> args)
    {
        List<string> arguments = [.. args];
        IsDebug = GetSwitch(arguments, "/IndexerServerDebug");
        LogLocation = GetValue(arguments, "/IndexerServerLogLocation");
        // A missing name or a name with nothing after it gives -1; a value the int converter
        // cannot parse makes the constructor throw.
        ParentId = GetValue<int?>(arguments, "/IndexerServerParent") ?? -1;
    }

    private static bool GetSwitch(List<string> args, string name) =>
        args.FindIndex(a => a.Equals(name, StringComparison.OrdinalIgnoreCase)) >= 0;

    private static string? GetValue(List<string> args, string name)
    {
        int valueIndex = args.FindIndex(a => a.Equals(name, StringComparison.OrdinalIgnoreCase));
        int itemIndex = valueIndex + 1;
        return valueIndex >= 0 && itemIndex < args.Count
            ? args[itemIndex]
            : null;
    }

    /// <summary>
    /// Converts the string with the type's TypeDescriptor converter; when the name is absent the
    /// result is default(T?).
    /// </summary>
    private static T? GetValue<T>(List<string> args, string name)
    {
        string? value = GetValue(args, name);
        return value != null
            ? (T?)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(value)
            : default(T?);
    }
}
