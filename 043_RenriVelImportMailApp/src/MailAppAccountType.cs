/*
 * Lists the kinds of mail account the importer can tell apart, with Unknown as the first value.
 */
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Accounts;
using RenriVel.Storage.Mail;
using RenriVel.Logging;
using RenriVel.Import;
using RenriVel.Import.Ics;

namespace RenriVel.Import.MailApp
{
	public enum MailAppAccountType
	{
		Unknown,
		Local,
		POP,
		IMAP,
		SMTP,
		Hotmail,
		Exchange,
		Gmail,
		CalDAV,
		CardDAV
	}
}
