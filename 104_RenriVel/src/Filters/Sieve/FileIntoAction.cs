/*
 * Files a message into a folder named by a Sieve fileinto action: it resolves the destination,
 * applies the filter's flags and then moves or copies the item. The trash and spam names map to
 * the account's special folders, which are created if missing, and any other name is looked up
 * through the account manager. OperationException from storage is rethrown as SieveException.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Query;
using RenriVel.Storage.Mail.Query;
using System;
using System.Linq;

namespace RenriVel.Filters.Sieve
{
	using RenriVel.Resources.Filters;

	internal class FileIntoAction : ISieveAction
	{
		public readonly IMail mail;
		private readonly string destination;
		private readonly MailFlags flags;

		public FileIntoAction(IMail mail, string destination, MailFlags flags)
		{
			this.destination = destination;
			this.mail = mail;
			this.flags = flags;
		}

		/// <summary>
		/// Returns null when a special destination cannot be tied to an account, either because the
		/// mail is not a MailItem or because no account is found; the callers turn null into a
		/// SieveException.
		/// </summary>
		public Folder GetDestinationFolder()
		{
			MailAccount mailAccount;

			if (this.destination == "special://Trash")
			{
				return (this.mail is MailItem mailItem &&
					(mailAccount = AccountUtils.GetMailAccount(mailItem)) != null) ?
					mailAccount.GetSpecialFolder(SpecialFolderType.Trash, autoCreate: true) :
					null;
			}

			if (this.destination == "special://Spam")
			{
				return (this.mail is MailItem mailItem2 &&
					(mailAccount = AccountUtils.GetMailAccount(mailItem2)) != null) ?
					mailAccount.GetSpecialFolder(SpecialFolderType.Spam, autoCreate: true) :
					null;
			}

			return Program.AccountManager.GetFolder(this.destination);
		}

		public MailItem PerformMove(Folder folder)
		{
			try
			{
				Folder destinationFolder = this.GetDestinationFolder();
				var item = (MailItem)this.mail;

				if (destinationFolder == null)
				{
					throw new SieveException(String.Format(Sieve.DestinationFolderForFileinto, this.destination));
				}

				if ((destinationFolder.Type & FolderType.MailFolder) == 0)
				{
					throw new SieveException(String.Format(Sieve.DestinationFolderForFileinto1, this.destination));
				}

				// Update item flags based on what was used in the filter
				item.Flags = this.flags;

				// move the mail to the destination folder
				if (folder == null || folder.QueryTextAndFolders != null)
				{
					// A null folder, or one with QueryTextAndFolders set, is replaced by the
					// folder the item actually lives in before the move.
					folder = item.Folder;
				}

				folder.MailItems.Move(item, destinationFolder);

				// if the item is a ghost, try to find its clone in the destination folder
				if (item.IsGhost)
				{
					// For a ghost item, the moved message is looked up in the destination by its
					// received date and message ID without auto-updating, and the first hit or
					// null is returned.
					return destinationFolder.CreateFilteredFolder(
						new QueryDefinition(
							BooleanQuery.MatchAll(
								new ReceivedDateQuery(item.ReceivedDate),
								new MessageIdQuery(this.mail.Envelope.MessageId))),
							autoUpdate: false).MailItems.FirstOrDefault();
				}
				else
				{
					return item;
				}
			}
			catch (OperationException e)
			{
				throw new SieveException(Sieve.SavingMailFailed, e);
			}
		}

		public MailItem PerformCopy()
		{
			try
			{
				Folder destinationFolder = this.GetDestinationFolder();
				MailItem item = this.mail as MailItem;

				if (destinationFolder == null)
				{
					throw new SieveException(String.Format(Sieve.DestinationFolderForFileinto, this.destination));
				}

				// Update item flags based on what was used in the filter
				if (item != null)
				{
					item.Flags = this.flags;
				}

				// create a copy of mail
				if (item != null)
				{
					// When Copy returns null, the original item is returned instead of a copy.
					return item.Folder.MailItems.Copy(item, destinationFolder) ?? item;
				}
				else
				{
					// A plain IMail with no MailItem behind it is wrapped in a new MailItem and
					// added directly to the destination.
					var newItem = new MailItem(mail);
					destinationFolder.MailItems.Add(newItem);
					return newItem;
				}
			}
			catch (OperationException e)
			{
				throw new SieveException(Sieve.SavingMailFailed, e);
			}
		}

		/// <summary>
		/// Perform copies the item and does not call PerformMove.
		/// </summary>
		public void Perform()
		{
			this.PerformCopy();
		}

		public override string ToString()
		{
			return (this.flags & ~MailFlags.Recent) != 0 ?
				$"fileinto with flags {SieveInterpreter.MailFlagsToImapFlags(this.flags)} -> {this.destination}" :
				$"fileinto -> {this.destination}";
		}
	}
}
