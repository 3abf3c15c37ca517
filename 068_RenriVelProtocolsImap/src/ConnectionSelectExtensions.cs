using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenriVel.Imap.Base;

namespace RenriVel.Protocols.Imap
{
    /// <summary>
    /// SELECT of a folder on a connection, its answers kept in the folder's info.
    /// </summary>
    internal static class ConnectionSelectExtensions
    {
        /// <summary>
        /// Sends SELECT (with CONDSTORE or QRESYNC, RFC 7162, and ANNOTATE, RFC 5257, when asked)
        /// and keeps what the server tells of the folder in folderInfo: UIDVALIDITY, UIDNEXT,
        /// HIGHESTMODSEQ, the permanent flags, the annotation support, and the messages it reports
        /// (EXISTS, and with QRESYNC the VANISHED and FETCH of what changed). The folder is not
        /// the connection's active one yet, so these answers go to folderInfo here and not to the
        /// connection's listeners.
        /// </summary>
        public static Task<BasicResponse> RunSelectCommandAsync(this Connection connection, string path, FolderInfo folderInfo, bool condStore, bool annotate, QResyncSelectParameter? qresync)
        {
            var options = new List<object>();
            if (qresync is not null)
            {
                options.Add("QRESYNC");
                options.Add(qresync);
            }
            else if (condStore)
            {
                options.Add("CONDSTORE");
            }

            if (annotate)
            {
                options.Add("ANNOTATE");
            }

            var command = options.Count > 0
                ? new Command("SELECT", new FolderNameParameter(path), new ListParameter(options))
                : new Command("SELECT", new FolderNameParameter(path));

            return connection.RunCommandAsync(command, (notification, _) =>
            {
                switch (notification)
                {
                    case OkNotification { ResponseCode: UidValidityResponseCode uidValidity }:
                        folderInfo.CommandProperties.UidValidity = uidValidity.UidValidity;
                        return Task.FromResult(true);

                    case OkNotification { ResponseCode: UidNextResponseCode uidNext }:
                        folderInfo.CommandProperties.UidNext = uidNext.UidNext;
                        return Task.FromResult(true);

                    case OkNotification { ResponseCode: HighestModSeqResponseCode highestModSeq }:
                        folderInfo.CommandProperties.SelectModSeq = highestModSeq.HighestModSeq;
                        return Task.FromResult(true);

                    case OkNotification { ResponseCode: NoModSeqResponseCode }:
                        folderInfo.CommandProperties.SelectModSeq = 0;
                        return Task.FromResult(true);

                    case OkNotification { ResponseCode: PermanentFlagsResponseCode permanentFlags }:
                        folderInfo.NotificationProperties.PermanentFlags = ImapFlags.ToMailFlags(string.Join(" ", permanentFlags.Flags).AsSpan());
                        folderInfo.NotificationProperties.SupportsCustomFlags = permanentFlags.CustomFlags;
                        return Task.FromResult(true);

                    case OkNotification { ResponseCode: AnnotationsResponseCode annotations }:
                        folderInfo.CommandProperties.AnnotationsSupportLevel = annotations.Level;
                        folderInfo.CommandProperties.AnnotationsSizeLimit = annotations.SizeLimit;
                        return Task.FromResult(true);

                    case MessageNumberNotification { IsEXISTS: true } exists:
                        folderInfo.SynchronizationProperties.ReceivedExistsFromSelect = true;
                        folderInfo.NotificationProperties.NewItemExists(exists.MessageNumber, connection.Id);
                        return Task.FromResult(true);

                    case VanishedNotification vanished:
                        if (vanished.Earlier)
                            folderInfo.NotificationProperties.RemoveEarlierItems(vanished.MessageNumbers, connection.Id);
                        else
                            folderInfo.NotificationProperties.RemoveItems(vanished.MessageNumbers, connection.Id);
                        return Task.FromResult(true);

                    case FetchNotification fetch:
                        folderInfo.NotificationProperties.NewFetchNotification(fetch, connection.Id);
                        return Task.FromResult(true);
                }

                return Task.FromResult(false);
            });
        }
    }
}
