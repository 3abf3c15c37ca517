namespace RenriVel.Import.Vcf.Resources
{
	/// <summary>
	/// The vCard importer's texts, in their plain English form (the first commit has no .resx).
	/// </summary>
	internal static class Vcf
	{
		/// <summary>Shown while the files to import are gathered.</summary>
		internal static string Preparing => "Preparing...";

		/// <summary>{0} contacts imported of {1}.</summary>
		internal static string Completed => "Completed: {0} of {1} contacts imported.";

		/// <summary>{0} file, {1} files done of {2}, {3} contacts per second.</summary>
		internal static string StatusMessage => "Importing {0} (file {1}/{2}), {3:0} contacts/s";

		/// <summary>{0} contacts imported, {1} contacts per second.</summary>
		internal static string StatusMessage2 => "Imported {0} contacts, {1:0} contacts/s";
	}
}
