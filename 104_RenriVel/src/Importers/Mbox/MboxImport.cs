/*
 * Reads an mbox file line by line and turns the text between "From " separator lines into
 * MailItems stored in a target folder. ImportDataWorker runs the job on a BackgroundWorker. It
 * calls ImportNext once per message and reports progress from the reader's byte position.
 * ImportNext keeps the open StreamReader in a field between calls, so each call resumes right
 * after the separator that ended the previous message. Parsed messages wait in an in-memory
 * buffer, and FlushImportBuffer adds them to the folder in one AddRange once they pass about 1 MB,
 * on cancel and at end of file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Common.UI;
using RenriVel.Mail;
using RenriVel.Resources.Importers;
using RenriVel.Streams;
using RenriVel.UI;

namespace RenriVel.Importers.Mbox
{
    internal class MboxImport : IImporterJob
    {
        /// <summary>
        /// Byte offset where reading starts and where progress is measured from; zero, or a value
        /// not below the file length, means the whole file is read.
        /// </summary>
        private int expungedBytes;
        private string file;
        private Folder targetFolder;
        private string targetCategory;
        /// <summary>
        /// Opened by the first ImportNext call and kept open across calls; closed at end of file or
        /// after a read error the user does not retry.
        /// </summary>
        private StreamReader reader;
        /// <summary>
        /// Counts only messages actually added, so expunged messages are not included; it is shown
        /// in the completion message.
        /// </summary>
        private ulong importedMessages;
        /// <summary>
        /// Set once any message is imported while the folder checked in ImportNext lies in local
        /// folders.
        /// </summary>
        private bool importedToLocalFolders;

        public MboxImport(string file, Folder targetFolder)
        {
            this.file = file;
            this.targetFolder = targetFolder;

            if (this.targetFolder.AssociatedCategoryName != null)
            {
                // Mbox import into a category is equivalent to import into follow-up items folder
                // and assigning a category to each imported message
                targetCategory = this.targetFolder.AssociatedCategoryName;
                // The follow-up folder comes from the original folder's account, so imported mail
                // stays in that account while carrying the category.
                this.targetFolder = this.targetFolder.Account.GetSpecialFolder(SpecialFolderType.FollowUp, false);
            }
        }

        /// <summary>
        /// Continues an mbox file past its first expungedBytes bytes; targetFolder stays null, so
        /// ImportNext takes the folder passed to it.
        /// </summary>
        public MboxImport(string file, int expungedBytes)
        {
            this.expungedBytes = expungedBytes;
            this.file = file;
        }

        /// <summary>
        /// Leaves targetFolder null; ImportNext assigns its folder argument on the first call.
        /// </summary>
        public MboxImport(string file)
        {
            this.file = file;
        }

        /// <summary>
        /// Parsed messages not yet added to targetFolder; mailsSize below holds the sum of their
        /// MailItem.Size values.
        /// </summary>
        List<MailItem> mails = new List<MailItem>();
        long mailsSize = 0;

        /// <summary>
        /// Loops ImportNext until it returns false: at end of file, after Ignore or Abort on an
        /// open error, or after a read error that is not retried.
        /// </summary>
        public void ImportDataWorker(
            IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e)
        {
            importedMessages = 0;

            while (ImportNext(owner, worker, targetFolder))
            {
                // When reading began at expungedBytes, only the bytes after it count: with offset
                // 1000, length 11000 and position 6000 the report is 5000 * 100 / 10000 = 50.
                if ((expungedBytes > 0) && (reader.BaseStream.Length > expungedBytes))
                {
                    worker.ReportProgress(
                        (int)((reader.BaseStream.Position - expungedBytes) * 100
                        / (reader.BaseStream.Length - expungedBytes)),
                        Resources.Importers.Mbox.Importing);
                }
                else
                {
                    // Position belongs to the stream under the StreamReader, which reads ahead in
                    // blocks, so it can run ahead of the lines consumed so far.
                    worker.ReportProgress(
                        (int)(reader.BaseStream.Position * 100 / reader.BaseStream.Length),
                        Resources.Importers.Mbox.Importing);
                }
                
                // Cancellation is checked once per message; the buffer is flushed first so every
                // message parsed so far is kept.
                if (worker.CancellationPending)
                {
                    FlushImportBuffer();
                    worker.ReportProgress(100, Resources.Importers.Mbox.Cancelled);
                    return;
                }
            }

            worker.ReportProgress(100, string.Format(
                Resources.Importers.Mbox.Completed, importedMessages));
        }

        /// <summary>
        /// Adds the whole buffer in one call and resets the size counter; an empty buffer does
        /// nothing.
        /// </summary>
        public void FlushImportBuffer()
        {
            if (mails.Count > 0)
            {
                targetFolder.MailItems.AddRange(mails);
                mails.Clear();
                mailsSize = 0;
            }
        }

        /// <summary>
        /// Imports at most one message per call. It returns true when it stopped at the "From "
        /// line of a following message. It returns false at end of file, in which case the last
        /// message is still imported on that call, and also when the user aborts or ignores an
        /// error.
        /// </summary>
        public bool ImportNext(
            IWin32Window owner, BackgroundWorker worker, Folder targetFolder)
        {
            if (this.targetFolder == null)
            {
                this.targetFolder = targetFolder;
            }

            // Each message is stamped with the configuration of the first POP3 account inside the
            // target's mail account, or with the fallback mail account if there is none.
            RenriVel.Accounts.IAccount account = Program.AccountManager.FallbackMailAccount;
            var mailAccount = (this.targetFolder.Account as RenriVel.Accounts.MailAccount);
            if (mailAccount != null)
            {
                foreach (var inner in mailAccount.Accounts)
                {
                    if (inner is RenriVel.Protocols.Pop3.Pop3Account)
                    {
                        account = inner;
                        break;
                    }
                }
            }

            // Only the first call opens the file. Abort also cancels the worker, Ignore returns
            // without importing, and Retry or any other answer loops back to try opening again.
            while (reader == null)
            {
                Exception openException = null;
                try
                {
                    reader = new StreamReader(Microsoft.Experimental.IO.LongPathFile.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read),
                        encoding: new Trivial8BitEncoding());

                    // Already processed bytes are skipped only when the offset lies inside the
                    // file.
                    if ((expungedBytes > 0) && (reader.BaseStream.Length > expungedBytes))
                    {
                        reader.BaseStream.Position = expungedBytes;
                    }
                }
                catch (IOException ex)
                {
                    openException = ex;
                }
                catch (UnauthorizedAccessException ex)
                {
                    openException = ex;
                }

                if (openException != null)
                {
                    var result = DialogResult.None;
                    // The dialog runs through the main invoke control because this code runs on
                    // the worker thread; the lambda writes the user's answer into result.
                    Marshalling.SafeInvoke(UIUtils.GetMainInvokeControl(), new MethodInvoker(() =>
                        result = RenriVel.Common.UI.MessageBox.Show(
                            owner,
                            string.Format(Resources.Importers.Mbox.ImportErrorCannotOpen, file, openException.Message),
                            Resources.Importers.Mbox.ErrorImportingFromFile,
                            MessageBoxButtons.AbortRetryIgnore,
                            MessageBoxIcon.Error)));
                    switch (result)
                    {
                        case DialogResult.Abort:
                            worker.CancelAsync();
                            return false;

                        case DialogResult.Ignore:
                            return false;
                    }
                }
            }

            // Evaluated for the targetFolder argument and used below to set
            // importedToLocalFolders.
            bool local = ImportUtils.IsInLocalFolders(targetFolder);

            string line;

            // Lines of the current message collect here, and MailParser then reads them from
            // position zero.
            var messageStream = new ScatteredMemoryStream();
            // Uses the same 8-bit encoding type as the reader, so each line read is written back
            // through it.
            var bodyWriter = new StreamWriter(messageStream, encoding: new Trivial8BitEncoding());
            do
            {
                DialogResult result;
                // The read repeats only after the user chose Retry; a successful read leaves
                // result at None and ends this loop.
                do
                {
                    result = DialogResult.None;

                    try
                    {
                        line = reader.ReadLine();
                    }
                    catch (IOException ex)
                    {
                        Marshalling.SafeInvoke(UIUtils.GetMainInvokeControl(), new MethodInvoker(() =>
                            result = RenriVel.Common.UI.MessageBox.Show(
                                owner,
                                string.Format(Resources.Importers.Mbox.ImportErrorCannotRead, file, ex.Message),
                                Resources.Importers.Mbox.ErrorImportingFromFile,
                                MessageBoxButtons.AbortRetryIgnore,
                                MessageBoxIcon.Error)));
                        // Any answer but Retry ends the import: Abort also cancels the worker, and
                        // buffered messages are flushed before the reader is closed.
                        if (result != DialogResult.Retry)
                        {
                            if (result == DialogResult.Abort)
                            {
                                worker.CancelAsync();
                            }
                            FlushImportBuffer();
                            reader.Close();
                            return false;
                        }
                        line = null;
                    }
                }
                while (result != DialogResult.None);

                // A "From " line or end of file closes the message collected so far, and the
                // separator itself is never written into a message. At the start of the file the
                // stream is still empty, so the first separator only moves on to the next line.
                if ((line == null) || (line.StartsWith("From ")))
                {
                    bodyWriter.Flush();
                    if (messageStream.Length > 0)
                    {
                        messageStream.Position = 0;

                        var parser = new MailParser(messageStream);

                        // Convert some mozilla status flags into MailItem flags
                        Storage.Mail.MailFlags mailItemFlags = 0;
                        bool exclude = false;
                        string statusStr;
                        uint statusVal;
                        // Status headers are hexadecimal, so "0011" parses to 0x11 (17). A message
                        // whose status has the Expunged bit set is dropped.
                        if (parser.Headers.TryGetValue("X-Mozilla-Status", out statusStr) &&
                            uint.TryParse(statusStr, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out statusVal))
                        {
                            mailItemFlags |= Thunderbird.ThunderbirdMailImport.MozillaStatusToFlags((Thunderbird.MozillaStatus)statusVal);
                            if ((statusVal & (uint) Thunderbird.MozillaStatus.Expunged) != 0)
                            {
                                exclude = true;
                            }
                        }
                        // Flags from the second status header are combined with those from the
                        // first.
                        if (parser.Headers.TryGetValue("X-Mozilla-Status2", out statusStr) &&
                            uint.TryParse(statusStr, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out statusVal))
                        {
                            mailItemFlags |= Thunderbird.ThunderbirdMailImport.MozillaStatusToFlags((Thunderbird.MozillaStatus)statusVal);
                        }

                        if (!exclude)
                        {
                            // The envelope origination date becomes the message date.
                            var mail = new MailItem(parser, account.Configuration.ConfigurationUID, parser.Envelope.OriginationDate, null, null, null);
                            mail.Flags |= mailItemFlags;

                            // The category is added only if the message does not already carry it.
                            if (targetCategory != null && !mail.CategoryNames.Contains(targetCategory))
                            {
                                mail.CategoryNames.Add(targetCategory);
                            }

                            importedMessages++;

                            mails.Add(mail);
                            mailsSize += mail.Size;

                            // The buffer is flushed once it exceeds 1,048,576 bytes; for example,
                            // three messages of 400,000 bytes reach 1,200,000 on the third and
                            // trigger the flush.
                            if (mailsSize > 1024 * 1024) // 1 Mb
                            {
                                FlushImportBuffer();
                            }

                            if (local)
                            {
                                importedToLocalFolders = true;
                            }
                        }
                        else
                        {
                            bodyWriter.Dispose();
                        }

                        // Leaves the read loop after one message; line still holds the next
                        // separator or null, and that decides the return value.
                        break;
                    }
                }
                else
                {
                    bodyWriter.WriteLine(line);
                }
            }
            while (line != null);

            // At end of file the remaining buffered messages are written and the reader is closed.
            if (line == null)
            {
                FlushImportBuffer();
                reader.Close();
            }

            return line != null;
        }

        #region IImporterJob Members

        public string Name
        {
            get
            {
                return Resources.Importers.Mbox.ImportingFromFile;
            }
        }

        public bool ImportedToLocalFolders
        {
            get
            {
                return importedToLocalFolders;
            }
        }

        #endregion
    }
}
