namespace RenriVel.Import.Wab;

using Microsoft.Win32;
using Resources;
using Storage.Application;
using Storage.Application.Contact;
using System;
using System.Linq;
using System.Threading;

/// <summary>
/// An implementation of <see cref="Importer"/> to import WAB address files.
/// </summary>
public class WabImporter : Importer
{
	private string fileName;

	/// <summary>
	/// Initializes a new instance of the <see cref="WabImporter"/> class importing the the WAB file given.
	/// </summary>
	/// <param name="fileName">The WAB file to import.</param>
	public WabImporter (string fileName) : base ()
	{
		if (fileName == null) {
			throw new ArgumentNullException (nameof (fileName));
		}

		this.fileName = fileName;
	}

	/// <inheritdoc/>
	public override long GetCountEstimate ()
	{
		using (WabContactList reader = new WabContactList (fileName)) {
			return reader.Count;
		}
	}

	/// <inheritdoc/>
	public override void Import (CancellationToken cancellationToken, IImportTarget target, IImportProgress progress)
	{
		// An empty name imports nothing; the constructor rejects null.
		if (!string.IsNullOrEmpty (fileName)) {
			long i = 0;
			using (ImportQueue importQueue = target.GetImportQueue (FolderType.Contact)) {
				using (WabContactList reader = new WabContactList (fileName)) {
					foreach (var contact in reader) {
						string progressMessage = string.Format (Wab.ImportingContact0Completed12, contact.Caption, i, reader.Count);
						// Weight is 100 plus attachment bytes, e.g. two 500-byte attachments give
						// 1100.
						importQueue.Add (new ContactItem (contact), 100 + (int)contact.Attachments.Sum (a => a.Size));
						i++;
						progress.Report (i, reader.Count, progressMessage);
						// Checked after queuing and reporting, so each contact is queued before
						// cancellation can throw.
						cancellationToken.ThrowIfCancellationRequested ();
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the root filename of the WAB file in the configuration.
	/// May return null if there is no WAB configured or may return the empty string if there's no root file.
	/// </summary>
	/// <returns>The root filename or the empty string.</returns>
	public static string? GetRootFileName ()
	{
		// Off Windows the registry is unavailable; returns the empty string as if no root file
		// were configured.
		if (!OperatingSystem.IsWindows ()) {
			return string.Empty;
		}
		return (Registry.CurrentUser.OpenSubKey (@"Software\Microsoft\WAB\WAB4\Wab File Name", false)
			?.GetValue (null, "") as string);
	}
}
