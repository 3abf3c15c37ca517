/*
 * Applies a set of rules to the messages of chosen folders on a BackgroundWorker and reports
 * progress. JobWorker makes two passes: GetItemsCount first sums the message counts to set
 * totalMessages, then ProcessFolder visits each folder and, if asked, its subfolders. Each message
 * is run through every rule in order. Rules that are not sieve rules are converted through UIRule,
 * and subject prefix or postfix actions are applied. The processedMessages and totalMessages
 * fields are shared across all recursive calls and drive the percentage, and cancellation is
 * checked after each folder and each message.
 */
using System.ComponentModel;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Accounts.Rules;
using RenriVel.Resources.UI;
using RenriVel.Filters.UserRules;
using RenriVel.Storage.Application;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RenriVel.UI.Controls;
using RenriVel.Storage.Mail.Data;
using System;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using MessageBox = RenriVel.Common.UI.MessageBox;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.Storage.Mail.Query;
using RenriVel.Filters.Sieve;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.Mail;

namespace RenriVel.UI.Rules
{
	internal sealed class RuleJob
	{
		private readonly IEnumerable<Folder> folders;
		private readonly IServerRulesAccount account;
		private readonly List<IRule> rules;
		private readonly bool includeSubfolders;
		private int processedMessages;
		private int totalMessages;
		/// <summary>
		/// Captured on the constructing thread and set on the worker thread in JobWorker, so
		/// resource strings used while the job runs are localized the same way.
		/// </summary>
		private readonly CultureInfo uiCulture;

		public RuleJob(IEnumerable<Folder> folders, IServerRulesAccount account, IEnumerable<IRule> rules, bool includeSubfolders)
		{
			this.folders = folders;
			this.account = account;
			this.rules = new List<IRule>(rules);
			this.includeSubfolders = includeSubfolders;
			uiCulture = CultureInfo.CurrentUICulture;
		}

		public void JobWorker(System.Windows.Forms.IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e, CancellationToken cancellationToken)
		{
			Thread.CurrentThread.CurrentUICulture = uiCulture;
			foreach (var folder in folders)
			{
				// First pass: counts only, so progress can be given as a share of the whole job.
				totalMessages += GetItemsCount(worker, folder, includeSubfolders);
				if (worker.CancellationPending)
				{
					e.Cancel = true;
					return;
				}
			}
			foreach (var folder in folders)
			{
				ProcessFolder(owner, worker, folder, includeSubfolders);
				if (worker.CancellationPending)
				{
					e.Cancel = true;
					return;
				}
			}
			// Reached only when every folder finished without cancellation.
			worker.ReportProgress(100, RenriVel.Resources.UI.Forms.Completed);
		}

