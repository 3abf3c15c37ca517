/*
 * Wraps one stored filter rule so that its settings can be read and changed and its Sieve script
 * can be run against a mail. Each setter writes the new value into the shared repository item and
 * then calls ModifyItem with that field's name, so every change is persisted as soon as it is
 * made. Execute runs the script and performs the resulting actions. It reports the outcome through
 * a RuleResult and its out and ref parameters: whether to delete the mail, whether to skip its
 * notification, and which folder it ended up in.
 */
using System.Collections.Generic;
using System.IO;
using RenriVel.Accounts;
using RenriVel.Filters.Sieve;
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Rule.Data;
using static RenriVel.Utils.Tracing;
using Folder = RenriVel.Storage.Application.Folder;
using SieveException = RenriVel.Filters.Sieve.SieveException;
using RenriVel.Accounts.Mail;

namespace RenriVel.Filters.UserRules
{
	public class Rule
	{
		private readonly IRepository<IRuleRepositoryItem> ruleRepository;
		internal readonly IRuleRepositoryItem ruleRepositoryItem;

		public ulong Id
		{
			get
			{
				return ruleRepositoryItem.Oid;
			}
		}

		public string Name
		{
			get
			{
				return ruleRepositoryItem.Name;
			}
			set
			{
				ruleRepositoryItem.Name = value;
				ruleRepository.ModifyItem(ruleRepositoryItem, "name");
			}
		}

		public bool Active
		{
			get
			{
				return ruleRepositoryItem.Active;
			}
			set
			{
				ruleRepositoryItem.Active = value;
				ruleRepository.ModifyItem(ruleRepositoryItem, "active");
			}
		}

		public RuleInvocation Invocation
		{
			get
			{
				return ruleRepositoryItem.Invocation;
			}
			set
			{
				ruleRepositoryItem.Invocation = value;
				ruleRepository.ModifyItem(ruleRepositoryItem, "invocation");
			}
		}

		public string SieveCode
		{
			get
			{
				return ruleRepositoryItem.Code;
			}
			set
			{
				ruleRepositoryItem.Code = value;
				ruleRepository.ModifyItem(ruleRepositoryItem, "code");
			}
		}

		public RuleScope Scope
		{
			get
			{
				return ruleRepositoryItem.Scope;
			}
			set
			{
				ruleRepositoryItem.Scope = value;
				ruleRepository.ModifyItem(ruleRepositoryItem, "scope");
			}
		}

		public MailAccount Account
		{
			get
			{
				// Returns null when no account has the stored id, or when the account found is not
				// a MailAccount.
				return Program.AccountManager.GetAccountById(ruleRepositoryItem.BoundAccount) as MailAccount;
			}
			set
			{
				// A null account clears the binding; otherwise the account's configuration UID is
				// stored.
				ruleRepositoryItem.BoundAccount = value == null ? null : value.Configuration.ConfigurationUID;
				ruleRepository.ModifyItem(ruleRepositoryItem, "boundAccount");
			}
		}

		public RuleType Type
		{
			get
			{
				return ruleRepositoryItem.Type;
			}
			set
			{
				ruleRepositoryItem.Type = value;
				ruleRepository.ModifyItem(ruleRepositoryItem, "type");
			}
		}

		public string ComposeRuleXml
		{
			get
			{
				return ruleRepositoryItem.ComposeRuleXml;
			}
			set
			{
				ruleRepositoryItem.ComposeRuleXml = value;
				ruleRepository.ModifyItem(ruleRepositoryItem, "composeRuleXml");
			}
		}

		public Rule(IRepository<IRuleRepositoryItem> ruleRepository, IRuleRepositoryItem ruleRepositoryItem)
		{
			this.ruleRepository = ruleRepository;
			this.ruleRepositoryItem = ruleRepositoryItem;
		}

		/// <summary>
		/// folder comes in as the mail's current folder and leaves as the folder the last file-into
		/// action targeted; notificationMail is the mail to notify about, or null.
		/// </summary>
		public RuleResult Execute(IMail mail, out bool skipNotification, out MailItem notificationMail, ref Folder folder)
		{
			var interpreter = new SieveInterpreter(SieveCode);

			var ruleResult = new RuleResult();

			skipNotification = false;
			notificationMail = null;

			var applicationMail = mail as MailItem;
			if (applicationMail != null)
			{
				var configuration = AccountUtils.GetMailAccount(applicationMail);
				if (configuration != null)
				{
					// Gives the script an "aliases" list holding the owning account's address,
					// added only for application mails whose account can be found.
					interpreter.AddList("aliases", new[] { configuration.MailConfiguration.EmailAddress.Address });
				}
			}

			try
			{
                var actions = new List<ISieveAction>(interpreter.Process(mail, out ruleResult.TerminateProcessing));

				if (FiltersTrace.TraceInfo)
				{
					foreach (var action in actions)
					{
						System.Diagnostics.Trace.WriteLineIf(
							FiltersTrace.TraceInfo,
							"Action: " + action.ToString());
					}
				}

				FileIntoAction fileIntoAction;
				// A lone file-into from a run that was not started manually moves the mail instead
				// of copying it, so Action is None and the caller has nothing left to delete.
				if (actions.Count == 1 && applicationMail != null && Invocation != RuleInvocation.Manually &&
					(fileIntoAction = actions[0] as FileIntoAction) != null)
				{
						notificationMail = fileIntoAction.PerformMove(folder);
						folder = fileIntoAction.GetDestinationFolder();

						ruleResult.Action = MailAction.None;
						return ruleResult;
				}

				// Delete starts set and stays unless a keep clears it, or a file-into whose copy
				// is the original mail. Example: [FileInto(A)] leaves Delete set unless
				// PerformCopy returns the original; [Keep, FileInto(A)] clears it through Keep.
				ruleResult.Action |= MailAction.Delete;

				foreach (var action in actions)
				{
					if (action is KeepAction)
					{
						ruleResult.Action &= ~MailAction.Delete;
						action.Perform();
					}
					else if (action is SkipNotificationAction)
					{
						skipNotification = true;
					}
					else if (action is FileIntoAction)
					{
						fileIntoAction = (FileIntoAction) action;
						var notificationCopy = fileIntoAction.PerformCopy();
						if (notificationCopy != null)
						{
							notificationMail = notificationCopy;
						}
						folder = fileIntoAction.GetDestinationFolder();

						// When the returned copy is the original mail object itself, deleting it
						// would remove the filed mail, so Delete is cleared.
						if (Equals(notificationCopy, fileIntoAction.mail))
						{
							ruleResult.Action &= ~MailAction.Delete;
						}
					}
					else
					{
						action.Perform();
					}
				}
			}
			catch (IOException)
			{
				// On I/O or Sieve errors the mail is kept. Actions already performed before the
				// failure are not undone, and other exception types propagate to the caller.
				ruleResult.Action &= ~MailAction.Delete;
			}
			catch (SieveException)
			{
				ruleResult.Action &= ~MailAction.Delete;
			}

			return ruleResult;
		}

		/// <summary>
		/// Action carries flags combined with |= and &amp;=; TerminateProcessing is filled directly
		/// by the interpreter.
		/// </summary>
		public class RuleResult
		{
			public MailAction Action;
			public bool TerminateProcessing;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
