namespace RenriVel.Import
{
	/// <summary>
	/// Receives an importer's progress and warnings.
	/// </summary>
	public interface IImportProgress
	{
		/// <summary>
		/// Reports that <paramref name="alreadyDone"/> of <paramref name="total"/> units are done.
		/// </summary>
		void Report(long alreadyDone, long total, string customMessage = null);

		/// <summary>
		/// Records a problem with one file or item that did not stop the import.
		/// </summary>
		void LogWarning(string file, string message);
	}
}
