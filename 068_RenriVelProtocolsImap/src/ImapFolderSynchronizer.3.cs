/*
 * Provides logging and path helpers for the IMAP folder synchronizer's nested list operation. Log
 * builds its message lazily and writes it only when the account has a logger.
 * PostprocessCustomPaths turns configured custom paths into wildcard select patterns under a
 * matching namespace.
 */
using RenriVel.Imap.Base;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Synchronization;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using RenriVel.Collections;
using RenriVel.Accounts.AccessControl;
using RenriVel.Utils.Threading;
using RenriVel.Utils.Text;

namespace RenriVel.Protocols.Imap
{
    internal partial class ImapFolderSynchronizer : FolderSynchronizer, IAccessControlSynchronizer, ISharingSynchronizer, IQuotaSynchronizer
    {
        private sealed partial class ListOperation
        {
            /// <summary>
            /// The callback runs only after the logger check, so no message text is built while
            /// logging is off. Null parameters fall back to GetLogParameters.
            /// </summary>
            private void Log(Func<LogData> logCallback,
                [System.Runtime.CompilerServices.CallerMemberName] string? method = null)
            {
                var logger = this.ImapAccount.Logger;
                if (logger is null)
                {
                    return;
                }

                var (message, parameters) = logCallback.Invoke();
                logger.EnqueueMessage($">>> {nameof(ListOperation)}.{method}({parameters ?? this.GetLogParameters()}): " + message);
            }

            private static readonly string[] metadataOptionsOwner = ["/public/vendor/icewarp/folderinfo/owneremail", "/public/vendor/icewarp/folderinfo/ownername"];
            private static readonly string[] metadataOptionsColor = ["/private/vendor/zaltavik/color"];
            /// <summary>
            /// Holds both owner entries followed by the colour entry, in the same order as the two
            /// arrays above.
            /// </summary>
            private static readonly string[] metadataOptionsOwnerColor = ["/public/vendor/icewarp/folderinfo/owneremail", "/public/vendor/icewarp/folderinfo/ownername", "/private/vendor/zaltavik/color"];

            /// <summary>
            /// The implicit conversions let a callback return either a bare string or a (message,
            /// parameters) tuple.
            /// </summary>
            private record struct LogData(string Message, string? Parameters = null)
            {
                public static implicit operator LogData(string message) => new LogData(message, null);
                public static implicit operator LogData((string Message, string? Parameters) tuple) => new LogData(tuple.Message, tuple.Parameters);
            }

            internal static void PostprocessCustomPaths(
                ImapAccountConfiguration.PathMatch[] customPaths,
                Namespace[] namespaces,
                List<string> additionalSelectPaths)
            {
                foreach (var path in customPaths)
                {
                    foreach (var ns in namespaces)
                    {
                        // The break below means only the first namespace whose prefix matches is
                        // used. A path matching no namespace adds nothing.
                        if (path.Path.StartsWith(ns.Prefix))
                        {
                            string selectPath = path.Path;
                            if (!selectPath.EndsWith(ns.Delimiter))
                            {
                                selectPath += ns.Delimiter;
                            }

                            selectPath += '*';
                            additionalSelectPaths.Add(selectPath);
                            break;
                        }
                    }
                }
            }
        }
    }
}
