/*
 * Checks ImporterJob and its progress mapping. The first test runs an mbox importer of three
 * messages and an EML importer of one file, each into its own recorder, and expects a
 * non-decreasing percentage sequence that passes 75 and ends at 100. The second scales a chain's
 * reports into a slice of the bar and checks that warnings are grouped under their file and cut
 * off with a marker. Both install a context that runs posts at once, so ProgressChanged fires
 * synchronously.
 */
using System.ComponentModel;
using RenriVel.Import;
using RenriVel.Import.Eml;
using RenriVel.Import.Mbox;
using RenriVel.UI.Importers;
using Xunit;

namespace RenriVel.Tests;

// Job I1: an import job runs its importers in turn, each into its own target, and shares one progress bar
// out by the importers' estimates.
public class ImportFrameworkTests
{
    /// <summary>
    /// Runs posted callbacks immediately on the caller's thread, so BackgroundWorker progress
    /// events reach the list before the assertions read it.
    /// </summary>
    private sealed class InlineContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => d(state);
    }

    [Fact]
    public void JobOfTwoImportersFillsBothTargetsAndReportsOneRisingProgress()
    {
        var root = Path.Combine(Path.GetTempPath(), "renrivel-job-" + Guid.NewGuid().ToString("N"));
        var previous = SynchronizationContext.Current;
        try
        {
            Directory.CreateDirectory(root);
            string mbox = Path.Combine(root, "in.mbox"), eml = Path.Combine(root, "one.eml");
            string Mail(string s) => "From: a@example.org\r\nSubject: " + s + "\r\n\r\nbody\r\n";
            // Each of the three messages starts with an mbox "From " separator line.
            File.WriteAllText(mbox, "From a Sun Dec 13 09:15:00 2026\n" + Mail("m1") + "From a Sun Dec 13 09:15:00 2026\n" + Mail("m2") +
                                    "From a Sun Dec 13 09:15:00 2026\n" + Mail("m3"));
            File.WriteAllText(eml, Mail("e1"));

            SynchronizationContext.SetSynchronizationContext(new InlineContext());
            ImportRecorder first = new ImportRecorder(), second = new ImportRecorder();
            var job = new ImporterJob("Import", new MboxImport(mbox), first);
            job.Add(new EmlImport(new[] { eml }), second);

            var percents = new List<int>();
            var worker = new BackgroundWorker { WorkerReportsProgress = true };
            worker.ProgressChanged += (s, e) => percents.Add(e.ProgressPercentage);
            var args = new DoWorkEventArgs(null);
            // Called directly rather than through RunWorkerAsync, so the whole job runs on the
            // test thread.
            job.ImportDataWorker(null, worker, args, CancellationToken.None);

            Assert.False(args.Cancel);
            Assert.Equal(3, first.In("Inbox").Count);
            Assert.Single(second.In("Inbox"));
            Assert.Contains(75, percents);
            Assert.Equal(100, percents.Last());
            // Sorting must leave the sequence unchanged, so no percentage may go down.
            Assert.Equal(percents.OrderBy(p => p), percents);
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(previous);
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void ChainedProgressIsScaledAndWarningsAreGroupedByFileAndCapped()
    {
        var previous = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(new InlineContext());
        var percents = new List<int>();
        var worker = new BackgroundWorker { WorkerReportsProgress = true };
        worker.ProgressChanged += (s, e) => percents.Add(e.ProgressPercentage);
        var progress = new ImporterJob.ImporterJobProgress(null, worker);
        // The asserted values fit 300 as the offset and 700 as the span out of 1000. Five of ten
        // gives (300 + 0.5 × 700) / 1000 = 65%, and 0 of 0 gives 300 / 1000 = 30%. Two equal
        // reports record 65 only once.
        IImportProgress chain = new ImportProgressChain(progress, 300, 1000, 700);
        chain.Report(5, 10);
        chain.Report(5, 10);
        chain.Report(0, 0);
        SynchronizationContext.SetSynchronizationContext(previous);
        Assert.Equal(new[] { 65, 30 }, percents);

        chain.LogWarning("a.eml", "bad date");
        chain.LogWarning("a.eml", "bad charset");
        for (int i = 0; i < 40; i++)
            chain.LogWarning("b" + i + ".eml", "unreadable");

        var lines = progress.ErrorLog.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(32, lines.Length); // 31 rows (the 30th is passed inside a file's pair) and the marker
        // a.eml appears on one line only, heading its two warnings, so its second warning is the
        // third line.
        Assert.Single(lines, l => l.Contains("a.eml"));
        Assert.Contains("bad charset", lines[2]);
        // The last line is the abbreviation marker from the UI resources, added once the cap is
        // reached.
        Assert.Equal(RenriVel.Resources.UI.Forms.Abbreviation, lines.Last());
    }
}
