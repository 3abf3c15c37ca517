/*
 * Starts the indexer server process. It reads the debug, log-location and /dblocation arguments
 * straight from the raw list and builds a Serilog root logger. It refuses to run when another
 * process holds the same guard name. It then builds a generic host whose container wires the pipe
 * server, data store, repository cache, item indexer and parent monitor around the hosted App. The
 * static fields ids and interactionController are filled in Main before the host is built, because
 * the registrations and indexer handlers read them.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using RenriVel.Accounts;
using RenriVel.Indexer.Contracts;
using RenriVel.Interop;
using RenriVel.Interop.AttachmentIndexer;
using RenriVel.Storage;
using RenriVel.Storage.AttachmentIndexer;
using RenriVel.Storage.Data;
using RenriVel.Storage.IndexedAttachment.Data;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Events;

namespace RenriVel.Indexer.Server;

/// <summary>
/// Program entry point.
/// </summary>
public class Program
{
    private const string LogName = "indexer.log";
    private static string dbLocation = string.Empty;
    /// <summary>
    /// Assigned in Main from /dblocation; CreateHostBuilder reads this field when registering
    /// services, so it must be set before the host is built.
    /// </summary>
    private static InterProcessIdProvider ids = null!;

    /// <summary>
    /// Supplied through InjectDependencies in Main, before the host starts indexing.
    /// </summary>
    private static IExternalSettingsService? interactionController;
    private static IExternalSettingsService InteractionController
        => interactionController!;

    public static void InjectDependencies(IExternalSettingsService interactionController) =>
        Program.interactionController = interactionController;

    public static async Task Main(string[] args)
    {
        List<string> arguments = [.. args];
        // With the debug switch present, the process exits at once when Debugger.Launch returns
        // false.
        if (GetDebug(arguments) && !Debugger.Launch())
            return;

        // Created outside the try so the finally disposes it, flushing the sinks, on every exit
        // path including the early returns.
        Serilog.Core.Logger? rootLogger = CreateRootLogger(GetLogLocation(arguments));
        try
        {
            Serilog.ILogger logger = rootLogger.ForContext<Program>();
            if (!TryGetDbLocation(arguments, out dbLocation))
            {
                logger.Error("Expecting '/dblocation directory' argument.");
                return;
            }

            ids = new InterProcessIdProvider("RenriVel", dbLocation);
            using SingleInstanceGuard sig = new(ids.SingleInstanceGuardName);
            // The using declaration keeps the guard handle open until Main returns, so a second
            // process using the same guard name sees IsFirst false while this host runs.
            if (sig is { IsFirst: false })
            {
                logger.Warning("Another instance is running for user {User}, location {DbLocation}", ids.UserName, ids.DbLocation);
                return;
            }

            // Must come before the host is built and run: the item indexer's BeforeFilter handler
            // dereferences InteractionController without a null check.
            InjectDependencies(new RegistryExternalSettingsService());
            using IHost host = CreateHostBuilder(args, rootLogger)
                .Build();

            // Returns only when the host shuts down; the guard and logger are released after that.
            await host.RunAsync()
                .ConfigureAwait(false);
        }
        finally
        {
            if (rootLogger != null)
                rootLogger.Dispose();
        }
    }

    private static IItemIndexer CreateItemIndexer(ILogger<Program> logger)
    {
        ItemIndexer itemIndexer = new ItemIndexer();
        // Before each item reaches its filter, its text form is written as LastIndexedItem through
        // the settings service, so the stored value names the most recent item handed to a filter.
        itemIndexer.BeforeFilter += (_, ea) =>
        {
            InteractionController.SetExternalSettingValue("LastIndexedItem", ea.Item.ToString());
            logger.LogDebug("Before extraction, item name '{Name}', filter '{Filter}', version '{Version}'.", ea.Item.FileName, OrNone(ea.Item.FilterFilePath), OrNone(ea.Item.FilterFileVersion));
        };
        itemIndexer.Error += (_, ea) =>
            logger.LogError(ea.Exception, "After extraction, item name '{Name}', filter '{Filter}', version '{Version}':", ea.Item.FileName, OrNone(ea.Item.FilterFilePath), OrNone(ea.Item.FilterFileVersion));
        return itemIndexer;
    }

    private static string GetLoggingFilename(string logLocation) =>
        Path.Join(logLocation, LogName);

    private static Serilog.Core.Logger CreateRootLogger(string? logLocation)
    {
        LoggerConfiguration loggerCfg = new LoggerConfiguration()
            .WriteTo.Console()
            .MinimumLevel.Debug();

        // Without a log location only the console sink exists. With one, indexer.log in that
        // directory is added with a 1 GB size limit, and for the whole logger, events from
        // IpcNamedPipe sources below Information are dropped.
        if (logLocation != null)
            loggerCfg = loggerCfg.WriteTo.File(
                    GetLoggingFilename(logLocation),
                    fileSizeLimitBytes: 1024L * 1024 * 1024 * 1 // 1GB
                )
                .MinimumLevel.Debug()
                .MinimumLevel.Override("IpcNamedPipe", LogEventLevel.Information);

        return loggerCfg.CreateLogger();
    }

    private static IHostBuilder CreateHostBuilder(string[] args, Serilog.ILogger rootLogger) =>
#pragma warning disable CA1416 // Validate platform compatibility
        Host.CreateDefaultBuilder(args)
            .UseSerilog(rootLogger)
            .ConfigureServices((context, services) => services
                .AddSingleton(new CommandLineArguments(args))
                .AddSingleton(ids)
                .AddSingleton<IAttachmentIndexer>(sp => (IAttachmentIndexer)sp.GetServices<IHostedService>().First(s => s is App))
                .AddSingleton(sp =>
                    new AttachmentIndexerServer(
                        ids.PipeName,
                        () => sp.GetRequiredService<IAttachmentIndexer>()
                    )
                )
                .AddSingleton(sp =>
                    new DataStore(
                        sp.GetRequiredService<InterProcessIdProvider>().DbLocation,
                        DataStoreOptions.ForceDelete
                        | DataStoreOptions.TruncateLog
                    )
                )
                .AddSingleton(sp =>
                    new RepositoryCache(
                        sp.GetRequiredService<ILogger<RepositoryCache>>(),
                        sp.GetRequiredService<DataStore>(),
                        size: 10
                    )
                )
                .AddSingleton(sp => CreateItemIndexer(sp.GetRequiredService<ILogger<Program>>()))
                .AddSingleton(sp => new AccountNames(sp.GetRequiredService<InterProcessIdProvider>().DbLocation))
                .AddSingleton(sp
                    => new ParentLifeMonitor(
                        sp.GetRequiredService<ILogger<ParentLifeMonitor>>(),
                        sp.GetRequiredService<CommandLineArguments>().ParentId
                    )
                ) // just one instance, value ignored
                .AddHostedService<App>()
            );
#pragma warning restore CA1416 // Validate platform compatibility

    [Obsolete("Doesn't support appsettings.development.", error: true)]
    private static IConfiguration LoadConfiguration(string filename) =>
        new ConfigurationBuilder()
            .SetBasePath(GetPath())
            .AddJsonFile(filename)
            .Build();

    private static string GetPath() =>
        Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().Location).AbsolutePath)
        ?? string.Empty;

    internal static string OrNone(string? str) =>
        string.IsNullOrEmpty(str)
            ? "<none>"
            : str;

    /// <summary>
    /// Only the first case-insensitive match counts: [/DBLocation, D:\data] yields D:\data, while a
    /// trailing /dblocation with no value yields false and an empty location.
    /// </summary>
    private static bool TryGetDbLocation(List<string> args, out string location)
    {
        int valueIndex = args.FindIndex(a => a.Equals("/dblocation", StringComparison.OrdinalIgnoreCase));
        int argumentIndex = valueIndex + 1;
        if (valueIndex < 0 || argumentIndex >= args.Count)
        {
            location = string.Empty;
            return false;
        }

        location = args[argumentIndex];
        return true;
    }

    /// <summary>
    /// Same matching rules as CommandLineArguments, read here because debugging and logging are set
    /// up before the host and its container exist.
    /// </summary>
    private static bool GetDebug(List<string> args) =>
        args.FindIndex(a => a.Equals("/IndexerServerDebug", StringComparison.OrdinalIgnoreCase)) >= 0;

    private static string? GetLogLocation(List<string> args)
    {
        int valueIndex = args.FindIndex(a => a.Equals("/IndexerServerLogLocation", StringComparison.OrdinalIgnoreCase));
        int argumentIndex = valueIndex + 1;
        return valueIndex >= 0 && argumentIndex < args.Count
            ? args[argumentIndex]
            : null;
    }
}
