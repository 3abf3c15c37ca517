using RenriVel.Accounts;
using RenriVel.Mail;

namespace RenriVel.Protocols.Smtp
{
	/// <summary>
	/// The server refused one message (its sender, all its recipients or its data); the send goes
	/// on with the next message after RSET.
	/// </summary>
	public class MailSendException : AccountException
	{
		public MailSendException(IAccount account, string message, IMail mail) : base(account, message)
		{
			Mail = mail;
		}

		/// <summary>The message that was not sent.</summary>
		public IMail Mail { get; }
	}
}
