namespace RenriVel.Protocols.CloudStorage.Resources
{
	/// <summary>
	/// The cloud storage providers' texts, in their plain English form (the first commit has no .resx).
	/// </summary>
	internal static class Base
	{
		/// <summary>The folder uploads go into, after the application's name.</summary>
		internal static string UploadFolderName => "Attachments";
	}
}
