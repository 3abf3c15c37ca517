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
	private readonly ICollection<IContact> contacts;
	private readonly string destination;

	/// <param name="contacts">Contacts to be exported.</param>
	/// <param name="destination">File the cards are written to; an existing file is replaced.</param>
	public VcfExport(ICollection<IContact> contacts, string destination)
	{
		this.contacts = contacts;
		this.destination = destination;
	}

	public string Name => RenriVel.Resources.UI.Contact.SavingVCARD;

	public void ImportDataWorker(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e, CancellationToken cancellationToken)
	{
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
