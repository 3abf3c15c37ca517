/*
 * Runs an interactive console loop that reads commands from standard input and forwards them to an
 * indexer client created from the command-line arguments. Each line is lowercased and split on
 * spaces, and its first word is matched against a command's shortcut or full name. Help and exit
 * are handled locally, and the remaining commands call the client and print the status it returns.
 * The client is disposed when the loop ends, either through exit or at end of input.
 */
using RenriVel.Indexer.Contracts;
using RenriVel.Interop.AttachmentIndexer;

namespace RenriVel.Indexer.TestClient;

public class Program
{
    /// <summary>
    /// Shortcut and Name are compared with the lowercased first word of a line, so both must be
    /// lowercase or the command can never be matched.
    /// </summary>
    private record Command(string Shortcut, string Name, string Help);

    /// <summary>
    /// Kept as separate fields so ProcessInternalCommands can recognise help and exit by name.
    /// </summary>
    static readonly Command helpCmd = new("h", "help", "Show this help.");
    static readonly Command exitCmd = new("e", "exit", "Exit client (Ctrl-C might serve the same purpose).");

    /// <summary>
    /// ShowHelp prints commands in this order, and a command reaches the server only if its Name
    /// equals a case label in ProcessServerCommands.
    /// </summary>
    static readonly List<Command> commands =
    [
        helpCmd,
        new("p", "ping", "Restart server idle timeout."),
        new("c", "crash", "Invoke access violation at server."),
        new("b", "block", "Block IPC server for a while, no timeout."),
        new("l", "block2", "Block IPC server for a while, standard timeout."),
        new("x", "close", "Close the server and block client for further requests."),
        exitCmd,
    ];

    /// <summary>
    /// Assigned once in Main before the loop starts, which is why the handlers use the
    /// null-forgiving operator.
    /// </summary>
    static IExternalItemIndexerClient? client;

    public static void Main(string[] args)
    {
        // Mono has no debugger to launch and throws NotImplementedException here.
        try { System.Diagnostics.Debugger.Launch(); } catch (NotImplementedException) { }

        client = ExternalItemIndexerClient.CreateExternalItemIndexerClient(new ExternalItemIndexerClientConfig(new List<string>(args), null, false, null, 1000));

        ShowHelp();

        while (true)
        {
            // ReadLine returns null at end of input, for example a closed pipe, which leaves the
            // loop so the client is still disposed.
            string? cmd = Console.ReadLine()?.ToLowerInvariant();
            if (cmd == null)
                break;

            string[] commandWords = cmd.Split(' ');

            if (!commandWords.Any()) continue;

            // For input "P now" the first word becomes "p" and matches ping; extra words are used
            // only in the unknown-command message.
            var command = commands.FirstOrDefault(c => c.Shortcut == commandWords[0] || c.Name == commandWords[0]);
            // Local handling runs first, so unknown, empty, help and exit lines never reach the
            // server switch.
            if (ProcessInternalCommands(command, commandWords, out bool shouldQuit))
            {
                if (shouldQuit) break;
                continue;
            }

            ProcessServerCommands(command, commandWords);
        }

        client.Dispose();
    }

    static void ShowHelp()
    {
        Console.WriteLine("Available commands:");
        foreach (var (shortcut, name, help) in commands)
            Console.WriteLine($"    - {shortcut,-2} ({name,-10}) - {help}");
    }

    static bool ProcessInternalCommands(Command? command, string[] commandWords, out bool shouldQuit)
    {
        shouldQuit = false;

        // An empty line, or one starting with a space, gives an empty first word and is skipped
        // without any message.
        if (commandWords[0] == string.Empty)
        {
            return true;
        }

        if (command == null)
        {
            Console.WriteLine("Unknown command '" + string.Join(" ", commandWords) + "'.");
            return true;
        }

        if (command.Name == helpCmd.Name)
        {
            ShowHelp();
            return true;
        }

        if (command.Name == exitCmd.Name)
        {
            shouldQuit = true;
            return true;
        }

        // Returning false hands the command on to ProcessServerCommands.
        return false;
    }

    /// <summary>
    /// Returns false for commands that have no server case here.
    /// </summary>
    static bool ProcessServerCommands(Command? command, string[] commandWords)
    {
        if (command == null)
        {
            return false;
        }

        InvocationStatus? invocationStatus;
        object? data = null;
        switch (command.Name)
        {
            case "ping":
                invocationStatus = client!.Ping();
                break;
            case "close":
                invocationStatus = client!.Close();
                break;
            case "crash":
                invocationStatus = client!.Crash();
                break;
            case "block":
                // block and block2 differ only in the flag passed to Block, which per the help
                // text chooses between no timeout and the standard timeout.
                invocationStatus = client!.Block(false);
                break;
            case "block2":
                invocationStatus = client!.Block(true);
                break;
            default:
                return false;
        }

        Console.WriteLine($"{command.Name}: {invocationStatus}, result: '{data ?? string.Empty}'");
        return true;
    }
}
