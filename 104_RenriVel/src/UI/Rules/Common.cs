/*
 * Turns a rule composed in the rule editor into a server-side rule object for the account it will
 * live on, after first deciding whether the rule should live on the server at all.
 * TryGetServerRulesAccount yields the server rules account, or null for a local rule, from the
 * saved default or by asking the user. ConvertComposedRuleToServerRule then picks a converter by
 * the account's type: Exchange, Gmail filter, Microsoft Graph, RalroVan or Sieve. The Exchange and
 * Gmail converters first reject options their server cannot express, and the Exchange, Gmail and
 * Graph converters copy the identity of an edited rule and map conditions, actions and exceptions
 * field by field. Two helpers split address lists into exact addresses and substring matches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Google.Apis.Kiota.Gmail.Models;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.Rules;
using RenriVel.Common.UI;
using RenriVel.Filters.UI;
using RenriVel.Filters.UserRules;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.MSGraph;
using RenriVel.Resources.UI;
using RenriVel.Security;
using RenriVel.Storage.Application;
using RenriVel.UI.Forms;
using MicrosoftGraphMessageRule = Microsoft.Graph.Models.MessageRule;
using MicrosoftGraphMessageRulePredicates = Microsoft.Graph.Models.MessageRulePredicates;
using MicrosoftGraphMessageRuleActions = Microsoft.Graph.Models.MessageRuleActions;
using Microsoft.Exchange.WebServices.Data;

namespace RenriVel.UI.Rules
{
	using Forms = RenriVel.Resources.UI.Forms;
	using MessageBox = RenriVel.Common.UI.MessageBox;

	public static class Common
	{
		/// <summary>
		/// Returns false only when the user cancels the rule-type dialog, so the caller should
		/// abandon rule creation. On true, a null out value means "create a local rule" and a
		/// non-null one is the account whose server will hold the rule.
		/// </summary>
		public static bool TryGetServerRulesAccount(IWin32Window owner, IAccount account, out IServerRulesAccount serverRulesAccount)
		{
			// Accounts that are not a MailAccount cannot own server rules, so the rule is local
			// without asking.
			if (!(account is MailAccount mailAccount))
			{
				serverRulesAccount = null;

				return true;
			}

			// Takes the first sub-account that supports server rules; a mail account with none of
			// them falls through to a local rule below.
			serverRulesAccount = mailAccount.Accounts
				.OfType<IServerRulesAccount>()
				.FirstOrDefault();

			if (serverRulesAccount == null)
			{
				return true;
			}

			// An offline server account cannot accept a rule now, so the rule silently becomes
			// local and no dialog is shown.
			if (!serverRulesAccount.IsOnline)
			{
				serverRulesAccount = null;

				return true;
			}

			// A remembered choice skips the dialog: Local yields null, and any other non-Ask value
			// keeps the server account found above.
			if (Program.Settings.DefaultRuleType != RuleType.Ask)
			{
				serverRulesAccount = Program.Settings.DefaultRuleType == RuleType.Local ? null : serverRulesAccount;

				return true;
			}

			// The dialog offers two options, local first and server second. The two trailing true
			// arguments are passed as they stand; the code below relies on the form exposing
			// SelectedOption and AlwaysUse after it closes.
			using (FormOptionSelect _ = FormOptionSelect.Create(
				       Forms.FormRuleTypeTitle,
				       Forms.FormRuleTypeCaption,
				       Forms.FormRuleTypeOptionTitle1,
				       string.Format(Controls_base.CreateLocalRuleDescription, BrandingUtils.ShortBrandName),
				       RenriVel.MultiResImageResources.Local,
				       Forms.FormRuleTypeOptionTitle2,
				       string.Format(Controls_base.CreateServerRuleDescription, BrandingUtils.ShortBrandName),
				       RenriVel.MultiResImageResources.Server,
				       true, true))
			{
				if (_.ShowDialog(owner) != DialogResult.OK)
				{
					serverRulesAccount = null;

					return false;
				}

				// Persisting the choice makes later calls take the early return at the
				// DefaultRuleType check and never show this dialog again until the setting is
				// reset to Ask.
				if (_.AlwaysUse)
				{
					Program.Settings.DefaultRuleType = _.SelectedOption;
				}

				serverRulesAccount = _.SelectedOption == RuleType.Local ? null : serverRulesAccount;

				return true;
			}
		}

		/// <summary>
		/// Convenience overload for callers with no window and no rule being edited. With a null
		/// owner, any warning box shown during conversion has no parent window, and a new server
		/// rule is always built.
		/// </summary>
		public static IRule ConvertComposedRuleToServerRule(UIRule composedRule, IServerRulesAccount account)
		{
			return ConvertComposedRuleToServerRule(null, null, composedRule, account);
		}

		/// <summary>
		/// Returns null when conversion fails after a warning has been shown, so callers must treat
		/// null as "do not save". Options a converter cannot express raise
		/// UnsupportedConversionException, which is not caught here. For an edited rule, pass the
		/// server rule being replaced as originalRule so its identity is kept.
		/// </summary>
		public static IRule ConvertComposedRuleToServerRule(IWin32Window owner, IRule originalRule, UIRule composedRule, IServerRulesAccount account)
		{
			if (account is ExchangeAccount)
			{
				try
				{
					return GetExchangeRuleFromComposedRule(originalRule, composedRule, account);
				}
				catch (ArgumentNullException ex) when (string.Equals(ex.ParamName, "moveToFolder") || string.Equals(ex.ParamName, "moveCopyToFolder")) // This might happen in EWS when moveToFolder or moveCopyToFolder folder has been deleted.
				{
					MessageBox.Show(owner, Forms.FolderHasBeenDeleted, Forms.CannotSaveRule, MessageBoxButtons.OK, MessageBoxIcon.Warning);

					return null;
				}
				catch (ArgumentException ex) when (string.Equals(ex.ParamName, "ewsAddressMix"))
				{
					MessageBox.Show(owner, Forms.EwsCannotMixContainsAndExact, Forms.UnsupportedFeature, MessageBoxButtons.OK, MessageBoxIcon.Warning);

					return null;
				}
			}

			if (account is GdataSettingsAccount)
			{
				return GetGdataRuleFromComposedRule(originalRule, composedRule, account);
			}

			if (account is MSGraphAccount)
			{
				return GetMSGraphRuleFromComposedRule(owner, originalRule, composedRule, account);
			}

			// A RalroVan rule is its name and whether it is on (the caller sets both); an edited one keeps its original name.
			if (account is Protocols.RalroVan.RalroVanAccount)
			{
				return originalRule as Protocols.RalroVan.RalroVanRule ?? new Protocols.RalroVan.RalroVanRule(new Protocols.RalroVan.Mail.Objects.Rule(), account);
			}

			// Reached only after every type test above failed; a null account fails each of them,
			// so this check still catches it.
			if (account == null)
			{
				throw new ArgumentNullException(nameof(account), "Null account");
			}

			var serverRule = originalRule;
			// Sieve code is generated before the rule type is checked, so ToSieve runs even when
			// an exception follows.
			var sieveCode = composedRule.ToSieve(account.SieveConversionOptions);

			// A new Sieve rule can only be created for a ZaltaVex settings account; it is wrapped
			// in IceWarpSieveServerRule.
			if (serverRule == null)
			{
				if (account is Protocols.ZaltaVex.Settings.ZaltaVexSettingsAccount)
				{
					return new IceWarpSieveServerRule(account, sieveCode);
				}
				else
				{
					throw new ArgumentOutOfRangeException("Unsupported account");
				}
			}

			// An edited Sieve rule is updated in place: the original object gets the new code and
			// is itself returned.
			if (serverRule is IceWarpSieveServerRule iwServerRule)
			{
				iwServerRule.SieveCode = sieveCode;
			}
			else
			{
				throw new ArgumentOutOfRangeException("Unsupported account");
			}

			return serverRule;
		}

		/// <summary>
		/// Builds an EWS Rule. Every option in the list below makes the whole conversion throw
		/// rather than being dropped, so the user never saves a rule that silently lost a part.
		/// </summary>
		private static IRule GetExchangeRuleFromComposedRule(IRule originalRule, UIRule composedRule, IServerRulesAccount account)
		{
			if (composedRule.usingAccount ||
			    composedRule.fromMemberOfGroup ||
			    composedRule.toMemberOfGroup ||
			    composedRule.wordsInHeader ||
			    composedRule.hasCategory ||
			    composedRule.hasClassification ||
			    composedRule.isInvitation ||
			    composedRule.isImportant ||
			    composedRule.isLowImportance ||
			    composedRule.pin ||
			    composedRule.archive ||
			    composedRule.moveToJunk ||
			    composedRule.addNote ||
			    composedRule.removeCategories ||
			    composedRule.hideCategories ||
			    composedRule.unlessWordsInHeader ||
			    composedRule.skipNotification  ||
			    composedRule.expandFolder ||
			    composedRule.playSound ||
			    composedRule.prefixSubject ||
			    composedRule.postfixSubject)
				{
					throw new UnsupportedConversionException(composedRule.Serialize());
				}

			// A fresh Rule is always built; only Id and Priority come from an edited rule, so the
			// server updates that rule in its slot instead of adding a new one.
			Rule serverRule = new Rule();

			if (originalRule is ExchangeRule originalExchangeRule)
			{
				serverRule.Id = originalExchangeRule.ServerRule.Id;
				serverRule.Priority = originalExchangeRule.ServerRule.Priority;
			}

			var predicates = serverRule.Conditions;

			if (composedRule.fromPeople)
			{
				// Sender and recipient lists go either all to exact addresses or all to substring
				// strings; a mixed list throws the "ewsAddressMix" error handled by the caller.
				ConvertToSenderRecipientAddresses(composedRule.fromPeopleData, predicates.FromAddresses, predicates.ContainsSenderStrings);
			}

			if (composedRule.recipients)
			{
				ConvertToSenderRecipientAddresses(composedRule.recipientsData, predicates.SentToAddresses, predicates.ContainsRecipientStrings);
			}

			if (composedRule.wordsInSubject)
			{
				predicates.ContainsSubjectStrings.AddRange(composedRule.wordsInSubjectData);
			}

			if (composedRule.wordsInSubjectOrBody)
			{
				predicates.ContainsSubjectOrBodyStrings.AddRange(composedRule.wordsInSubjectOrBodyData);
			}

			if (composedRule.wordsInBody)
			{
				predicates.ContainsBodyStrings.AddRange(composedRule.wordsInBodyData);
			}

			if (composedRule.withSize)
			{
				predicates.WithinSizeRange.MinimumSize = composedRule.withSizeMin;
				predicates.WithinSizeRange.MaximumSize = composedRule.withSizeMax;
			}

			// These flags are assigned whether true or false, so an unticked option clears the
			// matching condition.
			predicates.SentToMe = composedRule.meInTo;
			predicates.SentCcMe = composedRule.meInCc;
			predicates.SentToOrCcMe = composedRule.meInToOrCc;
			predicates.NotSentToMe = composedRule.meNotInTo;
			predicates.SentOnlyToMe = composedRule.sentOnlyToMe;
			predicates.HasAttachments = composedRule.hasAttachment;

			var actions = serverRule.Actions;

			if (composedRule.moveToFolder)
			{
				// Folders are looked up by the stored folder path. If the folder is gone or has no
				// server id, the exception's parameter name is "moveToFolder", which is the name
				// the caller's filter tests for, so the user gets the deleted-folder warning.
				var folder = Program.AccountManager.GetFolder(composedRule.moveToFolderData);

				if (folder == null || folder.dataObject.UniqueId == null)
				{
					throw new ArgumentNullException(nameof(composedRule.moveToFolder));
				}

				actions.MoveToFolder = new FolderId(folder.dataObject.UniqueId.ToString());
			}

			if (composedRule.moveCopyToFolder)
			{
				var folder = Program.AccountManager.GetFolder(composedRule.moveCopyToFolderData);

				if (folder == null || folder.dataObject.UniqueId == null)
				{
					throw new ArgumentNullException(nameof(composedRule.moveCopyToFolder));
				}

				actions.CopyToFolder = new FolderId(folder.dataObject.UniqueId.ToString());
			}

			if (composedRule.addCategories)
			{
				actions.AssignCategories.AddRange(composedRule.addCategoriesData);
			}

			if (composedRule.forwardToPeople)
			{
				// A null address list adds nothing. Each display form, such as a name with an
				// address in angle brackets, is reduced to its bare address.
				actions.ForwardToRecipients.AddRange(composedRule.forwardToPeopleData?.Select(a => MailAddress.CreateFromDisplay(a).Address) ?? Array.Empty<string>());
			}

			if (composedRule.forwardToPeopleAsAttachment)
			{
				actions.ForwardAsAttachmentToRecipients.AddRange(composedRule.forwardToPeopleAsAttachmentData?.Select(a => MailAddress.CreateFromDisplay(a).Address) ?? Array.Empty<string>());
			}

			// Plain action flags are copied as they are, so false values switch the action off on
			// an edited rule.
			actions.Delete = composedRule.deleteMail;
			actions.PermanentDelete = composedRule.permanentlyDeleteMail;
			actions.MarkAsRead = composedRule.markAsRead;
			actions.StopProcessingRules = composedRule.terminateProcessing;

			// Exception conditions mirror the condition mapping above, field for field, using the
			// "unless" options of the composed rule.
			var exceptionPredicates = serverRule.Exceptions;

			if (composedRule.unlessFromPeople)
			{
				ConvertToSenderRecipientAddresses(composedRule.unlessFromPeopleData, exceptionPredicates.FromAddresses, exceptionPredicates.ContainsSenderStrings);
			}

			if (composedRule.unlessRecipients)
			{
				ConvertToSenderRecipientAddresses(composedRule.unlessRecipientsData, exceptionPredicates.SentToAddresses, exceptionPredicates.ContainsRecipientStrings);
			}

			if (composedRule.unlessWordsInSubject)
			{
				exceptionPredicates.ContainsSubjectStrings.AddRange(composedRule.unlessWordsInSubjectData);
			}

			if (composedRule.unlessWordsInSubjectOrBody)
			{
				exceptionPredicates.ContainsSubjectOrBodyStrings.AddRange(composedRule.unlessWordsInSubjectOrBodyData);
			}

			if (composedRule.unlessWordsInBody)
			{
				exceptionPredicates.ContainsBodyStrings.AddRange(composedRule.unlessWordsInBodyData);
			}

			if (composedRule.unlessWithSize)
			{
				exceptionPredicates.WithinSizeRange.MinimumSize = composedRule.unlessWithSizeMin;
				exceptionPredicates.WithinSizeRange.MaximumSize = composedRule.unlessWithSizeMax;
			}

			exceptionPredicates.SentToMe = composedRule.unlessMeInTo;
			exceptionPredicates.SentCcMe = composedRule.unlessMeInCc;
			exceptionPredicates.SentToOrCcMe = composedRule.unlessMeInToOrCc;
			exceptionPredicates.NotSentToMe = composedRule.unlessMeNotInTo;
			exceptionPredicates.SentOnlyToMe = composedRule.unlessSentOnlyToMe;
			exceptionPredicates.HasAttachments = composedRule.unlessHasAttachment;

			return new ExchangeRule(serverRule, account);
		}

		/// <summary>
		/// Builds a Gmail API Filter. The list below is longer than for Exchange because a filter
		/// has no body-only, size, "me" or category conditions and supports none of the exceptions,
		/// so any of them makes the conversion throw.
		/// </summary>
		private static IRule GetGdataRuleFromComposedRule(IRule originalRule, UIRule composedRule, IServerRulesAccount account)
		{
			if (composedRule.usingAccount ||
			    composedRule.fromMemberOfGroup ||
			    composedRule.toMemberOfGroup ||
			    composedRule.sentOnlyToMe ||
			    composedRule.meInTo ||
			    composedRule.meInCc ||
			    composedRule.meInToOrCc ||
			    composedRule.meNotInTo ||
			    composedRule.wordsInBody ||
			    composedRule.wordsInHeader ||
			    composedRule.withSize ||
			    composedRule.hasCategory ||
			    composedRule.hasClassification ||
			    composedRule.isInvitation ||
			    composedRule.isImportant ||
			    composedRule.isLowImportance ||
			    composedRule.pin ||
			    composedRule.permanentlyDeleteMail ||
			    composedRule.forwardToPeopleAsAttachment ||
			    composedRule.archive ||
			    composedRule.moveToJunk ||
			    composedRule.addNote ||
			    composedRule.terminateProcessing ||
			    composedRule.addCategories ||
			    composedRule.removeCategories ||
			    composedRule.hideCategories ||
			    composedRule.unlessWordsInSubject ||
			    composedRule.unlessFromPeople ||
			    composedRule.unlessSentOnlyToMe ||
			    composedRule.unlessMeInTo ||
			    composedRule.unlessMeInCc ||
			    composedRule.unlessMeInToOrCc ||
			    composedRule.unlessMeNotInTo ||
			    composedRule.unlessRecipients ||
			    composedRule.unlessWordsInBody ||
			    composedRule.unlessWordsInSubjectOrBody ||
			    composedRule.unlessWordsInHeader ||
			    composedRule.unlessHasAttachment ||
			    composedRule.unlessWithSize ||
			    composedRule.skipNotification ||
			    composedRule.expandFolder ||
			    composedRule.playSound ||
			    composedRule.prefixSubject ||
			    composedRule.postfixSubject)
				{
					throw new UnsupportedConversionException(composedRule.Serialize());
				}

			Filter filter = new Filter();

			// Only the filter Id is carried over from an edited rule; everything else is rebuilt
			// from the composed rule.
			if (originalRule != null)
			{
				if (originalRule is GdataRule gdataRule)
				{
					filter.Id = gdataRule.ServerRule.Id;
				}
			}

			// A new Filter has no criteria or action object, so each is created before fields are
			// set on it.
			if (filter.Criteria == null)
			{
				filter.Criteria = new FilterCriteria();
			}

			var criteria = filter.Criteria;

			if (composedRule.fromPeople)
			{
				criteria.From = string.Join('|', composedRule.fromPeopleData?
					.Select(a => a.StartsWith("@") ? a : MailAddress.CreateFromDisplay(new AddressWithMatchType(a).EscapedAddress).Address) ?? Array.Empty<string>());
			}

			if (composedRule.recipients)
			{
				criteria.To = string.Join('|', composedRule.recipientsData?
					.Select(a => a.StartsWith("@") ? a : MailAddress.CreateFromDisplay(new AddressWithMatchType(a).EscapedAddress).Address) ?? Array.Empty<string>());
			}

			if (composedRule.wordsInSubject)
			{
				criteria.Subject = string.Join('|', composedRule.wordsInSubjectData ?? Array.Empty<string>());
			}

			if (composedRule.wordsInSubjectOrBody)
			{
				// Words searched in subject or body go into the free-text query, joined the same
				// way.
				criteria.Query = string.Join('|', composedRule.wordsInSubjectOrBodyData ?? Array.Empty<string>());
			}

			criteria.HasAttachment = composedRule.hasAttachment;

			if (filter.Action == null)
			{
				filter.Action = new FilterAction();
			}

			var actions = filter.Action;

			// Delete, flag and read state are expressed as Gmail labels: delete adds TRASH, flag
			// adds STARRED, and read removes UNREAD.
			var addLabelIds = new List<string>();

			var removeLabelIds = new List<string>();

			if (composedRule.forwardToPeople)
			{
				actions.Forward = string.Join('|', composedRule.forwardToPeopleData?.Select(a => MailAddress.CreateFromDisplay(a).Address) ?? Array.Empty<string>());
			}

			if (composedRule.deleteMail)
			{
				addLabelIds.Add("TRASH");
			}

			if (composedRule.markAsFlagged)
			{
				addLabelIds.Add("STARRED");
			}

			if (composedRule.markAsRead)
			{
				removeLabelIds.Add("UNREAD");
			}

			// The label lists are assigned only when non-empty, so a rule with none of these
			// actions leaves both properties null.
			if (addLabelIds.Count > 0)
			{
				actions.AddLabelIds = addLabelIds;
			}

			if (removeLabelIds.Count > 0)
			{
				actions.RemoveLabelIds = removeLabelIds;
			}

			var serverRule = new GdataRule(filter, account);

			if (composedRule.moveToFolder)
			{
				// The folder path loses everything up to and including the first "/" after its
				// first character. For "/acct/Inbox/Work", IndexOf gives 5 and the name becomes
				// "Inbox/Work". With no such slash, IndexOf gives -1, the start index is 0 and the
				// whole path is kept.
				serverRule.MoveToFolderName = composedRule.moveToFolderData[(composedRule.moveToFolderData.IndexOf("/", 1, StringComparison.Ordinal) + 1)..];
				// A folder that cannot be resolved is sent as SpecialFolderType.Undefined rather than
				// failing the conversion.
				serverRule.MoveToFolderType = Program.AccountManager.GetFolder(composedRule.moveToFolderData)?.SpecialType ?? SpecialFolderType.Undefined;
			}

			if (composedRule.moveCopyToFolder)
			{
				// Same path trimming and special-folder lookup as for the move target.
				serverRule.CopyToFolderName = composedRule.moveCopyToFolderData[(composedRule.moveCopyToFolderData.IndexOf("/", 1, StringComparison.Ordinal) + 1)..];
				serverRule.CopyToFolderType = Program.AccountManager.GetFolder(composedRule.moveCopyToFolderData)?.SpecialType ?? SpecialFolderType.Undefined;
			}

			return serverRule;
		}

		/// <summary>
		/// Builds a Microsoft Graph MessageRule. Unlike the EWS path, this converter has no list of
		/// rejected options, and a missing target folder is reported here with a warning box and a
		/// null result instead of an exception.
		/// </summary>
		private static IRule GetMSGraphRuleFromComposedRule(IWin32Window owner, IRule originalRule, UIRule composedRule, IServerRulesAccount account)
		{
			MicrosoftGraphMessageRule serverRule = new MicrosoftGraphMessageRule();

			if (originalRule is MSGraphRule originalMSGraphRule)
			{
				serverRule.Id = originalMSGraphRule.ServerRule.Id;
				serverRule.Sequence = originalMSGraphRule.ServerRule.Sequence;
			}
			else
			{
				// A new rule gets sequence 1; an edited rule keeps its Id and Sequence so the
				// server updates it in place.
				serverRule.Sequence = 1;
			}

			serverRule.Conditions = new MicrosoftGraphMessageRulePredicates();

			var predicates = serverRule.Conditions;

			if (composedRule.fromPeople)
			{
				// The helper returns exactly one of the two lists, so at most one of these
				// properties is set per address list.
				var (addresses, contains) = ConvertAddressListToMsGraphRecipientList(composedRule.fromPeopleData);

				if (addresses != null)
				{
					predicates.FromAddresses = addresses;
				}

				if (contains != null)
				{
					predicates.SenderContains = contains;
				}
			}

			if (composedRule.recipients)
			{
				var (addresses, contains) = ConvertAddressListToMsGraphRecipientList(composedRule.recipientsData);

				if (addresses != null)
				{
					predicates.SentToAddresses = addresses;
				}

				if (contains != null)
				{
					predicates.RecipientContains = contains;
				}
			}

			if (composedRule.wordsInSubject)
			{
				// Subject words are passed through UIRule.DecodeValue and only its second item is
				// sent, while body and subject-or-body words below are sent as stored.
				predicates.SubjectContains = composedRule.wordsInSubjectData.Select(s => UIRule.DecodeValue(s).Item2).ToList();
			}

			if (composedRule.wordsInSubjectOrBody)
			{
				predicates.BodyOrSubjectContains = composedRule.wordsInSubjectOrBodyData.ToList();
			}

			if (composedRule.wordsInBody)
			{
				predicates.BodyContains = composedRule.wordsInBodyData.ToList();
			}

			// Non-positive bounds are replaced: a minimum of 0 or less becomes 0 and a maximum of
			// 0 or less becomes 2097151, so min 0 and max 0 yields the range 0 to 2097151.
			if (composedRule.withSize)
			{
				// MS Graph MessageRule server validation cannot handle range where Max - Min is more than Int32.MaxValue
				predicates.WithinSizeRange = new Microsoft.Graph.Models.SizeRange
				{
					MinimumSize = composedRule.withSizeMin > 0 ? composedRule.withSizeMin : 0,
					MaximumSize = composedRule.withSizeMax > 0 ? composedRule.withSizeMax : 2097151
				};
			}

			// As with EWS, these flags are always assigned, so false clears them.
			predicates.SentToMe = composedRule.meInTo;
			predicates.SentCcMe = composedRule.meInCc;
			predicates.SentToOrCcMe = composedRule.meInToOrCc;
			predicates.NotSentToMe = composedRule.meNotInTo;
			predicates.SentOnlyToMe = composedRule.sentOnlyToMe;
			predicates.HasAttachments = composedRule.hasAttachment;

			serverRule.Actions = new MicrosoftGraphMessageRuleActions();

			var actions = serverRule.Actions;

			if (composedRule.moveToFolder)
			{
				// A folder that cannot be found, or has no server id, ends the conversion with the
				// deleted-folder warning and a null result.
				var folder = Program.AccountManager.GetFolder(composedRule.moveToFolderData);

				if (folder == null || folder.dataObject.UniqueId == null)
				{
					System.Windows.Forms.MessageBox.Show(owner, Forms.FolderHasBeenDeleted, Forms.CannotSaveRule, MessageBoxButtons.OK, MessageBoxIcon.Warning);

					return null;
				}

				actions.MoveToFolder = folder.dataObject.UniqueId.ToString();
			}

			if (composedRule.moveCopyToFolder)
			{
				var folder = Program.AccountManager.GetFolder(composedRule.moveCopyToFolderData);

				if (folder == null || folder.dataObject.UniqueId == null)
				{
					System.Windows.Forms.MessageBox.Show(owner, Forms.FolderHasBeenDeleted, Forms.CannotSaveRule, MessageBoxButtons.OK, MessageBoxIcon.Warning);

					return null;
				}

				actions.CopyToFolder = folder.dataObject.UniqueId.ToString();
			}

			if (composedRule.addCategories)
			{
				actions.AssignCategories = composedRule.addCategoriesData.ToList();
			}

			if (composedRule.forwardToPeople)
			{
				// Each forward target is reduced to its bare address and wrapped in a Graph
				// Recipient.
				actions.ForwardTo = composedRule.forwardToPeopleData
					.Select(a => new Microsoft.Graph.Models.Recipient
					{
						EmailAddress = new Microsoft.Graph.Models.EmailAddress
						{
							Address = MailAddress.CreateFromDisplay(a).Address
						}
					}).ToList();
			}

			if (composedRule.forwardToPeopleAsAttachment)
			{
				actions.ForwardAsAttachmentTo = composedRule.forwardToPeopleAsAttachmentData
					.Select(a => new Microsoft.Graph.Models.Recipient
					{
						EmailAddress = new Microsoft.Graph.Models.EmailAddress
						{
							Address = MailAddress.CreateFromDisplay(a).Address
						}
					}).ToList();
			}

			actions.Delete = composedRule.deleteMail;
			actions.PermanentDelete = composedRule.permanentlyDeleteMail;
			actions.MarkAsRead = composedRule.markAsRead;
			actions.StopProcessingRules = composedRule.terminateProcessing;

			// An Exceptions object is always attached, even when no "unless" option is set.
			serverRule.Exceptions = new MicrosoftGraphMessageRulePredicates();

			var exceptionPredicates = serverRule.Exceptions;

			if (composedRule.unlessFromPeople)
			{
				var (addresses, contains) = ConvertAddressListToMsGraphRecipientList(composedRule.unlessFromPeopleData);

				if (addresses != null)
				{
					exceptionPredicates.FromAddresses = addresses;
				}

				if (contains != null)
				{
					exceptionPredicates.SenderContains = contains;
				}
			}

			if (composedRule.unlessRecipients)
			{
				var (addresses, contains) = ConvertAddressListToMsGraphRecipientList(composedRule.unlessRecipientsData);

				if (addresses != null)
				{
					exceptionPredicates.SentToAddresses = addresses;
				}

				if (contains != null)
				{
					exceptionPredicates.RecipientContains = contains;
				}
			}

			if (composedRule.unlessWordsInSubject)
			{
				exceptionPredicates.SubjectContains = composedRule.unlessWordsInSubjectData.Select(s => UIRule.DecodeValue(s).Item2).ToList();
			}

			if (composedRule.unlessWordsInSubjectOrBody)
			{
				exceptionPredicates.BodyOrSubjectContains = composedRule.unlessWordsInSubjectOrBodyData.ToList();
			}

			if (composedRule.unlessWordsInBody)
			{
				exceptionPredicates.BodyContains = composedRule.unlessWordsInBodyData.ToList();
			}

			// Same bound replacement as the condition range: non-positive values become 0 and
			// 2097151.
			if (composedRule.unlessWithSize)
			{
				// MS Graph MessageRule server validation cannot handle range where Max - Min is more than Int32.MaxValue
				exceptionPredicates.WithinSizeRange = new Microsoft.Graph.Models.SizeRange
				{
					MinimumSize = composedRule.unlessWithSizeMin > 0 ? composedRule.unlessWithSizeMin : 0,
					MaximumSize = composedRule.unlessWithSizeMax > 0 ? composedRule.unlessWithSizeMax : 2097151
				};
			}

			exceptionPredicates.SentToMe = composedRule.unlessMeInTo;
			exceptionPredicates.SentCcMe = composedRule.unlessMeInCc;
			exceptionPredicates.SentToOrCcMe = composedRule.unlessMeInToOrCc;
			exceptionPredicates.NotSentToMe = composedRule.unlessMeNotInTo;
			exceptionPredicates.SentOnlyToMe = composedRule.unlessSentOnlyToMe;
			exceptionPredicates.HasAttachments = composedRule.unlessHasAttachment;

			return new MSGraphRule(serverRule, account);
		}

		/// <summary>
		/// Fills either the exact collection or the substring list, never both. An empty or null
		/// list counts as all-substring and adds nothing, because All is true for no elements. A
		/// mixed list throws ArgumentException with parameter name "ewsAddressMix", which the EWS
		/// caller turns into a warning.
		/// </summary>
		internal static void ConvertToSenderRecipientAddresses(string[] addresses, EmailAddressCollection exact, StringList contains)
		{
			AddressWithMatchType[] mailAddresses = addresses?.Select(a => new AddressWithMatchType(a)).ToArray() ?? Array.Empty<AddressWithMatchType>();

			if (mailAddresses.All(a => a.MatchType == Filters.UI.MatchType.Contains))
			{
				contains.AddRange(mailAddresses.Select(a => a.Address) ?? Array.Empty<string>());

				return;
			}

			if (mailAddresses.All(a => a.MatchType == Filters.UI.MatchType.ExactMatch))
			{
				// Exact entries are reduced to their bare address before being added.
				exact.AddRange(mailAddresses.Where(a => a.MatchType == Filters.UI.MatchType.ExactMatch).Select(a => MailAddress.CreateFromDisplay(a.Address).Address) ?? Array.Empty<string>());

				return;
			}

			throw new ArgumentException(null, "ewsAddressMix");
		}

		/// <summary>
		/// Returns exactly one non-null list. If every entry is a substring match, including the
		/// case of no entries, the result is (null, the substrings); a null or empty input
		/// therefore gives an empty substring list. Otherwise only the exact-match entries become
		/// recipients and the substring slot is null.
		/// </summary>
		internal static (List<Microsoft.Graph.Models.Recipient> addresses, List<string> contains) ConvertAddressListToMsGraphRecipientList(string[] addresses)
		{
			AddressWithMatchType[] mailAddresses = addresses?.Select(a => new AddressWithMatchType(a)).ToArray() ?? Array.Empty<AddressWithMatchType>();

			if (mailAddresses.All(a => a.MatchType == Filters.UI.MatchType.Contains))
			{
				return (null, mailAddresses.Select(a => a.Address).ToList());
			}

			{
				// Entries of any other match type are left out of the recipient list, and exact
				// addresses are reduced to their bare address.
				return (mailAddresses.Where(a => a.MatchType == Filters.UI.MatchType.ExactMatch).Select(a => new Microsoft.Graph.Models.Recipient { EmailAddress = new Microsoft.Graph.Models.EmailAddress { Address = MailAddress.CreateFromDisplay(a.Address).Address } }).ToList(), null);
			}
		}
	}
}
