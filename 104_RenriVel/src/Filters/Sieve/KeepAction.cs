using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Mail;

namespace RenriVel.Filters.Sieve
{
	/// <summary>
	/// Keeps a message in the user's account, as opposed to discarding it or forwarding
	/// a copy of the message to another address.
	/// </summary>
	public class KeepAction : ISieveAction
	{
		private readonly IMail mail;
		private readonly MailFlags flags;

		/// <summary>
		/// Initializes a new instance of the <see cref="KeepAction" /> class.
		/// </summary>
		/// <param name="mail">E-mail.</param>
		/// <param name="flags">Mail flags.</param>
		public KeepAction(IMail mail, MailFlags flags)
		{
			this.mail = mail;
			this.flags = flags;
		}

		/// <summary>
		/// Performs this action.
		/// </summary>
		public void Perform()
		{
			// Only a MailItem can store flags; for any other IMail keeping it has no effect.
			if (this.mail is MailItem mailItem)
			{
				// This replaces all existing flags rather than adding to them.
				mailItem.Flags = this.flags;
			}
		}

		/// <summary>
		/// Converts the value of this instance to its equivalent string representation.
		/// </summary>
		/// <returns>A string representation of value of this instance.</returns>
		public override string ToString()
		{
			// The Recent flag is ignored when choosing whether flags are listed.
			return (this.flags & ~MailFlags.Recent) != 0 ?
				$"keep with flags {SieveInterpreter.MailFlagsToImapFlags(this.flags)}" :
				 "keep";
		}
	}
}
