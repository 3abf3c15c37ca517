/*
 * Helpers that turn exceptions into operations-log entries and decide how to display them.
 * ConvertExceptionToLog prefixes the account and protocol to the exception's text. Only when some
 * exception in the chain carries Data does it walk inner and aggregated exceptions, writing their
 * type names and Data pairs indented two spaces per level. The other methods filter which
 * exceptions are shown, derive a grouping key, and resolve account name and protocol label.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Filters.UserRules;
using RenriVel.Protocols.DravaNor;
using RenriVel.Utils.Text;

namespace RenriVel.UI.Operations
{
	public static class OperationsUtils
	{
		public static string ConvertExceptionToLog(Exception exception, string accountName, string protocolType)
		{
			if (exception == null)
			{
				return string.Empty;
			}

			// Exception.ToString already includes inner exception messages and stack traces. The
			// walk below adds only the Data dictionaries that ToString leaves out.
			var trace = exception.ToString();

			var sb = StringBuilderCache.Acquire(trace.Length + 1024);

			if (!string.IsNullOrWhiteSpace(accountName))
			{
				if (!string.IsNullOrWhiteSpace(protocolType))
				{
					sb.Append(accountName, " ", protocolType, " ");
				}
				else
				{
					sb.Append(accountName, " ");
				}
			}

			sb.Append(trace);

			if (ShowInnerExceptions(exception))
			{
				AppendInnerExceptions(exception, 1);
			}

			return StringBuilderCache.GetStringAndRelease(sb);

			// Writes ex's own Data first, then descends into each aggregated inner that has
			// something to show, or else into the single InnerException. Every descent adds one
			// level, so the root's Data is indented two spaces and its inner's Data four.
			void AppendInnerExceptions(Exception ex, int indent)
			{
				if (ContainsData(ex.Data))
				{
					WriteData(ex.Data, indent);
				}

				if (ex is AggregateException agg && agg.InnerExceptions.Any(ie => ShowInnerExceptions(ie)))
				{
					foreach (var inner in agg.InnerExceptions)
					{
						if (ShowInnerExceptions(inner))
						{
							WriteNewLineIndent(indent);
							sb.Append(inner.GetType().Name);
							AppendInnerExceptions(inner, indent + 1);
						}
					}
				}
				else if (ShowInnerExceptions(ex.InnerException))
				{
					WriteNewLineIndent(indent);
					sb.Append(ex.InnerException.GetType().Name);
					AppendInnerExceptions(ex.InnerException, indent + 1);
				}
			}

			// True when ex, or any exception below it through InnerException or aggregated inners,
			// has a Data entry with a non-null key; a null ex gives false.
			bool ShowInnerExceptions([NotNullWhen(true)] Exception ex)
			{
				if (ex == null)
				{
					return false;
				}

				if (ContainsData(ex.Data))
				{
					return true;
				}

				if (ShowInnerExceptions(ex.InnerException))
				{
					return true;
				}

				if (ex is AggregateException agg && agg.InnerExceptions.Any(ie => ShowInnerExceptions(ie)))
				{
					return true;
				}

				return false;
			}

			// One entry with a non-null key is enough. If enumeration throws
			// InvalidOperationException, it is retried once. A second failure is appended to the
			// log and counts as no data.
			bool ContainsData(IDictionary data)
			{
				var useCommonCollections = true;
				while (true)
				{
					try
					{
						foreach (var entry in data)
						{
							if (entry is DictionaryEntry de)
							{
								var objKey = de.Key;
								var objValue = de.Value;
								if (objKey != null)
								{
									return true;
								}
							}
						}
					}
					catch (InvalidOperationException ex)
					{
						if (useCommonCollections)
						{
							useCommonCollections = false;
							continue;
						}

						sb.Append("ContainsData failed with exception: " + ex);
					}

					break;
				}

				return false;
			}

			void WriteData(IDictionary data, int indent)
			{
				var useCommonCollections = true;
				while (true)
				{
					try
					{
						foreach (var entry in data)
						{
							if (entry is DictionaryEntry de)
							{
								var objKey = de.Key;
								var objValue = de.Value;
								if (objKey != null)
								{
									// Multi-line values are split on CR and LF, dropping empty
									// lines, and each line is written one level deeper. A
									// single-line or null value stays on the key's line, e.g.
									// "Code = 42".
									var valueLines = objValue?.ToString().Split(['\r', '\n'], StringSplitOptions.RemoveEmptyEntries);
									if (valueLines == null || valueLines.Length < 2)
									{
										WriteNewLineIndent(indent);
										sb.Append(objKey.ToString() + " = " + (objValue?.ToString() ?? "null"));
									}
									else
									{
										WriteNewLineIndent(indent);
										sb.Append(objKey.ToString() + " =");

										foreach (var valueLine in valueLines)
										{
											WriteNewLineIndent(indent + 1);
											sb.Append(valueLine);
										}
									}
								}
							}
						}
					}
					catch (InvalidOperationException ex)
					{
						if (useCommonCollections)
						{
							useCommonCollections = false;
							continue;
						}

						WriteNewLineIndent(indent);
						sb.Append("WriteData failed with exception: " + ex);
					}

					break;
				}
			}

			void WriteNewLineIndent(int indent)
			{
				sb.Append("\r\n");
				for (var i = 0; i < indent; ++i)
				{
					sb.Append("  ");
				}
			}
		}

		/// <summary>
		/// Aborted exceptions are hidden. Connection exceptions show only while the manager is
		/// online, the network is available and the account still exists. With
		/// ignoreConnectionExceptions set, they are also hidden for synchronizable accounts and for
		/// POP3 accounts bound to a mail account with a separate folder tree. Remaining account and
		/// rule exceptions show, DravaNor exceptions follow their own flag, and everything else is
		/// hidden.
		/// </summary>
		public static bool ShouldShowException(
			Exception e,
			RenriVel.Accounts.AccountManager accountManager,
			bool ignoreConnectionExceptions,
			Func<bool> isNetworkAvailable)
		{
			if (e is AbortedException)
			{
				return false;
			}

			if (e is global::RenriVel.Accounts.ConnectionException ce)
			{
				if (!accountManager.IsOnline)
				{
					return false;
				}

				if (!isNetworkAvailable.Invoke())
				{
					return false;
				}

				var accountById = accountManager.GetAccountById(ce.AccountId);
				if (accountById == null)
				{
					return false;
				}

				if (ignoreConnectionExceptions)
				{
					if (accountById is global::RenriVel.Accounts.ISynchronizableAccount)
					{
						return false;
					}

					if (accountById is global::RenriVel.Protocols.Pop3.Pop3Account)
					{
						if ((accountById as global::RenriVel.Accounts.IBindableAccount)?.BindingAccount is Accounts.Mail.MailAccount ma && ma.MailConfiguration.UseSeparateFolderTree)
						{
							return false;
						}
					}
				}

				return true;
			}
			else if (e is AccountException)
			{
				return true;
			}
			else if (e is RuleExecutionException)
			{
				return true;
			}
			else if (e is DravaNorException eme)
			{
				return eme.ShowInOperationsLog;
			}

			return false;
		}

		public static string GetErrorKey(Exception exception, IAccount account)
		{
			// Connection errors for one account get the same key. Item errors without a unique ID
			// get a fresh GUID, so each stays distinct. A null exception, or a connection
			// exception whose account ID is null, also falls back to a new GUID.
			var key = exception switch
			{
				Accounts.ConnectionException cen => cen.AccountId,
				Storage.Application.ItemOperationException ioen => ioen.AccountId + (ioen.UniqueItemId ?? Guid.NewGuid().ToString()),
				Accounts.AccountException ac => ac.AccountId + ac.Message,
				Filters.UserRules.RuleExecutionException rule => "rule" + rule.Id,
				_ when exception is not null => (account?.Configuration.ConfigurationUID) + exception.Message,
				_ => null
			};

			return key ?? Guid.NewGuid().ToString();
		}

		public static bool TryGetAccountInfo(global::RenriVel.Accounts.AccountManager accountManager, Exception exception,
			[NotNullWhen(true)] ref IAccount account, out string accountName, out string accountType)
		{
			// An account ID on the exception replaces the passed account with the lookup result,
			// which is null if not found, and false is then returned. The name comes from the
			// binding account, and the type is the protocol name in brackets or empty.
			if (exception is Accounts.AccountException accEx && accEx.AccountId != null)
			{
				account = accountManager.GetAccountById(accEx.AccountId);
				if (account != null)
				{
					accountName = Accounts.AccountUtils.GetBindingAccount(account).Configuration.AccountName;
					accountType = string.IsNullOrWhiteSpace(account.Configuration.ProtocolName) ? string.Empty : "[" + account.Configuration.ProtocolName + "]";
					return true;
				}

				accountName = string.Empty;
				accountType = string.Empty;
				return false;
			}
			else if (account != null)
			{
				accountName = Accounts.AccountUtils.GetBindingAccount(account).Configuration.AccountName;
				accountType = string.IsNullOrWhiteSpace(account.Configuration.ProtocolName) ? string.Empty : "[" + account.Configuration.ProtocolName + "]";
				return true;
			}

			account = null;
			accountName = string.Empty;
			accountType = string.Empty;

			return false;
		}
	}
}
