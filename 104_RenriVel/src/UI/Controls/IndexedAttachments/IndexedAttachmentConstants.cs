/*
 * Holds three string names set once in the static constructor; the fields are public and not
 * read-only, so any code can replace them.
 */
namespace RenriVel.UI.Controls.IndexedAttachments
{
	public static class IndexedAttachmentConstants
	{
		public static string Configuration;

		public static string LastSelectedFolder;

		public static string LeftSpineFolders;

		static IndexedAttachmentConstants()
		{
			IndexedAttachmentConstants.Configuration = "attachment";
			IndexedAttachmentConstants.LastSelectedFolder = "LastSelectedIndexedAttachmentFolder";
			IndexedAttachmentConstants.LeftSpineFolders = "LeftSpineIndexedAttachmentFolders";
		}
	}
}
