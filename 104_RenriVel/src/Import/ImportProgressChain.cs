namespace RenriVel.Import
{
	/// <summary>
	/// Passes the progress of one part of a larger import to the progress of the whole: the part
	/// starts at <c>alreadyDone</c> of <c>grandTotal</c> units and takes <c>total</c> of them,
	/// whatever units the part reports in.
	/// </summary>
	public class ImportProgressChain : IImportProgress
	{
		private readonly IImportProgress parent;
		private readonly long alreadyDone;
		private readonly long grandTotal;
		private readonly long total;

		public ImportProgressChain(IImportProgress parent, long alreadyDone, long grandTotal, long total)
		{
			this.parent = parent;
			this.alreadyDone = alreadyDone;
			this.grandTotal = grandTotal;
			this.total = total;
		}

		public void Report(long alreadyDone, long total, string customMessage = null)
		{
			// The part's own done/total is scaled to its share of the whole.
			long done = total > 0 ? (long)((double)alreadyDone / total * this.total) : 0;
			parent.Report(this.alreadyDone + done, grandTotal, customMessage);
		}

		public void LogWarning(string file, string message)
		{
			parent.LogWarning(file, message);
		}
	}
}
