using RenriVel.Accounts;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Application;

namespace RenriVel.Storage.Mail;

public interface IMailMessageItem : ICategorizableItem, IPinnableItem
{
	string AccountId { get; }

	/// <summary>
	/// May be null even though AccountId is a non-nullable string, so callers must not assume the
	/// account resolves.
	/// </summary>
	IAccount? Account { get; }

	string Subject { get; }

	bool IsUnread { get; }

	bool IsFlagged { get; }

	bool IsRecent { get; }

	bool HasAttachments { get; }

	bool IsSigned { get; }

	bool IsEncrypted { get; }

	bool EverSnoozed { get; }

	bool HasTrackingPixel { get; }

	bool HasNotes { get; }

	bool ContainsImip { get; }

	DateTime ImipDate { get; }

	DateTime ImipEndDate { get; }

	MailClassification? Classification { get; }

	MailSyncState SyncState { get; }

	/// <summary>
	/// Date, ReceivedDate and ShowAfterDate fall back to one another in that order, so an
	/// unsnoozed, locally received message has all three equal.
	/// </summary>
	DateTime Date { get; }

	/// <summary>
	///     Gets when the message was received by the application locally,
	///     if the message was not sent to the application, this value
	///     will be equal to <see cref="Date" />.
	/// </summary>
	DateTime ReceivedDate { get; }

	/// <summary>
	///     Gets the date when the message should show up in the inbox.
	///     If the message is not snoozed, this value will be equal to <see cref="ReceivedDate" />.
	/// </summary>
	DateTime ShowAfterDate { get; }

	/// <summary>
	/// Null means no reply notification is requested.
	/// </summary>
	DateTime? NotifyWhenReplied { get; }

	string Preview { get; }
}
