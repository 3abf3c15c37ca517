namespace RenriVel.Import.Pst.Resources
{
	/// <summary>
	/// The PST importer's texts, in their plain English form (the first commit has no .resx).
	/// </summary>
	internal static class Pst
	{
		/// <summary>{0}: the folder name.</summary>
		internal static string CountingForFolder => "Counting items in {0}...";

		/// <summary>{0}: the folder name, {1}: items imported, {2}: items in all.</summary>
		internal static string ImportingProgressReport => "Importing {0}: {1} of {2} items";

		internal static string FileFormatException => "The file is not a valid Outlook data file.";

		internal static string FileIsOpenedByAnotherProcess => "The file is open in another program. Close it and try again?";

		/// <summary>{0}: the file name.</summary>
		internal static string FileNotOpenedException => "The file {0} could not be opened.";

		internal static string NotEnoughtPermissionException => "You do not have permission to open the file.";

		internal static string PreparingItems => "Preparing items...";
	}
}
