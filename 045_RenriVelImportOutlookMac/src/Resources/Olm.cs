namespace RenriVel.Import.OutlookMac.Resources
{
	/// <summary>
	/// The Outlook for Mac (.olm) importer's texts, in their plain English form (the first commit
	/// has no .resx).
	/// </summary>
	internal static class Olm
	{
		/// <summary>The display name of the archive's root folder.</summary>
		internal static string OlmDataFile => "Outlook for Mac data file";

		internal static string ErrorFailedToGetContactImportQueue => "Error: Failed to get the contact import queue.";

		internal static string ErrorFailedToGetEventImportQueue => "Error: Failed to get the event import queue.";

		internal static string ErrorFailedToGetMailImportQueue => "Error: Failed to get the mail import queue.";

		internal static string ErrorFailedToGetNoteImportQueue => "Error: Failed to get the note import queue.";

		internal static string ErrorFailedToGetTaskImportQueue => "Error: Failed to get the task import queue.";
	}
}
