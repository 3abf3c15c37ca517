namespace RenriVel.Import
{
	/// <summary>
	/// A progress that nobody watches: reports and warnings go nowhere.
	/// </summary>
	public class ImportProgressNull : IImportProgress
	{
		public void Report(long alreadyDone, long total, string customMessage = null)
		{
		}

		public void LogWarning(string file, string message)
		{
		}
	}
}
