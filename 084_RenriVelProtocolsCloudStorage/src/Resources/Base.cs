namespace RenriVel.Protocols.CloudStorage.Resources
{
	/// <summary>
	/// The cloud storage providers' texts, in their plain English form (the first commit has no .resx).
	/// </summary>
	internal static class Base
	{
		/// <summary>The folder uploads go into, after the application's name.</summary>
		internal static string UploadFolderName => "Attachments";

		/// <summary>Put before the link of a file shared through a cloud storage.</summary>
		internal static string SharingTextInEmailFirstPart => "I shared the file";

		/// <summary>{0}: the cloud storage provider.</summary>
		internal static string SharingTextInEmailSecondPartWithProviderName => "with you via {0}.";

		internal static string SharingTextInEmailPasswordProtection => "The link is protected by a password.";

		/// <summary>{0}: the date the link expires.</summary>
		internal static string SharingTextInEmailExpiration => "The link expires on {0}.";
	}
}
