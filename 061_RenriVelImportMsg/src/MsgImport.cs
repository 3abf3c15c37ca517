/*
 * Reads .msg messages one at a time, parses each with MsgParser and adds it to the Inbox import
 * queue as a MailItem dated by its envelope's origination date. Which constructor ran decides
 * which field is set, and every later member branches on whether files is null. Files are opened
 * during the loop and closed after their message, while streams passed in are left open. Progress
 * is reported after each message, and cancellation is checked only between messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using RenriVel.Importers.Msg;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;

namespace RenriVel.Import.Msg
{
    /// <summary>
    /// Imports Outlook message files (.msg), given as file names or as open streams, into the
    /// Inbox of the import target. The streams stay owned by the caller.
    /// </summary>
    public class MsgImport : Importer
    {
        private readonly string[] files;
        private readonly Stream[] streams;

        public MsgImport(IEnumerable<string> files)
        {
            this.files = files.ToArray();
        }

        public MsgImport(IEnumerable<Stream> streams)
        {
            this.streams = streams.ToArray();
        }

        public override long GetCountEstimate()
        {
            // There is one message per file or stream, so the estimate is the exact total; a null
            // files array means the stream constructor ran.
            return files?.Length ?? streams.Length;
        }

        public override void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress)
        {
            long total = GetCountEstimate();
            long done = 0;

            using ImportQueue importQueue = target.GetImportQueue(SpecialFolderType.Inbox);
            if (importQueue == null)
            {
                progress.LogWarning(string.Empty, RenriVel.Import.Eml.Resources.Eml.ErrorFailedToGetMailImportQueue);
                return;
            }

            // Select is deferred, so each file is opened only when the loop reaches it, and at
            // most one is open at a time.
            IEnumerable<Stream> sources = files != null
                ? files.Select(f => (Stream)File.Open(f, FileMode.Open, FileAccess.Read, FileShare.Read))
                : streams;
            foreach (var stream in sources)
            {
                try
                {
                    var msgParser = new MsgParser(stream);
                    importQueue.Add(new MailItem(msgParser, msgParser.Envelope.OriginationDate));
                }
                finally
                {
                    // Only streams opened here are closed; a parse failure still closes its file,
                    // then propagates and ends the import.
                    if (files != null)
                        stream.Dispose();
                }

                done++;
                progress.Report(done, total, RenriVel.Resources.Importers.Msg.ImportingOutlookMessages);
                cancellationToken.ThrowIfCancellationRequested();
            }
        }
    }
}
