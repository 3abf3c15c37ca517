/*
 * Converts mail filter rules between three forms: server rules (Sieve scripts, ExchangeRule and
 * GdataRule objects), a flat model of paired flags and data fields that the rules UI edits, and
 * Sieve text or XML. CreateFromComposer picks a converter by runtime type. Each converter either
 * fills the flags or returns an empty non-editable rule when the server rule uses something the
 * flags cannot hold. ToSieveWithRequiredCapabilities walks the flags in a fixed order, building
 * tests, exception tests and action statements, and ORs in every Sieve capability it uses; ToSieve
 * then prepends the matching require line. Serialize and Deserialize round-trip the public fields
 * as XML.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.Rules;
using RenriVel.Filters.Sieve;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Storage;
using Microsoft.Exchange.WebServices.Data;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace RenriVel.Filters.UserRules
{
	///<summary>Rule as edited in the rules UI</summary>
	[Serializable]
	public class UIRule
	{
		/// <summary>
		/// Holds Sieve text that could not be expressed as one UI rule. When set,
		/// ToSieveWithRequiredCapabilities returns it verbatim and ignores every flag. Because it
		/// is private, XmlSerializer neither writes nor reads it.
		/// </summary>
		private readonly string unparsableSieveCode;
		public bool dataEntered = false;
		public string name="";
		public bool active=true;
		public Storage.Rule.RuleInvocation invocation;
		public bool wordsInSubject = false;
		public string[] wordsInSubjectData;
		public bool fromPeople = false;
		public string[] fromPeopleData;
		public bool usingAccount = false;
		public string usingAccountData;
		public bool fromMemberOfGroup = false;
		public string fromMemberOfGroupData;
		public bool toMemberOfGroup = false;
		public string toMemberOfGroupData;
		public bool sentOnlyToMe = false;
		public bool meInTo = false;
		public bool meInCc = false;
		public bool meInToOrCc = false;
		public bool meNotInTo = false;
		public bool sentToPeople = false;
		public string[] sentToPeopleData;
		public bool wordsInBody = false;
		public string[] wordsInBodyData;
		public bool wordsInSubjectOrBody = false;
		public string[] wordsInSubjectOrBodyData;
		public bool wordsInHeader = false;
		public string[] wordsInHeaderData;
		public bool hasAttachment = false;
		public bool withSize = false;
		/// <summary>
		/// -1 marks a bound that has not been set. The ExchangeRule converter checks this sentinel
		/// to tell whether a minimum was already read before it applies a maximum. ToSieve writes
		/// both bounds with a K suffix.
		/// </summary>
		public int withSizeMax=-1;
		public int withSizeMin=-1;
		public bool moveToFolder = false;
		public string moveToFolderData="";
		public bool moveCopyToFolder = false;
		public string moveCopyToFolderData="";
		public bool deleteMail = false;
		public bool permanentlyDeleteMail = false;
		public bool forwardToPeople = false;
		public string[] forwardToPeopleData;
		public bool forwardToPeopleAsAttachment = false;
		public string[] forwardToPeopleAsAttachmentData;
		public bool markAsRead = false;
		public bool terminateProcessing = false;
		public bool addCategories = false;
		public string[] addCategoriesData;
		public bool unlessWordsInSubject = false;
		public string[] unlessWordsInSubjectData;
		public bool unlessFromPeople = false;
		public string[] unlessFromPeopleData;
		public bool unlessSentOnlyToMe = false;
		public bool unlessMeInTo = false;
		public bool unlessMeInCc = false;
		public bool unlessMeInToOrCc = false;
		public bool unlessMeNotInTo = false;
		public bool unlessSentToPeople = false;
		public string[] unlessSentToPeopleData;
		public bool unlessWordsInBody = false;
		public string[] unlessWordsInBodyData;
		public bool unlessWordsInSubjectOrBody = false;
		public string[] unlessWordsInSubjectOrBodyData;
		public bool unlessWordsInHeader = false;
		public string[] unlessWordsInHeaderData;
		public bool unlessHasAttachment = false;
		public bool unlessWithSize = false;
		public int unlessWithSizeMax=-1;
		public int unlessWithSizeMin=-1;
		public bool skipNotification = false;
		public bool expandFolder = false;
		/// <summary>
		/// Excluded from the XML, so a deserialized rule gets the value set by the parameterless
		/// constructor, which is true.
		/// </summary>
		[XmlIgnore]
		public bool CanBeEditedInUI { get; private set; }
		/// <summary>
		/// Every constructor routes through here. Inside the class, the converters call it directly
		/// with false to build an empty placeholder rule that cannot be edited, has no stored Sieve
		/// text and produces an empty string from ToSieve.
		/// </summary>
		private UIRule(bool canBeEditedInUI) {
			this.CanBeEditedInUI = canBeEditedInUI;
		}
		/// <summary>
		/// XmlSerializer needs this parameterless constructor, so rules created here or by
		/// deserialization are editable.
		/// </summary>
		public UIRule() : this(true) {}

		/// <summary>
		/// Keeps the raw Sieve text so it can be written back unchanged, and marks the rule as not
		/// editable.
		/// </summary>
		public UIRule(string unparsableSieveCode) : this(false) {
			this.unparsableSieveCode = unparsableSieveCode;
		}

		/// <summary>
		/// Parses the rule's Sieve script into UI rules. A script that yields more than one rule is
		/// kept as raw text through the string constructor, so ToSieve later re-emits it exactly.
		/// </summary>
		private static UIRule CreateFromProtocolRule(SieveServerRule rule) {
			var rules = SieveToRuleConvertor.ConvertSieveRuleSetToUIRules(rule.SieveCode).ToList();
			if (rules.Count > 1) return new UIRule(rule.SieveCode);
			// First requires the parser to return at least one rule.
			var uiRule = rules.First();
			// Add Prefix and reconstruct sieve rule
			if (uiRule.moveToFolder || uiRule.moveCopyToFolder) {
				// UI folder paths carry a "/ConfigurationUID/" prefix taken from the first
				// sub-account with the Mail_OUT flag. For example, UID abc and folder Inbox/Work
				// give "/abc/Inbox/Work". Without such a sub-account the path stays unprefixed.
				// ToSieve strips the prefix again under IceWarpNoPrefixes.
				var account = rule.Account.GetBindingAccount<MailAccount>();
				var outAccount = account.Accounts.FirstOrDefault(x => x.AccountType.HasFlag(AccountTypes.Mail_OUT));
				var PrefixTag = string.Empty;
				if (outAccount != null)
					PrefixTag = "/" + outAccount.Configuration.ConfigurationUID + "/";
				if (uiRule.moveToFolder)
					uiRule.moveToFolderData = PrefixTag + uiRule.moveToFolderData;
				if (uiRule.moveCopyToFolder)
					uiRule.moveCopyToFolderData = PrefixTag + uiRule.moveCopyToFolderData;
			}
			return uiRule;
		}
		/// <summary>
		/// Maps an ExchangeRule in three passes. First it rejects anything the flags cannot
		/// represent; then it copies conditions and actions; then it copies exceptions into the
		/// unless fields. Any rejection returns an empty non-editable rule from the bool
		/// constructor.
		/// </summary>
		private static UIRule CreateFromProtocolRule(ExchangeRule rule) {
			// First check if the rule is supported
			if (rule.ServerRule.IsNotSupported)
				return new UIRule(false);

			var uiRule = new UIRule();
			var serverConditions = rule.ServerRule.Conditions;
			var serverActions = rule.ServerRule.Actions;
			// The UI model has one sender list and one recipient list. A rule with both substring
			// and exact-address senders, or both kinds of recipients, is therefore rejected below,
			// together with every criterion that has no matching flag.
			var serverExceptions = rule.ServerRule.Exceptions;

			//A rule is convertible only when it does not contain any criteria/actions which the UI rule doesn't have
			if (serverConditions.ContainsSenderStrings.Any() && serverConditions.FromAddresses.Any() ||
				serverConditions.ContainsRecipientStrings.Any() && serverConditions.SentToAddresses.Any() ||
				serverConditions.ContainsHeaderStrings.Any() || serverConditions.Importance != null ||
				serverConditions.Sensitivity != null || serverConditions.MessageClassifications.Any() ||
				serverConditions.FlaggedForAction != null || serverConditions.IsApprovalRequest ||
				serverConditions.IsAutomaticForward || serverConditions.IsAutomaticReply ||
				serverConditions.IsMeetingRequest || serverConditions.IsMeetingResponse ||
				serverConditions.IsEncrypted || serverConditions.IsNonDeliveryReport ||
				serverConditions.IsPermissionControlled || serverConditions.IsReadReceipt || serverConditions.IsReadReceipt ||
				serverConditions.IsSigned || serverConditions.IsVoicemail || serverConditions.WithinDateRange.End != null ||
				serverConditions.WithinDateRange.Start != null
				)
				return new UIRule(false);
			// Importance marking and redirect have no UI action.
			if (serverActions.MarkImportance != null || serverActions.RedirectToRecipients.Any())
				return new UIRule(false);
			// Exceptions are screened by the same rules as conditions, because they fill the
			// parallel unless fields.
			if (serverExceptions.ContainsSenderStrings.Any() && serverExceptions.FromAddresses.Any() ||
				serverExceptions.ContainsRecipientStrings.Any() && serverExceptions.SentToAddresses.Any() ||
				serverExceptions.ContainsHeaderStrings.Any() || serverExceptions.Importance != null ||
				serverExceptions.Sensitivity != null || serverExceptions.MessageClassifications.Any() ||
				serverExceptions.FlaggedForAction != null || serverExceptions.IsApprovalRequest ||
				serverExceptions.IsAutomaticForward || serverExceptions.IsAutomaticReply ||
				serverExceptions.IsMeetingRequest || serverExceptions.IsMeetingResponse ||
				serverExceptions.IsEncrypted || serverExceptions.IsNonDeliveryReport ||
				serverExceptions.IsPermissionControlled || serverExceptions.IsReadReceipt || serverExceptions.IsReadReceipt ||
				serverExceptions.IsSigned || serverExceptions.IsVoicemail || serverExceptions.WithinDateRange.End != null ||
				serverExceptions.WithinDateRange.Start != null
				)
				return new UIRule(false);

			// Then parse all its conditions into the UIRule (keyword search, from limit, sizelimit...)
			if (serverConditions.ContainsSenderStrings.Any()) {
				// Substring senders become wildcard patterns; "bob" becomes "*bob*".
				// CreateAddressTest then matches such a pattern with :matches as a contains test,
				// and CreateIceWarpFromAddress recognises it by its leading and trailing stars.
				uiRule.fromPeople = true;
				uiRule.fromPeopleData = serverConditions.ContainsSenderStrings.Select(a => "*" + a + "*").ToArray();
			}
			if (serverConditions.FromAddresses.Any()) {
				// One address with routing type "EX" makes the whole rule non-editable.
				if (serverConditions.FromAddresses.Any(x => x.RoutingType == "EX"))
					return new UIRule(false);
				uiRule.fromPeople = true;
				// The earlier screen rejects rules that have both sender lists, so this assignment
				// never overwrites the substring patterns set just above.
				uiRule.fromPeopleData = serverConditions.FromAddresses.Select(x => x.Address).ToArray();
			}
			if (serverConditions.ContainsRecipientStrings.Any()) {
				uiRule.sentToPeople = true;
				uiRule.sentToPeopleData = serverConditions.ContainsRecipientStrings.Select(x => "*" + x + "*").ToArray();
			}
			if (serverConditions.SentToAddresses.Any()) {
				if (serverConditions.SentToAddresses.Any(x => x.RoutingType == "EX"))
					return new UIRule(false);
				uiRule.sentToPeople = true;
				// Likewise, this never replaces substring recipient patterns, which the screen
				// excludes when addresses are also present.
				uiRule.sentToPeopleData = serverConditions.SentToAddresses.Select(x => x.Address).ToArray();
			}
			if (serverConditions.ContainsSubjectStrings.Any()) {
				uiRule.wordsInSubject = true;
				uiRule.wordsInSubjectData = serverConditions.ContainsSubjectStrings.ToArray();
			}
			if (serverConditions.ContainsSubjectOrBodyStrings.Any()) {
				uiRule.wordsInSubjectOrBody = true;
				uiRule.wordsInSubjectOrBodyData = serverConditions.ContainsSubjectOrBodyStrings.ToArray();
			}
			if (serverConditions.ContainsBodyStrings.Any()) {
				uiRule.wordsInBody = true;
				uiRule.wordsInBodyData = serverConditions.ContainsBodyStrings.ToArray();
			}

			// size is inclusive (protocol rule uses exclusive)
			if(serverConditions.WithinSizeRange.MinimumSize != null) {
				uiRule.withSize = true;
				uiRule.withSizeMax = int.MaxValue;
				uiRule.withSizeMin = serverConditions.WithinSizeRange.MinimumSize.Value;
			}
			if(serverConditions.WithinSizeRange.MaximumSize != null) {
				uiRule.withSize = true;
				// Worked ranges: MinimumSize 100 alone gives 100..int.MaxValue. Adding MaximumSize
				// 500 keeps min 100 and sets max 500. MaximumSize 500 alone turns the -1 sentinel
				// into 0, giving 0..500.
				uiRule.withSizeMin = (uiRule.withSizeMin == -1 ? 0 : uiRule.withSizeMin);
				uiRule.withSizeMax = serverConditions.WithinSizeRange.MaximumSize.Value;
			}
			// These booleans are copied unconditionally, so false on the server leaves the flag
			// false.
			uiRule.meInTo = serverConditions.SentToMe;
			uiRule.meInCc = serverConditions.SentCcMe;
			uiRule.meInToOrCc = serverConditions.SentToOrCcMe;
			uiRule.meNotInTo = serverConditions.NotSentToMe;
			uiRule.sentOnlyToMe = serverConditions.SentOnlyToMe;
			uiRule.hasAttachment = serverConditions.HasAttachments;

			//Then convert exchange server actions into local actions (move, note, copy, forward, delete...)
			if (serverActions.MoveToFolder != null) {
				uiRule.moveToFolder = true;
				// The target folder is resolved through the account's folder cache. An id that is
				// not cached leaves the path empty while moveToFolder stays true.
				var folder = ((SynchronizableAccount)rule.Account).FolderCache.GetFolderByUniqueId(serverActions.MoveToFolder.UniqueId);
				uiRule.moveToFolderData = folder?.Path ?? string.Empty;
			}
			if (serverActions.CopyToFolder != null) {
				uiRule.moveCopyToFolder = true;
				var folder = ((SynchronizableAccount)rule.Account).FolderCache.GetFolderByUniqueId(serverActions.CopyToFolder.UniqueId);
				uiRule.moveCopyToFolderData = folder?.Path ?? string.Empty;
			}
			if (serverActions.AssignCategories.Any()) {
				uiRule.addCategories = true;
				uiRule.addCategoriesData = serverActions.AssignCategories.ToArray();
			}
			if (serverActions.ForwardToRecipients.Any()) {
				uiRule.forwardToPeople = true;
				uiRule.forwardToPeopleData = serverActions.ForwardToRecipients.Select(a => a.Address).ToArray();
			}
			if (serverActions.ForwardAsAttachmentToRecipients.Any()) {
				uiRule.forwardToPeopleAsAttachment = true;
				uiRule.forwardToPeopleAsAttachmentData = serverActions.ForwardAsAttachmentToRecipients.Select(a => a.Address).ToArray();
			}
			// Delete, permanent delete, mark as read and stop are copied directly from the server
			// action flags.
			uiRule.deleteMail = serverActions.Delete;
			uiRule.permanentlyDeleteMail = serverActions.PermanentDelete;
			uiRule.markAsRead = serverActions.MarkAsRead;
			uiRule.terminateProcessing = serverActions.StopProcessingRules;
			// The exception lists follow the same mapping as the conditions, including "*"
			// wrapping for substrings, but write to the unless fields.
			if (serverExceptions.ContainsSenderStrings.Any()) {
				uiRule.unlessFromPeople = true;
				uiRule.unlessFromPeopleData = serverExceptions.ContainsSenderStrings.Select(x => "*" + x + "*").ToArray();
			}
			if (serverExceptions.FromAddresses.Any()) {
				uiRule.unlessFromPeople = true;
				uiRule.unlessFromPeopleData = serverExceptions.FromAddresses.Select(x => x.Address).ToArray();
			}
			if (serverExceptions.ContainsRecipientStrings.Any()) {
				uiRule.unlessSentToPeople = true;
				uiRule.unlessSentToPeopleData = serverExceptions.ContainsRecipientStrings.Select(x => "*" + x + "*").ToArray();
			}
			if (serverExceptions.SentToAddresses.Any()) {
				uiRule.unlessSentToPeople = true;
				uiRule.unlessSentToPeopleData = serverExceptions.SentToAddresses.Select(x => x.Address).ToArray();
			}
			if (serverExceptions.ContainsSubjectStrings.Any()) {
				uiRule.unlessWordsInSubject = true;
				uiRule.unlessWordsInSubjectData = serverExceptions.ContainsSubjectStrings.ToArray();
			}
			if (serverExceptions.ContainsSubjectOrBodyStrings.Any()) {
				uiRule.unlessWordsInSubjectOrBody = true;
				uiRule.unlessWordsInSubjectOrBodyData = serverExceptions.ContainsSubjectOrBodyStrings.ToArray();
			}
			if (serverExceptions.ContainsBodyStrings.Any()) {
				uiRule.unlessWordsInBody = true;
				uiRule.unlessWordsInBodyData = serverExceptions.ContainsBodyStrings.ToArray();
			}

			// size is inclusive (protocol rule uses exclusive)
			if (serverExceptions.WithinSizeRange.MinimumSize != null) {
				uiRule.unlessWithSize = true;
				uiRule.unlessWithSizeMax = int.MaxValue;
				uiRule.unlessWithSizeMin = serverExceptions.WithinSizeRange.MinimumSize.Value;
			}
			if (serverExceptions.WithinSizeRange.MaximumSize != null) {
				uiRule.unlessWithSize = true;
				// Same sentinel handling as the condition range: a lone maximum gets a minimum of
				// 0.
				uiRule.unlessWithSizeMin = (uiRule.unlessWithSizeMin == -1 ? 0 : uiRule.unlessWithSizeMin);
				uiRule.unlessWithSizeMax = serverExceptions.WithinSizeRange.MaximumSize.Value;
			}
			// Copied unconditionally, as for the conditions.
			uiRule.unlessMeInTo = serverExceptions.SentToMe;
			uiRule.unlessMeInCc = serverExceptions.SentCcMe;
			uiRule.unlessMeInToOrCc = serverExceptions.SentToOrCcMe;
			uiRule.unlessMeNotInTo = serverExceptions.NotSentToMe;
			uiRule.unlessSentOnlyToMe = serverExceptions.SentOnlyToMe;
			uiRule.unlessHasAttachment = serverExceptions.HasAttachments;
			return uiRule;
		}
		private static UIRule CreateFromProtocolRule(GdataRule rule) {
			var prefix = new[] { "|", "OR" };
			var criteria = rule.ServerRule.Criteria;
			var action = rule.ServerRule.Action;

			//If there are any unsupported criteria, return a raw rule instead
			if (criteria.NegatedQuery != null || criteria.ExcludeChats != null || criteria.Size != null)
				return new UIRule(false);

			//Transform the criteria into UIRule
			var uiRule = new UIRule();
			if (criteria.From != null) {
				uiRule.fromPeople = true;
				uiRule.fromPeopleData = criteria.From.Split(prefix, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
			}
			if (criteria.Subject != null) {
				uiRule.wordsInSubject = true;
				uiRule.wordsInSubjectData = criteria.Subject.Split(prefix, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
			}
			// A present HasAttachment copies its value; null leaves the default false.
			if (criteria.HasAttachment != null) uiRule.hasAttachment = criteria.HasAttachment.Value;
			if (criteria.To != null) {
				uiRule.sentToPeople = true;
				uiRule.sentToPeopleData = criteria.To.Split(prefix, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
			}
			// The free query is treated as words that may appear in either subject or body.
			if (criteria.Query != null) {
				uiRule.wordsInSubjectOrBody = true;
				uiRule.wordsInSubjectOrBodyData = criteria.Query.Split(prefix, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
			}
			if (rule.MoveToFolderName != null) {
				uiRule.moveToFolder = true;
				var account = rule.Account.GetBindingAccount<MailAccount>();
				// Same "/ConfigurationUID/" prefix as for Sieve rules, here null-safe on the
				// binding account. Without an outgoing sub-account, moveToFolder is set but
				// moveToFolderData stays empty.
				var outAccount = account?.Accounts.FirstOrDefault(x => x.AccountType.HasFlag(AccountTypes.Mail_OUT));
				if (outAccount != null)
					uiRule.moveToFolderData = "/" + outAccount.Configuration.ConfigurationUID + "/" + rule.MoveToFolderName;
			}

			//If there are any unsupported actions, return a raw rule instead
			var addLabels = action.AddLabelIds ?? Array.Empty<string>();
			var removeLabels = action.RemoveLabelIds ?? Array.Empty<string>();
			// Only TRASH may be added, and it means delete. Any other added label returns a
			// non-editable rule, discarding the flags filled so far.
			foreach (var label in addLabels) {
				if (label == "TRASH") uiRule.deleteMail = true;
				else return new UIRule(false);
			}
			// Removing INBOX, SPAM or IMPORTANT cannot be expressed and rejects the rule. Removing
			// UNREAD means mark as read. Any other removed label is ignored.
			foreach (var label in removeLabels) {
				if (label == "INBOX" || label == "SPAM" || label == "IMPORTANT") return new UIRule(false);
				if (label == "UNREAD") uiRule.markAsRead = true;
			}

			//Convert forwarding rules
			if (action.Forward != null) {
				uiRule.forwardToPeople = true;
				uiRule.forwardToPeopleData = action.Forward.Split(prefix, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
			}

			return uiRule;
		}
		/// <summary>
		/// Picks the conversion by runtime type. A LocalRule with stored XML is deserialized. A
		/// LocalRule whose ComposeRuleXml is null matches no case and, like any unlisted type, ends
		/// in NotImplementedException.
		/// </summary>
		public static UIRule CreateFromComposer(IRule rule) {
			switch(rule) {
				case LocalRule localRule when localRule.ComposeRuleXml != null:
					return UIRule.Deserialize(localRule.ComposeRuleXml);
				case SieveServerRule sRule:
					return UIRule.CreateFromProtocolRule(sRule);
				case ExchangeRule eRule:
					return UIRule.CreateFromProtocolRule(eRule);
				case GdataRule gdRule:
					return UIRule.CreateFromProtocolRule(gdRule);
				default:
					throw new NotImplementedException();
			}
		}
		/// <summary>
		/// Builds the rule body first so the capabilities it used are known, then prepends the
		/// generated require line to make a complete script.
		/// </summary>
		public string ToSieve(SieveConversionOptions options = SieveConversionOptions.None) {
			var sieveCode = ToSieveWithRequiredCapabilities(options, out var capabilities);
			var requireCode = SieveCapabilitiesHelper.GenerateRequireFromCapabilities(capabilities);
			return requireCode + sieveCode;
		}

		/// <summary>
		/// Emits one Sieve if-block from three strings: tests (all must hold), exceptionTests (any
		/// one blocks the rule) and statements (the actions). Each construct ORs its capability
		/// into the out parameter. The flag named first records whether a ",\r\n" separator must
		/// precede the next item; it is reset before the exceptions are built. The require line is
		/// not included here.
		/// </summary>
		public string ToSieveWithRequiredCapabilities(SieveConversionOptions options, out SieveCapabilities capabilities) {
			capabilities = SieveCapabilities.None;
			// rules that cannot be edited in the UI are stored as text so save them again
			if (this.unparsableSieveCode != null) return this.unparsableSieveCode;

			var outStr = "";
			var first = false;
			var tests = "";
			var statements = "";
			var exceptionTests = "";

			// inclusions
			if (wordsInSubject) {
				// For example, ["urgent","asap"] gives header :contains "subject" ["urgent",
				// "asap"].
				tests += "header :contains \"subject\" " + createStringList(this.wordsInSubjectData??Array.Empty<string>());
				first = true;
			}
			if (fromPeople) {
				if (first) tests += ",\r\n";
				// With IceWarpSpecificCode and a non-empty list, CreateIceWarpFromAddress replaces
				// the generic address test.
				if(fromPeopleData != null && fromPeopleData.Any() && options.HasFlag(SieveConversionOptions.IceWarpSpecificCode))
					tests += CreateIceWarpFromAddress(fromPeopleData);
				else
					tests += CreateAddressTest("from", fromPeopleData??Array.Empty<string>(), options);
				first = true;
			}
			if (sentOnlyToMe) {
				capabilities |= SieveCapabilities.ComparatorAsciiNumeric | SieveCapabilities.Relational | SieveCapabilities.ExtList;
				// ExtLists: http://tools.ietf.org/html/draft-ietf-sieve-extlists-04

				if (first) tests += ",\r\n";
				// Matches when the To header holds exactly one address, counted with a numeric
				// comparator, and that address is in the "aliases" list.
				var test = "address :count \"eq\" :comparator \"i;ascii-numeric\" [\"to\"] [\"1\"], address :is :all :list \"to\" \"aliases\"";

				// Under UnNatedWhereJustOneOrOthersThrows the two tests are added without allof.
				// Both must still hold, because the outer allof joins every test.
				if ((options & SieveConversionOptions.UnNatedWhereJustOneOrOthersThrows) > 0)  // can't nest
					tests += test;
				else tests += "allof(" + test + ")";
				first = true;
			}
			if (meInTo) {
				capabilities |= SieveCapabilities.ExtList;
				if (first) tests += ",\r\n";
				tests += "address :is :all :list \"to\" \"aliases\"";
				first = true;
			}
			if (meInCc) {
				capabilities |= SieveCapabilities.ExtList;
				if (first) tests += ",\r\n";
				tests += "address :is :all :list \"cc\" \"aliases\"";
				first = true;
			}
			if (meInToOrCc) {
				capabilities |= SieveCapabilities.ExtList;
				if (first) tests += ",\r\n";
				// The IceWarpSpecificCode form checks To and Cc in one address test with a header
				// list. The generic form tests them separately inside anyof.
				if(options.HasFlag(SieveConversionOptions.IceWarpSpecificCode))
					tests += "address :is :all :list [\"to\", \"cc\"] \"aliases\"";
				else tests += "anyof(address :is :all :list \"to\" \"aliases\",address :is :all :list \"cc\" \"aliases\")";
				first = true;
			}
			if (meNotInTo) {
				capabilities |= SieveCapabilities.ExtList;
				if (first) tests += ",\r\n";
				tests += "not address :is :all :list \"to\" \"aliases\"";
				first = true;
			}
			if (sentToPeople) {
				if (first) tests += ",\r\n";
				// Matches when any listed address appears in To or in Cc.
				tests += "anyof(" + CreateAddressTest("to", sentToPeopleData??Array.Empty<string>(), options) + ", " + CreateAddressTest("cc", sentToPeopleData??Array.Empty<string>(), options) + ")";
				first = true;
			}
			if (wordsInBody) {
				capabilities |= SieveCapabilities.Body;
				if (first) tests += ",\r\n";
				tests += "body :contains " + createStringList(this.wordsInBodyData??Array.Empty<string>());
				first = true;
			}
			if (wordsInSubjectOrBody) {
				capabilities |= SieveCapabilities.Body;
				if (first) tests += ",\r\n";
				// The same string list is used for the subject header and the body, and a match in
				// either satisfies the test.
				var lst = createStringList(this.wordsInSubjectOrBodyData??Array.Empty<string>());
				tests += "anyof(header :contains \"subject\" " + lst + ", body :contains " + lst + ")";
				first = true;
			}
			if (wordsInHeader) {
				if (first) tests += ",\r\n";
				tests += createHeaderQuery(this.wordsInHeaderData??Array.Empty<string>());
				first = true;
			}
			if (withSize) {
				if (first) tests += ",\r\n";
				// Sizes are emitted in K, and Sieve :over and :under are strict comparisons. For
				// example, min 10 and max 500 give allof(size :over 10K, size :under 500K).
				if(options.HasFlag(SieveConversionOptions.UnNatedWhereJustOneOrOthersThrows))    // can't nest
					tests += "size :over " + this.withSizeMin.ToString() + "K, size :under " + this.withSizeMax.ToString() + "K";
				else
					tests += "allof(size :over " + this.withSizeMin.ToString() + "K, size :under " + this.withSizeMax.ToString() + "K)";
				first = true;
			}
			if (hasAttachment) {
				if (first) tests += ",\r\n";
				if(options.HasFlag(SieveConversionOptions.IceWarpSpecificCode)) {
					capabilities |= SieveCapabilities.IceWarpExtensions;
					tests += "attachment \"\"";
				} else {
					capabilities |= SieveCapabilities.Mime;

					// An attachment is any MIME part whose Content-Type carries a name parameter,
					// or whose Content-Disposition matches "attachment*".
					tests += "anyof(header :mime :anychild :param [\"name\"] :contains [\"Content-Type\"] [\"\"], header :mime :anychild :matches [\"Content-Disposition\"] [\"attachment*\"])";
				}
				first = true;
			}
			if (fromMemberOfGroup) {
				if (first) tests += ",\r\n";
				// Group membership tests are produced only under IceWarpSpecificCode; without it
				// the conversion throws.
				if (!options.HasFlag(SieveConversionOptions.IceWarpSpecificCode))
					throw new ArgumentOutOfRangeException("fromMemberOfGroup requires IceWarpExtensions");
				capabilities |= SieveCapabilities.IceWarpExtensions;
				tests += "envelope :local :exists :member \"" + this.fromMemberOfGroupData + "\" \"from\" \"\" " /*smart*/;
				first = true;
			}
			if (toMemberOfGroup) {
				if (first) tests += ",\r\n";
				if (!options.HasFlag(SieveConversionOptions.IceWarpSpecificCode))
					throw new ArgumentOutOfRangeException("toMemberOfGroup requires IceWarpExtensions");
				capabilities |= SieveCapabilities.IceWarpExtensions;
				tests += "envelope :local :exists :member \"" + this.toMemberOfGroupData + "\" \"to\" \"\" " /*smart*/;
				first = true;
			}

			// exclusions
			first = false;
			if (unlessWordsInSubject) {
				exceptionTests += "header :contains \"subject\" " + createStringList(this.unlessWordsInSubjectData??Array.Empty<string>());
				first = true;
			}
			if (unlessFromPeople) {
				if (first) exceptionTests += ",\r\n";
				exceptionTests += CreateAddressTest("from", unlessFromPeopleData??Array.Empty<string>(), options);
				first = true;
			}
			if (unlessSentOnlyToMe) {
				capabilities |= SieveCapabilities.ComparatorAsciiNumeric | SieveCapabilities.Relational | SieveCapabilities.ExtList;
				if (first) exceptionTests += ",\r\n";
				// Unlike the condition version, this is always wrapped in allof, because
				// exceptions are joined by anyof.
				exceptionTests += "allof(address :count \"eq\" :comparator \"i;ascii-numeric\" [\"to\"] [\"1\"], address :is :all :list \"to\" \"aliases\")";
				first = true;
			}
			if (unlessMeInTo) {
				capabilities |= SieveCapabilities.ExtList;
				if (first) exceptionTests += ",\r\n";
				exceptionTests += "address :is :all :list \"to\" \"aliases\"";
				first = true;
			}
			if (unlessMeInCc) {
				capabilities |= SieveCapabilities.ExtList;
				if (first) exceptionTests += ",\r\n";
				exceptionTests += "address :is :all :list \"cc\" \"aliases\"";
				first = true;
			}
			if (unlessMeInToOrCc) {
				capabilities |= SieveCapabilities.ExtList;
				if (first) exceptionTests += ",\r\n";
				exceptionTests += "anyof(address :is :all :list \"to\" \"aliases\",address :is :all :list \"cc\" \"aliases\")";
				first = true;
			}
			if (unlessMeNotInTo) {
				capabilities |= SieveCapabilities.ExtList;
				if (first) exceptionTests += ",\r\n";
				exceptionTests += "not address :is :all :list \"to\" \"aliases\"";
				first = true;
			}
			if (unlessSentToPeople) {
				if (first) exceptionTests += ",\r\n";
				exceptionTests += "anyof(" + CreateAddressTest("to", unlessSentToPeopleData??Array.Empty<string>(), options) + ", " + CreateAddressTest("cc", unlessSentToPeopleData??Array.Empty<string>(), options) + ")";
				first = true;
			}
			if (unlessWordsInBody) {
				capabilities |= SieveCapabilities.Body;
				if (first) exceptionTests += ",\r\n";
				exceptionTests += "body :contains " + createStringList(this.unlessWordsInBodyData??Array.Empty<string>());
				first = true;
			}
			if (unlessWordsInSubjectOrBody) {
				capabilities |= SieveCapabilities.Body;
				if (first) exceptionTests += ",\r\n";
				var lst = createStringList(this.unlessWordsInSubjectOrBodyData??Array.Empty<string>());
				exceptionTests += "anyof(header :contains \"subject\" " + lst + ", body :contains " + lst + ")";
				first = true;
			}
			if (unlessWordsInHeader) {
				if (first) exceptionTests += ",\r\n";
				exceptionTests += createHeaderQuery(this.unlessWordsInHeaderData??Array.Empty<string>());
				first = true;
			}
			if (unlessWithSize) {
				if (first) exceptionTests += ",\r\n";
				// Always nested in allof, with no UnNatedWhereJustOneOrOthersThrows variant,
				// unlike the condition size test.
				exceptionTests += "allof(size :over " + this.unlessWithSizeMin.ToString() + "K, size :under " + this.unlessWithSizeMax.ToString() + "K)";
				first = true;
			}
			if (unlessHasAttachment) {
				capabilities |= SieveCapabilities.Mime;
				if (first) exceptionTests += ",\r\n";
				exceptionTests += "anyof(header :mime :anychild :param [\"name\"] :contains [\"Content-Type\"] [\"\"], header :mime :anychild :matches [\"Content-Disposition\"] [\"attachment*\"])";
				first = true;
			}

			// build the rule - first statements
			if (markAsRead) {
				capabilities |= SieveCapabilities.Imap4Flags;
				// Sets the IMAP \Seen flag. The C# literal produces \\Seen in the script, which is
				// Sieve's escaped form of one backslash.
				statements += "addflag \"\\\\Seen\";\r\n";
			}
			if (moveToFolder) {
				capabilities |= SieveCapabilities.FileInto;
				var folderDataEscaped = escapeStr(this.moveToFolderData);
				if((options & SieveConversionOptions.IceWarpNoPrefixes) > 0) {
					// Strips the "/UID/" prefix. For "/abc/Inbox/Work", IndexOf("/", 1) returns 4
					// and the result is "Inbox/Work". If no "/" follows the first character,
					// IndexOf returns -1 and the whole string is kept.
					folderDataEscaped = folderDataEscaped.Substring(folderDataEscaped.IndexOf("/", 1) + 1);
				}
				statements += "fileinto \"" + folderDataEscaped + "\";\r\n";
			}
			if (moveCopyToFolder) {
				capabilities |= SieveCapabilities.FileInto | SieveCapabilities.Copy;
				var moveCopyToFolderDataEscaped = escapeStr(moveCopyToFolderData);
				if (options.HasFlag(SieveConversionOptions.IceWarpNoPrefixes)) {
					moveCopyToFolderDataEscaped = moveCopyToFolderDataEscaped.Substring(moveCopyToFolderDataEscaped.IndexOf("/", 1) + 1);
				}
				statements += "fileinto :copy \"" + moveCopyToFolderDataEscaped + "\";\r\n";
			}
			if (deleteMail) {
				capabilities |= SieveCapabilities.FileInto;
				statements += "fileinto \"special://Trash\";\r\n";
			}
			if (permanentlyDeleteMail) {
				statements += "discard;\r\n";
			}
			if (forwardToPeople) {
				// Unless AllowForwardLoop is set, messages carrying the \\SieveRedirectedMessage
				// flag are added as an exception. This runs after the exception section, so first
				// still refers to that list. It also means a forwarding rule that has conditions
				// throws under UnNatedWhereJustOneOrOthersThrows.
				if (!options.HasFlag(SieveConversionOptions.AllowForwardLoop)) {
					if (first) exceptionTests += ",\r\n";
					exceptionTests += "hasflag \"\\\\SieveRedirectedMessage\"";
					first = true;
				}
				capabilities |= SieveCapabilities.Copy;
				// Each address gets its own redirect :copy, so the message is still delivered
				// normally as well as redirected.
				foreach (string addr in this.forwardToPeopleData??Array.Empty<string>())
					statements += "redirect :copy \"" + escapeStr(addr) + "\";\r\n";

			}
			if (forwardToPeopleAsAttachment) {
				if (!options.HasFlag(SieveConversionOptions.AllowForwardLoop)) {
					if (first) exceptionTests += ",\r\n";
					exceptionTests += "hasflag \"\\\\SieveRedirectedMessage\"";
					first = true;
				}
				capabilities |= SieveCapabilities.Copy;
				foreach (string addr in this.forwardToPeopleAsAttachmentData??Array.Empty<string>())
					statements += "redirect :copy :asattachment \"" + escapeStr(addr) + "\";\r\n";
			}
			if (addCategories) {
				var instruction = "addcategory";
				// Under IceWarpUseFlagsOverCategories, categories become IMAP flags set with
				// addflag. Otherwise addcategory is used, and no capability is recorded for it.
				if (options.HasFlag(SieveConversionOptions.IceWarpUseFlagsOverCategories)) {
					capabilities |= SieveCapabilities.Imap4Flags;
					instruction = "addflag";
				}
				foreach (string cat in this.addCategoriesData??Array.Empty<string>())
					statements += instruction + " \"" + escapeStr(cat) + "\";\r\n";
			}
			if (skipNotification) {
				statements += "skipnotification;\r\n";
			}
			if (expandFolder) {
				statements += "expandfolder;\r\n";
			}
			// stop is appended after every other action, so all of them run before processing
			// ends.
			if (terminateProcessing) statements += "stop;\r\n";

			// then tests
			if (tests.Length > 0) {
				// With tests T and exceptions E the result is "if allof(allof(T) ,not anyof(E))
				// {…}". With only E it is "if not anyof(E) {…}". With neither, the bare statements
				// are returned and apply to every message.
				outStr += "if allof(";
				if (exceptionTests.Length > 0) {
					// This option cannot express the nested form, so combining conditions with
					// exceptions throws.
					if(options.HasFlag(SieveConversionOptions.UnNatedWhereJustOneOrOthersThrows))
						throw new ArgumentException("Cannot have conditions and exceptions and not nested tests");
					outStr += "allof(" + tests + ") ,not anyof(" + exceptionTests + ")";
				} else
					outStr += tests;
				outStr += ") {\r\n" + statements + "}";
			} else if (exceptionTests.Length > 0) {
				outStr += "if not anyof(" + exceptionTests + ") {\r\n" + statements + "}";
			} else
				outStr += statements;

			return outStr;
		}

		/// <summary>
		/// Converts keyword criteria into a header test
		/// </summary>
		/// <param name="wordsInHeader"></param>
		/// <returns></returns>
		private string createHeaderQuery(string[] wordsInHeader) {
			// Each entry has the form "Header: value" and is split at its first colon. For
			// example, "X-Priority: 1" gives header :contains "X-Priority" "1". Entries without a
			// colon are skipped. If none remain, the result is "true", a test that always holds.
			var sb = new StringBuilder();

			foreach(var word in wordsInHeader) {
				var separator = word.IndexOf(':');
				if (separator == -1) continue;

				if (sb.Length == 0) sb.Append("anyof(");
				else sb.Append(',');
				sb.Append("header :contains \"");
				sb.Append(escapeStr(word.Substring(0, separator)));
				sb.Append("\" \""); 
				sb.Append(escapeStr(word.Substring(separator + 1).Trim()));
				sb.Append("\"");
			}
			if (sb.Length == 0)
				return "true";
			sb.Append(")");
			return sb.ToString();
		}

		private string CreateIceWarpFromAddress(string[] addresses) {
			// The first address alone chooses the test form. A "*x*" pattern becomes address
			// :contains, with stars trimmed from every entry. A leading star, or a trailing star
			// without the checked escape before it, gives header :matches on From using only the
			// first address, unescaped. Otherwise the whole list is matched exactly with :is. An
			// empty list gives "false".
			var firstAddress = addresses.FirstOrDefault();
			if (firstAddress == null) return "false";
			if (firstAddress.StartsWith('*') && firstAddress.EndsWith('*')) { //IceWarp doesn't support reverse contains query
				return ("address :contains :all from " + createStringList(addresses.Select(a => a.Trim('*')).ToArray()));
			}
			if (firstAddress.StartsWith('*') || (!firstAddress.EndsWith("\\\\*") &&  firstAddress.EndsWith('*'))) //IceWarp specific begins / ends with supports
				return ("header :matches \"from\" \"" + firstAddress + "\"");
			return ("address :is :all from " + createStringList(addresses));
		}

		private string CreateAddressTest(string field, string[] addresses, SieveConversionOptions options) {
			var domainLines = addresses.Where(a => a.StartsWith("@")).ToArray();
			var addressLines = addresses.Where(a => !a.StartsWith("@")).ToArray();

			// This option cannot hold anyof, so a mixed list sends every entry, domains included,
			// to the address test.
			if ((options & SieveConversionOptions.UnNatedWhereJustOneOrOthersThrows) > 0) {
				if (domainLines.Length != 0 && addressLines.Length != 0) {
					domainLines = new string[] { };
					addressLines = addresses;
				}
			}

			var command = ":matches";
			if (options.HasFlag(SieveConversionOptions.IceWarpSpecificCode)) command = ":is";
			if (domainLines.Length != 0 && addressLines.Length != 0)
				return "anyof(address :is :domain \"" + field + "\" " + createStringList(domainLines) + ", address " + command + " :all \"" + field + "\" " + createStringList(addressLines) + ")";
			else if (domainLines.Length != 0)
				return "address :is :domain \"" + field + "\" " + createStringList(domainLines);
			else if (addressLines.Length != 0)
				return "address " + command + " :all \"" + field + "\" " + createStringList(addressLines);
			else return "false";
		}

		private string createStringList(string[] list) {
			// Produces a Sieve string list: entries a and b become ["a", "b"], with the ", " after
			// the last item removed before the closing bracket.
			var sb = new StringBuilder("[");
			foreach (string l in list)
				sb.AppendFormat("\"{0}\", ", escapeStr(l));
			sb.Remove(sb.Length - 2, 2);
			sb.Append(']');
			return sb.ToString();
		}
		private string escapeStr(string str) {
			// Backslashes are doubled before quotes are escaped, so the backslash added for a
			// quote is not doubled again. For example, a"b becomes a\"b and a\b becomes a\\b.
			return str.Replace("\\","\\\\").Replace("\"","\\\"");
		}
		/// <summary>
		/// Text that starts with the utf-16 declaration followed directly by a ComposeRule root is
		/// read with the ComposeRule serializer and cast to UIRule. Anything else is read as a
		/// UIRule document. CheckCharacters = false lets the reader accept characters outside the
		/// XML character range.
		/// </summary>
		public static UIRule Deserialize(string composeRuleXml) {
			using (StringReader textReader = new StringReader(composeRuleXml))
			using (XmlReader xr = XmlReader.Create(textReader, new XmlReaderSettings() { CheckCharacters = false })) {
				if(composeRuleXml.StartsWith("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ComposeRule")) {
					var xsL = new XmlSerializer(typeof(ComposeRule));
					return (UIRule)xsL.Deserialize(xr);
				} else { // Renrivel rule
					var xs = new XmlSerializer(typeof(UIRule));
					return (UIRule)xs.Deserialize(xr);
				}
			}
		}
		/// <summary>
		/// Writes the public fields through XmlSerializer; CanBeEditedInUI and the private Sieve
		/// text are not included. Because StringWriter reports UTF-16, the XML declaration names
		/// utf-16.
		/// </summary>
		public string Serialize() {
			StringWriter textWriter = new StringWriter();
			var xs = new XmlSerializer(typeof(UIRule));
			xs.Serialize(textWriter, this);
			return textWriter.ToString();
		}
	}
}
