using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Contact;
using RenriVel.VObject;

namespace RenriVel.Exporters.Vcf;

/// <summary>
/// Exports contacts to one vCard file, the cards written one after another in the given order.
/// </summary>
public class VcfExport : IExporterJob
{
	private ICollection<IContact> contacts;
	private readonly string destination;
	private readonly ICollection<Storage.Application.Folder> folders;
	private readonly ItemExportType exportType = ItemExportType.SingleFile;

	/// <param name="contacts">Contacts to be exported.</param>
	/// <param name="destination">File the cards are written to; an existing file is replaced.</param>
	public VcfExport(ICollection<IContact> contacts, string destination)
	{
		this.contacts = contacts;
		this.destination = destination;
	}

	/// <param name="folders">Folders whose contacts are exported; folders of other types are skipped.</param>
	/// <param name="exportType">SeparatedFiles writes one file per contact into a directory per folder
	/// under destination; SingleFile writes all cards into the destination file.</param>
	public VcfExport(ICollection<Storage.Application.Folder> folders, ItemExportType exportType, string destination)
	{
		this.folders = folders;
		this.exportType = exportType;
		this.destination = destination;
	}

	public string Name => RenriVel.Resources.UI.Contact.SavingVCARD;

	public void ImportDataWorker(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e, CancellationToken cancellationToken)
	{
		if (folders != null)
		{
			var all = new List<IContact>();
			foreach (var folder in folders)
			{
				if ((folder.Type & Storage.Application.FolderType.Contact) == 0)
					continue;
				var folderContacts = new List<IContact>();
				foreach (IContact contact in folder.ContactItems)
					folderContacts.Add(contact);
				if (exportType == ItemExportType.SeparatedFiles)
				{
					string directory = ExportUtils.CreateDirectoryForFolder(folder, destination);
					foreach (IContact contact in folderContacts)
						File.WriteAllText(Utils.PathUtils.GenerateUnique(directory, UI.Contacts.CommonOperations.GenerateFilename(contact)), contact.Card.Compose(), new UTF8Encoding(false));
				}
				all.AddRange(folderContacts);
			}
			contacts = all;
			if (exportType == ItemExportType.SeparatedFiles)
				return;
		}

		int done = 0;
		using var writer = new StreamWriter(destination, false, new UTF8Encoding(false));
		foreach (IContact contact in contacts)
		{
			if (cancellationToken.IsCancellationRequested || worker.CancellationPending)
			{
				e.Cancel = true;
				return;
			}

			string card = contact.Card.Compose();
			writer.Write(card);
			// Each card starts on its own line, whether or not the composed text ends with one.
			if (!card.EndsWith("\n"))
				writer.Write("\r\n");

			done++;
			worker.ReportProgress((int)(done * 100L / contacts.Count));
		}
	}
}
