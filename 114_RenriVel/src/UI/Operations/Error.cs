/*
 * Turns an exception plus account details into a displayable error record. The constructor maps
 * known exception types to Context subclasses that keep only the message and the identifiers the
 * UI needs, such as account ID, item or rule. Any other exception, or null, becomes a plain
 * Context. Caption and Detail are composed from that context and the account name on first read,
 * then cached.
 */
using RenriVel.Accounts;
using RenriVel.Resources;
using RenriVel.Utils.Text;

namespace RenriVel.UI.Operations;

public partial class Error
{
	private string caption;
	private string detail;

	public IAccount Account { get; }

	public string AccountName { get; }
	public string AccountType { get; }

	public Context Exception { get; }

	public DateTime AddedAt { get; }

	public string Caption
	{
		get
		{
			if (caption != null)
			{
				return caption;
			}

			var sb = StringBuilderCache.Acquire(16);
			if (!string.IsNullOrWhiteSpace(AccountName))
			{
				sb.Append(AccountName, ": ");
			}

			// For connection errors, a login failure shows the exception's own message. Other
			// connection failures show the ConnectingTo0Failed format filled with the account
			// name, after the "Name: " prefix added above.
			if (Exception is ConnectionContext istatus)
			{
				if (istatus.Login)
				{
					sb.Append(istatus.Message);
				}
				else
				{
					sb.AppendFormat(UI_base.ConnectingTo0Failed, AccountName);
				}
			}
			else
			{
				sb.Append(UI_base.AnErrorOccurred);
			}

			return caption = StringBuilderCache.GetStringAndRelease(sb);
		}
	}

	/// <summary>
	/// For connection errors the raw message is not shown here, only the account type and the
	/// AnAttemptToConnect0 text. Trim removes the leading space left when AccountType is empty or
	/// null.
	/// </summary>
	public string Detail => detail ??= (Exception is ConnectionContext
			? AccountType + " " + string.Format(UI_base.AnAttemptToConnect0, AccountName)
			: AccountType + " " + Exception.Message).Trim();

	public Error(DateTime addedAt, IAccount account, string accountName, string accountType, Exception exception)
	{
		AddedAt = addedAt;
		Account = account;
		AccountName = accountName;
		AccountType = accountType;

		// Only the first matching arm applies. Within the connection arm, Login is true when the
		// exception is also a LoginException. A null exception yields a Context with an empty
		// message.
		Exception = exception switch
		{
			Accounts.ConnectionException istatus => new ConnectionContext(istatus.Message, istatus.AccountId, istatus is Accounts.LoginException),
			Storage.Application.ItemOperationException iterr => new ItemContext(iterr.Message, iterr.Item),
			Protocols.Imap.ExchangeUserIsAuthenticatedButNotConnectedImapException exception1 => new ExchangeUserIsAuthenticatedButNotConnectedContext(exception1.Message),
			Filters.UserRules.RuleExecutionException exception2 => new RuleContext(exception2),
			AuthorizationRequiredException exception3 => new AuthorizationContext(exception3.Message, exception3.AccountId),
			var _ => exception == null ? new Context(string.Empty) : new Context(exception.Message),
		};
	}

	public class Context
	{
		public string Message { get; protected set; }
		public Context(string message)
		{
			Message = message;
		}
	}

	public class ItemContext : Context
	{
		public object Item { get; protected set; }
		public ItemContext(string message, object item)
			: base(message)
		{
			Item = item;
		}
	}

	public class ConnectionContext : Context
	{
		public string AccountId { get; protected set; }
		public bool Login { get; protected set; }
		public ConnectionContext(string message, string accountId, bool login)
			: base(message)
		{
			AccountId = accountId;
			Login = login;
		}
	}

	public class AuthorizationContext : Context
	{
		public string AccountId { get; protected set; }
		public AuthorizationContext(string message, string accountId)
			: base(message)
		{
			AccountId = accountId;
		}
	}

	public class RuleContext : Context
	{
		public string AccountId { get; }
		public ulong RuleId { get; }

		public RuleContext(Filters.UserRules.RuleExecutionException ex)
			: base(ex.Message)
		{
			AccountId = ex.AccountId;
			RuleId = ex.Id;
		}
	}

	public class ExchangeUserIsAuthenticatedButNotConnectedContext : Context, ILearnMoreContext
	{
		public ExchangeUserIsAuthenticatedButNotConnectedContext(string message)
			: base(message)
		{
		}
	}
}
