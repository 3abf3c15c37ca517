/*
 * Builds a protocol logger for two kinds of context: an IMAP account, or an (account
 * configuration, advanced parameters) tuple used during autodiscovery. Each case collects stream
 * appenders, plus a console appender for an account on Windows. It returns null when nothing was
 * collected.
 */
using System.IO;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using RenriVel.Accounts;
using RenriVel.Logging;
using RenriVel.Utils;

namespace RenriVel.Protocols.Imap;

/// <summary>
///     Protocol logger factory for <see cref="ImapAccount" />-bound objects.
/// </summary>
public class LoggerFactory : ILoggerFactory {
    /// <summary>
    ///     Determines whether the application runs on Windows.
    /// </summary>
    private static readonly bool windows =
        RuntimeInformation.IsOSPlatform(OSPlatform.Windows);

    /// <inheritdoc />
    public ILogger? CreateLogger(object? context) {
        List<IAppender> appenders = [];
        bool consoleLogger = false;
        bool noBuffer = false;

        switch (context) {
            // Initialization
            case ImapAccount acc: {
                // Get appenders
                string name = acc.Configuration.AccountName;
                IBindingAccount? parent = acc.BindingAccount;
                // Prefixes each ancestor IMAP account's name, so a child "Shared" under "Work"
                // becomes "Work/Shared". The walk stops at the first parent that is not an IMAP
                // account, or that is not bindable.
                while (parent is ImapAccount parentAcc) {
                    name = parentAcc.Configuration.AccountName + "/" + name;
                    parent = (parent as IBindableAccount)?.BindingAccount;
                }

                consoleLogger = acc.AdvancedParameters.EnableConsoleLogger;
                noBuffer = acc.AdvancedParameters.NoBufferLogger;
                // Both branches attach the protocol log when one is returned. Only enabled logging
                // adds the console appender, and only when the console logger is on and the OS is
                // Windows.
                if (acc.Configuration.EnableLog) {
                    // All logs go to the protocol log, and to the console if enabled
                    TextWriter? log = acc.Controller.GetProtocolLog(acc.Configuration);
                    if (log is not null) {
                        appenders.Add(new StreamAppender(log, false, false));
                    }

                    if (consoleLogger && windows) {
                        appenders.Add(new ConsoleAppender(name));
                    }
                } else {
                    // Normal logs go to a file
                    TextWriter? log = acc.Controller.GetProtocolLog(acc.Configuration);
                    if (log is not null) {
                        appenders.Add(new StreamAppender(log, false, false));
                    }
                }

                break;
            }

            // Autodiscovery
            case (ImapAccountConfiguration accountConfig, AdvancedParameters):
                // Autodiscovery logs only when `EnableLog` is off, to a trace log named after the
                // account. `noBuffer` keeps its false default in this case.
                if (!accountConfig.EnableLog) {
                    // Normal logs go to a file
                    TextWriter? log = Tracing.GetProtocolLog(
                        $"Autodiscovery [{accountConfig.AccountName}]",
                        accountConfig.ProtocolName,
                        false);
                    if (log is not null) {
                        appenders.Add(new StreamAppender(log, false, false));
                    }
                }

                break;
        }

        // An unmatched context, or a null protocol log, leaves no appenders and yields null rather
        // than an empty logger.
        return appenders.Count > 0 ? new Logger(appenders, noBuffer) : null;
    }
}
