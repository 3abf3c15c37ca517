namespace RenriVel.Protocols.Resources.Protocols {
	// Plain strings: the first commit has no .resx for this resource class. In the error texts {0}
	// is the server's message and the further placeholders are the request's parameters.
	public class Common {
		internal Common() {
		}

		public static string AccountWiped => "The account was wiped by the server.";

		public static string AutomaticRepliesGetError => "Unable to get the automatic replies: {0}";

		public static string AutomaticRepliesSetError => "Unable to set the automatic replies: {0}";

		public static string DeletingTags => "Deleting tags";

		public static string DeleteFolder => "Deleting folder {0}";

		public static string DeleteFolderError => "Unable to delete folder {1}: {0}";

		public static string DeleteItemFailed => "Unable to delete item {0}: {1}";

		public static string DeleteItems => "Deleting items in {0}";

		public static string DeleteItemsError => "Unable to delete items in folder {1}: {0}";

		public static string Done => "Done";

		public static string DownloadingMessagesCaption => "Downloading messages";

		public static string DownloadingMessagesDetail => "Downloading messages in {0}";

		public static string MoveItems => "Moving items from {0} to {1}";

		public static string MoveItemsError => "Unable to move items from folder {1} to folder {2}: {0}";

		public static string No => "No";

		public static string Yes => "Yes";

		public static string PrefetchOffline => "The messages cannot be downloaded while the account is offline.";

		public static string SearchError => "Unable to search: {0}";

		public static string SendEmail => "Sending messages";

		public static string SendEmailError => "Unable to send the message: {0}";

		public static string ServerRulesDeleteError => "Unable to delete the server rules: {0}";

		public static string ServerRulesGetError => "Unable to get the server rules: {0}";

		public static string SynchronizingTags => "Synchronizing tags";

		public static string SynchronizeFolders => "Synchronizing folders";

		public static string SynchronizeFoldersError => "Unable to synchronize folders: {0}";

		public static string SynchronizeItems => "Synchronizing {0}";

		public static string SynchronizeItemsError => "Unable to synchronize folder {1}: {0}";

		public static string UnableMoveItemInReadonlyAccount => "Items cannot be moved in a read-only account.";

		public static string UnableRemoveItemFromReadonlyAccount => "Items cannot be removed from a read-only account.";

		public static string UnableSaveItemToReadonlyFolder => "Items cannot be saved to a read-only folder.";

		public static string UnableToGetAcl => "Unable to get the folder permissions: {0}";

		public static string UnableToSetAcl => "Unable to set the folder permissions: {0}";

		public static string UnsupportedRecurrencePattern => "The recurrence pattern is not supported.";

		public static string UploadingTags => "Uploading tags";

		public static string UploadingTagsFailed => "Unable to upload the tags: {0}";

		public static string UploadFolder => "Uploading folder {0}";

		public static string UploadFolderError => "Unable to upload folder {1}: {0}";

		public static string UploadItemsError => "Unable to upload items to folder {1}: {0}";
	}
}
