namespace RenriVel.Mail.Resources
{
	/// <summary>
	/// The mail model's texts, in their plain English form (the first commit has no .resx).
	/// </summary>
	internal static class Mail_base
	{
		internal static string Error => "Error";

		internal static string MessageIdInvalid => "The message ID is not valid.";

		internal static string HighImportance => "High importance";

		internal static string LowImportance => "Low importance";

		/// <summary>{0}: the account's address or server.</summary>
		internal static string TestAccount => "Test account ({0})";

		internal static string ImportContacts => "Import contacts";

		internal static string ImportContactsClient => "Import contacts";

		/// <summary>{0}: the number of contacts.</summary>
		internal static string ImportContactsDescription => "The message holds {0} contact(s). Import them?";

		internal static string ImportContactsEmpty => "The message holds no contacts to import.";

		/// <summary>{0}: the account name.</summary>
		internal static string NoDefaultContactFolder => "The account {0} has no default contacts folder. Select one.";

		/// <summary>{0}: the account name.</summary>
		internal static string NoDefaultSchedulingFolder => "The account {0} has no default calendar folder. Select one.";

		/// <summary>{0}: the account name.</summary>
		internal static string NoDefaultTaskFolder => "The account {0} has no default tasks folder. Select one.";

		/// <summary>{0}: the recipient, {1}: when the message was sent, {2}: when it was read.</summary>
		internal static string ThisIsAReceiptForTheMailFullText => "This is a receipt for the mail you sent to {0} at {1}.\r\n\r\nThis receipt verifies that the message has been displayed on the recipient's computer at {2}.";

		internal static string MailClassificationDisabled => "Mail classification is turned off.";

		internal static string MailClassification_None => "None";

		internal static string MailClassification_Personal => "Personal";

		internal static string MailClassification_Social => "Social";

		internal static string MailClassification_Promotions => "Promotions";

		internal static string MailClassification_Updates => "Updates";

		internal static string MailClassification_Forums => "Forums";

		internal static string MailClassification_Missing => "Not classified";

		internal static string MailClassificationDescription_None => "Messages without a category.";

		internal static string MailClassificationDescription_Personal => "Messages from people you know and messages that don't appear in other tabs.";

		internal static string MailClassificationDescription_Social => "Messages from social networks, media-sharing sites and dating services.";

		internal static string MailClassificationDescription_Promotions => "Deals, offers and other promotional messages.";

		internal static string MailClassificationDescription_Updates => "Notifications such as confirmations, receipts, bills and statements.";

		internal static string MailClassificationDescription_Forums => "Messages from online groups, discussion boards and mailing lists.";

		internal static string MailClassificationDescription_Missing => "Messages not classified yet.";

		internal static string MailClassificationDescription_Primary_Personal => "Personal messages and messages that don't appear in other tabs.";

		/// <summary>{0}: the other tab's name.</summary>
		internal static string MailClassificationDescription_Primary_PersonalAndOne => "Personal messages and messages that don't appear in {0}.";

		/// <summary>{0}: the other tabs' names.</summary>
		internal static string MailClassificationDescription_Primary_PersonalOthers => "Personal messages and messages that don't appear in {0}.";

		/// <summary>{0}: the tab's name.</summary>
		internal static string MailClassificationDescription_Other_One => "Messages classified as {0}.";

		/// <summary>{0}: all tab names but the last, {1}: the last tab's name.</summary>
		internal static string MailClassificationDescription_Other_Many => "Messages classified as {0} or {1}.";
	}
}
