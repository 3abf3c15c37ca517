/*
 * Holds one mail filter rule as pairs of on/off flags and data arrays for conditions, actions and
 * exceptions, and converts it in both directions. CreateFromComposer turns a stored rule into a
 * UIRule: a local rule is read from its XML, a Sieve server rule is parsed, and an ExchangeRule is
 * mapped field by field, falling back to a non-editable rule when some part has no field here.
 * ToSieve and ToSieveWithRequiredCapabilities go the other way, building Sieve text from the
 * enabled flags through the private string helpers and collecting the extensions that text needs.
 * Serialize and Deserialize keep the rule as XML.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.Rules;
using RenriVel.Filters.Sieve;
using RenriVel.Protocols.Exchange;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Rule.ZaltaVex;
using RenriVel.Storage.Rule.Sieve;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace RenriVel.Filters.UserRules
{
	/// <summary>
	/// XmlSerializer builds instances through the public parameterless constructor, so every public
	/// field below is part of the stored XML, and a deserialized rule comes back with
	/// CanBeEditedInUI true.
	/// </summary>
	[Serializable]
	public class UIRule
	{
		/// <summary>
		/// Raw Sieve text for a script that did not map to a single rule. When it is set,
		/// ToSieveWithRequiredCapabilities returns it unchanged and reports no capabilities. Being
		/// private, it is not written by XML serialization.
		/// </summary>
		private readonly string unparsableSieveCode;

		/// <summary>
		/// Set only through the private constructor. It is false for stored raw Sieve code and for
		/// server rules that use parts this class cannot hold.
		/// </summary>
		[XmlIgnore]
		public bool CanBeEditedInUI { get; private set; }

		public string name = "";

		public bool active = true;

		public bool dataEntered = false;

		public RuleInvocation invocation;

		#region "Conditions"

		public bool wordsInSubject = false;
		/// <summary>
		/// Each Data array is read only when its flag is true, and it must then hold at least one
		/// entry, because createStringList cannot build an empty list.
		/// </summary>
		public string[] wordsInSubjectData;

		public bool fromPeople = false;
		public string[] fromPeopleData;

		public bool usingAccount = false;
		public string usingAccountData;

		public bool fromMemberOfGroup = false;
		public string fromMemberOfGroupData;

		public bool toMemberOfGroup = false;
		public string toMemberOfGroupData;

		/// <summary>
		/// Written as a test that the To header holds exactly one address and that this address is
		/// in the aliases list.
		/// </summary>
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
		/// <summary>
		/// Entries take the form header:text. The part before the first colon is the header name
		/// and the trimmed rest is the text. createHeaderQuery skips entries that have no colon.
		/// </summary>
		public string[] wordsInHeaderData;

		public bool hasAttachment = false;

		/// <summary>
		/// Sizes are written to Sieve with a K suffix, and -1 marks a bound that is not set. An
		/// ExchangeRule with only a minimum gets int.MaxValue as its maximum, and one with only a
		/// maximum gets 0 as its minimum.
		/// </summary>
		public bool withSize = false;
		public int withSizeMax = -1;
		public int withSizeMin = -1;

		public bool moveToFolder = false;
		/// <summary>
		/// For Sieve server rules this path is prefixed with /ConfigurationUID/ of the mail
		/// account. The RemoveAccountFromMoveFolder option strips that part again when Sieve is
		/// written.
		/// </summary>
		public string moveToFolderData = "";

		public bool moveCopyToFolder = false;
		public string moveCopyToFolderData = "";

		#endregion

		#region "Actions"

		/// <summary>
		/// Written as a fileinto to the special Trash folder, while permanentlyDeleteMail becomes
		/// discard.
		/// </summary>
		public bool deleteMail = false;

		public bool permanentlyDeleteMail = false;

		public bool forwardToPeople = false;
		public string[] forwardToPeopleData;

		public bool forwardToPeopleAsAttachment = false;
		public string[] forwardToPeopleAsAttachmentData;

		public bool markAsRead = false;

		/// <summary>
		/// Becomes stop, written after every other action.
		/// </summary>
		public bool terminateProcessing = false;

		public bool addCategories = false;
		/// <summary>
		/// Written as addcategory actions, or as addflag when the UseAddFlagForCategories option is
		/// set.
		/// </summary>
		public string[] addCategoriesData;
		#endregion

		#region "Exceptions (unless...)"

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
		public int unlessWithSizeMax = -1;
		public int unlessWithSizeMin = -1;

		#endregion

		/// <summary>
		/// When set, a skipnotification action is written just before any stop.
		/// </summary>
		public bool skipNotification;

		/// <summary>
		/// Every constructor chains here, so CanBeEditedInUI is set exactly once.
		/// </summary>
		private UIRule (bool canBeEditedInUI)
		{
			this.CanBeEditedInUI = canBeEditedInUI;
		}

		/// <summary>
		/// Used by XmlSerializer and by the ExchangeRule mapping. The result is editable and has
		/// every flag at its default.
		/// </summary>
		public UIRule () : this (true)
		{
		}

		/// <summary>
		/// The stored code is returned as is by ToSieve, and the rule is not editable. new
		/// UIRule(false) elsewhere binds to the private bool constructor instead: it gives a
		/// non-editable rule with no code, whose Sieve output is an empty string.
		/// </summary>
		public UIRule (string unparsableSieveCode) : this (false)
		{
			this.unparsableSieveCode = unparsableSieveCode;
		}

		/// <summary>
		/// Parses the server rule's Sieve code. If it maps to one rule, folder actions get the
		/// account prefix. Example: folder Inbox/Work with ConfigurationUID abc becomes
		/// /abc/Inbox/Work. The account is the first one bound to the rule whose type has the Mail
		/// flag, and with no such account the path stays as parsed.
		/// </summary>
		private static UIRule CreateFromProtocolRule (SieveServerRule rule)
		{
			var rules = SieveToRuleConvertor
				.ConvertSieveRuleSetToUIRules (rule.SieveCode).ToList ();

			// Several rules from one script cannot be held by one UIRule, so the whole script is
			// kept as raw code.
			if (rules.Count > 1) {
				return new UIRule (rule.SieveCode);
			}

			// First throws if the conversion returned no rules at all.
			var uiRule = rules.First ();

			if (uiRule.moveToFolder || uiRule.moveCopyToFolder) {

				var account = rule.Account.GetBindingAccount<MailAccount> ().Accounts
				          .FirstOrDefault (x => (x.AccountType & MailAccountType.Mail) > 0);

				string folderPrefix = String.Empty;

				if (account != null) {
					folderPrefix = '/' + account.Configuration.ConfigurationUID + '/';
				}

				if (uiRule.moveToFolder) {
					uiRule.moveToFolderData = folderPrefix + uiRule.moveToFolderData;
				}

				if (uiRule.moveCopyToFolder) {
					uiRule.moveCopyToFolderData = folderPrefix + uiRule.moveCopyToFolderData;
				}
			}

			return uiRule;
		}

		/// <summary>
		/// Returns a non-editable empty rule when the server marks the rule unsupported, or when it
		/// uses any condition, action or exception that has no UIRule field. Otherwise fields are
		/// copied one group at a time. The EX routing checks can still return the empty rule part
		/// way through, and the fields copied up to that point are then dropped.
		/// </summary>
		private static UIRule CreateFromProtocolRule (ExchangeRule rule)
		{
			// Built before the checks, but returned only when all of them pass.
			var uiRule = new UIRule ();

			var conditions = rule.ServerRule.Conditions;
			var actions = rule.ServerRule.Actions;
			var exceptions = rule.ServerRule.Exceptions;

			if (rule.ServerRule.IsNotSupported) {
				return new UIRule (false);
			}

			// None of these tests has a UIRule flag, so showing the rule would lose them, and such
			// rules stay read-only.
			if (conditions.ContainsSenderStrings.Any ()
					|| conditions.ContainsRecipientStrings.Any ()
					|| conditions.ContainsHeaderStrings.Any ()
					|| conditions.Importance != null
					|| conditions.Sensitivity != null
					|| conditions.MessageClassifications.Any ()
					|| conditions.FlaggedForAction != null
					|| conditions.IsApprovalRequest
					|| conditions.IsAutomaticForward
					|| conditions.IsAutomaticReply
					|| conditions.IsMeetingRequest
					|| conditions.IsMeetingResponse
					|| conditions.IsEncrypted
					|| conditions.IsNonDeliveryReport
					|| conditions.IsPermissionControlled
					|| conditions.IsReadReceipt
					|| conditions.IsReadReceipt
					|| conditions.IsSigned
					|| conditions.IsVoicemail
					|| (conditions.WithinDateRange.End != null || conditions.WithinDateRange.Start != null)
				) {
				return new UIRule (false);
			}

			if (actions.MarkImportance != null
					|| actions.RedirectToRecipients.Any ()
				) {
				return new UIRule (false);
			}

			// Exceptions are checked against the same list of tests as conditions.
			if (exceptions.ContainsSenderStrings.Any ()
					|| exceptions.ContainsRecipientStrings.Any ()
					|| exceptions.ContainsHeaderStrings.Any ()
					|| exceptions.Importance != null
					|| exceptions.Sensitivity != null
					|| exceptions.MessageClassifications.Any ()
					|| exceptions.FlaggedForAction != null
					|| exceptions.IsApprovalRequest
					|| exceptions.IsAutomaticForward
					|| exceptions.IsAutomaticReply
					|| exceptions.IsMeetingRequest
					|| exceptions.IsMeetingResponse
					|| exceptions.IsEncrypted
					|| exceptions.IsNonDeliveryReport
					|| exceptions.IsPermissionControlled
					|| exceptions.IsReadReceipt
					|| exceptions.IsReadReceipt
					|| exceptions.IsSigned
					|| exceptions.IsVoicemail
					|| (exceptions.WithinDateRange.End != null || exceptions.WithinDateRange.Start != null)
				) {
				return new UIRule (false);
			}

			if (conditions.FromAddresses.Any ()) {
				// Any sender with routing type EX makes the whole rule non-editable. Otherwise
				// only the plain address strings are kept.
				if (conditions.FromAddresses
				    .Any (x => x.RoutingType == "EX")) {
					return new UIRule (false);
				}

				uiRule.fromPeople = true;
				uiRule.fromPeopleData = conditions.FromAddresses
				          .Select (x => x.Address).ToArray ();
			}

			if (conditions.SentToAddresses.Any ()) {
				// Recipients with routing type EX are handled the same way as senders.
				if (conditions.SentToAddresses
				    .Any (x => x.RoutingType == "EX")) {
					return new UIRule (false);
				}

				uiRule.sentToPeople = true;
				uiRule.sentToPeopleData = conditions.SentToAddresses
				          .Select (x => x.Address).ToArray ();
			}

			if (conditions.ContainsSubjectStrings.Any ()) {
				uiRule.wordsInSubject = true;
				uiRule.wordsInSubjectData = conditions.ContainsSubjectStrings.ToArray ();
			}

			if (conditions.ContainsSubjectOrBodyStrings.Any ()) {
				uiRule.wordsInSubjectOrBody = true;
				uiRule.wordsInSubjectOrBodyData = conditions.ContainsSubjectOrBodyStrings.ToArray ();
			}

			if (conditions.ContainsBodyStrings.Any ()) {
				uiRule.wordsInBody = true;
				uiRule.wordsInBodyData = conditions.ContainsBodyStrings.ToArray ();
			}

			// The minimum branch runs first so that the maximum branch can keep a minimum it has
			// already set. Example: a minimum of 100 alone gives 100 to int.MaxValue, a maximum of
			// 500 alone gives 0 to 500, and both give 100 to 500.
			if (conditions.WithinSizeRange.MinimumSize != null) {
				uiRule.withSize = true;
				uiRule.withSizeMax = int.MaxValue;
				uiRule.withSizeMin = conditions.WithinSizeRange.MinimumSize.Value;
			}

			if (conditions.WithinSizeRange.MaximumSize != null) {
				uiRule.withSize = true;
				// -1 means no minimum has been set yet. It becomes 0 so that the Sieve size test
				// gets a real lower bound.
				uiRule.withSizeMin = uiRule.withSizeMin == -1 ? 0 : uiRule.withSizeMin;
				uiRule.withSizeMax = conditions.WithinSizeRange.MaximumSize.Value;
			}

			// These flags are copied directly, so a false value on the server clears them.
			uiRule.meInTo = conditions.SentToMe;
			uiRule.meInCc = conditions.SentCcMe;
			uiRule.meInToOrCc = conditions.SentToOrCcMe;
			uiRule.meNotInTo = conditions.NotSentToMe;
			uiRule.sentOnlyToMe = conditions.SentOnlyToMe;
			uiRule.hasAttachment = conditions.HasAttachments;

			if (actions.MoveToFolder != null) {
				uiRule.moveToFolder = true;
				// The folder is looked up in the account's folder cache by its unique id. If it is
				// not found, the path becomes empty while moveToFolder stays true.
				var folder = rule.Account.FolderCache.GetFolderByUniqueId (actions.MoveToFolder.UniqueId);
				uiRule.moveToFolderData = folder?.Path ?? string.Empty;
			}

			if (actions.CopyToFolder != null) {
				uiRule.moveCopyToFolder = true;
				var folder = rule.Account.FolderCache.GetFolderByUniqueId (actions.CopyToFolder.UniqueId);
				uiRule.moveCopyToFolderData = folder?.Path ?? string.Empty;
			}

			if (actions.AssignCategories.Any ()) {
				uiRule.addCategories = true;
				uiRule.addCategoriesData = actions.AssignCategories.ToArray ();
			}

			if (actions.ForwardToRecipients.Any ()) {
				uiRule.forwardToPeople = true;
				uiRule.forwardToPeopleData = actions.ForwardToRecipients
				          .Select (a => a.Address).ToArray ();
			}

			if (actions.ForwardAsAttachmentToRecipients.Any ()) {
				uiRule.forwardToPeopleAsAttachment = true;
				uiRule.forwardToPeopleAsAttachmentData = actions.ForwardAsAttachmentToRecipients
				          .Select (a => a.Address).ToArray ();
			}

			// Copied directly. The same rule's Sieve output would then hold both a move to Trash
			// and a discard if both are set.
			uiRule.deleteMail = actions.Delete;
			uiRule.permanentlyDeleteMail = actions.PermanentDelete;
			uiRule.markAsRead = actions.MarkAsRead;

			uiRule.terminateProcessing = actions.StopProcessingRules;

			if (exceptions.FromAddresses.Any ()) {
				uiRule.unlessFromPeople = true;
				uiRule.unlessFromPeopleData = exceptions.FromAddresses
				              .Select (x => x.Address).ToArray ();
			}

			if (exceptions.SentToAddresses.Any ()) {
				uiRule.unlessSentToPeople = true;
				uiRule.unlessSentToPeopleData = exceptions.SentToAddresses
				                         .Select (x => x.Address).ToArray ();
			}

			if (exceptions.ContainsSubjectStrings.Any ()) {
				uiRule.unlessWordsInSubject = true;
				uiRule.unlessWordsInSubjectData = exceptions.ContainsSubjectStrings.ToArray ();
			}

			if (exceptions.ContainsSubjectOrBodyStrings.Any ()) {
				uiRule.unlessWordsInSubjectOrBody = true;
				uiRule.unlessWordsInSubjectOrBodyData = exceptions.ContainsSubjectOrBodyStrings.ToArray ();
			}

			if (exceptions.ContainsBodyStrings.Any ()) {
				uiRule.unlessWordsInBody = true;
				uiRule.unlessWordsInBodyData = exceptions.ContainsBodyStrings.ToArray ();
			}

			// Same size handling as for conditions, applied to the exception fields.
			if (exceptions.WithinSizeRange.MinimumSize != null) {
				uiRule.unlessWithSize = true;
				uiRule.unlessWithSizeMax = int.MaxValue;
				uiRule.unlessWithSizeMin = exceptions.WithinSizeRange.MinimumSize.Value;
			}

			if (exceptions.WithinSizeRange.MaximumSize != null) {
				uiRule.unlessWithSize = true;
				uiRule.unlessWithSizeMin = uiRule.unlessWithSizeMin == -1 ? 0 : uiRule.unlessWithSizeMin;
				uiRule.unlessWithSizeMax = exceptions.WithinSizeRange.MaximumSize.Value;
			}

			uiRule.unlessMeInTo = exceptions.SentToMe;
			uiRule.unlessMeInCc = exceptions.SentCcMe;
			uiRule.unlessMeInToOrCc = exceptions.SentToOrCcMe;
			uiRule.unlessMeNotInTo = exceptions.NotSentToMe;
			uiRule.unlessSentOnlyToMe = exceptions.SentOnlyToMe;
			uiRule.unlessHasAttachment = exceptions.HasAttachments;

			return uiRule;
		}

		/// <summary>
		/// Dispatches on the runtime type of the rule. Local rules carry the XML made by Serialize,
		/// and server rules are converted from their protocol form. Any other IRule type throws
		/// NotImplementedException.
		/// </summary>
		public static UIRule CreateFromComposer (IRule rule)
		{
			switch (rule) {
				case LocalRule r:
					return Deserialize (r.ComposeRuleXml);
				case SieveServerRule r:
					return CreateFromProtocolRule (r);
				case ExchangeRule r:
					return CreateFromProtocolRule (r);
				default:
					throw new NotImplementedException ();
			}
		}

		/// <summary>
		/// The require line is built from the capabilities that are gathered while the body is
		/// generated, so the body has to be built first.
		/// </summary>
		public string ToSieve (SieveConversionOptions options = SieveConversionOptions.None)
		{
			string sieveCode = ToSieveWithRequiredCapabilities (options, out SieveCapabilities capabilities);
			return SieveCapabilitiesHelper.GenerateRequireFromCapabilities (capabilities) + sieveCode;
		}

		/// <summary>
		/// Builds the Sieve body without require and reports the needed extensions through
		/// capabilities. Conditions are joined into sieveConditionsPart, exceptions into
		/// sieveExceptions and actions into sieveActions. They are then assembled as if
		/// allof(allof(conditions), not anyof(exceptions)) { actions }. DisableWrapAndsWithAllof
		/// flattens allof groups, EnableMultipleListsInTest allows list arguments and the extension
		/// tests, and UseIsInsteadOfMatchesWithAll changes address matching. It throws for group
		/// tests without EnableMultipleListsInTest.
		/// </summary>
		public string ToSieveWithRequiredCapabilities (SieveConversionOptions options, out SieveCapabilities capabilities)
		{
			// An out parameter must be assigned on every path, including the early return for raw
			// code, which reports no capabilities.
			capabilities = SieveCapabilities.None;

			if (this.unparsableSieveCode != null) {
				return this.unparsableSieveCode;
			}

			// addCondition tells whether the list being built already has an entry, so the
			// separator goes before every entry except the first.
			bool addCondition = false;
			string sieveConditions = "";
			string sieveConditionsPart = "";
			string sieveActions = "";
			string sieveExceptions = "";

			//preparing conditions and exceptions strings
			if (this.wordsInSubject) {
				sieveConditionsPart += "header :contains \"subject\" " + createStringList (this.wordsInSubjectData);
				addCondition = true;
			}

			if (this.fromPeople) {
				if (addCondition)
					sieveConditionsPart += ",\r\n";
				sieveConditionsPart += CreateAddressTest ("from", this.fromPeopleData, options);
				addCondition = true;
			}

			if (this.sentOnlyToMe) {
				// Counting the To addresses needs the relational extension and the ascii-numeric
				// comparator, and the aliases list needs extlists. Both tests must hold. When
				// flattened, they become two entries of the outer allof, which has the same
				// meaning.
				capabilities |= SieveCapabilities.ComparatorAsciiNumeric | SieveCapabilities.Relational | SieveCapabilities.ExtList;

				if (addCondition)
					sieveConditionsPart += ",\r\n";
				string s = "address :count \"eq\" :comparator \"i;ascii-numeric\" [\"to\"] [\"1\"], address :is :all :list \"to\" \"aliases\"";
				if (options.HasFlag (SieveConversionOptions.DisableWrapAndsWithAllof)) {
					sieveConditionsPart += s;
				} else {
					sieveConditionsPart += "allof(" + s + ")";
				}

				addCondition = true;
			}

			if (this.meInTo) {
				capabilities |= SieveCapabilities.ExtList;

				if (addCondition)
					sieveConditionsPart += ",\r\n";
				sieveConditionsPart += "address :is :all :list \"to\" \"aliases\"";
				addCondition = true;
			}

			if (this.meInCc) {
				capabilities |= SieveCapabilities.ExtList;

				if (addCondition)
					sieveConditionsPart += ",\r\n";
				sieveConditionsPart += "address :is :all :list \"cc\" \"aliases\"";
				addCondition = true;
			}

			if (this.meInToOrCc) {
				capabilities |= SieveCapabilities.ExtList;

				if (addCondition)
					sieveConditionsPart += ",\r\n";
				// With list arguments allowed, one test covers both headers. Otherwise an anyof of
				// two tests matches the same mail.
				if (options.HasFlag (SieveConversionOptions.EnableMultipleListsInTest)) {
					sieveConditionsPart += "address :is :all :list [\"to\", \"cc\"] \"aliases\"";
				} else {
					sieveConditionsPart += "anyof(address :is :all :list \"to\" \"aliases\",address :is :all :list \"cc\" \"aliases\")";
				}
				addCondition = true;
			}

			if (this.meNotInTo) {
				capabilities |= SieveCapabilities.ExtList;

				if (addCondition)
					sieveConditionsPart += ",\r\n";
				sieveConditionsPart += "not address :is :all :list \"to\" \"aliases\"";
				addCondition = true;
			}

			if (this.sentToPeople) {
				if (addCondition)
					sieveConditionsPart += ",\r\n";
				// Matches when any listed address appears in To or in Cc.
				sieveConditionsPart += "anyof(" + CreateAddressTest ("to", this.sentToPeopleData, options) + ", " + CreateAddressTest ("cc", this.sentToPeopleData, options) + ")";
				addCondition = true;
			}

			if (this.wordsInBody) {
				capabilities |= SieveCapabilities.Body;

				if (addCondition)
					sieveConditionsPart += ",\r\n";
				sieveConditionsPart += "body :contains " + createStringList (this.wordsInBodyData);
				addCondition = true;
			}

			if (this.wordsInSubjectOrBody) {
				capabilities |= SieveCapabilities.Body;

				if (addCondition)
					sieveConditionsPart += ",\r\n";
				// The same string list feeds both the subject test and the body test.
				string strings = createStringList (this.wordsInSubjectOrBodyData);
				sieveConditionsPart += "anyof(header :contains \"subject\" " + strings + ", body :contains " + strings + ")";
				addCondition = true;
			}

			if (this.wordsInHeader) {
				if (addCondition)
					sieveConditionsPart += ",\r\n";
				// If no entry has a colon, createHeaderQuery returns true, and this condition then
				// always matches.
				sieveConditionsPart += createHeaderQuery (this.wordsInHeaderData);
				addCondition = true;
			}

			if (this.withSize) {
				if (addCondition)
					sieveConditionsPart += ",\r\n";
				if (options.HasFlag (SieveConversionOptions.DisableWrapAndsWithAllof)) {
					// Example: min 100 and max 500 gives size :over 100K, size :under 500K, and
					// both bounds are strict. The flat form depends on the outer allof to join the
					// two tests.
					sieveConditionsPart += "size :over " + this.withSizeMin.ToString () + "K, size :under " + this.withSizeMax.ToString () + "K";
				} else {
					sieveConditionsPart += "allof(size :over " + this.withSizeMin.ToString () + "K, size :under " + this.withSizeMax.ToString () + "K)";
				}

				addCondition = true;
			}

			if (this.hasAttachment) {
				if (addCondition)
					sieveConditionsPart += ",\r\n";
				if (options.HasFlag (SieveConversionOptions.EnableMultipleListsInTest)) {
					// The same flag that allows multiple lists also chooses the ZaltaVex attachment
					// test. Otherwise a MIME header test looks for a named part or a part marked
					// as an attachment.
					capabilities |= SieveCapabilities.ZaltaVexExtensions;
					sieveConditionsPart += "attachment \"\"";
				} else {
					capabilities |= SieveCapabilities.Mime;
					sieveConditionsPart += "anyof(header :mime :anychild :param [\"name\"] :contains [\"Content-Type\"] [\"\"], header :mime :anychild :matches [\"Content-Disposition\"] [\"attachment*\"])";
				}

				addCondition = true;
			}

			if (this.fromMemberOfGroup) {
				if (addCondition)
					sieveConditionsPart += ",\r\n";
				if (!options.HasFlag (SieveConversionOptions.EnableMultipleListsInTest)) {
					// Group membership can only be written with the ZaltaVex extensions, so this
					// option is required. The group name is put in without escapeStr.
					throw new ArgumentOutOfRangeException ("fromMemberOfGroup requires ZaltaVexExtensions");
				}
				capabilities |= SieveCapabilities.ZaltaVexExtensions;
				sieveConditionsPart += "envelope :local :exists :member \"" + this.fromMemberOfGroupData + "\" \"from\" \"\" ";
				addCondition = true;
			}

			if (this.toMemberOfGroup) {
				if (addCondition)
					sieveConditionsPart += ",\r\n";
				if (!options.HasFlag (SieveConversionOptions.EnableMultipleListsInTest)) {
					// Same requirement as the group test on the sender.
					throw new ArgumentOutOfRangeException ("toMemberOfGroup requires ZaltaVexExtensions");
				}
				capabilities |= SieveCapabilities.ZaltaVexExtensions;
				sieveConditionsPart += "envelope :local :exists :member \"" + this.toMemberOfGroupData + "\" \"to\" \"\" ";
				addCondition = true;
			}

			// Reset so that the exception list starts without a separator. From here on it tracks
			// sieveExceptions, which the forwarding actions below also extend.
			addCondition = false;

			if (this.unlessWordsInSubject) {
				sieveExceptions += "header :contains \"subject\" " + createStringList (this.unlessWordsInSubjectData);
				addCondition = true;
			}

			if (this.unlessFromPeople) {
				if (addCondition)
					sieveExceptions += ",\r\n";
				sieveExceptions += CreateAddressTest ("from", this.unlessFromPeopleData, options);
				addCondition = true;
			}

			if (this.unlessSentOnlyToMe) {
				capabilities |= SieveCapabilities.ComparatorAsciiNumeric | SieveCapabilities.Relational | SieveCapabilities.ExtList;

				if (addCondition)
					sieveExceptions += ",\r\n";
				// Always wrapped here, because inside the not anyof of exceptions two flat entries
				// would mean either test rather than both.
				sieveExceptions += "allof(address :count \"eq\" :comparator \"i;ascii-numeric\" [\"to\"] [\"1\"], address :is :all :list \"to\" \"aliases\")";

				addCondition = true;
			}

			if (this.unlessMeInTo) {
				capabilities |= SieveCapabilities.ExtList;

				if (addCondition)
					sieveExceptions += ",\r\n";
				sieveExceptions += "address :is :all :list \"to\" \"aliases\"";
				addCondition = true;
			}

			if (this.unlessMeInCc) {
				capabilities |= SieveCapabilities.ExtList;

				if (addCondition)
					sieveExceptions += ",\r\n";
				sieveExceptions += "address :is :all :list \"cc\" \"aliases\"";
				addCondition = true;
			}

			if (this.unlessMeInToOrCc) {
				capabilities |= SieveCapabilities.ExtList;

				if (addCondition)
					sieveExceptions += ",\r\n";
				sieveExceptions += "anyof(address :is :all :list \"to\" \"aliases\",address :is :all :list \"cc\" \"aliases\")";
				addCondition = true;
			}

			if (this.unlessMeNotInTo) {
				capabilities |= SieveCapabilities.ExtList;

				if (addCondition)
					sieveExceptions += ",\r\n";
				sieveExceptions += "not address :is :all :list \"to\" \"aliases\"";
				addCondition = true;
			}

			if (this.unlessSentToPeople) {
				if (addCondition)
					sieveExceptions += ",\r\n";
				sieveExceptions += "anyof(" + CreateAddressTest ("to", this.unlessSentToPeopleData, options) + ", " + CreateAddressTest ("cc", this.unlessSentToPeopleData, options) + ")";
				addCondition = true;
			}

			if (this.unlessWordsInBody) {
				capabilities |= SieveCapabilities.Body;

				if (addCondition)
					sieveExceptions += ",\r\n";

				sieveExceptions += "body :contains " + createStringList (this.unlessWordsInBodyData);
				addCondition = true;
			}

			if (this.unlessWordsInSubjectOrBody) {
				capabilities |= SieveCapabilities.Body;

				if (addCondition)
					sieveExceptions += ",\r\n";
				string strings = createStringList (this.unlessWordsInSubjectOrBodyData);
				sieveExceptions += "anyof(header :contains \"subject\" " + strings + ", body :contains " + strings + ")";
				addCondition = true;
			}

			if (this.unlessWordsInHeader) {
				if (addCondition)
					sieveExceptions += ",\r\n";
				sieveExceptions += createHeaderQuery (this.unlessWordsInHeaderData);
				addCondition = true;
			}

			if (this.unlessWithSize) {
				if (addCondition)
					sieveExceptions += ",\r\n";
				// Wrapped whatever the options are, for the same reason as the single-recipient
				// exception: a flat pair inside anyof would mean either bound.
				sieveExceptions += "allof(size :over " + this.unlessWithSizeMin.ToString () + "K, size :under " + this.unlessWithSizeMax.ToString () + "K)";
				addCondition = true;
			}

			if (this.unlessHasAttachment) {
				// Exceptions always use the MIME form of the attachment test, whatever the
				// options.
				capabilities |= SieveCapabilities.Mime;

				if (addCondition)
					sieveExceptions += ",\r\n";
				sieveExceptions += "anyof(header :mime :anychild :param [\"name\"] :contains [\"Content-Type\"] [\"\"], header :mime :anychild :matches [\"Content-Disposition\"] [\"attachment*\"])";
				addCondition = true;
			}

			//preparing actions part

			if (markAsRead) {
				capabilities |= SieveCapabilities.Imap4Flags;
				// The C# literal produces addflag "\\Seen" in Sieve, and Sieve reads the escaped
				// backslash as a single one, giving the flag \Seen.
				sieveActions += "addflag \"\\\\Seen\";\r\n";
			}

			if (moveToFolder) {
				capabilities |= SieveCapabilities.FileInto;
				var escapedFolder = escapeStr (moveToFolderData);
				// Drops everything up to and including the second slash, so /abc/Inbox/Work
				// becomes Inbox/Work. The search starts at index 1 to skip the leading slash. With
				// no second slash, IndexOf gives -1 and the whole path is kept.
				if ((options & SieveConversionOptions.RemoveAccountFromMoveFolder) != 0) {
					//only if we are sure it seems like account
					escapedFolder = escapedFolder.Substring (escapedFolder.IndexOf ("/", 1) + 1);
				}
				sieveActions += "fileinto \"" + escapedFolder + "\";\r\n";
			}

			if (moveCopyToFolder) {
				capabilities |= SieveCapabilities.FileInto | SieveCapabilities.Copy;
				var escapedFolder = escapeStr (moveCopyToFolderData);
				// Same stripping as for moveToFolder.
				if (options.HasFlag (SieveConversionOptions.RemoveAccountFromMoveFolder)) {
					//only if we are sure it seems like account
					escapedFolder = escapedFolder.Substring (escapedFolder.IndexOf ("/", 1) + 1);
				}
				sieveActions += "fileinto :copy \"" + escapedFolder + "\";\r\n";
			}

			if (deleteMail) {
				capabilities |= SieveCapabilities.FileInto;
				sieveActions += "fileinto \"special://Trash\";\r\n";
			}

			if (permanentlyDeleteMail) {
				sieveActions += "discard;\r\n";
			}

			if (forwardToPeople) {
				// Unless loop prevention is turned off, messages carrying the
				// SieveRedirectedMessage flag become an exception, which exempts them from the
				// whole rule and not just from the forward. With DisableWrapAndsWithAllof and any
				// condition, this added exception makes the assembly below throw.
				if (!options.HasFlag (SieveConversionOptions.DisableLoopPrevention)) {
					if (addCondition)
						sieveExceptions += ",\r\n";
					sieveExceptions += "hasflag \"\\\\SieveRedirectedMessage\"";
					addCondition = true;
				}
				capabilities |= SieveCapabilities.Copy;
				// Each address gets its own redirect. :copy keeps the implicit keep that a plain
				// redirect would cancel.
				foreach (string s in this.forwardToPeopleData) {
					sieveActions += "redirect :copy \"" + escapeStr (s) + "\";\r\n";
				}
			}

			if (forwardToPeopleAsAttachment) {
				if (!options.HasFlag (SieveConversionOptions.DisableLoopPrevention)) {
					if (addCondition)
						sieveExceptions += ",\r\n";
					sieveExceptions += "hasflag \"\\\\SieveRedirectedMessage\"";
					addCondition = true;
				}
				capabilities |= SieveCapabilities.Copy;
				foreach (string s in this.forwardToPeopleAsAttachmentData) {
					sieveActions += "redirect :copy :asattachment \"" + escapeStr (s) + "\";\r\n";
				}
			}

			if (addCategories) {
				string action = "addcategory";
				// With this option each category is set as an IMAP flag of the same name.
				// Otherwise addcategory is written and no capability is recorded for it.
				if ((options & SieveConversionOptions.UseAddFlagForCategories) != 0) {
					capabilities |= SieveCapabilities.Imap4Flags;
					action = "addflag";
				}
				foreach (string category in this.addCategoriesData) {
					sieveActions += action + " \"" + escapeStr (category) + "\";\r\n";
				}
			}

			if (this.skipNotification) {
				sieveActions += "skipnotification;\r\n";
			}

			// Appended after all other actions so that they still run before processing stops.
			if (this.terminateProcessing) {
				sieveActions += "stop;\r\n";
			}

			//create the whole rule
			if (sieveConditionsPart.Length > 0) {
				// Example: a subject test, a from test and one exception give if
				// allof(allof(subject, from) ,not anyof(exception)) { actions }. With no
				// exceptions, the conditions sit directly in the outer allof.
				sieveConditions += "if allof(";
				if (sieveExceptions.Length > 0) {
					if (options.HasFlag(SieveConversionOptions.DisableWrapAndsWithAllof)) {
						// The flat form cannot place the negated exception group next to the
						// conditions, so this combination is rejected.
						throw new ArgumentException ("Cannot have conditions and exceptions and not nested tests");
					}
					sieveConditions += "allof(" + sieveConditionsPart + ") ,not anyof(" + sieveExceptions + ")";
				} else {
					sieveConditions += sieveConditionsPart;
				}
				sieveConditions += ") {\r\n" + sieveActions + "}";
			} else {
				if (sieveExceptions.Length > 0) {
					// With no conditions, the actions apply to all mail except the exceptions.
					// With neither, the actions stand alone, and with nothing enabled the result
					// is an empty string.
					sieveConditions += "if not anyof(" + sieveExceptions + ") {\r\n" + sieveActions + "}";
				} else {
					sieveConditions += sieveActions;
				}
			}

			return sieveConditions;
		}

		/// <summary>
		/// Builds an anyof of header :contains tests, splitting each entry at its first colon and
		/// trimming only the text part. Example: X-Spam: yes gives header :contains "X-Spam" "yes".
		/// Tests are joined by bare commas, and when no entry qualifies the result is true.
		/// </summary>
		private string createHeaderQuery (string[] wordsInHeader)
		{
			var queryBuilder = new StringBuilder ();
			foreach (var pair in wordsInHeader) {
				var index = pair.IndexOf (':'); //where's the header
				if (index != -1) {
					if (queryBuilder.Length == 0) {
						queryBuilder.Append ("anyof(");
					} else {
						queryBuilder.Append (',');
					}

					queryBuilder.Append ("header :contains \"");
					queryBuilder.Append (escapeStr (pair.Substring (0, index)));
					queryBuilder.Append ("\" \"");
					queryBuilder.Append (escapeStr (pair.Substring (index + 1).Trim ()));
					queryBuilder.Append ("\"");
				}
			}

			if (queryBuilder.Length == 0) {
				return "true";
			}

			queryBuilder.Append (")");
			return queryBuilder.ToString ();
		}

		/// <param name="field">Address header name such as "from", "to" or "cc".</param>
		/// <param name="addresses">Addresses which can be exact-matched or, in case the address starts with '@', just domain matched.</param>
		/// <param name="options">Options.</param>
		/// <returns>Test which evaluates to true only in case the condition matches the field contents.</returns>
		private string CreateAddressTest (string field, string[] addresses, SieveConversionOptions options)
		{
			// Entries are split by a leading @, and each one keeps its @ when written.
			string[] domainsAddresses = addresses.Where (a => a.StartsWith ("@")).ToArray ();
			string[] addressesAddresses = addresses.Where (a => !a.StartsWith ("@")).ToArray ();

			//If we are not allowed to wrap tests then use a single mixed list
			if ((options & SieveConversionOptions.DisableWrapAndsWithAllof) != 0) {
				// Without wrapping, an anyof cannot be used. So a mix of both kinds is sent as one
				// full-address list that includes the @ entries, while a single kind keeps its own
				// test.
				bool singleMixedList = domainsAddresses.Length > 0 && addressesAddresses.Length > 0;
				if (singleMixedList) {
					domainsAddresses = new string[0];
					addressesAddresses = addresses;
				}
			}

			// With :matches the entries may carry * and ? wildcards. UseIsInsteadOfMatchesWithAll
			// switches to exact comparison.
			string mode = ":matches";
			if (options.HasFlag (SieveConversionOptions.UseIsInsteadOfMatchesWithAll)) {
				mode = ":is";
			}

			if (domainsAddresses.Length != 0 && addressesAddresses.Length != 0) {
				return "anyof(address :is :domain \"" + field + "\" " + createStringList (domainsAddresses) + ", address " + mode + " :all \"" + field + "\" " + createStringList (addressesAddresses) + ")";
			}

			//no need to run anyof when there is single list to run
			if (domainsAddresses.Length != 0) {
				return "address :is :domain \"" + field + "\" " + createStringList (domainsAddresses);
			}

			if (addressesAddresses.Length != 0) {
				return "address " + mode + " :all \"" + field + "\" " + createStringList (addressesAddresses);
			}

			// Reached only with an empty address array, so an empty list never matches.
			return "false";
		}

		/// <summary>
		/// Produces a Sieve list such as ["a", "b"] by appending each escaped entry followed by a
		/// comma and space, then removing the last two characters. It needs at least one entry:
		/// with none, Remove gets a negative start and throws.
		/// </summary>
		private string createStringList (string[] list)
		{
			var sb = new StringBuilder ("[");
			foreach (string s in list) {
				sb.AppendFormat ("\"{0}\", ", escapeStr (s));
			}
			//remove last comma
			sb.Remove (sb.Length - 2, 2);
			sb.Append (']');
			return sb.ToString ();
		}

		/// <summary>
		/// Backslashes are doubled before quotes are escaped, so the backslash added before a quote
		/// is not doubled again. Example: a"b becomes a\"b.
		/// </summary>
		private string escapeStr (string str)
		{
			return str.Replace ("\\", "\\\\").Replace ("\"", "\\\"");
		}

		#region "Serialization and deserialization"

		/// <summary>
		/// Picks the serializer from how the text begins. A utf-16 declaration, CRLF and a
		/// ComposeRule root are read as ComposeRule, and anything else is read as UIRule, with an
		/// exact match including the line break. Character checking is off, so characters that are
		/// invalid in XML do not stop reading.
		/// </summary>
		public static UIRule Deserialize (string composeRuleXml)
		{
			using (var sr = new StringReader (composeRuleXml))
			using (var reader = XmlReader.Create (sr, new XmlReaderSettings {
				// https://stackoverflow.com/questions/35019146/bogus-invalidcharacter-in-xmlcharacters-hasfilechar-when-trying-to-read-xml-fil
				CheckCharacters = false
			})) {

				UIRule rule;

				if (composeRuleXml.StartsWith ("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ComposeRule")) {
					var serializer = new XmlSerializer (typeof (ComposeRule));
					rule = (UIRule) serializer.Deserialize (reader);
				} else {
					var serializer = new XmlSerializer (typeof (UIRule));
					rule = (UIRule) serializer.Deserialize (reader);
				}

				return rule;
			}
		}

		/// <summary>
		/// StringWriter reports UTF-16, so the output starts with a utf-16 declaration. Its root is
		/// UIRule, so Deserialize reads it with the UIRule serializer.
		/// </summary>
		public string Serialize ()
		{
			using (var sw = new StringWriter ()) {
				var serializer = new XmlSerializer (typeof (UIRule));
				serializer.Serialize (sw, this);
				return sw.ToString ();
			}
		}

		#endregion
	}
}
