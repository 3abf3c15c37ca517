namespace RenriVel.Import.Mbox;

using System.Diagnostics.CodeAnalysis;
using RenriVel.Accounts;
using RenriVel.Import;
using RenriVel.Import.Eml;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Streams;
using MailFlags = RenriVel.Storage.MailFlags;

/// <summary>
/// Provides a class that allows mailbox files to be imported.
/// </summary>
/// <param name="file">
/// The path to the file that specifies the name of the file to import.
/// </param>
public class MboxImport(string file) : Importer
{
    /// <summary>
    /// The number of expunged bytes at the start of the mail file.
    /// </summary>
    protected int expungedBytes;

    /// <summary>
    /// Gets an estimate of the number of emails that are in the datasource.
    /// </summary>
    /// <returns>
    /// An estimate of the number of emails that are in the datasource or 0 if
    /// it is not possible to get an estimate.
    /// </returns>
    public override long GetCountEstimate()
    {
        string? line;
        long count = 0;
        using StreamReader reader = new(
            File.Open(
                file,
                FileMode.Open,
                FileAccess.Read,
                FileShare.Read),
            new Trivial8BitEncoding());
        if (this.expungedBytes > 0 && reader.BaseStream.Length > this.expungedBytes)
        {
            reader.BaseStream.Position = this.expungedBytes;
        }

        while ((line = reader.ReadLine()) != null)
        {
            if (line.StartsWith("From "))
            {
                count++;
            }

            if (reader.BaseStream.Position > 10000000)
            {
                return reader.BaseStream.Length * (count + 1) / reader.BaseStream.Position;
            }
        }

        return count;
    }

    /// <summary>
    /// Imports the mail collection into the backup mail box.
    /// </summary>
    /// <param name="cancellationToken">
    /// A cancellation token that can be used to cancel the import.
    /// </param>
    /// <param name="target">
    /// The target into which the data should be imported.
    /// </param>
    /// <param name="progress">
    /// An object that can be used to report progress.
    /// </param>
    public override void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress)
    {
        ulong importedMessages = 0;

        using StreamReader reader = new(
            File.Open(
                file,
                FileMode.Open,
                FileAccess.Read,
                FileShare.Read),
            new Trivial8BitEncoding());

        if (this.expungedBytes > 0 && reader.BaseStream.Length > this.expungedBytes)
        {
            reader.BaseStream.Position = this.expungedBytes;
        }

        using (ImportQueue? importQueue = target.GetImportQueue(SpecialFolderType.Inbox))
        {
            if (importQueue is null)
            {
                progress.LogWarning(string.Empty, Resources.Mbox.ErrorFailedToGetMailImportQueue);
                return;
            }

            while (this.ImportNext(reader, importQueue, ref importedMessages))
            {
                if (this.expungedBytes > 0 && reader.BaseStream.Length > this.expungedBytes)
                {
                    progress.Report(
                        reader.BaseStream.Position - this.expungedBytes,
                        reader.BaseStream.Length - this.expungedBytes,
                        Resources.Mbox.Importing);
                }
                else
                {
                    progress.Report(reader.BaseStream.Position, reader.BaseStream.Length, Resources.Mbox.Importing);
                }

                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        progress.Report(reader.BaseStream.Length, reader.BaseStream.Length, string.Format(Resources.Mbox.Completed, importedMessages));
    }

    private bool ImportNext(TextReader reader, ImportQueue importQueue, ref ulong importedMessages)
    {
        ScatteredMemoryStream stream = [];
        StreamWriter writer = new(
            stream,
            new Trivial8BitEncoding());
        string? line;

        do
        {
            line = reader.ReadLine();
            if (line == null || line.StartsWith("From "))
            {
                writer.Flush();
                if (stream.Length <= 0)
                {
                    continue;
                }

                stream.Position = 0;

                MailParser parser = new(stream);

                MailFlags flags = 0;
                bool deleted = false;
                if (parser.Headers.TryGetValue("X-Mozilla-Status", out string? status) && uint.TryParse(
                    status,
                    System.Globalization.NumberStyles.HexNumber,
                    System.Globalization.CultureInfo.InvariantCulture,
                    out uint statusInt))
                {
                    MozillaStatus mozStatus = (MozillaStatus)statusInt;
                    flags |= EmlImport.MozillaStatusToFlags(mozStatus);
                    if ((mozStatus & MozillaStatus.Expunged) != 0)
                    {
                        deleted = true;
                    }
                }

                if (parser.Headers.TryGetValue("X-Mozilla-Status2", out status) && uint.TryParse(
                    status,
                    System.Globalization.NumberStyles.HexNumber,
                    System.Globalization.CultureInfo.InvariantCulture,
                    out statusInt))
                {
                    flags |= EmlImport.MozillaStatusToFlags((MozillaStatus)statusInt);
                }

                if (deleted)
                {
                    break;
                }

                if (!parser.TryGetReceivedDate(out DateTime date))
                {
                    date = parser.Envelope.OriginationDate;
                }

                MailItem mi = new(parser, null, date);
                mi.Flags |= flags;

                this.AddAdditionalDataToItem(mi);
                importQueue.Add(mi);
                importedMessages++;
                break;
            }
            else
            {
                writer.WriteLine(line);
            }
        }
        while (line != null);

        return line != null;
    }

    /// <summary>
    /// Allows additional data to be added to the item.
    /// </summary>
    /// <param name="mi">
    /// The item.
    /// </param>
    protected virtual void AddAdditionalDataToItem(MailItem mi)
    {
    }
}
