/*
 * Reacts to a received mail that is a multipart/report with report-type disposition-notification
 * by marking the mails it refers to. Only the first message/disposition-notification subpart is
 * read. Its headers are parsed and Original-Message-Id is taken from them. Every mail with that
 * message id, found through the account's all-items folder, gets the ReceiptRequested flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Storage.Query;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;

namespace RenriVel.Filters.DeliveryNotification
{
	public static class Filter
	{
		public static void ProcessReceivedMail(object sender, MailFilterEventArgs filterArgs)
		{
			if (filterArgs.TargetMail is MailItem item && item.Folder != null &&
			    String.Compare(filterArgs.TargetMail.MimeStructure.ContentType.MediaType, "multipart/report",
				    StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				if (String.Compare(filterArgs.TargetMail.MimeStructure.ContentType.GetParameter("report-type"),
					"disposition-notification", StringComparison.InvariantCultureIgnoreCase) == 0)
				{
					foreach (IMimePart part in filterArgs.TargetMail.MimeStructure.Subparts)
					{
						if (String.Compare(part.ContentType.MediaType, "message/disposition-notification",
							StringComparison.InvariantCultureIgnoreCase) == 0)
						{
							try
							{
								MailHeaderDictionary headers = new MailHeaderDictionary(part.ContentStream);

								String originalMessageId = headers["Original-Message-Id"];
								if (!String.IsNullOrWhiteSpace(originalMessageId) &&
								    item.Folder.Account is IAccountWithFolder account)
								{
									IEnumerable<MailItem> originalMails = account.FolderCache.AllItemFolder
										.CreateFilteredFolder(
											new QueryDefinition(new MessageIdQuery(MessageId.FromEncodedString(originalMessageId))),
											false)
										.MailItems;
									foreach (MailItem originalMail in originalMails)
									{
										originalMail.Flags |= MailFlags.ReceiptRequested;
									}
								}
							}
							catch (IOException) { }

							// Stops after the first disposition-notification part, whether or not
							// it yielded a match.
							break;
						}
					}
				}
			}
		}

	}
}
