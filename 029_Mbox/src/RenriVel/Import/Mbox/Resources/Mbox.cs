namespace RenriVel.Import.Mbox.Resources
{
	/// <summary>
	/// The mbox importer's texts, in their plain English form (the first commit has no .resx).
	/// </summary>
	internal static class Mbox
	{
		internal static string ErrorFailedToGetMailImportQueue => "Error: Failed to get the mail import queue.";

		internal static string Importing => "Importing...";

		/// <summary>{0}: the number of imported messages.</summary>
		internal static string Completed => "Completed. {0} messages imported.";
	}
}