		private void ProcessFolder(System.Windows.Forms.IWin32Window owner, BackgroundWorker worker, Folder folder, bool includeSubfolders)
		{
			if ((folder.Type & FolderType.Mail) != 0)
			{
				IList<MailItem> mailItems;
				// Items are copied into a list before the view is disposed, and the loop below
				// works on that list.
				using (var items = folder.CreateMailView(DiscardingUIDispatcher.Instance, CancellationToken.None, ViewModifiers.Default, MailSort.ReceivedDate))
				{
					mailItems = items.ToList();
				}
				// Query folders count as zero in GetItemsCount, so their items are added to the
				// total here, once they are known.
				if (folder.QueryTextAndFolders != null)
				{
					totalMessages += mailItems.Count;
				}
				foreach (var item in mailItems)
				{
					MailAction action = MailAction.Keep;
					// Passed by ref to ExecuteSieveRule, so a folder change made by one rule
					// carries over to later rules for the same message.
					Folder folderOnWhichRuleApplies = folder;
					foreach (var rule in this.rules)
					{
						string prefixSubject = null;
						string postfixSubject = null;
						var sieveServerRule = rule as ISieveRule;
						// A non-sieve rule is skipped if it cannot be edited in the UI or if
						// building its sieve form throws; otherwise it is wrapped as a server
						// sieve rule for this account.
						if (sieveServerRule == null)
						{
							try
							{
								var uiRule = UIRule.CreateFromComposer(rule, RenriVel.Program.ErrorReporterFactory);
								if (!uiRule.CanBeEditedInUI)
								{
									continue;
								}
								sieveServerRule = new Protocols.IceWarp.Settings.IceWarpSieveServerRule(this.account, uiRule.ToSieve());
							}
							catch
							{
								continue;
							}
						}
						var result = Program.MailFilterManager.UserRules.ExecuteSieveRule(sieveServerRule, item, GetFolder, out _, out var sieveActions, ref folderOnWhichRuleApplies);
						// Prefix and postfix are reset for each rule; if one rule yields several,
						// the last of each kind wins.
						foreach (ISieveAction action2 in sieveActions)
						{
							if (action2 is ChangeSubjectAction changeSubjectAction)
							{
								if (changeSubjectAction.Change == SubjectChangeType.Prefix)
								{
									prefixSubject = changeSubjectAction.Text;
								}
								else if (changeSubjectAction.Change == SubjectChangeType.Postfix)
								{
									postfixSubject = changeSubjectAction.Text;
								}
							}
						}
						if (prefixSubject != null || postfixSubject != null)
						{
							// A null prefix or postfix concatenates as empty: prefix "[A] " and
							// subject "Hi" give "[A] Hi".
							var newSubject = prefixSubject + item.Subject + postfixSubject;
							BaseCommonOperations.ChangeSubjectAsync(item, newSubject, CancellationToken.None);
						}

						// An error shows a message box and ends this call: the remaining messages
						// and the subfolders of this folder are skipped, and the caller continues
						// with its next folder.
						if (result.Exception != null)
						{
							MessageBox.Show(owner, result.Exception.Message, RenriVel.Resources.UI.Forms.ErrorTitle);
							return;
						}

						// Only the first non-Keep action for a message is kept; later rules cannot
						// override it.
						if (action == MailAction.Keep && result.Action != MailAction.Keep)
						{
							action = result.Action;
						}

						if (result.TerminateProcessing)
						{
							break; //no other rule should be applied
						}
					}
					// Of the chosen actions, only DeletePermanent is acted on here, by removing
					// the item from its folder's collection.
					if (action == MailAction.DeletePermanent)
					{
						item.Folder.MailItems.Remove(item);
					}

					this.processedMessages++;
					// Progress is reported every tenth message and at the end. For example, 25 of
					// 40 gives 25*100/40 = 62 by integer division. Math.Min caps the value at 100
					// when processed exceeds total.
					if (this.processedMessages % 10 == 0 || processedMessages >= totalMessages)
					{
						var status = string.Format(RenriVel.Resources.UI.Forms.ProcessingItemsInFolder, folder.DisplayName, this.processedMessages, this.totalMessages);
						var percentage = Math.Min(this.processedMessages * 100 / this.totalMessages, 100);
                        worker.ReportProgress(percentage, status);
					}

					if (worker.CancellationPending)
						return;
				}
			}

			// This parameter hides the field of the same name; JobWorker passes the field's value.
			if (!includeSubfolders)
				return;

			//Check subfolders
			foreach (var subfolder in folder.Subfolders)
			{
				ProcessFolder(owner, worker, subfolder, includeSubfolders);
				if (worker.CancellationPending)
					return;
			}
		}

		/// <summary>
		/// Counts recursively and returns the partial sum as soon as cancellation is pending.
		/// </summary>
		private int GetItemsCount(BackgroundWorker worker, Folder folder, bool includeSubfolders)
		{
			// Non-mail folders and query folders add zero here.
			int sumCount = (folder.Type & FolderType.Mail) != 0 && folder.QueryTextAndFolders == null ? folder.MailItems.Count : 0;

			if (!includeSubfolders)
				return sumCount;

			//Check subfolders
			foreach (var subfolder in folder.Subfolders)
			{
				if (worker.CancellationPending)
					return sumCount;
				sumCount += GetItemsCount(worker, subfolder, includeSubfolders);
			}

			return sumCount;
		}

		/// <summary>
		/// Given to ExecuteSieveRule to resolve folder paths named by rules. For a
		/// ZaltaVexSettingsAccount, the path is prefixed with that account's folder prefix.
		/// </summary>
		private RenriVel.Storage.Application.Folder GetFolder(string folderPath)
		{
			if (account is Protocols.ZaltaVex.Settings.ZaltaVexSettingsAccount iceWarpAccount)
			{
				return Program.AccountManager.GetFolder(UIRule.GetFolderAccountPrefix(iceWarpAccount) + folderPath);
			}
			return Program.AccountManager.GetFolder(folderPath);
		}

		public string Name => RenriVel.Resources.UI.Forms.ApplyingRuleToFolderS;
	}
}
