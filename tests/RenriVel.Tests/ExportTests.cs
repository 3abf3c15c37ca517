/*
 * Runs the EML and VCF exporters and reads their output back. It writes an mbox of two messages to
 * a temporary folder and imports it into a "Saved" mail folder of a new data-file account. It
 * reads a vCard into an ImportRecorder, exports that contact to one .vcf and imports it again. It
 * then exports the mail folder and an empty contact folder as .eml files and parses their
 * subjects.
 */
using System.ComponentModel;
using System.Text;
using RenriVel.Accounts;
using RenriVel.Exporters;
using RenriVel.Exporters.Eml;
using RenriVel.Exporters.Vcf;
using RenriVel.Import;
using RenriVel.Import.Eml;
using RenriVel.Import.Mbox;
using RenriVel.Import.Vcf;
using RenriVel.Protocols;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using Xunit;

namespace RenriVel.Tests;

// Job E1: the export wizard writes the checked mail folders as .eml files, and saving contacts writes one .vcf file;
// both read back as the same messages and contacts.
public class ExportTests
{
    /// <summary>
    /// Runs the job's worker on a pool thread with a BackgroundWorker that reports progress and
    /// allows cancellation. The token cancels after 10 seconds, and the wait allows 15, so a job
    /// that honours the token can stop in time. The result is true unless the job set Cancel.
    /// </summary>
    private static bool Run(IExporterJob job)
    {
        var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
        var args = new DoWorkEventArgs(null);
        using var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(10));
        var run = Task.Run(() => job.ImportDataWorker(null, worker, args, cancel.Token));
        Assert.True(run.Wait(TimeSpan.FromSeconds(15)));
        return !args.Cancel;
    }

    [Fact]
    public void MailFolderGoesToEmlFilesAndContactFolderToOneVcf()
    {
        var root = Path.Combine(Path.GetTempPath(), "renrivel-export-" + Guid.NewGuid().ToString("N"));
        var controller = new DummyInteractionController();
        try
        {
            Directory.CreateDirectory(root);
            string mbox = Path.Combine(root, "in.mbox"), vcf = Path.Combine(root, "out.vcf"), emls = Path.Combine(root, "eml");
            // Each message begins with an mbox "From " separator line, which is how the importer
            // splits them into two.
            File.WriteAllText(mbox, "From a Sun Dec 13 09:15:00 2026\nFrom: a@example.org\nSubject: first\n\nbody\n" +
                                    "From a Sun Dec 13 09:16:00 2026\nFrom: a@example.org\nSubject: second\n\nbody\n");
            const string card = "BEGIN:VCARD\r\nVERSION:3.0\r\nN:Doe;Jane;;;\r\nFN:Jane Doe\r\nEMAIL:jane@example.org\r\nEND:VCARD\r\n";

            // AllowBlankFileCreation lets the account create a new data file at this path.
            using var account = new DataFileAccount(new DataFileAccountConfiguration(Path.Combine(root, "data.emdf"), "data", 0) { AllowBlankFileCreation = true }, null, controller);
            var mail = account.FolderCache.AccountFolder.CreateFolder(FolderType.Mail, "Saved");
            new MboxImport(mbox).Import(CancellationToken.None, new ImportTargetFolder(mail), new ImportRecorder());
            // The empty contact folder is passed too; the subject check below only holds if it
            // yields no .eml files.
            var folders = new List<Folder> { mail, account.FolderCache.AccountFolder.CreateFolder(FolderType.Contact, "People") };
            var read = new ImportRecorder();
            new VcfImport(new MemoryStream(Encoding.UTF8.GetBytes(card))).Import(CancellationToken.None, read, read);

            Assert.True(Run(new VcfExport(read.In("Contact:").Cast<RenriVel.Contact.IContact>().ToList(), vcf)));
            var back = new ImportRecorder();
            new VcfImport(new[] { vcf }).Import(CancellationToken.None, back, back);
            var contact = Assert.IsType<ContactItem>(Assert.Single(back.In("Contact:")));
            Assert.Equal("Doe", contact.Name.LastName);
            Assert.Equal("jane@example.org", contact.Emails.Single().Email.Address);

            // The exporter is disposed before its files are searched.
            using (var export = new EmlExport(folders, emls))
                Assert.True(Run(export));
            var files = Directory.GetFiles(emls, "*.eml", SearchOption.AllDirectories);
            // Files are searched in subfolders too, and subjects are sorted since file order is
            // not fixed.
            Assert.Equal(new[] { "first", "second" }, files.Select(f => EmlImport.ParseMailItem(f).Envelope.Subject).OrderBy(s => s));
        }
        finally
        {
            // The controller is disposed before the temporary folder is deleted.
            controller.Dispose();
            Directory.Delete(root, true);
        }
    }
}
