using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.Rules;
using RenriVel.ErrorReporter;
using RenriVel.Filters.Sieve;
using RenriVel.Filters.UI;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.MSGraph;
using RenriVel.Resources.Filters;
using RenriVel.Utils.Text;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using RenriVel.Storage.Rule;
using RenriVel.HtmlConversion;
using RenriVel.Storage.Application;
using MatchType = RenriVel.Filters.UI.MatchType;

namespace RenriVel.Filters.UserRules
{
    /// <summary>
    /// Mutable rule model whose lowercase public fields are the editable state. Each condition,
    /// action or exception is a bool switch, usually paired with a *Data field that holds its
    /// arguments. A switch whose data is null or empty is still honoured. The preview then shows a
    /// generic keyword, and the Sieve generator emits false, true or an empty list, depending on
    /// the test. Instances built by the non-editable constructors carry just the name, the active
    /// flag and the field defaults.
    /// </summary>
    public class UIRule
    {
        /// <summary>
        /// Only read from and written to XML in this class; no code shown here consults it
        /// otherwise.
        /// </summary>
        public bool dataEntered;

        /// <summary>
        /// Written only when non-null, so a document without this element leaves it null after
        /// loading.
        /// </summary>
        public string originalAccountId;

        /// <summary>
        /// Chooses how conditions combine. True wraps them in Sieve anyof and joins the preview
        /// with the localized or; false uses allof and the localized and. Exceptions are not
        /// affected: they are always combined with anyof under not in Sieve, and with or in the
        /// preview.
        /// </summary>
        public bool matchAnyConditions;

        public bool wordsInSubject;

        /// <summary>
        /// Encoded match values (see EncodeValue). The first entry's marker sets the match type for
        /// the whole array in the Sieve output. For example, ["*sale*", "*offer*"] becomes header
        /// :contains "subject" ["sale", "offer"].
        /// </summary>
        public string[] wordsInSubjectData;

        public bool fromPeople;

        /// <summary>
        /// Encoded address patterns, tested against both the from and sender headers. A first entry
        /// starting with ! switches the whole array to a negated test. Entries whose parsed match
        /// type is Domain are grouped into an address :domain test.
        /// </summary>
        public string[] fromPeopleData;

        public bool usingAccount;

        /// <summary>
        /// Account id passed to the getAccountById callback when the preview is built. If the
        /// lookup returns null, the preview shows the generic account word instead.
        /// </summary>
        public string usingAccountData;

        public bool fromMemberOfGroup;

        /// <summary>
        /// Group name inserted as-is between the quotes of an envelope :member test. ToSieve
        /// produces that test only with the UseIceWarpExtensions option. In the preview, a null
        /// value shows the generic group word.
        /// </summary>
        public string fromMemberOfGroupData;

        public bool toMemberOfGroup;

        public string toMemberOfGroupData;

        /// <summary>
        /// The address-book switches come in in/not-in pairs per header (from, to, cc, to-or-cc).
        /// Each becomes an ext-list address test against the list named by AddressBookExtListName,
        /// and each needs the ExtList and EmExtensions capabilities.
        /// </summary>
        public bool fromInAddressBook;

        public bool fromNotInAddressBook;

        public bool toInAddressBook;

        public bool toNotInAddressBook;

        public bool ccInAddressBook;

        public bool ccNotInAddressBook;

        public bool toOrCcInAddressBook;

        public bool toOrCcNotInAddressBook;

        /// <summary>
        /// True when the To header holds exactly one address and that address is one of the user's
        /// aliases. ToSieve expresses this as an address :count test combined with an aliases list
        /// test.
        /// </summary>
        public bool sentOnlyToMe;

        public bool meInTo;

        public bool meInCc;

        /// <summary>
        /// With UseIceWarpExtensions, one address test covers both headers; otherwise two tests are
        /// wrapped in anyof.
        /// </summary>
        public bool meInToOrCc;

        public bool meNotInTo;

        public bool meNotInCc;

        public bool meNotInToOrCc;

        public bool meInFrom;

        public bool meNotInFrom;

        public bool toPeople;

        public string[] toPeopleData;

        public bool ccPeople;

        public string[] ccPeopleData;

        public bool recipients;

        /// <summary>
        /// Encoded address patterns matched against To and Cc together. The ExchangeRule and
        /// MSGraphRule converters fill it either from contains-strings wrapped as *text* or from
        /// plain addresses, never both, because rules that have both are rejected first.
        /// </summary>
        public string[] recipientsData;

        public bool wordsInBody;

        public string[] wordsInBodyData;

        public bool wordsInSubjectOrBody;

        public string[] wordsInSubjectOrBodyData;

        public bool wordsInHeader;

        /// <summary>
        /// Entries of the form Name:value, encoded like the other text data. When the Sieve test is
        /// built, entries without a colon are skipped and the first entry sets the match type.
        /// </summary>
        public string[] wordsInHeaderData;

        public bool hasAttachment;

        public bool hasNoAttachment;

        public bool withSize;

        /// <summary>
        /// Size bounds written into Sieve size tests with the K multiplier; -1 means no bound. The
        /// ExchangeRule and MSGraphRule converters turn a missing maximum into int.MaxValue and a
        /// missing minimum into 0, so the preview can show a range.
        /// </summary>
        public int withSizeMax = -1;

        public int withSizeMin = -1;

        public bool isRead;

        public bool isUnread;

        public bool withDate;

        /// <summary>
        /// Dates are compared by day. XML keeps only yyyy-MM-dd, the Sieve test compares the date
        /// part of the Date header, and the preview shows the value converted to local time.
        /// </summary>
        public DateTime? withDateIs;

        public DateTime? withDateIsNot;

        public DateTime? withDateBefore;

        public DateTime? withDateAfter;

        public bool withAgeInDays;

        /// <summary>
        /// Day counts, with -1 meaning unset. Equal non-negative bounds collapse to an exact-age
        /// test; otherwise each set bound becomes its own over or under test.
        /// </summary>
        public int withAgeInDaysMax = -1;

        public int withAgeInDaysMin = -1;

        public bool hasCategory;

        /// <summary>
        /// Category names passed as a Sieve string list to hascategory. This test throws unless
        /// EmExtensions is among the conversion options.
        /// </summary>
        public string[] hasCategoryData;

        public bool hasClassification;

        /// <summary>
        /// Null leaves out the positive classification test. A non-null array, even an empty one,
        /// produces a hasclassification test with lower-case enum names. WriteXml always writes
        /// this element, so a null array reads back as an empty array.
        /// </summary>
        public MailClassification[] hasClassificationData;

        /// <summary>
        /// Handled like hasClassificationData, but emitted under not. Both arrays can be set at
        /// once, giving two tests separated by a comma.
        /// </summary>
        public MailClassification[] doesntHaveClassificationData;

        public bool isInvitation;

        public bool isNotInvitation;

        public bool isImportant;

        public bool isLowImportance;

        public bool moveToFolder;

        /// <summary>
        /// Folder path. The converters for Sieve-based and Gdata server rules prefix it with a
        /// slash, the account configuration UID and another slash. ToSieve can strip that segment
        /// again with RemoveAccountIdFromFolderPath. An empty value means no fileinto is written.
        /// </summary>
        public string moveToFolderData = "";

        public bool moveCopyToFolder;

        public string moveCopyToFolderData = "";

        public bool deleteMail;

        public bool permanentlyDeleteMail;

        public bool forwardToPeople;

        /// <summary>
        /// Plain addresses, each written as its own redirect :copy command. They are escaped for
        /// Sieve but, unlike condition data, not decoded.
        /// </summary>
        public string[] forwardToPeopleData;

        public bool forwardToPeopleAsAttachment;

        public string[] forwardToPeopleAsAttachmentData;

        public bool markAsFlagged;

        public bool pin;

        public bool archive;

        public bool moveToJunk;

        public bool addNote;

        /// <summary>
        /// Note text. When it is null, ToSieve writes no addnote command even if addNote is set,
        /// and the preview shows the generic note word.
        /// </summary>
        public string addNoteData;

        public bool markAsRead;

        public bool terminateProcessing;

        public bool addCategories;

        /// <summary>
        /// Category names. They are written as addcategory commands, or as IMAP flags inside one
        /// addflag list when UseIceWarpExtensions is set.
        /// </summary>
        public string[] addCategoriesData;

        public bool removeCategories;

        public string[] removeCategoriesData;

        public bool hideCategories;

        public string[] hideCategoriesData;

        public bool playSound;

        public string playSoundData;

        public bool prefixSubject;

        public string prefixSubjectData;

        public bool postfixSubject;

        public string postfixSubjectData;

        /// <summary>
        /// The unless* fields mirror their condition counterparts but form the exception list. In
        /// Sieve they are combined under not anyof, and in the preview they are joined with or.
        /// </summary>
        public bool unlessWordsInSubject;

        public string[] unlessWordsInSubjectData;

        public bool unlessFromPeople;

        public string[] unlessFromPeopleData;

        public bool unlessSentOnlyToMe;

        public bool unlessMeInTo;

        public bool unlessMeInCc;

        public bool unlessMeInToOrCc;

        public bool unlessMeNotInTo;

        public bool unlessToPeople;

        public string[] unlessToPeopleData;

        public bool unlessCcPeople;

        public string[] unlessCcPeopleData;

        public bool unlessRecipients;

        public string[] unlessRecipientsData;

        public bool unlessWordsInBody;

        public string[] unlessWordsInBodyData;

        public bool unlessWordsInSubjectOrBody;

        public string[] unlessWordsInSubjectOrBodyData;

        public bool unlessWordsInHeader;

        public string[] unlessWordsInHeaderData;

        public bool unlessHasAttachment;

        public bool unlessHasNoAttachment;

        public bool unlessWithSize;

        /// <summary>
        /// Exception size bounds, with the same -1 meaning as withSizeMax. When both bounds are
        /// set, their Sieve test is always wrapped in allof.
        /// </summary>
        public int unlessWithSizeMax = -1;

        public int unlessWithSizeMin = -1;

        public bool skipNotification;

        public bool expandFolder;

        /// <summary>
        /// List name used in ext-list address tests for the address-book conditions, as opposed to
        /// the aliases list used by the me-in tests.
        /// </summary>
        internal const string AddressBookExtListName = "addressbook";

        /// <summary>
        /// False for rules built from unparsable Sieve text or from server rules the converters
        /// could not map; it is set only by the constructors. WriteXml does not write it, so rules
        /// read by Deserialize through the parameterless constructor get true.
        /// </summary>
        [XmlIgnore]
        public bool CanBeEditedInUI { get; private set; }

        /// <summary>
        /// Verbatim Sieve text of a rule that could not be parsed into fields. When set,
        /// ToSieveWithRequiredCapabilities returns it unchanged instead of generating code.
        /// </summary>
        readonly string unparsableSieveCode;

        public static int SieveCodeVersion { get { return 4; } }

        /// <summary>
        /// Layout version that WriteXml stamps. Documents read with a lower version are migrated by
        /// MigrateV1DataIfNeeded.
        /// </summary>
        const int CurrentXmlVersion = 2;

        /// <summary>
        /// Defaults to CurrentXmlVersion. ReadXml resets it to 1 before reading, so a document
        /// without this element counts as version 1.
        /// </summary>
        public int xmlVersion = CurrentXmlVersion;

        public string name = "";

        public bool active = true;

        /// <summary>
        /// Flags for when the rule runs. Several can be combined; the preview lists them joined by
        /// or. The usingAccount preview treats only the exact OnReceive value as received.
        /// </summary>
        public RuleInvocation invocation = RuleInvocation.OnReceive;

        /// <summary>
        /// Shared by all constructors. The CanBeEditedInUI setter is private, so the value chosen
        /// here stays fixed unless code in this class changes it.
        /// </summary>
        private UIRule(string name, bool active, bool canBeEditedInUI)
        {
            this.name = name;
            this.active = active;
            CanBeEditedInUI = canBeEditedInUI;
        }

        /// <summary>
        /// Editable, empty, active rule. Deserialize fills this kind of instance through ReadXml
        /// when the root element is not ComposeRule.
        /// </summary>
        public UIRule() : this(string.Empty, true, canBeEditedInUI: true)
        {
        }

        /// <summary>
        /// Wraps Sieve text that did not produce exactly one UI rule. The rule is not editable, and
        /// ToSieve returns the text as given.
        /// </summary>
        public UIRule(string name, bool active, string unparsableSieveCode) : this(name, active, false)
        {
            this.unparsableSieveCode = unparsableSieveCode;
        }

        /// <summary>
        /// Derives a plain-text name from the full preview. The HTML is built into a cached
        /// builder, line breaks are turned into spaces so entries do not run together, and the text
        /// is converted to plain text without links and trimmed. GetStringAndRelease returns the
        /// builder to the cache, so nothing may use it after that call.
        /// </summary>
        public string BuildDefaultName(IServerRulesAccount account, Func<string, IAccount> getAccountById, Func<string, string> getFolderName, Func<string, string> localizeCategoryName)
        {
            StringBuilder builder = StringBuilderCache.Acquire();
            BuildRulePreviewHtml(account, builder, getAccountById, getFolderName, localizeCategoryName);
            builder.Replace("<br>", " ");
            return HtmlConversion.HtmlConversion.MakePlainTextWithoutLinks(StringBuilderCache.GetStringAndRelease(builder)).Trim();
        }

        /// <summary>
        /// Appends the whole preview in a fixed order: the invocation sentence, then conditions,
        /// actions and exceptions. The callbacks supply account lookup, folder names and localized
        /// category names. Folder paths, account names and list values are HTML-escaped before
        /// insertion.
        /// </summary>
        public void BuildRulePreviewHtml(IServerRulesAccount account, StringBuilder data, Func<string, IAccount> getAccountById, Func<string, string> getFolderName, Func<string, string> localizeCategoryName)
        {
            data.AppendFormat(Base.AfterMessageHasBeen, BuildInvocationText());

            BuildRuleConditions(data, getAccountById);
            BuildRuleActions(account, data, getFolderName, localizeCategoryName);
            BuildRuleExceptions(data);
        }

        /// <summary>
        /// Turns each set invocation flag into a localized phrase and joins the phrases with the
        /// localized or. For example, OnReceive plus Manual gives the received phrase, or, then the
        /// manually-run phrase. When no recognised flag is set, the received phrase is used.
        /// </summary>
        string BuildInvocationText()
        {
            List<string> invocations = new List<string>();

            if (invocation.HasFlag(RuleInvocation.OnReceive))
            {
                invocations.Add(Base.RuleTextReceived);
            }

            if (invocation.HasFlag(RuleInvocation.OnSend))
            {
                invocations.Add(Base.RuleTextSent);
            }

            if (invocation.HasFlag(RuleInvocation.OnArchive))
            {
                invocations.Add(Base.RuleTextArchived);
            }

            if (invocation.HasFlag(RuleInvocation.Manual))
            {
                invocations.Add(Base.RuleTextManuallyRun);
            }

            if (invocation.HasFlag(RuleInvocation.Every10Minutes))
            {
                invocations.Add(Base.RuleTextEvery10Minutes);
            }

            if (invocations.Count > 0)
            {
                return string.Join(" " + Base.RuleTextOr + " ", invocations);
            }

            return Base.RuleTextReceived;
        }

        /// <summary>
        /// These three public wrappers expose the section builders on their own, so a caller can
        /// render conditions, actions or exceptions separately into its own builder.
        /// </summary>
        public void BuildRuleConditionsPreviewHtml(StringBuilder data, Func<string, IAccount> getAccountById)
        {
            BuildRuleConditions(data, getAccountById);
        }

        public void BuildRuleActionsPreviewHtml(IServerRulesAccount account, StringBuilder data, Func<string, string> getFolderName, Func<string, string> localizeCategoryName)
        {
            BuildRuleActions(account, data, getFolderName, localizeCategoryName);
        }

        public void BuildRuleExceptionsPreviewHtml(StringBuilder data)
        {
            BuildRuleExceptions(data);
        }

        /// <summary>
        /// Appends one preview entry per set action switch, in a fixed order, joined by the
        /// localized and. doOperator becomes true after the first entry, so the joiner goes only
        /// between entries and never before the first one.
        /// </summary>
        private void BuildRuleActions(IServerRulesAccount account, StringBuilder data, Func<string, string> getFolderName, Func<string, string> localizeCategoryName)
        {
            bool doOperator = false;
            void AppendConditionOperator()
            {
                if (doOperator)
                {
                    data.Append(" ");
                    data.Append(Base.RuleTextAnd);
                    data.Append(" ");
                }
            }

            if (moveToFolder)
            {
                AppendConditionOperator();

                data.Append(Base.RuleActionMoveToFolderPrefix);

                // A folder id that getFolderName cannot resolve, or an empty one, shows the
                // generic folder word instead of the raw id.
                if (!string.IsNullOrEmpty(moveToFolderData))
                {
                    string? folderPath = getFolderName(moveToFolderData);
                    if (folderPath != null)
                    {
                        data.Append(HtmlConversion.HtmlConversion.HtmlEscape(folderPath));
                    }
                    else
                    {
                        data.Append(Base.RuleTextFolder);
                    }
                }
                else
                {
                    data.Append(Base.RuleTextFolder);
                }

                data.Append("<br>");

                doOperator = true;
            }

            if (moveCopyToFolder)
            {
                AppendConditionOperator();

                data.Append(Base.RuleActionMakeCopyToFolderPrefix);

                if (!string.IsNullOrEmpty(moveCopyToFolderData))
                {
                    string? folderPath = getFolderName(moveCopyToFolderData);
                    if (folderPath != null)
                    {
                        data.Append(HtmlConversion.HtmlConversion.HtmlEscape(folderPath));
                    }
                    else
                    {
                        data.Append(Base.RuleTextFolder);
                    }
                }
                else
                {
                    data.Append(Base.RuleTextFolder);
                }

                data.Append("<br>");

                doOperator = true;
            }

            if (deleteMail)
            {
                AppendConditionOperator();

                data.Append(Base.RuleTextDelete);
                data.Append("<br>");

                doOperator = true;
            }

            if (permanentlyDeleteMail)
            {
                AppendConditionOperator();

                data.Append(Base.RuleTextDeletePermanently);
                data.Append("<br>");

                doOperator = true;
            }

            if (archive)
            {
                AppendConditionOperator();

                data.Append(Base.RuleActionArchive + "<br>");

                doOperator = true;
            }

            if (moveToJunk)
            {
                AppendConditionOperator();

                data.Append(Base.RuleActionMoveToJunk + "<br>");

                doOperator = true;
            }

            if (forwardToPeople)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleActionForwardTo, CreateListOrKeyword(forwardToPeopleData, Base.RuleTextPeople));

                doOperator = true;
            }

            if (forwardToPeopleAsAttachment)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleActionForwardToAsAttachment, CreateListOrKeyword(forwardToPeopleAsAttachmentData, Base.RuleTextPeople));

                doOperator = true;
            }

            if (markAsRead)
            {
                AppendConditionOperator();

                data.Append(Base.RuleTextMarkAsRead);
                data.Append("<br>");

                doOperator = true;
            }

            if (terminateProcessing)
            {
                AppendConditionOperator();

                data.Append(Base.RuleTextStopProcessingOtherRules);
                data.Append("<br>");

                doOperator = true;
            }

            if (addCategories)
            {
                AppendConditionOperator();

                // Each category is localized through the callback, falling back to its raw name
                // when the callback returns null. CreateListOrKeyword then quotes and escapes the
                // list, and shows the generic categories word when the list is empty.
                List<string> localizedCategories = new List<string>();
                if (addCategoriesData != null)
                {
                    foreach (string category in addCategoriesData)
                    {
                        string? localized = localizeCategoryName(category) ?? category;
                        if (localized != null)
                        {
                            localizedCategories.Add(localized);
                        }
                    }
                }

                data.AppendFormat(Base.RuleActionAddCategories, CreateListOrKeyword(localizedCategories.ToArray(), Base.RuleTextCategories));

                doOperator = true;
            }

            if (removeCategories)
            {
                AppendConditionOperator();

                List<string> localizedCategories = new List<string>();
                if (removeCategoriesData != null)
                {
                    foreach (string category in removeCategoriesData)
                    {
                        string? localized = localizeCategoryName(category) ?? category;
                        if (localized != null)
                        {
                            localizedCategories.Add(localized);
                        }
                    }
                }

                data.AppendFormat(Base.RuleActionRemoveCategories, CreateListOrKeyword(localizedCategories.ToArray(), Base.RuleTextCategories));

                doOperator = true;
            }

            if (hideCategories)
            {
                AppendConditionOperator();

                List<string> localizedCategories = new List<string>();
                if (hideCategoriesData != null)
                {
                    foreach (string category in hideCategoriesData)
                    {
                        string? localized = localizeCategoryName(category) ?? category;
                        if (localized != null)
                        {
                            localizedCategories.Add(localized);
                        }
                    }
                }

                data.AppendFormat(Base.RuleActionHideCategories, CreateListOrKeyword(localizedCategories.ToArray(), Base.RuleTextCategories));

                doOperator = true;
            }

            if (addNote)
            {
                AppendConditionOperator();

                // A null note shows the generic note word. The sound file and subject text entries
                // below use the same fallback pattern.
                data.AppendFormat(Base.RuleActionAddNote, addNoteData ?? Base.RuleTextNote);

                doOperator = true;
            }

            if (skipNotification)
            {
                AppendConditionOperator();

                data.Append(Base.RuleTextSkipNotification);
                data.Append("<br>");

                doOperator = true;
            }

            if (expandFolder)
            {
                AppendConditionOperator();

                data.Append(Base.RuleActionExpandFolder);

                doOperator = true;
            }

            if (markAsFlagged)
            {
                AppendConditionOperator();

                // Flagging is described as starring for a GdataSettingsAccount. This matches the
                // Gdata converter, which maps the STARRED label to markAsFlagged.
                if (account is GdataSettingsAccount)
                {
                    data.Append(Base.RuleActionMarkAsStarred);
                }
                else
                {
                    data.Append(Base.RuleActionMarkAsFlagged);
                }

                data.Append("<br>");

                doOperator = true;
            }

            if (pin)
            {
                AppendConditionOperator();

                data.Append(Base.RuleActionPin);
                data.Append("<br>");

                doOperator = true;
            }

            if (playSound)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleActionPlaySound, playSoundData ?? Base.RuleTextFromFile);
                data.Append("<br>");

                doOperator = true;
            }

            if (prefixSubject)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleActionPrefixSubject, prefixSubjectData ?? Base.RuleTextPrefixPostfixText);
                data.Append("<br>");

                doOperator = true;
            }

            if (postfixSubject)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleActionPostfixSubject, postfixSubjectData ?? Base.RuleTextPrefixPostfixText);
                data.Append("<br>");

                doOperator = true;
            }
        }

        /// <summary>
        /// Appends the exception entries, joined with the localized or because any one of them
        /// cancels the rule, in line with the not anyof group in the Sieve output.
        /// </summary>
        private void BuildRuleExceptions(StringBuilder data)
        {
            bool doOperator = false;
            void AppendConditionOperator()
            {
                if (doOperator)
                {
                    data.Append(" ");
                    data.Append(Base.RuleTextOr);
                    data.Append(" ");
                }
            }

            if (unlessWordsInSubject)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleExceptionWordsInSubject, CreateListOrKeyword(unlessWordsInSubjectData, Base.RuleTextWords));

                doOperator = true;
            }

            if (unlessFromPeople)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleExceptionFromPeople, CreateListOrKeyword(unlessFromPeopleData, Base.RuleTextPeople));

                doOperator = true;
            }

            if (unlessSentOnlyToMe)
            {
                AppendConditionOperator();

                data.Append(Base.RuleTextExceptWhenSentOnlyToMe);
                data.Append("<br>");

                doOperator = true;
            }

            if (unlessMeInTo)
            {
                AppendConditionOperator();

                data.Append(Base.RuleTextExceptWhenInTo);
                data.Append("<br>");

                doOperator = true;
            }

            if (unlessMeInCc)
            {
                AppendConditionOperator();

                data.Append(Base.RuleTextExceptWhenInCc);
                data.Append("<br>");

                doOperator = true;
            }

            if (unlessMeInToOrCc)
            {
                AppendConditionOperator();

                data.Append(Base.RuleTextExceptWhenInToCc);
                data.Append("<br>");

                doOperator = true;
            }

            if (unlessMeNotInTo)
            {
                AppendConditionOperator();

                data.Append(Base.RuleTextExceptWhenNotInTo);
                data.Append("<br>");

                doOperator = true;
            }

            if (unlessToPeople)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleExceptionSentToPeople, CreateListOrKeyword(unlessToPeopleData, Base.RuleTextPeople));

                doOperator = true;
            }

            if (unlessCcPeople)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleExceptionSentToPeople, CreateListOrKeyword(unlessCcPeopleData, Base.RuleTextPeople));

                doOperator = true;
            }

            if (unlessRecipients)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleExceptionSentToPeople, CreateListOrKeyword(unlessRecipientsData, Base.RuleTextPeople));

                doOperator = true;
            }

            if (unlessWordsInBody)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleExceptionWordsInBody, CreateListOrKeyword(unlessWordsInBodyData, Base.RuleTextWords));

                doOperator = true;
            }

            if (unlessWordsInSubjectOrBody)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleExceptionWordsInBodyOrSubject, CreateListOrKeyword(unlessWordsInSubjectOrBodyData, Base.RuleTextWords));

                doOperator = true;
            }

            if (unlessWordsInHeader)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleExceptionWordsInHeader, CreateListOrKeyword(unlessWordsInHeaderData, Base.RuleTextWords));

                doOperator = true;
            }

            if (unlessWithSize)
            {
                AppendConditionOperator();

                // A range is shown only when both bounds are set. For example, min 10 and max 50
                // fill the size-between text with 10 and 50. If either bound is -1, the generic
                // size phrase is used.
                string sizeDescription = unlessWithSizeMin != -1 && unlessWithSizeMax != -1
                    ? string.Format(Base.RuleTextSizeBetween, unlessWithSizeMin, unlessWithSizeMax)
                    : Base.SpecifiedSize2;

                data.AppendFormat(Base.RuleExceptionWithSizeFormat, sizeDescription);

                doOperator = true;
            }

            if (unlessHasAttachment)
            {
                AppendConditionOperator();

                data.Append(Base.ExceptWhenTheMessageHas);
            }

            if (unlessHasNoAttachment)
            {
                AppendConditionOperator();

                data.Append(Base.ExceptWhenTheMessageHasNoAttachment);
            }
        }

        /// <summary>
        /// Appends the condition entries in a fixed order, joined by the localized or when
        /// matchAnyConditions is set and by and otherwise.
        /// </summary>
        private void BuildRuleConditions(StringBuilder data, Func<string, IAccount> getAccountById)
        {
            // Writes the header label, then the in-address-book or not-in-address-book phrase
            // depending on negated.
            void AppendAddressBookCondition(StringBuilder builder, string headerName, bool negated)
            {
                builder.Append(headerName);
                builder.Append(negated
                    ? Base.RuleConditionIsNotInAddressBook
                    : Base.RuleConditionIsInAddressBook);
            }
            
            bool doOperator = false;

            string conditionOperator = matchAnyConditions ? Base.RuleTextOr : Base.RuleTextAnd;

            void AppendConditionOperator()
            {
                if (doOperator)
                {
                    data.Append(" ");
                    data.Append(conditionOperator);
                    data.Append(" ");
                }
            }

            if (wordsInSubject)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleConditionWordsInSubject, CreateListOrKeyword(wordsInSubjectData, Base.RuleTextWords));

                doOperator = true;
            }

            if (fromPeople)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleConditionFromPeople, CreateListOrKeyword(fromPeopleData, Base.RuleTextPeople));

                doOperator = true;
            }

            if (usingAccount)
            {
                AppendConditionOperator();

                // The direction word is received only when invocation is exactly OnReceive. Any
                // other value, including OnReceive combined with Manual, shows sent.
                data.Append(invocation == RuleInvocation.OnReceive
                    ? Base.RuleTextReceived
                    : Base.RuleTextSent);

                data.Append(" ");
                data.Append(Base.RuleConditionUsingAccountPrefix);

                // Looks up the stored account id. The account name and protocol name are joined as
                // name (protocol) and escaped together as one string.
                var usingAccount = getAccountById(usingAccountData);
                if (usingAccount != null)
                {
                    data.Append(HtmlConversion.HtmlConversion.HtmlEscape(usingAccount.Configuration.AccountName + " (" + usingAccount.Configuration.ProtocolName + ")"));
                }
                else
                {
                    data.Append(Base.RuleTextAccount);
                }

                data.Append("<br>");

                doOperator = true;
            }

            if (sentOnlyToMe)
            {
                AppendConditionOperator();
                data.Append(Base.SentOnlyToMeBr);
                doOperator = true;
            }

            if (meInTo)
            {
                AppendConditionOperator();
                data.Append(Base.MyNameIsInTheToFieldBr);
                doOperator = true;
            }

            if (meInCc)
            {
                AppendConditionOperator();
                data.Append(Base.MyNameIsInTheCcFieldBr);
                doOperator = true;
            }

            if (meInToOrCc)
            {
                AppendConditionOperator();
                data.Append(Base.MyNameIsInTheToOrCcField);
                doOperator = true;
            }

            if (meNotInCc)
            {
                AppendConditionOperator();
                data.Append(Base.MyNameIsNotInTheCcField);
                doOperator = true;
            }

            if (meNotInTo)
            {
                AppendConditionOperator();
                data.Append(Base.MyNameIsNotInTheToField);
                doOperator = true;
            }

            if (meNotInToOrCc)
            {
                AppendConditionOperator();
                data.Append(Base.RuleConditionMyNameIsNotInTheToOrCcField);
                doOperator = true;
            }

            if (meInFrom)
            {
                AppendConditionOperator();
                data.Append(Base.MyNameIsInTheFromFieldBr);
                doOperator = true;
            }

            if (meNotInFrom)
            {
                AppendConditionOperator();
                data.Append(Base.MyNameIsNotInTheFromFieldBr);
                doOperator = true;
            }

            if (toPeople)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleConditionToPeople, CreateListOrKeyword(toPeopleData, Base.RuleTextPeople));

                doOperator = true;
            }

            if (ccPeople)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleConditionCcPeople, CreateListOrKeyword(ccPeopleData, Base.RuleTextPeople));

                doOperator = true;
            }

            if (recipients)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleConditionRecipients, CreateListOrKeyword(recipientsData, Base.RuleTextPeople));

                doOperator = true;
            }

            if (wordsInBody)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleConditionWordsInBody, CreateListOrKeyword(wordsInBodyData, Base.RuleTextWords));

                doOperator = true;
            }

            if (wordsInSubjectOrBody)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleConditionWordsInSubjectOrBody, CreateListOrKeyword(wordsInSubjectOrBodyData, Base.RuleTextWords));

                doOperator = true;
            }

            if (wordsInHeader)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleConditionWordsInHeader, CreateListOrKeyword(wordsInHeaderData, Base.RuleTextWords));

                doOperator = true;
            }

            if (withSize)
            {
                AppendConditionOperator();

                // Same range rule as the exception size entry: both bounds must differ from -1,
                // otherwise the generic size phrase is used.
                string sizeDescription = withSizeMin != -1 && withSizeMax != -1
                    ? string.Format(Base.RuleTextSizeBetween, withSizeMin, withSizeMax)
                    : Base.SpecifiedSize2;

                data.AppendFormat(Base.RuleConditionWithSizeFormat, sizeDescription);

                doOperator = true;
            }

            if (isRead)
            {
                AppendConditionOperator();

                data.Append(Base.RuleConditionIsRead);
                data.Append("<br>");

                doOperator = true;
            }

            if (isUnread)
            {
                AppendConditionOperator();

                data.Append(Base.RuleConditionIsUnread);
                data.Append("<br>");

                doOperator = true;
            }

            // Each set date bound becomes one phrase, and the phrases are joined by and. For
            // example, with before and after both set, the preview shows the before phrase, and,
            // then the after phrase. If withDate is set with no bound, only the line break is
            // appended.
            if (withDate)
            {
                AppendConditionOperator();

                DateTime? exactDate = withDateIs;
                DateTime? differentThanDate = withDateIsNot;
                DateTime? beforeDate = withDateBefore;
                DateTime? afterDate = withDateAfter;

                List<string> dateConditions = new List<string>();

                if (exactDate.HasValue)
                {
                    dateConditions.Add(string.Format(Base.RuleConditionDateIs, FormatRuleDate(exactDate.Value)));
                }

                if (differentThanDate.HasValue)
                {
                    dateConditions.Add(string.Format(Base.RuleConditionDateIsNot, FormatRuleDate(differentThanDate.Value)));
                }

                if (beforeDate.HasValue)
                {
                    dateConditions.Add(string.Format(Base.RuleConditionDateBefore, FormatRuleDate(beforeDate.Value)));
                }

                if (afterDate.HasValue)
                {
                    dateConditions.Add(string.Format(Base.RuleConditionDateAfter, FormatRuleDate(afterDate.Value)));
                }

                data.Append(string.Join(" " + Base.RuleTextAnd + " ", dateConditions));
                data.Append("<br>");

                doOperator = true;
            }

            if (withAgeInDays)
            {
                AppendConditionOperator();

                // Equal non-negative bounds are shown as an exact age, e.g. 7 and 7. Otherwise
                // each non-negative bound adds a greater-than or less-than phrase, joined by and,
                // e.g. 3 and 10.
                if (withAgeInDaysMin >= 0 && withAgeInDaysMax >= 0 && withAgeInDaysMin == withAgeInDaysMax)
                {
                    data.Append(string.Format(Base.RuleConditionAgeInDaysIs, withAgeInDaysMin));
                }
                else
                {
                    List<string> ageConditions = new List<string>();

                    if (withAgeInDaysMin >= 0)
                    {
                        ageConditions.Add(string.Format(Base.RuleConditionAgeInDaysGreaterThan, withAgeInDaysMin));
                    }

                    if (withAgeInDaysMax >= 0)
                    {
                        ageConditions.Add(string.Format(Base.RuleConditionAgeInDaysLessThan, withAgeInDaysMax));
                    }

                    data.Append(string.Join(" " + Base.RuleTextAnd + " ", ageConditions));
                }

                data.Append("<br>");

                doOperator = true;
            }

            if (hasAttachment)
            {
                AppendConditionOperator();
                data.Append(Base.WithAttachmentBr);
                doOperator = true;
            }

            if (hasNoAttachment)
            {
                AppendConditionOperator();
                data.Append(Base.WithoutAttachmentBr);
                doOperator = true;
            }

            if (fromMemberOfGroup)
            {
                AppendConditionOperator();
                data.AppendFormat(Base.RuleConditionFromMemberOfGroup, fromMemberOfGroupData ?? Base.RuleTextGroup); 
                doOperator = true;
            }

            if (toMemberOfGroup)
            {
                AppendConditionOperator();
                data.AppendFormat(Base.RuleConditionToMemberOfGroup, toMemberOfGroupData ?? Base.RuleTextGroup);
                doOperator = true;
            }

            if (fromInAddressBook)
            {
                AppendConditionOperator();
                AppendAddressBookCondition(data, Base.RuleConditionAddressBookFrom, false);
                doOperator = true;
            }

            if (fromNotInAddressBook)
            {
                AppendConditionOperator();
                AppendAddressBookCondition(data, Base.RuleConditionAddressBookFrom, true);
                doOperator = true;
            }

            if (toInAddressBook)
            {
                AppendConditionOperator();
                AppendAddressBookCondition(data, Base.RuleConditionAddressBookTo, false);
                doOperator = true;
            }

            if (toNotInAddressBook)
            {
                AppendConditionOperator();
                AppendAddressBookCondition(data, Base.RuleConditionAddressBookTo, true);
                doOperator = true;
            }

            if (ccInAddressBook)
            {
                AppendConditionOperator();
                AppendAddressBookCondition(data, Base.RuleConditionAddressBookCc, false);
                doOperator = true;
            }

            if (ccNotInAddressBook)
            {
                AppendConditionOperator();
                AppendAddressBookCondition(data, Base.RuleConditionAddressBookCc, true);
                doOperator = true;
            }

            if (toOrCcInAddressBook)
            {
                AppendConditionOperator();
                AppendAddressBookCondition(data, Base.RuleConditionAddressBookToOrCc, false);
                doOperator = true;
            }

            if (toOrCcNotInAddressBook)
            {
                AppendConditionOperator();
                AppendAddressBookCondition(data, Base.RuleConditionAddressBookToOrCc, true);
                doOperator = true;
            }

            if (hasCategory)
            {
                AppendConditionOperator();

                data.AppendFormat(Base.RuleConditionHasCategory, CreateListOrKeyword(hasCategoryData, Base.RuleTextSelected));

                doOperator = true;
            }

            // Classification entries are left out of the preview for rules whose invocation
            // includes OnSend. Each non-null array gives its own entry.
            if (hasClassification && !invocation.HasFlag(RuleInvocation.OnSend))
            {
                if (hasClassificationData != null)
                {
                    AppendConditionOperator();

                    data.AppendFormat(Base.RuleConditionHasClassification, CreateListOrKeyword(hasClassificationData, Base.RuleTextSelected));

                    doOperator = true;
                }

                if (doesntHaveClassificationData != null)
                {
                    AppendConditionOperator();

                    data.Append("not ");
                    data.AppendFormat(Base.RuleConditionHasClassification, CreateListOrKeyword(doesntHaveClassificationData, Base.RuleTextSelected));

                    doOperator = true;
                }
            }

            if (isInvitation)
            {
                AppendConditionOperator();

                data.Append(Base.RuleConditionIsInvitation);
                data.Append("<br>");

                doOperator = true;
            }

            if (isNotInvitation)
            {
                AppendConditionOperator();

                data.Append(Base.RuleConditionIsNotInvitation);
                data.Append("<br>");

                doOperator = true;
            }

            if (isImportant)
            {
                AppendConditionOperator();

                data.Append(Base.RuleConditionIsImportant);
                data.Append("<br>");

                doOperator = true;
            }

            if (isLowImportance)
            {
                AppendConditionOperator();

                data.Append(Base.RuleConditionIsLowImportance);
                data.Append("<br>");

                doOperator = true;
            }
        }

        /// <summary>
        /// Preview form of a match list. Each encoded entry is decoded to its bare value, dropping
        /// the match type, then quoted and joined. For example, ["*sale*", "!x"] gives 'sale', 'x'
        /// before HTML escaping. A null or empty list gives the keyword instead, and the whole
        /// result is escaped at the end.
        /// </summary>
        private static string CreateListOrKeyword(string[] list, string keyword)
        {
            StringBuilder data;
            if (list != null && list.Length > 0)
            {
                data = new StringBuilder();
                foreach (string element in list)
                {
                    (MatchType matchType, string value) = DecodeValue(element);
                    data.AppendFormat("'{0}', ", value);
                }
                if (data.Length > 0)
                {
                    // Removes the trailing comma and space left after the last quoted entry.
                    data.Remove(data.Length - 2, 2);
                }
            }
            else
            {
                data = new StringBuilder(keyword);
            }

            return HtmlConversion.HtmlConversion.HtmlEscape(data.ToString());
        }

        /// <summary>
        /// Classification variant: joins the enum display names with commas, or uses the keyword
        /// when the array is null or empty, then escapes the result.
        /// </summary>
        private static string CreateListOrKeyword(MailClassification[] list, string keyword)
        {
            string value;
            if (list is { Length: > 0 })
            {
                value = string.Join(", ", list.Select(c => c.GetDisplayName()));
            }
            else
            {
                value = keyword;
            }

            return HtmlConversion.HtmlConversion.HtmlEscape(value);
        }

        /// <summary>
        /// Parses the stored Sieve text into UI rules. Any count other than exactly one, including
        /// zero, is wrapped as non-editable raw code. A single rule gets the account folder prefix
        /// put back on its folder paths, and the server's name and active flag override whatever
        /// the parser produced.
        /// </summary>
        private static UIRule CreateFromProtocolRule(IceWarpSieveServerRule rule)
        {
            List<UIRule> rules = SieveToRuleConvertor.ConvertSieveRuleSetToUIRules(rule.SieveCode).ToList();

            if (rules.Count != 1)
            {
                return new UIRule(rule.Name, rule.Active, rule.SieveCode);
            }

            UIRule uiRule = rules.First();

            // The prefix from GetFolderAccountPrefix goes in front of both folder paths. For
            // example, a child account with UID u and a parsed path Inbox/Sub give /u/Inbox/Sub.
            if (uiRule.moveToFolder || uiRule.moveCopyToFolder)
            {
                var folderAccountPrefix = GetFolderAccountPrefix(rule.Account);
                if (uiRule.moveToFolder)
                {
                    uiRule.moveToFolderData = folderAccountPrefix + uiRule.moveToFolderData;
                }

                if (uiRule.moveCopyToFolder)
                {
                    uiRule.moveCopyToFolderData = folderAccountPrefix + uiRule.moveCopyToFolderData;
                }
            }
            
            uiRule.name = rule.Name;
            uiRule.active = rule.Active;

            return uiRule;
        }

        /// <summary>
        /// Returns a slash, the ConfigurationUID of the first mail-capable child of the account's
        /// MailAccount binding, and a slash. If no child has the Mail bit, the prefix is empty and
        /// paths are left as they are. The bitwise test also accepts account types that have Mail
        /// among other bits.
        /// </summary>
        public static string GetFolderAccountPrefix(IAccount account)
        {
            var mailAccount = AccountUtils.GetBindingAccount<MailAccount>(account).Accounts.FirstOrDefault(x => ((int)x.AccountType & (int)AccountType.Mail) > 0);

            string folderAccountPrefix = string.Empty;
            if (mailAccount != null)
            {
                folderAccountPrefix = "/" + mailAccount.Configuration.ConfigurationUID + "/";
            }

            return folderAccountPrefix;
        }

        /// <summary>
        /// Maps an ExchangeRule onto the switches. A server rule marked IsNotSupported, or one that
        /// uses any feature checked below, yields a non-editable rule with only the name and active
        /// state. Otherwise conditions, actions and exceptions are copied field by field, and
        /// contains-strings are wrapped in * so DecodeValue reads them back as Contains.
        /// </summary>
        private static UIRule CreateFromProtocolRule(ExchangeRule rule)
        {
            if (rule.ServerRule.IsNotSupported)
            {
                return new UIRule(rule.Name, rule.Active, false);
            }
            
            UIRule uiRule = new UIRule
            {
                name = rule.Name,
                active = rule.Active
            };

            // The three guards below reject server features that the switches cannot hold, such as
            // header tests, importance, sensitivity, message kinds, flags and date ranges. Sender
            // strings together with from addresses, or recipient strings together with sent-to
            // addresses, are rejected because each pair would share one UI data field.
            var serverConditions = rule.ServerRule.Conditions;
            var serverActions = rule.ServerRule.Actions;
            var serverExceptions = rule.ServerRule.Exceptions;

            // Check for unsupported conditions
            if ((serverConditions.ContainsSenderStrings.Any() && serverConditions.FromAddresses.Any())
                || (serverConditions.ContainsRecipientStrings.Any() && serverConditions.SentToAddresses.Any())
                || serverConditions.ContainsHeaderStrings.Any()
                || serverConditions.Importance != null
                || serverConditions.Sensitivity != null
                || serverConditions.MessageClassifications.Any()
                || serverConditions.FlaggedForAction != null
                || serverConditions.IsApprovalRequest
                || serverConditions.IsAutomaticForward
                || serverConditions.IsAutomaticReply
                || serverConditions.IsMeetingRequest
                || serverConditions.IsMeetingResponse
                || serverConditions.IsEncrypted
                || serverConditions.IsNonDeliveryReport
                || serverConditions.IsPermissionControlled
                || serverConditions.IsReadReceipt
                || serverConditions.IsReadReceipt
                || serverConditions.IsSigned
                || serverConditions.IsVoicemail
                || serverConditions.WithinDateRange.End != null
                || serverConditions.WithinDateRange.Start != null)
            {
                return new UIRule(rule.Name, rule.Active, false);
            }

            // Check for unsupported actions
            if (serverActions.MarkImportance != null
                || serverActions.RedirectToRecipients.Any())
            {
                return new UIRule(rule.Name, rule.Active, false);
            }

            // Check for unsupported exceptions
            if ((serverExceptions.ContainsSenderStrings.Any() && serverExceptions.FromAddresses.Any())
                || (serverExceptions.ContainsRecipientStrings.Any() && serverExceptions.SentToAddresses.Any())
                || serverExceptions.ContainsHeaderStrings.Any()
                || serverExceptions.Importance != null
                || serverExceptions.Sensitivity != null
                || serverExceptions.MessageClassifications.Any()
                || serverExceptions.FlaggedForAction != null
                || serverExceptions.IsApprovalRequest
                || serverExceptions.IsAutomaticForward
                || serverExceptions.IsAutomaticReply
                || serverExceptions.IsMeetingRequest
                || serverExceptions.IsMeetingResponse
                || serverExceptions.IsEncrypted
                || serverExceptions.IsNonDeliveryReport
                || serverExceptions.IsPermissionControlled
                || serverExceptions.IsReadReceipt
                || serverExceptions.IsReadReceipt
                || serverExceptions.IsSigned
                || serverExceptions.IsVoicemail
                || serverExceptions.WithinDateRange.End != null
                || serverExceptions.WithinDateRange.Start != null)
            {
                return new UIRule(rule.Name, rule.Active, false);
            }

            // Wrapping each sender string as *text* encodes a Contains match. Because of the guard
            // above, at most one of this block and the next fills fromPeopleData.
            if (serverConditions.ContainsSenderStrings.Any())
            {
                uiRule.fromPeople = true;
                uiRule.fromPeopleData = serverConditions.ContainsSenderStrings.Select(a => $"*{a}*").ToArray();
            }

            if (serverConditions.FromAddresses.Any())
            {
                // Any address with RoutingType EX makes the whole rule non-editable, discarding
                // what was mapped so far. Other addresses are copied as plain strings, which
                // DecodeValue reads as exact matches unless they contain markers.
                if (serverConditions.FromAddresses.Any(x => x.RoutingType == "EX"))
                {
                    return new UIRule(rule.Name, rule.Active, false);
                }

                uiRule.fromPeople = true;
                uiRule.fromPeopleData = serverConditions.FromAddresses.Select(x => x.Address).ToArray();
            }

            if (serverConditions.ContainsRecipientStrings.Any())
            {
                uiRule.recipients = true;
                uiRule.recipientsData = serverConditions.ContainsRecipientStrings.Select(x => $"*{x}*").ToArray();
            }

            if (serverConditions.SentToAddresses.Any())
            {
                if (serverConditions.SentToAddresses.Any(x => x.RoutingType == "EX"))
                {
                    return new UIRule(rule.Name, rule.Active, false);
                }

                uiRule.recipients = true;
                uiRule.recipientsData = serverConditions.SentToAddresses.Select(x => x.Address).ToArray();
            }

            if (serverConditions.ContainsSubjectStrings.Any())
            {
                uiRule.wordsInSubject = true;
                uiRule.wordsInSubjectData = serverConditions.ContainsSubjectStrings.ToArray();
            }

            if (serverConditions.ContainsSubjectOrBodyStrings.Any())
            {
                uiRule.wordsInSubjectOrBody = true;
                uiRule.wordsInSubjectOrBodyData = serverConditions.ContainsSubjectOrBodyStrings.ToArray();
            }

            if (serverConditions.ContainsBodyStrings.Any())
            {
                uiRule.wordsInBody = true;
                uiRule.wordsInBodyData = serverConditions.ContainsBodyStrings.ToArray();
            }

            // The size bounds merge into one range. A minimum alone gives min..int.MaxValue, a
            // maximum alone gives 0..max, and both give min..max, because the second block keeps a
            // minimum that is already set. For example, minimum 10 and maximum 50 end as
            // withSizeMin 10 and withSizeMax 50.
            if (serverConditions.WithinSizeRange.MinimumSize.HasValue)
            {
                uiRule.withSize = true;
                uiRule.withSizeMax = int.MaxValue;
                uiRule.withSizeMin = serverConditions.WithinSizeRange.MinimumSize.Value;
            }

            if (serverConditions.WithinSizeRange.MaximumSize.HasValue)
            {
                uiRule.withSize = true;
                uiRule.withSizeMin = uiRule.withSizeMin == -1 ? 0 : uiRule.withSizeMin;
                uiRule.withSizeMax = serverConditions.WithinSizeRange.MaximumSize.Value;
            }

            // Boolean conditions are copied straight across, so a false server value also clears
            // the field.
            uiRule.meInTo = serverConditions.SentToMe;
            uiRule.meInCc = serverConditions.SentCcMe;
            uiRule.meInToOrCc = serverConditions.SentToOrCcMe;
            uiRule.meNotInTo = serverConditions.NotSentToMe;
            uiRule.sentOnlyToMe = serverConditions.SentOnlyToMe;
            uiRule.hasAttachment = serverConditions.HasAttachments;

            // Folder ids are resolved through the account's folder cache. rule.Account must be a
            // SynchronizableAccount, or the cast throws InvalidCastException. An unknown id leaves
            // an empty path, for which ToSieve writes no fileinto.
            if (serverActions.MoveToFolder != null)
            {
                uiRule.moveToFolder = true;
                Folder folder = ((SynchronizableAccount)rule.Account).FolderCache.GetFolderByUniqueId(serverActions.MoveToFolder.UniqueId);
                uiRule.moveToFolderData = folder?.Path ?? string.Empty;
            }

            if (serverActions.CopyToFolder != null)
            {
                uiRule.moveCopyToFolder = true;
                Folder folder = ((SynchronizableAccount)rule.Account).FolderCache.GetFolderByUniqueId(serverActions.CopyToFolder.UniqueId);
                uiRule.moveCopyToFolderData = folder?.Path ?? string.Empty;
            }

            if (serverActions.AssignCategories.Any())
            {
                uiRule.addCategories = true;
                uiRule.addCategoriesData = serverActions.AssignCategories.ToArray();
            }

            if (serverActions.ForwardToRecipients.Any())
            {
                if (serverActions.ForwardToRecipients.Any(x => x.RoutingType == "EX"))
                {
                    return new UIRule(rule.Name, rule.Active, false);
                }

                uiRule.forwardToPeople = true;
                uiRule.forwardToPeopleData = serverActions.ForwardToRecipients.Select(a => a.Address).ToArray();
            }

            if (serverActions.ForwardAsAttachmentToRecipients.Any())
            {
                if (serverActions.ForwardAsAttachmentToRecipients.Any(x => x.RoutingType == "EX"))
                {
                    return new UIRule(rule.Name, rule.Active, false);
                }

                uiRule.forwardToPeopleAsAttachment = true;
                uiRule.forwardToPeopleAsAttachmentData = serverActions.ForwardAsAttachmentToRecipients.Select(a => a.Address).ToArray();
            }

            uiRule.deleteMail = serverActions.Delete;
            uiRule.permanentlyDeleteMail = serverActions.PermanentDelete;
            uiRule.markAsRead = serverActions.MarkAsRead;
            uiRule.terminateProcessing = serverActions.StopProcessingRules;

            // Exceptions use the same mapping as conditions but fill the unless* fields. The
            // exception guard above again prevents both sender forms, or both recipient forms,
            // from being present at once.
            if (serverExceptions.ContainsSenderStrings.Any())
            {
                uiRule.unlessFromPeople = true;
                uiRule.unlessFromPeopleData = serverExceptions.ContainsSenderStrings.Select(x => $"*{x}*").ToArray();
            }

            if (serverExceptions.FromAddresses.Any())
            {
                uiRule.unlessFromPeople = true;
                uiRule.unlessFromPeopleData = serverExceptions.FromAddresses.Select(x => x.Address).ToArray();
            }

            if (serverExceptions.ContainsRecipientStrings.Any())
            {
                uiRule.unlessRecipients = true;
                uiRule.unlessRecipientsData = serverExceptions.ContainsRecipientStrings.Select(x => $"*{x}*").ToArray();
            }

            if (serverExceptions.SentToAddresses.Any())
            {
                uiRule.unlessRecipients = true;
                uiRule.unlessRecipientsData = serverExceptions.SentToAddresses.Select(x => x.Address).ToArray();
            }

            if (serverExceptions.ContainsSubjectStrings.Any())
            {
                uiRule.unlessWordsInSubject = true;
                uiRule.unlessWordsInSubjectData = serverExceptions.ContainsSubjectStrings.ToArray();
            }

            if (serverExceptions.ContainsSubjectOrBodyStrings.Any())
            {
                uiRule.unlessWordsInSubjectOrBody = true;
                uiRule.unlessWordsInSubjectOrBodyData = serverExceptions.ContainsSubjectOrBodyStrings.ToArray();
            }

            if (serverExceptions.ContainsBodyStrings.Any())
            {
                uiRule.unlessWordsInBody = true;
                uiRule.unlessWordsInBodyData = serverExceptions.ContainsBodyStrings.ToArray();
            }

            // Same range merging as the condition size above, applied to the unless size fields.
            if (serverExceptions.WithinSizeRange.MinimumSize.HasValue)
            {
                uiRule.unlessWithSize = true;
                uiRule.unlessWithSizeMax = int.MaxValue;
                uiRule.unlessWithSizeMin = serverExceptions.WithinSizeRange.MinimumSize.Value;
            }

            if (serverExceptions.WithinSizeRange.MaximumSize.HasValue)
            {
                uiRule.unlessWithSize = true;
                uiRule.unlessWithSizeMin = uiRule.unlessWithSizeMin == -1 ? 0 : uiRule.unlessWithSizeMin;
                uiRule.unlessWithSizeMax = serverExceptions.WithinSizeRange.MaximumSize.Value;
            }

            uiRule.unlessMeInTo = serverExceptions.SentToMe;
            uiRule.unlessMeInCc = serverExceptions.SentCcMe;
            uiRule.unlessMeInToOrCc = serverExceptions.SentToOrCcMe;
            uiRule.unlessMeNotInTo = serverExceptions.NotSentToMe;
            uiRule.unlessSentOnlyToMe = serverExceptions.SentOnlyToMe;
            uiRule.unlessHasAttachment = serverExceptions.HasAttachments;

            return uiRule;
        }

        /// <summary>
        /// Maps an MSGraphRule the same way as the ExchangeRule converter. Here every collection
        /// and nested object may be null, so each access is guarded and nullable flags default to
        /// false. A server rule marked read-only becomes non-editable straight away.
        /// </summary>
        private static UIRule CreateFromProtocolRule(MSGraphRule rule)
        {
            if (rule.ServerRule.IsReadOnly == true)
            {
                return new UIRule(rule.Name, rule.Active, false);
            }

            UIRule uiRule = new UIRule();

            var serverConditions = rule.ServerRule.Conditions;
            var serverActions = rule.ServerRule.Actions;
            var serverExceptions = rule.ServerRule.Exceptions;

            // Check for unsupported conditions
            if (serverConditions != null)
            {
                // The pair rejection applies only when both collections of a pair are non-null and
                // non-empty; null collections count as absent.
                if ((serverConditions.SenderContains != null && serverConditions.FromAddresses != null &&
                    serverConditions.SenderContains.Any() && serverConditions.FromAddresses.Any())
                    || (serverConditions.RecipientContains != null && serverConditions.SentToAddresses != null &&
                        serverConditions.RecipientContains.Any() && serverConditions.SentToAddresses.Any())

                    || (serverConditions.HeaderContains != null && serverConditions.HeaderContains.Any())
                    || serverConditions.Importance != null
                    || serverConditions.Sensitivity != null
                    || serverConditions.MessageActionFlag != null
                    || serverConditions.IsApprovalRequest == true
                    || serverConditions.IsAutomaticForward == true
                    || serverConditions.IsAutomaticReply == true
                    || serverConditions.IsMeetingRequest == true
                    || serverConditions.IsMeetingResponse == true
                    || serverConditions.IsEncrypted == true
                    || serverConditions.IsNonDeliveryReport == true
                    || serverConditions.IsPermissionControlled == true
                    || serverConditions.IsReadReceipt == true
                    || serverConditions.IsReadReceipt == true
                    || serverConditions.IsSigned == true
                    || serverConditions.IsVoicemail == true
                )
                {
                    return new UIRule(rule.Name, rule.Active, false);
                }
            }

            // Check for unsupported actions
            if (serverActions != null)
            {
                if (serverActions.MarkImportance != null
                    || (serverActions.RedirectTo != null && serverActions.RedirectTo.Any()
                    ))
                {
                    return new UIRule(rule.Name, rule.Active, false);
                }
            }

            // Check for unsupported exceptions
            if (serverExceptions != null)
            {
                if ((serverExceptions.SenderContains != null && serverExceptions.FromAddresses != null &&
                    serverExceptions.SenderContains.Any() && serverExceptions.FromAddresses.Any())
                    || (serverExceptions.RecipientContains != null && serverExceptions.SentToAddresses != null &&
                        serverExceptions.RecipientContains.Any() && serverExceptions.SentToAddresses.Any())

                || (serverExceptions.HeaderContains != null && serverExceptions.HeaderContains.Any())
                || serverExceptions.Importance != null
                || serverExceptions.Sensitivity != null
                || serverExceptions.MessageActionFlag != null
                || serverExceptions.IsApprovalRequest == true
                || serverExceptions.IsAutomaticForward == true
                || serverExceptions.IsAutomaticReply == true
                || serverExceptions.IsMeetingRequest == true
                || serverExceptions.IsMeetingResponse == true
                || serverExceptions.IsEncrypted == true
                || serverExceptions.IsNonDeliveryReport == true
                || serverExceptions.IsPermissionControlled == true
                || serverExceptions.IsReadReceipt == true
                || serverExceptions.IsReadReceipt == true
                || serverExceptions.IsSigned == true
                || serverExceptions.IsVoicemail == true
                )
                {
                    return new UIRule(rule.Name, rule.Active, false);
                }
            }

            if (serverConditions?.SenderContains != null && serverConditions.SenderContains.Any())
            {
                uiRule.fromPeople = true;
                uiRule.fromPeopleData = serverConditions.SenderContains.Select(a => $"*{a}*").ToArray();
            }

            if (serverConditions?.FromAddresses != null && serverConditions.FromAddresses.Any())
            {
                uiRule.fromPeople = true;
                uiRule.fromPeopleData = serverConditions.FromAddresses.Select(x => x.EmailAddress.Address).ToArray();
            }

            if (serverConditions?.RecipientContains != null && serverConditions.RecipientContains.Any())
            {
                uiRule.recipients = true;
                uiRule.recipientsData = serverConditions.RecipientContains.Select(x => $"*{x}*").ToArray();
            }

            if (serverConditions?.SentToAddresses != null && serverConditions.SentToAddresses.Any())
            {

                uiRule.recipients = true;
                uiRule.recipientsData = serverConditions.SentToAddresses.Select(x => x.EmailAddress.Address).ToArray();
            }

            // Subject strings are wrapped as *text* here, so they decode as Contains matches.
            if (serverConditions?.SubjectContains != null && serverConditions.SubjectContains.Any())
            {
                uiRule.wordsInSubject = true;
                uiRule.wordsInSubjectData = serverConditions.SubjectContains.Select(x => $"*{x}*").ToArray();
            }

            if (serverConditions?.BodyOrSubjectContains != null && serverConditions.BodyOrSubjectContains.Any())
            {
                uiRule.wordsInSubjectOrBody = true;
                uiRule.wordsInSubjectOrBodyData = serverConditions.BodyOrSubjectContains.ToArray();
            }

            if (serverConditions?.BodyContains != null && serverConditions.BodyContains.Any())
            {
                uiRule.wordsInBody = true;
                uiRule.wordsInBodyData = serverConditions.BodyContains.ToArray();
            }

            if (serverConditions?.WithinSizeRange != null)
            {
                if (serverConditions.WithinSizeRange.MinimumSize.HasValue)
                {
                    uiRule.withSize = true;
                    uiRule.withSizeMax = int.MaxValue;
                    uiRule.withSizeMin = serverConditions.WithinSizeRange.MinimumSize.Value;
                }

                if (serverConditions.WithinSizeRange.MaximumSize.HasValue)
                {
                    uiRule.withSize = true;
                    uiRule.withSizeMin = uiRule.withSizeMin == -1 ? 0 : uiRule.withSizeMin;
                    uiRule.withSizeMax = serverConditions.WithinSizeRange.MaximumSize.Value;
                }
            }

            // When the conditions object is missing, all these switches are set to false.
            uiRule.meInTo = serverConditions?.SentToMe ?? false;
            uiRule.meInCc = serverConditions?.SentCcMe ?? false;
            uiRule.meInToOrCc = serverConditions?.SentToOrCcMe ?? false;
            uiRule.meNotInTo = serverConditions?.NotSentToMe ?? false;
            uiRule.sentOnlyToMe = serverConditions?.SentOnlyToMe ?? false;
            uiRule.hasAttachment = serverConditions?.HasAttachments ?? false;

            // The folder id comes directly from the action and is resolved through the folder
            // cache, as on the ExchangeRule path, with the same requirement that rule.Account be a
            // SynchronizableAccount.
            if (serverActions?.MoveToFolder != null)
            {
                uiRule.moveToFolder = true;
                Folder folder = ((SynchronizableAccount)rule.Account).FolderCache.GetFolderByUniqueId(serverActions.MoveToFolder);
                uiRule.moveToFolderData = folder?.Path ?? string.Empty;
            }

            if (serverActions?.CopyToFolder != null)
            {
                uiRule.moveCopyToFolder = true;
                Folder folder = ((SynchronizableAccount)rule.Account).FolderCache.GetFolderByUniqueId(serverActions.CopyToFolder);
                uiRule.moveCopyToFolderData = folder?.Path ?? string.Empty;
            }

            if (serverActions?.AssignCategories != null && serverActions.AssignCategories.Any())
            {
                uiRule.addCategories = true;
                uiRule.addCategoriesData = serverActions.AssignCategories.ToArray();
            }

            if (serverActions?.ForwardTo != null && serverActions.ForwardTo.Any())
            {
                uiRule.forwardToPeople = true;
                uiRule.forwardToPeopleData = serverActions.ForwardTo.Select(a => a.EmailAddress.Address).ToArray();
            }

            if (serverActions?.ForwardAsAttachmentTo != null && serverActions.ForwardAsAttachmentTo.Any())
            {
                uiRule.forwardToPeopleAsAttachment = true;
                uiRule.forwardToPeopleAsAttachmentData = serverActions.ForwardAsAttachmentTo.Select(a => a.EmailAddress.Address).ToArray();
            }

            uiRule.deleteMail = serverActions?.Delete ?? false;
            uiRule.permanentlyDeleteMail = serverActions?.PermanentDelete ?? false;
            uiRule.markAsRead = serverActions?.MarkAsRead ?? false;
            uiRule.terminateProcessing = serverActions?.StopProcessingRules ?? false;

            // Exceptions are mapped only when the rule has an exceptions object; otherwise every
            // unless* field keeps its default.
            if (serverExceptions != null)
            {
                if (serverExceptions.SenderContains != null && serverExceptions.SenderContains.Any())
                {
                    uiRule.unlessFromPeople = true;
                    uiRule.unlessFromPeopleData = serverExceptions.SenderContains.Select(x => $"*{x}*").ToArray();
                }

                if (serverExceptions.FromAddresses != null && serverExceptions.FromAddresses.Any())
                {
                    uiRule.unlessFromPeople = true;
                    uiRule.unlessFromPeopleData = serverExceptions.FromAddresses.Select(x => x.EmailAddress.Address).ToArray();
                }

                if (serverExceptions.RecipientContains != null && serverExceptions.RecipientContains.Any())
                {
                    uiRule.unlessRecipients = true;
                    uiRule.unlessRecipientsData = serverExceptions.RecipientContains.Select(x => $"*{x}*").ToArray();
                }

                if (serverExceptions.SentToAddresses != null && serverExceptions.SentToAddresses.Any())
                {
                    uiRule.unlessRecipients = true;
                    uiRule.unlessRecipientsData = serverExceptions.SentToAddresses.Select(x => x.EmailAddress.Address).ToArray();
                }

                if (serverExceptions.SubjectContains != null && serverExceptions.SubjectContains.Any())
                {
                    uiRule.unlessWordsInSubject = true;
                    uiRule.unlessWordsInSubjectData = serverExceptions.SubjectContains.Select(s => $"*{s}*").ToArray();
                }

                if (serverExceptions.BodyOrSubjectContains != null && serverExceptions.BodyOrSubjectContains.Any())
                {
                    uiRule.unlessWordsInSubjectOrBody = true;
                    uiRule.unlessWordsInSubjectOrBodyData = serverExceptions.BodyOrSubjectContains.ToArray();
                }

                if (serverExceptions.BodyContains != null && serverExceptions.BodyContains.Any())
                {
                    uiRule.unlessWordsInBody = true;
                    uiRule.unlessWordsInBodyData = serverExceptions.BodyContains.ToArray();
                }

                if (serverExceptions.WithinSizeRange != null)
                {
                    if (serverExceptions.WithinSizeRange.MinimumSize.HasValue)
                    {
                        uiRule.unlessWithSize = true;
                        uiRule.unlessWithSizeMax = int.MaxValue;
                        uiRule.unlessWithSizeMin = serverExceptions.WithinSizeRange.MinimumSize.Value;
                    }

                    if (serverExceptions.WithinSizeRange.MaximumSize.HasValue)
                    {
                        uiRule.unlessWithSize = true;
                        uiRule.unlessWithSizeMin = uiRule.unlessWithSizeMin == -1 ? 0 : uiRule.unlessWithSizeMin;
                        uiRule.unlessWithSizeMax = serverExceptions.WithinSizeRange.MaximumSize.Value;
                    }
                }

                uiRule.unlessMeInTo = serverExceptions.SentToMe ?? false;
                uiRule.unlessMeInCc = serverExceptions.SentCcMe ?? false;
                uiRule.unlessMeInToOrCc = serverExceptions.SentToOrCcMe ?? false;
                uiRule.unlessMeNotInTo = serverExceptions.NotSentToMe ?? false;
                uiRule.unlessSentOnlyToMe = serverExceptions.SentOnlyToMe ?? false;
                uiRule.unlessHasAttachment = serverExceptions.HasAttachments ?? false;
            }

            return uiRule;
        }

        // Gmail rules are a bit special...
        private static UIRule CreateFromProtocolRule(GdataRule rule, IErrorReporterFactory errorReporterFactory)
        {
            // Gdata criteria hold several values in one string, separated by | or the word OR.
            // Splitting drops empty pieces and each piece is trimmed, so "alpha | beta" gives
            // alpha and beta.
            string[] delimiters = ["|", "OR"];

            var criteria = rule.ServerRule.Criteria;
            var action = rule.ServerRule.Action;

            if (criteria != null)
            {
                // Negated queries, chat exclusion and size criteria cannot be expressed by the
                // switches, so such rules come back non-editable before anything else is mapped.
                if (criteria.NegatedQuery != null || criteria.ExcludeChats != null || criteria.Size != null) // Not supported
                {
                    return new UIRule(rule.Name, rule.Active, false);
                }
            }

            // From here on the rule keeps the server name and active state. Any later early return
            // builds a fresh non-editable rule instead.
            var uiRule = new UIRule
            {
                name = rule.Name,
                active = rule.Active
            };

            if (criteria != null)
            {
                if (criteria.From != null)
                {
                    uiRule.fromPeople = true;
                    
                    List<string> parsedData = new List<string>();
                    
                    // Every from piece must pass MailAddress.TryCreateFromDisplay. A single
                    // failure drops the partial mapping and returns a non-editable rule.
                    foreach (var addr in criteria.From.Split(delimiters, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string trimmedAddress = addr.Trim();
                        if (!MailAddress.TryCreateFromDisplay(trimmedAddress, out _))
                        {
                            return new UIRule(rule.Name, rule.Active, false);
                        }
                        
                        // Each * and ? gets two backslashes in front, so the address is not taken
                        // as a wildcard pattern later. CreateIceWarpFromAddress checks for this
                        // escaped ending before treating a trailing * as a wildcard.
                        parsedData.Add(trimmedAddress.Replace("*", "\\\\*").Replace("?", "\\\\?"));
                    }

                    uiRule.fromPeopleData = parsedData.ToArray();
                }

                if (criteria.Subject != null)
                {
                    uiRule.wordsInSubject = true;
                    // Subject words are kept as split and trimmed, without added markers.
                    uiRule.wordsInSubjectData = criteria.Subject.Split(delimiters, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
                }

                // Only a true attachment value matters; a false value just leaves hasAttachment
                // false.
                if (criteria.HasAttachment != null)
                {
                    uiRule.hasAttachment = criteria.HasAttachment.Value; // Gmail has no no attachment rule...
                }

                if (criteria.To != null)
                {
                    uiRule.recipients = true;
                    
                    List<string> parsedData = new List<string>();
                    
                    foreach (var addr in criteria.To.Split(delimiters, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string trimmedAddress = addr.Trim();
                        if (!MailAddress.TryCreateFromDisplay(trimmedAddress, out _))
                        {
                            return new UIRule(rule.Name, rule.Active, false);
                        }
                        
                        parsedData.Add(trimmedAddress.Replace("*", "\\\\*").Replace("?", "\\\\?"));
                    }
                    
                    uiRule.recipientsData = parsedData.ToArray();
                }

                // The free query text is split like the other criteria and treated as words in
                // subject or body.
                if (criteria.Query != null)
                {
                    uiRule.wordsInSubjectOrBody = true;
                    uiRule.wordsInSubjectOrBodyData = criteria.Query.Split(delimiters, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
                }
            }

            // Folder names are stored with the account segment in front, taken from the first
            // mail-capable child account. Without such a child, the switch is still set but the
            // path stays empty, so ToSieve writes no fileinto for it.
            if (rule.MoveToFolderName != null || rule.CopyToFolderName != null)
            {
                var childAccount = AccountUtils.GetBindingAccount<MailAccount>(rule.Account)?.Accounts.FirstOrDefault(x => ((int)x.AccountType & (int)AccountType.Mail) > 0);

                if (rule.MoveToFolderName != null)
                {
                    uiRule.moveToFolder = true;
                    if (childAccount != null)
                    {
                        uiRule.moveToFolderData = "/" + childAccount.Configuration.ConfigurationUID + "/" + rule.MoveToFolderName;
                    }
                }

                if (rule.CopyToFolderName != null)
                {
                    uiRule.moveCopyToFolder = true;
                    if (childAccount != null)
                    {
                        uiRule.moveCopyToFolderData = "/" + childAccount.Configuration.ConfigurationUID + "/" + rule.CopyToFolderName;
                    }
                }
            }

            if (action != null)
            {
                // Added labels map one to one: TRASH to deleteMail and STARRED to markAsFlagged.
                // Any other added label makes the rule non-editable.
                if (action.AddLabelIds != null)
                {
                    foreach (string label in action.AddLabelIds)
                    {
                        if (label == "TRASH")
                        {
                            uiRule.deleteMail = true;
                        }
                        else if (label == "STARRED")
                        {
                            uiRule.markAsFlagged = true;
                        }
                        else
                        {
                            return new UIRule(rule.Name, rule.Active, false);
                        }
                    }

                }

                // Removing INBOX, SPAM or IMPORTANT has no UI equivalent and makes the rule
                // non-editable. Removing UNREAD sets markAsRead, other removed labels are ignored,
                // and a null list counts as empty.
                foreach (string label in action.RemoveLabelIds ?? new List<string>())
                {
                    if(label is "INBOX" or "SPAM" or "IMPORTANT")
                    {
                        return new UIRule(rule.Name, rule.Active, false);
                    }
                    else if(label == "UNREAD")
                    {
                        uiRule.markAsRead = true;
                    }
                }

                // Forward targets are split on the same delimiters and trimmed, but unlike the
                // from and to addresses they are not validated or escaped.
                if (action.Forward != null)
                {
                    uiRule.forwardToPeople = true;
                    uiRule.forwardToPeopleData = action.Forward.Split(delimiters, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
                }
            }

            return uiRule;
        }

        /// <summary>
        /// Entry point for turning a stored or server rule into the UI model. A LocalRule with
        /// composer XML is deserialized under its name, and protocol rules go to the matching
        /// converter. Any other rule, including a LocalRule without XML, becomes an active,
        /// non-editable rule that has only its name.
        /// </summary>
        public static UIRule CreateFromComposer(IRule rule, IErrorReporterFactory errorReporterFactory)
        {
            var uiRule = rule switch
            {
                LocalRule localRule when localRule.ComposeRuleXml != null => Deserialize(localRule.ComposeRuleXml, localRule.Name),
                IceWarpSieveServerRule iceWarpSieveServerRule => CreateFromProtocolRule(iceWarpSieveServerRule),
                ExchangeRule exchangeRule => CreateFromProtocolRule(exchangeRule),
                GdataRule gdataRule => CreateFromProtocolRule(gdataRule, errorReporterFactory),
                MSGraphRule msGraphRule => CreateFromProtocolRule(msGraphRule),
                _ => new UIRule(rule.Name, true, false)
            };
            return uiRule;
        }

        public static string EncodeValue(string rawValue, MatchType matchType)
        {
            string escaped = rawValue.Replace("!", "\\!").Replace("*", "\\*");

            return matchType switch
            {
                MatchType.ExactMatch => escaped,
                MatchType.Contains => $"*{escaped}*",
                MatchType.StartsWith => $"{escaped}*",
                MatchType.EndsWith => $"*{escaped}",
                MatchType.NotExactMatch => $"!{escaped}",
                MatchType.DoesntContain => $"!@{escaped}",
                // Special case: just the domain part, used in From and Sender fields
                MatchType.Domain => $"@{rawValue.TrimStart('@')}",
                _ => rawValue
            };
        }

        public static (MatchType matchType, string value) DecodeValue(string encoded)
        {
            if (encoded.StartsWith("!@"))
            {
                return (MatchType.DoesntContain, Decode(encoded.Substring(2)));
            }

            if (encoded.StartsWith('!'))
            {
                return (MatchType.NotExactMatch, Decode(encoded.Substring(1)));
            }

            // The length check stops a lone * from being read as Contains with a negative
            // substring length. Instead it falls through to EndsWith with an empty value.
            if (encoded.Length > 1 && encoded.StartsWith('*') && encoded.EndsWith('*'))
            {
                return (MatchType.Contains, Decode(encoded.Substring(1, encoded.Length - 1 - 1)));
            }

            if (encoded.StartsWith('*'))
            {
                return (MatchType.EndsWith, Decode(encoded.Substring(1)));
            }

            if (encoded.EndsWith('*'))
            {
                return (MatchType.StartsWith, Decode(encoded.Substring(0, encoded.Length - 1)));
            }

            // Special case: just the domain
            if (encoded.StartsWith('@'))
            {
                // A leading @ is checked only after the * forms, so *@domain decodes as EndsWith
                // rather than Domain.
                return (MatchType.Domain, Decode(encoded.Substring(1)));
            }

            return (MatchType.ExactMatch, Decode(encoded));
        }

        /// <summary>
        /// Removes the backslash that EncodeValue put before each ! and *.
        /// </summary>
        private static string Decode(string value)
        {
            return value.Replace("\\!", "!").Replace("\\*", "*");
        }

        /// <summary>
        /// Decodes a whole data array, using the first entry's match type for every value. A null
        /// or empty array gives Contains with no values.
        /// </summary>
        private static (MatchType matchType, string[] value) DecodeDataArray(string[] data)
        {
            if (data == null || data.Length == 0)
            {
                return (MatchType.Contains, Array.Empty<string>());
            }

            return (DecodeValue(data[0]).matchType, data.Select(v => DecodeValue(v).value).ToArray());
        }

        /// <summary>
        /// Version-1 documents have their text-match arrays re-encoded as Contains values, and the
        /// current version is stamped so the work is not repeated on a later load. Address,
        /// category and action arrays are left untouched.
        /// </summary>
        private void MigrateV1DataIfNeeded()
        {
            if (xmlVersion >= CurrentXmlVersion)
            {
                return;
            }

            xmlVersion = CurrentXmlVersion;

            MigrateTextData(ref wordsInSubjectData, MatchType.Contains);
            MigrateTextData(ref wordsInBodyData, MatchType.Contains);
            MigrateTextData(ref wordsInSubjectOrBodyData, MatchType.Contains);
            MigrateTextData(ref wordsInHeaderData, MatchType.Contains);
            MigrateTextData(ref unlessWordsInSubjectData, MatchType.Contains);
            MigrateTextData(ref unlessWordsInBodyData, MatchType.Contains);
            MigrateTextData(ref unlessWordsInSubjectOrBodyData, MatchType.Contains);
            MigrateTextData(ref unlessWordsInHeaderData, MatchType.Contains);
        }

        /// <summary>
        /// Replaces each entry with its Contains encoding, e.g. a*b becomes *a\*b*. A null array
        /// stays null.
        /// </summary>
        private static void MigrateTextData(ref string[] data, MatchType op)
        {
            if (data == null)
            {
                return;
            }

            data = data.Select(v => EncodeValue(v, op)).ToArray();
        }

        /// <summary>
        /// Produces a complete Sieve script: the generated body, prefixed by the require text built
        /// from the capabilities that body uses. The default option is EmExtensions only.
        /// </summary>
        public string ToSieve(SieveConversionOptions options = SieveConversionOptions.EmExtensions)
        {
            string sieveCode = ToSieveWithRequiredCapabilities(
                options,
                out SieveCapabilities requiredCapabilities);

            return requiredCapabilities.GenerateRequireFromCapabilities() + sieveCode;
        }

        /// <summary>
        /// Generates the Sieve body and reports the capabilities it uses. Conditions, exceptions
        /// and actions go into separate builders in a fixed field order, with a comma and line
        /// break between tests, and are combined at the end. A test or action that needs an
        /// extension throws ArgumentOutOfRangeException when the matching option is absent.
        /// </summary>
        public string ToSieveWithRequiredCapabilities(SieveConversionOptions options, out SieveCapabilities capabilities)
        {
            // With UseIceWarpExtensions, any switch that dialect cannot express throws
            // UnsupportedConversionException before output is built. This check also runs for raw
            // Sieve rules.
            if (options.HasFlag(SieveConversionOptions.UseIceWarpExtensions))
            {
                CheckIceWarpCompatibility();
            }

            capabilities = SieveCapabilities.None;
            // Raw rules skip generation. Capabilities stay None, so ToSieve adds whatever
            // GenerateRequireFromCapabilities yields for None.
            if (unparsableSieveCode != null)
            {
                return unparsableSieveCode;
            }

            // needSeparator records whether the current part already holds a test, so a comma goes
            // only between tests. It is reset before the exceptions are built.
            bool needSeparator = false;
            StringBuilder conditionsPart = new StringBuilder();
            StringBuilder executablePart = new StringBuilder();
            StringBuilder exceptionsPart = new StringBuilder();

            if (wordsInSubject)
            {
                (MatchType matchType, string[] values) = DecodeDataArray(wordsInSubjectData);
                conditionsPart.Append(CreateHeaderStringMatchTest("subject", values, matchType));
                needSeparator = true;
            }

            if (fromPeople)
            {
                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                // Only this from condition may use the CreateIceWarpFromAddress form. The same
                // data in exceptions always goes through the generic address test.
                conditionsPart.Append(GenerateAddressTestFromV2Data(new[] { "from", "sender" }, fromPeopleData, options, true));

                needSeparator = true;
            }

            if (sentOnlyToMe)
            {
                capabilities |= SieveCapabilities.ComparatorAsciiNumeric | SieveCapabilities.Relational | SieveCapabilities.ExtList;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                // Counts the To addresses numerically and requires exactly one, then checks that
                // address against the aliases list. This needs the relational, ascii-numeric and
                // ext-list capabilities recorded above.
                string address = "address :count \"eq\" :comparator \"i;ascii-numeric\" [\"to\"] [\"1\"], address :is :all :list \"to\" \"aliases\"";
                // Without nested tests, the two parts are written as two separate list entries
                // instead of one allof group.
                if (options.HasFlag(SieveConversionOptions.NoNestedTests))
                {
                    conditionsPart.Append(address);
                }
                else
                {
                    conditionsPart.Append($"allof({address})");
                }

                needSeparator = true;
            }

            if (meInTo)
            {
                capabilities |= SieveCapabilities.ExtList;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append("address :is :all :list \"to\" \"aliases\"");

                needSeparator = true;
            }

            if (meInCc)
            {
                capabilities |= SieveCapabilities.ExtList;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append("address :is :all :list \"cc\" \"aliases\"");

                needSeparator = true;
            }

            if (meInToOrCc)
            {
                capabilities |= SieveCapabilities.ExtList;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                if (options.HasFlag(SieveConversionOptions.UseIceWarpExtensions))
                {
                    conditionsPart.Append("address :is :all :list [\"to\", \"cc\"] \"aliases\"");
                }
                else
                {
                    conditionsPart.Append("anyof(address :is :all :list \"to\" \"aliases\",address :is :all :list \"cc\" \"aliases\")");
                }

                needSeparator = true;
            }

            if (meNotInCc)
            {
                capabilities |= SieveCapabilities.ExtList;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append("not address :is :all :list \"cc\" \"aliases\"");

                needSeparator = true;
            }

            if (meNotInTo)
            {
                capabilities |= SieveCapabilities.ExtList;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append("not address :is :all :list \"to\" \"aliases\"");

                needSeparator = true;
            }

            if (meNotInToOrCc)
            {
                capabilities |= SieveCapabilities.ExtList;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append("not anyof(address :is :all :list \"to\" \"aliases\",address :is :all :list \"cc\" \"aliases\")");

                needSeparator = true;
            }

            if (meInFrom)
            {
                capabilities |= SieveCapabilities.ExtList;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append("address :is :all :list \"from\" \"aliases\"");

                needSeparator = true;
            }

            if (meNotInFrom)
            {
                capabilities |= SieveCapabilities.ExtList;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append("not address :is :all :list \"from\" \"aliases\"");

                needSeparator = true;
            }

            // Address-book tests use the ext-list :list match with the AddressBookExtListName
            // list, and record both ExtList and EmExtensions.
            if (fromInAddressBook)
            {
                capabilities |= SieveCapabilities.ExtList | SieveCapabilities.EmExtensions;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append($"address :is :all :list \"from\" \"{AddressBookExtListName}\"");

                needSeparator = true;
            }

            if (fromNotInAddressBook)
            {
                capabilities |= SieveCapabilities.ExtList | SieveCapabilities.EmExtensions;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append($"not address :is :all :list \"from\" \"{AddressBookExtListName}\"");

                needSeparator = true;
            }

            if (toInAddressBook)
            {
                capabilities |= SieveCapabilities.ExtList | SieveCapabilities.EmExtensions;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append($"address :is :all :list \"to\" \"{AddressBookExtListName}\"");

                needSeparator = true;
            }

            if (toNotInAddressBook)
            {
                capabilities |= SieveCapabilities.ExtList | SieveCapabilities.EmExtensions;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append($"not address :is :all :list \"to\" \"{AddressBookExtListName}\"");

                needSeparator = true;
            }

            if (ccInAddressBook)
            {
                capabilities |= SieveCapabilities.ExtList | SieveCapabilities.EmExtensions;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append($"address :is :all :list \"cc\" \"{AddressBookExtListName}\"");

                needSeparator = true;
            }

            if (ccNotInAddressBook)
            {
                capabilities |= SieveCapabilities.ExtList | SieveCapabilities.EmExtensions;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append($"not address :is :all :list \"cc\" \"{AddressBookExtListName}\"");

                needSeparator = true;
            }

            if (toOrCcInAddressBook)
            {
                capabilities |= SieveCapabilities.ExtList | SieveCapabilities.EmExtensions;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append($"anyof(address :is :all :list \"to\" \"{AddressBookExtListName}\",address :is :all :list \"cc\" \"{AddressBookExtListName}\")");

                needSeparator = true;
            }

            if (toOrCcNotInAddressBook)
            {
                capabilities |= SieveCapabilities.ExtList | SieveCapabilities.EmExtensions;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append($"not anyof(address :is :all :list \"to\" \"{AddressBookExtListName}\",address :is :all :list \"cc\" \"{AddressBookExtListName}\")");

                needSeparator = true;
            }

            // To, Cc and recipients all use the generic address generator, with one or two header
            // names and no option to use the from-only form.
            if (toPeople)
            {
                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append(GenerateAddressTestFromV2Data(new[] { "to" }, toPeopleData, options));

                needSeparator = true;
            }

            if (ccPeople)
            {
                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append(GenerateAddressTestFromV2Data(new[] { "cc" }, ccPeopleData, options));

                needSeparator = true;
            }

            if (recipients)
            {
                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append(GenerateAddressTestFromV2Data(new[] { "to", "cc" }, recipientsData, options));

                needSeparator = true;
            }

            if (wordsInBody)
            {
                capabilities |= SieveCapabilities.Body;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                (MatchType matchType, string[] values) = DecodeDataArray(wordsInBodyData);
                conditionsPart.Append(CreateBodyStringMatchTest(values, matchType));

                needSeparator = true;
            }

            if (wordsInSubjectOrBody)
            {
                capabilities |= SieveCapabilities.Body;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                (MatchType matchType, string[] values) = DecodeDataArray(wordsInSubjectOrBodyData);

                // Subject-or-body is built inside anyof with the positive match type, and the
                // whole group is then negated. For example, DoesntContain sale becomes not
                // anyof(header :contains "subject" ["sale"], body :contains ["sale"]). Negating
                // each half separately would only require the word to be missing from one of them.
                MatchType positiveMatchType = GetPositiveTextMatchType(matchType);

                string condition =
                    new StringBuilder("anyof(")
                    .Append(CreateHeaderStringMatchTest("subject", values, positiveMatchType))
                    .Append(", ")
                    .Append(CreateBodyStringMatchTest(values, positiveMatchType))
                    .Append(')').ToString();

                conditionsPart.Append(IsNegatedTextMatchType(matchType) ? "not " + condition : condition);

                needSeparator = true;
            }

            if (wordsInHeader)
            {
                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                // A null header list becomes an empty array, for which createHeaderQuery returns
                // the literal true.
                conditionsPart.Append(createHeaderQuery(wordsInHeaderData ?? Array.Empty<string>()));

                needSeparator = true;
            }

            if (withSize)
            {
                // The size test is null when neither bound is set; then nothing is appended and no
                // separator is written. With NoNestedTests, two set bounds become two flat entries
                // instead of an allof group.
                string sizeTest = CreateSizeRangeTest(withSizeMin, withSizeMax, options.HasFlag(SieveConversionOptions.NoNestedTests));

                if (sizeTest != null)
                {
                    if (needSeparator)
                    {
                        conditionsPart.Append(",\r\n");
                    }

                    conditionsPart.Append(sizeTest);

                    needSeparator = true;
                }
            }

            if (isRead)
            {
                capabilities |= SieveCapabilities.Imap4Flags;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                // The Sieve text here is "\\Seen", which Sieve string escaping reads as the \Seen
                // flag.
                conditionsPart.Append("hasflag :contains \"\\\\Seen\"");

                needSeparator = true;
            }

            if (isUnread)
            {
                capabilities |= SieveCapabilities.Imap4Flags;

                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                conditionsPart.Append("not hasflag :contains \"\\\\Seen\"");

                needSeparator = true;
            }

            // A null date condition means withDate is set with no bound; in that case no test and
            // no capability are added.
            if (withDate)
            {
                string dateCondition = CreateDateCondition();
                if (dateCondition != null)
                {
                    capabilities |= SieveCapabilities.Relational | SieveCapabilities.Date;

                    if (needSeparator)
                    {
                        conditionsPart.Append(",\r\n");
                    }

                    conditionsPart.Append(dateCondition);
                    needSeparator = true;
                }
            }

            // The age test belongs to the EmExtensions set. Like size, it is split into flat
            // entries when nested tests are not allowed.
            if (withAgeInDays)
            {
                string ageCondition = CreateAgeInDaysCondition(options.HasFlag(SieveConversionOptions.NoNestedTests));
                if (ageCondition != null)
                {
                    capabilities |= SieveCapabilities.EmExtensions;

                    if (needSeparator)
                    {
                        conditionsPart.Append(",\r\n");
                    }

                    conditionsPart.Append(ageCondition);
                    needSeparator = true;
                }
            }

            if (hasAttachment)
            {
                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                // The UseIceWarpExtensions dialect has its own attachment test. Otherwise
                // attachments are detected through MIME headers: any part whose Content-Type has a
                // name parameter, or whose Content-Disposition starts with attachment.
                if (options.HasFlag(SieveConversionOptions.UseIceWarpExtensions))
                {
                    capabilities |= SieveCapabilities.IceWarpExtensions;
                    conditionsPart.Append("attachment \"\"");
                }
                else
                {
                    capabilities |= SieveCapabilities.Mime;
                    conditionsPart.Append("anyof(header :mime :anychild :param [\"name\"] :contains [\"Content-Type\"] [\"\"], header :mime :anychild :matches [\"Content-Disposition\"] [\"attachment*\"])");
                }

                needSeparator = true;
            }

            if (hasNoAttachment)
            {
                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                if (options.HasFlag(SieveConversionOptions.UseIceWarpExtensions))
                {
                    capabilities |= SieveCapabilities.IceWarpExtensions;
                    conditionsPart.Append("not attachment \"\"");
                }
                else
                {
                    capabilities |= SieveCapabilities.Mime;
                    conditionsPart.Append("not anyof(header :mime :anychild :param [\"name\"] :contains [\"Content-Type\"] [\"\"], header :mime :anychild :matches [\"Content-Disposition\"] [\"attachment*\"])");
                }

                needSeparator = true;
            }

            if (fromMemberOfGroup)
            {
                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                // Group membership exists only as an envelope :member test in the
                // UseIceWarpExtensions dialect, so without that option the conversion throws.
                if (!options.HasFlag(SieveConversionOptions.UseIceWarpExtensions))
                {
                    throw new ArgumentOutOfRangeException("fromMemberOfGroup requires IceWarpExtensions");
                }

                capabilities |= SieveCapabilities.IceWarpExtensions;
                conditionsPart.Append("envelope :local :exists :member \"").Append(fromMemberOfGroupData).Append("\" \"from\" \"\" ");

                needSeparator = true;
            }

            if (toMemberOfGroup)
            {
                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                if (!options.HasFlag(SieveConversionOptions.UseIceWarpExtensions))
                {
                    throw new ArgumentOutOfRangeException("toMemberOfGroup requires IceWarpExtensions");
                }

                capabilities |= SieveCapabilities.IceWarpExtensions;
                conditionsPart.Append("envelope :local :exists :member \"").Append(toMemberOfGroupData).Append("\" \"to\" \"\" ");

                needSeparator = true;
            }

            if (hasCategory)
            {
                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                // The remaining conditions exist only in the EmExtensions set and throw without
                // that option.
                if (!options.HasFlag(SieveConversionOptions.EmExtensions))
                {
                    throw new ArgumentOutOfRangeException("hasCategory requires EmExtensions");
                }

                capabilities |= SieveCapabilities.EmExtensions;
                conditionsPart.Append("hascategory ").Append(createStringList(hasCategoryData ?? Array.Empty<string>()));

                needSeparator = true;
            }

            if (hasClassification)
            {
                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                if (!options.HasFlag(SieveConversionOptions.EmExtensions))
                {
                    throw new ArgumentOutOfRangeException("hasClassification requires EmExtensions");
                }

                capabilities |= SieveCapabilities.EmExtensions;

                // Each non-null classification array yields one test with lower-case enum names.
                // When both arrays are present, a comma separates the two tests.
                if (hasClassificationData != null)
                {
                    conditionsPart.Append("hasclassification ")
                        .Append(createStringList(hasClassificationData?.Select(c => c.ToString().ToLowerInvariant()).ToArray() ?? Array.Empty<string>()));
                }

                if (hasClassificationData != null && doesntHaveClassificationData != null)
                {
                    conditionsPart.Append(",\r\n");
                }

                if (doesntHaveClassificationData != null)
                {
                    conditionsPart.Append("not hasclassification ")
                        .Append(createStringList(doesntHaveClassificationData?.Select(c => c.ToString().ToLowerInvariant()).ToArray() ?? Array.Empty<string>()));
                }

                needSeparator = true;
            }

            if (isInvitation)
            {
                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                if (!options.HasFlag(SieveConversionOptions.EmExtensions))
                {
                    throw new ArgumentOutOfRangeException("isInvitation requires EmExtensions");
                }

                capabilities |= SieveCapabilities.EmExtensions;
                conditionsPart.Append("isInvitation ");

                needSeparator = true;
            }

            if (isNotInvitation)
            {
                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                if (!options.HasFlag(SieveConversionOptions.EmExtensions))
                {
                    throw new ArgumentOutOfRangeException("isNotInvitation requires EmExtensions");
                }

                capabilities |= SieveCapabilities.EmExtensions;
                conditionsPart.Append("not isInvitation ");

                needSeparator = true;
            }

            if (isImportant)
            {
                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                if (!options.HasFlag(SieveConversionOptions.EmExtensions))
                {
                    throw new ArgumentOutOfRangeException("isImportant requires EmExtensions");
                }

                capabilities |= SieveCapabilities.EmExtensions;
                conditionsPart.Append("isImportant ");

                needSeparator = true;
            }

            if (isLowImportance)
            {
                if (needSeparator)
                {
                    conditionsPart.Append(",\r\n");
                }

                if (!options.HasFlag(SieveConversionOptions.EmExtensions))
                {
                    throw new ArgumentOutOfRangeException("isLowImportance requires EmExtensions");
                }

                capabilities |= SieveCapabilities.EmExtensions;
                conditionsPart.Append("isLowImportance ");

                needSeparator = true;
            }

            // Exceptions form their own comma list, so the separator state starts over.
            needSeparator = false;

            if (unlessWordsInSubject)
            {
                (MatchType matchType, string[] values) = DecodeDataArray(unlessWordsInSubjectData);
                exceptionsPart.Append(CreateHeaderStringMatchTest("subject", values, matchType));

                needSeparator = true;
            }

            if (unlessFromPeople)
            {
                if (needSeparator)
                {
                    exceptionsPart.Append(",\r\n");
                }

                // Unlike the from condition, this call leaves allowIceWarp at false, so the
                // generic address test is used.
                exceptionsPart.Append(GenerateAddressTestFromV2Data(new[] { "from", "sender" }, unlessFromPeopleData, options));

                needSeparator = true;
            }

            if (unlessSentOnlyToMe)
            {
                capabilities |= SieveCapabilities.ComparatorAsciiNumeric | SieveCapabilities.Relational | SieveCapabilities.ExtList;

                if (needSeparator)
                {
                    exceptionsPart.Append(",\r\n");
                }

                exceptionsPart.Append("allof(address :count \"eq\" :comparator \"i;ascii-numeric\" [\"to\"] [\"1\"], address :is :all :list \"to\" \"aliases\")");

                needSeparator = true;
            }

            if (unlessMeInTo)
            {
                capabilities |= SieveCapabilities.ExtList;

                if (needSeparator)
                {
                    exceptionsPart.Append(",\r\n");
                }

                exceptionsPart.Append("address :is :all :list \"to\" \"aliases\"");

                needSeparator = true;
            }

            if (unlessMeInCc)
            {
                capabilities |= SieveCapabilities.ExtList;

                if (needSeparator)
                {
                    exceptionsPart.Append(",\r\n");
                }

                exceptionsPart.Append("address :is :all :list \"cc\" \"aliases\"");

                needSeparator = true;
            }

            if (unlessMeInToOrCc)
            {
                capabilities |= SieveCapabilities.ExtList;

                if (needSeparator)
                {
                    exceptionsPart.Append(",\r\n");
                }

                exceptionsPart.Append("anyof(address :is :all :list \"to\" \"aliases\",address :is :all :list \"cc\" \"aliases\")");

                needSeparator = true;
            }

            if (unlessMeNotInTo)
            {
                capabilities |= SieveCapabilities.ExtList;

                if (needSeparator)
                {
                    exceptionsPart.Append(",\r\n");
                }

                exceptionsPart.Append("not address :is :all :list \"to\" \"aliases\"");

                needSeparator = true;
            }

            if (unlessToPeople)
            {
                if (needSeparator)
                {
                    exceptionsPart.Append(",\r\n");
                }

                exceptionsPart.Append(GenerateAddressTestFromV2Data(new[] { "to" }, unlessToPeopleData, options));

                needSeparator = true;
            }

            if (unlessCcPeople)
            {
                if (needSeparator)
                {
                    exceptionsPart.Append(",\r\n");
                }

                exceptionsPart.Append(GenerateAddressTestFromV2Data(new[] { "cc" }, unlessCcPeopleData, options));

                needSeparator = true;
            }

            if (unlessRecipients)
            {
                if (needSeparator)
                {
                    exceptionsPart.Append(",\r\n");
                }

                exceptionsPart.Append(GenerateAddressTestFromV2Data(new[] { "to", "cc" }, unlessRecipientsData, options));

                needSeparator = true;
            }

            if (unlessWordsInBody)
            {
                capabilities |= SieveCapabilities.Body;

                if (needSeparator)
                {
                    exceptionsPart.Append(",\r\n");
                }

                (MatchType matchType, string[] values) = DecodeDataArray(unlessWordsInBodyData);
                exceptionsPart.Append(CreateBodyStringMatchTest(values, matchType));

                needSeparator = true;
            }

            if (unlessWordsInSubjectOrBody)
            {
                capabilities |= SieveCapabilities.Body;

                if (needSeparator)
                {
                    exceptionsPart.Append(",\r\n");
                }

                (MatchType matchType, string[] values) = DecodeDataArray(unlessWordsInSubjectOrBodyData);

                MatchType positiveMatchType = GetPositiveTextMatchType(matchType);

                string condition =
                    "anyof(" +
                    CreateHeaderStringMatchTest("subject", values, positiveMatchType) + ", " +
                    CreateBodyStringMatchTest(values, positiveMatchType)
                    + ")";

                exceptionsPart.Append(IsNegatedTextMatchType(matchType) ? "not " + condition : condition);

                needSeparator = true;
            }

            if (unlessWordsInHeader)
            {
                if (needSeparator)
                {
                    exceptionsPart.Append(",\r\n");
                }

                exceptionsPart.Append(createHeaderQuery(unlessWordsInHeaderData ?? Array.Empty<string>()));

                needSeparator = true;
            }

            if (unlessWithSize)
            {
                string sizeTest = CreateSizeRangeTest(unlessWithSizeMin, unlessWithSizeMax, false);

                if (sizeTest != null)
                {
                    if (needSeparator)
                    {
                        exceptionsPart.Append(",\r\n");
                    }

                    exceptionsPart.Append(sizeTest);

                    needSeparator = true;
                }
            }

            if (unlessHasAttachment)
            {
                capabilities |= SieveCapabilities.Mime;

                if (needSeparator)
                {
                    exceptionsPart.Append(",\r\n");
                }

                exceptionsPart.Append("anyof(header :mime :anychild :param [\"name\"] :contains [\"Content-Type\"] [\"\"], header :mime :anychild :matches [\"Content-Disposition\"] [\"attachment*\"])");

                needSeparator = true;
            }

            if (unlessHasNoAttachment)
            {
                capabilities |= SieveCapabilities.Mime;

                if (needSeparator)
                {
                    exceptionsPart.Append(",\r\n");
                }

                exceptionsPart.Append("not anyof(header :mime :anychild :param [\"name\"] :contains [\"Content-Type\"] [\"\"], header :mime :anychild :matches [\"Content-Disposition\"] [\"attachment*\"])");

                needSeparator = true;
            }

            // Action output depends on the dialect. UseIceWarpExtensions gets one addflag with
            // \Seen, \Flagged and the category names together. Otherwise read and flagged become
            // separate addflag commands, and categories become addcategory commands. Commands
            // appear in the script in the order of these blocks.
            if (options.HasFlag(SieveConversionOptions.UseIceWarpExtensions))
            {
                List<string> flagsToSet = new List<string>();

                if (markAsRead)
                {
                    flagsToSet.Add(@"\Seen");
                }

                if (markAsFlagged)
                {
                    flagsToSet.Add(@"\Flagged");
                }

                foreach (string category in addCategoriesData ?? Array.Empty<string>())
                {
                    flagsToSet.Add(category);
                }

                if (flagsToSet.Count > 0)
                {
                    capabilities |= SieveCapabilities.Imap4Flags;
                    executablePart.Append("addflag ").Append(createStringList(flagsToSet.ToArray()))
                        .Append(";\r\n");
                }
            }
            else
            {
                if (markAsRead)
                {
                    capabilities |= SieveCapabilities.Imap4Flags;
                    executablePart.Append("addflag \"\\\\Seen\";\r\n");
                }

                if (addCategories)
                {
                    string addCategoryKeyword = "addcategory";
                    foreach (string category in addCategoriesData ?? Array.Empty<string>())
                    {
                        executablePart.Append(addCategoryKeyword).Append(" \"").Append(escapeStr(category))
                            .Append("\";\r\n");
                    }
                }

                if (markAsFlagged)
                {
                    capabilities |= SieveCapabilities.Imap4Flags;
                    executablePart.Append("addflag \"\\\\Flagged\";\r\n");
                }
            }

            if (pin)
            {
                if (!options.HasFlag(SieveConversionOptions.EmExtensions))
                {
                    throw new ArgumentOutOfRangeException("pin requires EmExtensions");
                }

                capabilities |= SieveCapabilities.EmExtensions;
                executablePart.Append("pin;\r\n");
            }

            if (removeCategories)
            {
                if (!options.HasFlag(SieveConversionOptions.EmExtensions))
                {
                    throw new ArgumentOutOfRangeException("removeCategory requires EmExtensions");
                }

                capabilities |= SieveCapabilities.EmExtensions;
                foreach (string category in removeCategoriesData ?? Array.Empty<string>())
                {
                    executablePart.Append("removecategory \"").Append(escapeStr(category))
                        .Append("\";\r\n");
                }
            }

            if (hideCategories)
            {
                if (!options.HasFlag(SieveConversionOptions.EmExtensions))
                {
                    throw new ArgumentOutOfRangeException("hideCategory requires EmExtensions");
                }

                capabilities |= SieveCapabilities.EmExtensions;
                foreach (string category in hideCategoriesData ?? Array.Empty<string>())
                {
                    executablePart.Append("hidecategory \"").Append(escapeStr(category))
                        .Append("\";\r\n");
                }
            }

            // The text actions are written only when their data is non-null; the switch alone
            // produces no command.
            if (addNote && addNoteData != null)
            {
                if (!options.HasFlag(SieveConversionOptions.EmExtensions))
                {
                    throw new ArgumentOutOfRangeException("addNote requires EmExtensions");
                }

                capabilities |= SieveCapabilities.EmExtensions;
                executablePart.Append("addnote \"").Append(escapeStr(addNoteData))
                    .Append("\";\r\n");
            }

            if (playSound && playSoundData != null)
            {
                if (!options.HasFlag(SieveConversionOptions.EmExtensions))
                {
                    throw new ArgumentOutOfRangeException("playSound requires EmExtensions");
                }

                capabilities |= SieveCapabilities.EmExtensions;
                executablePart.Append("playsound \"").Append(escapeStr(playSoundData))
                    .Append("\";\r\n");
            }

            if (prefixSubject && prefixSubjectData != null)
            {
                if (!options.HasFlag(SieveConversionOptions.EmExtensions))
                {
                    throw new ArgumentOutOfRangeException("prefixSubject requires EmExtensions");
                }

                capabilities |= SieveCapabilities.EmExtensions;
                executablePart.Append("prefixsubject \"").Append(escapeStr(prefixSubjectData))
                    .Append("\";\r\n");
            }

            if (postfixSubject && postfixSubjectData != null)
            {
                if (!options.HasFlag(SieveConversionOptions.EmExtensions))
                {
                    throw new ArgumentOutOfRangeException("postfixSubject requires EmExtensions");
                }

                capabilities |= SieveCapabilities.EmExtensions;
                executablePart.Append("postfixsubject \"").Append(escapeStr(postfixSubjectData))
                    .Append("\";\r\n");
            }

            // The folder path is escaped first. With RemoveAccountIdFromFolderPath, everything up
            // to and including the second slash is cut, so /u/Inbox/Sub becomes Inbox/Sub. If
            // there is no second slash, IndexOf returns -1 and the whole string is kept.
            if (moveToFolder && !StringExtensions.IsNullOrEmpty(moveToFolderData))
            {
                capabilities |= SieveCapabilities.FileInto;
                string moveToFolderSieveData = escapeStr(moveToFolderData);

                if (options.HasFlag(SieveConversionOptions.RemoveAccountIdFromFolderPath))
                {
                    moveToFolderSieveData = moveToFolderSieveData.Substring(moveToFolderSieveData.IndexOf("/", 1, StringComparison.Ordinal) + 1);
                }

                executablePart.Append("fileinto \"").Append(moveToFolderSieveData)
                    .Append("\";\r\n");
            }

            if (moveCopyToFolder && !StringExtensions.IsNullOrEmpty(moveCopyToFolderData))
            {
                capabilities |= SieveCapabilities.FileInto | SieveCapabilities.Copy;
                string moveCopyToFolderSieveData = escapeStr(moveCopyToFolderData);

                if (options.HasFlag(SieveConversionOptions.RemoveAccountIdFromFolderPath))
                {
                    moveCopyToFolderSieveData = moveCopyToFolderSieveData.Substring(moveCopyToFolderSieveData.IndexOf("/", 1, StringComparison.Ordinal) + 1);
                }

                executablePart.Append("fileinto :copy \"")
                    .Append(moveCopyToFolderSieveData)
                    .Append("\";\r\n");
            }

            if (deleteMail)
            {
                capabilities |= SieveCapabilities.FileInto;
                executablePart.Append("fileinto \"special://Trash\";\r\n");
            }

            if (permanentlyDeleteMail)
            {
                executablePart.Append("discard;\r\n");
            }

            if (archive)
            {
                if (!options.HasFlag(SieveConversionOptions.EmExtensions))
                {
                    throw new ArgumentOutOfRangeException("archive requires EmExtensions");
                }

                capabilities |= SieveCapabilities.FileInto | SieveCapabilities.EmExtensions;
                executablePart.Append("fileinto \"special://Archive\";\r\n");
            }

            if (moveToJunk)
            {
                if (!options.HasFlag(SieveConversionOptions.EmExtensions))
                {
                    throw new ArgumentOutOfRangeException("moveToJunk requires EmExtensions");
                }

                capabilities |= SieveCapabilities.FileInto | SieveCapabilities.EmExtensions;
                executablePart.Append("fileinto \"special://Spam\";\r\n");
            }

            // Each forward target becomes its own redirect :copy command; a null list writes
            // nothing.
            if (forwardToPeople)
            {
                capabilities |= SieveCapabilities.Copy;

                foreach (string forwardAddress in forwardToPeopleData ?? Array.Empty<string>())
                {
                    executablePart.Append("redirect :copy \"").Append(escapeStr(forwardAddress))
                        .Append("\";\r\n");
                }
            }

            if (forwardToPeopleAsAttachment)
            {
                capabilities |= SieveCapabilities.Copy;

                foreach (string forwardAddress in forwardToPeopleAsAttachmentData ?? Array.Empty<string>())
                {
                    executablePart.Append("redirect :copy :asattachment \"").Append(escapeStr(forwardAddress))
                        .Append("\";\r\n");
                }
            }

            if (skipNotification)
            {
                executablePart.Append("skipnotification;\r\n");
            }

            if (expandFolder)
            {
                executablePart.Append("expandfolder;\r\n");
            }

            // stop is appended last, so every action above still runs before processing of later
            // rules ends.
            if (terminateProcessing)
            {
                executablePart.Append("stop;\r\n");
            }

            var sieveCode = new StringBuilder();

            // Final assembly. With conditions and exceptions: if allof(allof(c1, c2), not
            // anyof(e1)) { actions }, using anyof as the inner group when matchAnyConditions is
            // set. Conditions only: if allof(c1, c2) { ... }. Exceptions only: if not anyof(e1) {
            // ... }. Neither: the actions stand alone, with no if block around them.
            if (conditionsPart.Length > 0)
            {
                string matchOperator = matchAnyConditions ? "anyof" : "allof";

                if (exceptionsPart.Length > 0)
                {
                    // A flat test list cannot express conditions and exceptions together, so this
                    // combination fails with ArgumentException.
                    if (options.HasFlag(SieveConversionOptions.NoNestedTests))
                    {
                        throw new ArgumentException("Cannot have conditions and exceptions and not nested tests");
                    }

                    sieveCode.Append($"if allof({matchOperator}(").Append(conditionsPart)
                        .Append("), not anyof(").Append(exceptionsPart).Append(")) {\r\n")
                        .Append(executablePart)
                        .Append('}');

                }
                else
                {
                    sieveCode.Append($"if {matchOperator}(").Append(conditionsPart).Append(") {\r\n")
                        .Append(executablePart)
                        .Append('}');
                }
            }
            else if (exceptionsPart.Length > 0)
            {
                sieveCode.Append("if not anyof(").Append(exceptionsPart).Append(") {\r\n")
                    .Append(executablePart)
                    .Append('}');
            }
            else
            {
                sieveCode.Append(executablePart);
            }

            return sieveCode.ToString();
        }

        /// <summary>
        /// Builds a Sieve size test from bounds where a negative value means absent. For example,
        /// 10 and 50 give allof(size :over 10K, size :under 50K), or the two tests without allof
        /// when separated clauses are allowed. 10 and -1 give size :over 10K, and two negative
        /// bounds give null.
        /// </summary>
        private static string? CreateSizeRangeTest(int minSize, int maxSize, bool allowSeparatedClauses)
        {
            bool hasMin = minSize >= 0;
            bool hasMax = maxSize >= 0;

            if (!hasMin && !hasMax)
            {
                return null;
            }

            if (hasMin && hasMax)
            {
                if (allowSeparatedClauses)
                {
                    return $"size :over {minSize}K, size :under {maxSize}K";
                }

                return $"allof(size :over {minSize}K, size :under {maxSize}K)";
            }

            if (hasMin)
            {
                return $"size :over {minSize}K";
            }

            return $"size :under {maxSize}K";
        }

        /// <summary>
        /// Throws UnsupportedConversionException carrying the rule's serialized XML when any listed
        /// switch is set.
        /// </summary>
        private void CheckIceWarpCompatibility()
        {
            if (usingAccount || meNotInTo || meNotInCc || fromInAddressBook || fromNotInAddressBook || toInAddressBook
                || toNotInAddressBook || ccInAddressBook || ccNotInAddressBook || wordsInHeader || hasCategory || hasClassification || isInvitation || isNotInvitation
                || isImportant || isLowImportance || deleteMail || forwardToPeopleAsAttachment || addCategories || removeCategories ||
                hideCategories || unlessWordsInSubject
                || unlessFromPeople
                || unlessSentOnlyToMe
                || unlessMeInTo
                || unlessMeInCc
                || unlessMeInToOrCc
                || unlessMeNotInTo
                || unlessRecipients
                || unlessWordsInBody
                || unlessWordsInSubjectOrBody
                || unlessWordsInHeader
                || unlessHasAttachment
                || unlessWithSize
                || pin || skipNotification || expandFolder)
            {
                throw new UnsupportedConversionException(this.Serialize());
            }
        }

        // Does not check if capabilities returned should be computed or not
        private string createHeaderQuery(string[] wordsInHeader)
        {
            // Builds header tests from entries such as X-Flag:yes, where the text before the first
            // colon is the header name and the trimmed rest is the value. For example, Contains
            // with X-Flag:yes gives anyof(header :contains "X-Flag" "yes"). The first entry's type
            // applies to all entries, and Domain throws.
            MatchType matchType;
            string[] values;
            if (wordsInHeader.Length == 0)
            {
                matchType = MatchType.Contains;
                values = Array.Empty<string>();
            }
            else
            {
                matchType = DecodeValue(wordsInHeader[0]).matchType;
                values = wordsInHeader.Select(v => DecodeValue(v).value).ToArray();
            }

            MatchType positiveMatchType = GetPositiveTextMatchType(matchType);
            bool needsNegation = IsNegatedTextMatchType(matchType);

            string matchCriteria;
            switch (positiveMatchType)
            {
                case MatchType.Contains:
                    matchCriteria = ":contains";
                    break;
                case MatchType.ExactMatch:
                    matchCriteria = ":is";
                    break;
                case MatchType.StartsWith:
                    matchCriteria = ":matches";
                    break;
                case MatchType.EndsWith:
                    matchCriteria = ":matches";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("wordsInHeader");
            }

            StringBuilder request = new StringBuilder();
            foreach (string value in values)
            {
                // Entries without a colon are skipped. The first usable entry opens the anyof
                // group, and later ones are joined with commas.
                int colonIndex = value.IndexOf(':');

                if (colonIndex != -1)
                {
                    if (request.Length == 0)
                    {
                        request.Append("anyof(");
                    }
                    else
                    {
                        request.Append(',');
                    }

                    request.Append("header ").Append(matchCriteria);
                    request.Append(" \"");
                    request.Append(escapeStr(value.Substring(0, colonIndex)));
                    request.Append("\" \"");

                    string headerValue = value.Substring(colonIndex + 1).Trim();
                    // StartsWith and EndsWith use :matches, so the wildcard is added to the value
                    // here; for example, EndsWith yes gives *yes.
                    if (positiveMatchType == MatchType.StartsWith)
                    {
                        headerValue += "*";
                    }
                    else if (positiveMatchType == MatchType.EndsWith)
                    {
                        headerValue = "*" + headerValue;
                    }

                    request.Append(escapeStr(headerValue));
                    request.Append("\"");
                }
            }

            // If no entry had a colon, the test is the literal true, whether or not the match type
            // is negated.
            if (request.Length == 0)
            {
                return "true";
            }

            request.Append(")");

            if (!needsNegation)
            {
                return request.ToString();
            }
            else
            {
                return "not " + request;
            }
        }


        
        /// <summary>
        /// Form of the from test for the UseIceWarpExtensions dialect, chosen by the first entry
        /// alone. *x* gives address :contains over all entries with their stars trimmed. A leading
        /// *, or a trailing * that is not the escaped ending, gives a header :matches test on the
        /// first entry only. Anything else gives address :is over all entries, and an empty list
        /// gives false.
        /// </summary>
        private string CreateIceWarpFromAddress(string[] addresses)
        {
            var firstMatchingClause = addresses.FirstOrDefault();
            if (firstMatchingClause == null)
            {
                return "false";
            }

            if (firstMatchingClause.StartsWith('*') && firstMatchingClause.EndsWith('*'))
            {
                return "address :contains :all from " + createStringList(addresses.Select(a => a.Trim('*')).ToArray());
            }
            else if (firstMatchingClause.StartsWith('*') || !firstMatchingClause.EndsWith("\\\\*") && firstMatchingClause.EndsWith('*'))
            {
                return "header :matches \"from\" \"" + firstMatchingClause + "\"";
            }
            else
            {
                return "address :is :all from " + createStringList(addresses);
            }

        }

        /// <summary>
        /// Single-header overload that forwards to the list version.
        /// </summary>
        private string CreateAddressTest(string field, string[] addresses, SieveConversionOptions options)
        {
            return CreateAddressTest(new[] { field }, addresses, options);
        }

        /// <summary>
        /// Generic address test. Entries are classified by AddressWithMatchType. Domain entries
        /// form one address :is :domain test and the rest form a match test, combined with anyof
        /// when both exist. Without nested tests, domain entries are folded back into the match
        /// list so only one test is produced. No entries at all gives false.
        /// </summary>
        private string CreateAddressTest(string[] fields, string[] addresses, SieveConversionOptions options)
        {
            AddressWithMatchType[] addressesAndMatchOps = addresses.Select(a => new AddressWithMatchType(a)).ToArray();

            string[] domain =
                addressesAndMatchOps.Where(a => a.MatchType == MatchType.Domain)
                .Select(a => a.ToSieve()).ToArray();

            AddressWithMatchType[] match =
                addressesAndMatchOps.Where(a => a.MatchType != MatchType.Domain).ToArray();

            if ((options & SieveConversionOptions.NoNestedTests) > 0 && domain.Length > 0 && match.Length > 0)
            {
                domain = Array.Empty<string>();
                match = addressesAndMatchOps;
            }

            string fieldQuery;
            if (fields.Length == 1)
            {
                fieldQuery = "\"" + fields[0] + "\"";
            }
            else
            {
                fieldQuery = createStringList(fields);
            }

            // Mixed entries: either test matching is enough. For example, @domain and *boss* give
            // anyof(address :is :domain ..., address :contains :all ...).
            if (domain.Length > 0 && match.Length > 0)
            {
                // :domain but additional exceptions
                return $"anyof(address :is :domain {fieldQuery} {createStringList(domain)}, {CreateAddressMatchTest(fieldQuery, match)})";
            }

            if (domain.Length > 0)
            {
                // Just :domain
                return "address :is :domain " + fieldQuery + " " + createStringList(domain);
            }

            if (match.Length > 0)
            {
                // No :domain
                return CreateAddressMatchTest(fieldQuery, match);
            }
            
            return "false";
        }

        /// <summary>
        /// Chooses one Sieve match type for all values. All Contains gives :contains with escaped
        /// addresses, and all ExactMatch gives :is. Any mix falls back to :matches, using each
        /// entry's own Sieve form.
        /// </summary>
        private string CreateAddressMatchTest(string headers, AddressWithMatchType[] matchValues)
        {
            if (matchValues.All(a => a.MatchType == MatchType.Contains))
            {
                // :is operator (the displayed operator in the UI) has been replaced with :contains
                return "address :contains :all " + headers + " " + createStringList(matchValues.Select(a => a.EscapedAddress).ToArray());
            }

            if (matchValues.All(a => a.MatchType == MatchType.ExactMatch))
            {
                // NEW :is operator
                return "address :is :all " + headers + " " + createStringList(matchValues.Select(a => a.ToSieve()).ToArray());
            }

            return "address :matches :all " + headers + " " + createStringList(matchValues.Select(a => a.ToSieve()).ToArray());
        }

        /// <summary>
        /// Collects one date test per set bound (eq, ne, lt, gt) and wraps several in allof. No set
        /// bound gives null.
        /// </summary>
        private string? CreateDateCondition()
        {
            var conditions = new List<string>();

            if (withDateIs != null)
            {
                conditions.Add(CreateDateTest("eq", withDateIs.Value));
            }

            if (withDateIsNot != null)
            {
                conditions.Add(CreateDateTest("ne", withDateIsNot.Value));
            }

            if (withDateBefore != null)
            {
                conditions.Add(CreateDateTest("lt", withDateBefore.Value));
            }

            if (withDateAfter != null)
            {
                conditions.Add(CreateDateTest("gt", withDateAfter.Value));
            }

            return JoinConditions(conditions, allowSeparatedClauses: false);
        }

        private string? CreateAgeInDaysCondition(bool allowSeparatedClauses)
        {
            var conditions = new List<string>();

            // Equal non-negative bounds collapse to age :is, so 7 and 7 give age :is 7, while 3
            // and 10 give age :over 3 and age :under 10. Numbers use the invariant culture so the
            // script text does not depend on locale.
            if (withAgeInDaysMin >= 0 && withAgeInDaysMax >= 0 && withAgeInDaysMin == withAgeInDaysMax)
            {
                conditions.Add($"age :is {withAgeInDaysMin.ToString(CultureInfo.InvariantCulture)}");
            }
            else
            {
                if (withAgeInDaysMin >= 0)
                {
                    conditions.Add($"age :over {withAgeInDaysMin.ToString(CultureInfo.InvariantCulture)}");
                }

                if (withAgeInDaysMax >= 0)
                {
                    conditions.Add($"age :under {withAgeInDaysMax.ToString(CultureInfo.InvariantCulture)}");
                }
            }

            return JoinConditions(conditions, allowSeparatedClauses);
        }

        /// <summary>
        /// Compares the date part of the message Date header with the given day, formatted as
        /// yyyy-MM-dd.
        /// </summary>
        private static string CreateDateTest(string op, DateTime date)
        {
            return $"date :value \"{op}\" \"Date\" \"date\" \"{FormatSerializedDate(date)}\"";
        }

        /// <summary>
        /// Returns null for no parts and the part itself for one. For more, it returns allof(...),
        /// or a bare comma list when separated clauses are allowed.
        /// </summary>
        private static string? JoinConditions(List<string> parts, bool allowSeparatedClauses)
        {
            if (parts.Count == 0)
            {
                return null;
            }

            if (parts.Count == 1)
            {
                return parts[0];
            }

            if (!allowSeparatedClauses)
            {
                return "allof(" + string.Join(", ", parts) + ")";
            }

            return string.Join(", ", parts);
        }

        /// <summary>
        /// Drops the time part and formats with the invariant culture, in the format
        /// ParseSerializedDate tries first.
        /// </summary>
        private static string FormatSerializedDate(DateTime date)
        {
            return date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Preview format: the value is converted to local time and shown as the current culture's
        /// short date.
        /// </summary>
        private static string FormatRuleDate(DateTime date)
        {
            return date.ToLocalTime().ToShortDateString();
        }

        /// <summary>
        /// Reads a stored date. Blank text gives null; yyyy-MM-dd is tried first, then any
        /// invariant date with round-trip kind, and in both cases the time part is dropped.
        /// Unparsable text gives null instead of throwing.
        /// </summary>
        private static DateTime? ParseSerializedDate(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            if (DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture,
                DateTimeStyles.None, out DateTime exactDate))
            {
                return exactDate.Date;
            }

            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime parsedDate))
            {
                return parsedDate.Date;
            }

            return null;
        }

        /// <summary>
        /// Negated address test: the operator is made positive for every address, the positive test
        /// is built, and not is put in front. For example, NotExactMatch yields not address :is
        /// :all with the headers and addresses.
        /// </summary>
        private string CreateAddressTestWithOperator(string[] fields, string[] rawAddresses,
            SieveConversionOptions options, MatchType op)
        {
            MatchType positiveOp = GetPositiveTextMatchType(op);
            bool needsNegation = IsNegatedTextMatchType(op);

            string fieldQuery = fields.Length == 1
                ? "\"" + fields[0] + "\""
                : createStringList(fields);

            AddressWithMatchType[] addressesAndMatchOps = rawAddresses.Select(a => new AddressWithMatchType(a, positiveOp)).ToArray();

            string positiveTest = CreateAddressMatchTest(fieldQuery, addressesAndMatchOps);
            if (!needsNegation)
            {
                return positiveTest;
            }

            return "not " + positiveTest;
        }

        /// <summary>
        /// Picks the address test generator for encoded data. Empty data gives false. A first entry
        /// starting with ! means the whole array is decoded and negated. The
        /// CreateIceWarpFromAddress form is used only when the caller allows it and the option is
        /// set; otherwise the generic test is used.
        /// </summary>
        private string GenerateAddressTestFromV2Data(string[] headers, string[] data, SieveConversionOptions options, bool allowIceWarp = false)
        {
            string[] addresses = data ?? Array.Empty<string>();
            if (addresses.Length == 0)
            {
                return "false";
            }

            string first = addresses[0];
            if (first.StartsWith("!@") || first.StartsWith('!'))
            {
                (MatchType matchType, string[] values) = DecodeDataArray(addresses);
                return CreateAddressTestWithOperator(headers, values, options, matchType);
            }

            if (allowIceWarp && options.HasFlag(SieveConversionOptions.UseIceWarpExtensions))
            {
                return CreateIceWarpFromAddress(addresses);
            }

            return CreateAddressTest(headers, addresses, options);
        }

        private string CreateHeaderStringMatchTest(string header, string[] values, MatchType? matchOperator)
        {
            return CreateStringMatchTest("header", "\"" + header + "\"",
                values, matchOperator);
        }

        private string CreateBodyStringMatchTest(string[] values, MatchType? matchOperator)
        {
            return CreateStringMatchTest("body", null,
                values, matchOperator);
        }

        /// <summary>
        /// Builds a header or body string test for one match type. StartsWith and EndsWith use
        /// :matches with a * added to each value, e.g. StartsWith re gives header :matches
        /// "subject" ["re*"]. Negated types produce the positive test with not in front, and a null
        /// type counts as Contains.
        /// </summary>
        private string CreateStringMatchTest(string testIdentifier, string testTarget,
            string[] values, MatchType? matchOperator)
        {
            string targetClause = testTarget != null ? " " + testTarget : string.Empty;

            MatchType positiveMatchType = GetPositiveTextMatchType(matchOperator);
            string positiveBaseCondition;
            switch (positiveMatchType)
            {
                case MatchType.Contains:
                    positiveBaseCondition =
                        $"{testIdentifier} :contains{targetClause} {createStringList(values)}";
                    break;
                case MatchType.ExactMatch:
                    positiveBaseCondition =
                        $"{testIdentifier} :is{targetClause} {createStringList(values)}";
                    break;
                case MatchType.StartsWith:
                    positiveBaseCondition =
                        $"{testIdentifier} :matches{targetClause} {createStringList(values.Select(v => v + "*").ToArray())}";
                    break;
                case MatchType.EndsWith:
                    positiveBaseCondition =
                        $"{testIdentifier} :matches{targetClause} {createStringList(values.Select(v => "*" + v).ToArray())}";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("matchOperator");
            }

            if (!IsNegatedTextMatchType(matchOperator))
            {
                return positiveBaseCondition;
            }
            else
            {
                return "not " + positiveBaseCondition;
            }
        }

        private static bool IsNegatedTextMatchType(MatchType? matchType)
        {
            return matchType is MatchType.DoesntContain or MatchType.NotExactMatch;
        }

        /// <summary>
        /// Maps the two negated match types to their positive partners and null to Contains; other
        /// types pass through unchanged.
        /// </summary>
        private static MatchType GetPositiveTextMatchType(MatchType? matchType)
        {
            return matchType switch
            {
                MatchType.DoesntContain => MatchType.Contains,
                MatchType.NotExactMatch => MatchType.ExactMatch,
                null => MatchType.Contains,
                _ => matchType.Value
            };
        }

        /// <summary>
        /// Formats a Sieve string list such as ["a", "b"]. Each item is decoded and then escaped,
        /// and an empty array gives [].
        /// </summary>
        private string createStringList(string[] list)
        {
            if (list.Length == 0)
            {
                return "[]";
            }

            StringBuilder result = new StringBuilder("[");
            foreach (string item in list)
            {
                result.AppendFormat("\"{0}\", ", escapeStr(Decode(item)));
            }

            result.Remove(result.Length - 2, 2);
            result.Append(']');

            return result.ToString();
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped. In the other order, the backslash
        /// added before each quote would be doubled as well.
        /// </summary>
        private string escapeStr(string str)
        {
            return str.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }
        #region XML

        /// <summary>
        /// Reads one rule from composer XML. Character checking is off, so content with characters
        /// invalid in XML still loads. The root element name picks the type: ComposeRule gives a
        /// ComposeRule, and anything else a UIRule, whose ReadXml rejects roots that are neither
        /// name.
        /// </summary>
        public static UIRule Deserialize(string composeRuleXml, string? name = null)
        {
            using var stringReader = new StringReader(composeRuleXml);
            using var reader = XmlReader.Create(stringReader, new XmlReaderSettings { CheckCharacters = false });

            reader.MoveToContent();

            var result = reader.IsStartElement(nameof(ComposeRule)) ? new ComposeRule() : new UIRule();
            result.ReadXml(reader);

            // A blank stored name is replaced by the caller's name when one is passed, which
            // CreateFromComposer does with the LocalRule name.
            if (string.IsNullOrWhiteSpace(result.name) && name != null)
            {
                result.name = name;
            }

            return result;
        }

        /// <summary>
        /// Writes the rule under a root element named after its runtime type, which is what lets
        /// Deserialize recreate a ComposeRule. The cached builder is released when the string is
        /// taken.
        /// </summary>
        public static string Serialize(UIRule rule)
        {
            StringBuilder builder = StringBuilderCache.Acquire();

            using (var writer = XmlWriter.Create(builder, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement(rule.GetType().Name);
                rule.WriteXml(writer);
                writer.WriteEndElement();
            }

            return StringBuilderCache.GetStringAndRelease(builder);
        }

        /// <summary>
        /// Serialize this object to xml string
        /// </summary>
        /// <returns></returns>
        public string Serialize()
        {
            return Serialize(this);
        }

        /// <summary>
        /// Fills fields from the child elements of the rule element, in any order. Unknown elements
        /// are skipped, alternate element names map to the same fields, and the reply elements are
        /// read and discarded. Fields whose elements are missing keep their constructor defaults.
        /// </summary>
        private void ReadXml(XmlReader reader)
        {
            // A document without an xmlVersion element is treated as version 1 and migrated after
            // reading.
            xmlVersion = 1;

            reader.MoveToContent();
            // Captured before the start tag is read, because afterwards IsEmptyElement describes
            // the next node. An empty rule element has no end tag to consume.
            bool isEmpty = reader.IsEmptyElement;

            // Match against both, type of this object could be deserialized as UIRule despite being ComposeRule (because of older serialization code).
            if (reader.IsStartElement(nameof(UIRule)) || reader.IsStartElement(nameof(ComposeRule)))
            {
                // As with UIRuleSet, we have to consume this element to prevent the infinite loop.
                reader.ReadStartElement();
            }
            else
            {
                throw new XmlException("Invalid element " + reader.LocalName);
            }

            if (!isEmpty)
            {
                // The loop stops at the first node that is not a start element, normally the
                // rule's end tag, which is consumed after the loop.
                while (reader.IsStartElement())
                {
                    switch (reader.LocalName)
                    {
                        case nameof(xmlVersion):
                            xmlVersion = reader.ReadElementContentAsInt();
                            break;
                        case nameof(dataEntered):
                            dataEntered = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(originalAccountId):
                            originalAccountId = reader.ReadElementContentAsString();
                            break;
                        case nameof(name):
                            name = reader.ReadElementContentAsString();
                            break;
                        case nameof(active):
                            active = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(invocation):
                            invocation = Enum.Parse<RuleInvocation>(reader.ReadElementContentAsString());
                            break;
                        case nameof(matchAnyConditions):
                            matchAnyConditions = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(wordsInSubject):
                            wordsInSubject = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(wordsInSubjectData):
                            wordsInSubjectData = readStringArrayXml(ref reader);
                            break;
                        case nameof(fromPeople):
                            fromPeople = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(fromPeopleData):
                            fromPeopleData = readStringArrayXml(ref reader);
                            break;
                        case nameof(usingAccount):
                            usingAccount = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(usingAccountData):
                            usingAccountData = reader.ReadElementContentAsString();
                            break;
                        case nameof(fromMemberOfGroup):
                            fromMemberOfGroup = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(fromMemberOfGroupData):
                            fromMemberOfGroupData = reader.ReadElementContentAsString();
                            break;
                        case nameof(toMemberOfGroup):
                            toMemberOfGroup = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(toMemberOfGroupData):
                            toMemberOfGroupData = reader.ReadElementContentAsString();
                            break;
                        case nameof(fromInAddressBook):
                            fromInAddressBook = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(fromNotInAddressBook):
                            fromNotInAddressBook = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(toInAddressBook):
                            toInAddressBook = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(toNotInAddressBook):
                            toNotInAddressBook = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(ccInAddressBook):
                            ccInAddressBook = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(ccNotInAddressBook):
                            ccNotInAddressBook = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(toOrCcInAddressBook):
                            toOrCcInAddressBook = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(toOrCcNotInAddressBook):
                            toOrCcNotInAddressBook = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(sentOnlyToMe):
                            sentOnlyToMe = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(meInTo):
                            meInTo = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(meInCc):
                            meInCc = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(meNotInCc):
                            meNotInCc = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(meInToOrCc):
                            meInToOrCc = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(meNotInTo):
                            meNotInTo = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(meNotInToOrCc):
                            meNotInToOrCc = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(meInFrom):
                            meInFrom = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(meNotInFrom):
                            meNotInFrom = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(toPeople):
                            toPeople = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(toPeopleData):
                            toPeopleData = readStringArrayXml(ref reader);
                            break;
                        // Alternate element names map onto the same fields, so documents that use
                        // them still load.
                        case "sentCcPeople":
                        case nameof(ccPeople):
                            ccPeople = reader.ReadElementContentAsBoolean();
                            break;
                        // ReSharper disable once StringLiteralTypo
                        case "ccPeopleData":
                        case "sentCcPeopleData":
                            ccPeopleData = readStringArrayXml(ref reader);
                            break;
                        case nameof(recipients):
                        case "sentToPeople":
                            recipients = reader.ReadElementContentAsBoolean();
                            break;
                        // ReSharper disable once StringLiteralTypo
                        case "recipientsData":
                        case "sentToPeopleData":
                            recipientsData = readStringArrayXml(ref reader);
                            break;
                        case nameof(wordsInBody):
                            wordsInBody = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(wordsInBodyData):
                            wordsInBodyData = readStringArrayXml(ref reader);
                            break;
                        case nameof(wordsInSubjectOrBody):
                            wordsInSubjectOrBody = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(wordsInSubjectOrBodyData):
                            wordsInSubjectOrBodyData = readStringArrayXml(ref reader);
                            break;
                        case nameof(wordsInHeader):
                            wordsInHeader = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(wordsInHeaderData):
                            wordsInHeaderData = readStringArrayXml(ref reader);
                            break;
                        case nameof(hasAttachment):
                            hasAttachment = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(hasNoAttachment):
                            hasNoAttachment = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(withSize):
                            withSize = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(withSizeMax):
                            withSizeMax = reader.ReadElementContentAsInt();
                            break;
                        case nameof(withSizeMin):
                            withSizeMin = reader.ReadElementContentAsInt();
                            break;
                        case nameof(isRead):
                            isRead = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(isUnread):
                            isUnread = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(withDate):
                            withDate = reader.ReadElementContentAsBoolean();
                            break;
                        // Dates go through ParseSerializedDate, so an unreadable date becomes null
                        // instead of failing the whole load.
                        case nameof(withDateIs):
                            withDateIs = ParseSerializedDate(reader.ReadElementContentAsString());
                            break;
                        case nameof(withDateIsNot):
                            withDateIsNot = ParseSerializedDate(reader.ReadElementContentAsString());
                            break;
                        case nameof(withDateBefore):
                            withDateBefore = ParseSerializedDate(reader.ReadElementContentAsString());
                            break;
                        case nameof(withDateAfter):
                            withDateAfter = ParseSerializedDate(reader.ReadElementContentAsString());
                            break;
                        case nameof(withAgeInDays):
                            withAgeInDays = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(withAgeInDaysMax):
                            withAgeInDaysMax = reader.ReadElementContentAsInt();
                            break;
                        case nameof(withAgeInDaysMin):
                            withAgeInDaysMin = reader.ReadElementContentAsInt();
                            break;
                        case nameof(hasCategory):
                            hasCategory = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(hasCategoryData):
                            hasCategoryData = readStringArrayXml(ref reader);
                            break;
                        case nameof(hasClassification):
                            hasClassification = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(hasClassificationData):
                            // Classification lists hold MailClassification child elements, parsed
                            // by enum name; an empty element gives an empty array. Enum.Parse
                            // throws on an unknown name.
                            List<MailClassification> values = new List<MailClassification>();
                            bool isEmptyHasClassificationData = reader.IsEmptyElement;
                            reader.ReadStartElement();
                            if (!isEmptyHasClassificationData)
                            {
                                while (reader.IsStartElement(nameof(MailClassification)))
                                {
                                    values.Add(Enum.Parse<MailClassification>(reader.ReadElementContentAsString()));
                                }

                                reader.ReadEndElement();
                            }

                            hasClassificationData = values.ToArray();
                            break;
                        case nameof(doesntHaveClassificationData):
                            List<MailClassification> notValues = new List<MailClassification>();
                            bool isEmptyDoesntHaveClassificationData = reader.IsEmptyElement;
                            reader.ReadStartElement();
                            if (!isEmptyDoesntHaveClassificationData)
                            {
                                while (reader.IsStartElement(nameof(MailClassification)))
                                {
                                    notValues.Add(Enum.Parse<MailClassification>(reader.ReadElementContentAsString()));
                                }

                                reader.ReadEndElement();
                            }

                            doesntHaveClassificationData = notValues.ToArray();
                            break;
                        case nameof(isInvitation):
                            isInvitation = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(isNotInvitation):
                            isNotInvitation = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(isImportant):
                            isImportant = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(isLowImportance):
                            isLowImportance = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(moveToFolder):
                            moveToFolder = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(moveToFolderData):
                            moveToFolderData = reader.ReadElementContentAsString();
                            break;
                        case nameof(moveCopyToFolder):
                            moveCopyToFolder = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(moveCopyToFolderData):
                            moveCopyToFolderData = reader.ReadElementContentAsString();
                            break;
                        case nameof(deleteMail):
                            deleteMail = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(permanentlyDeleteMail):
                            permanentlyDeleteMail = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(forwardToPeople):
                            forwardToPeople = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(forwardToPeopleData):
                            forwardToPeopleData = readStringArrayXml(ref reader);
                            break;
                        case nameof(forwardToPeopleAsAttachment):
                            forwardToPeopleAsAttachment = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(forwardToPeopleAsAttachmentData):
                            forwardToPeopleAsAttachmentData = readStringArrayXml(ref reader);
                            break;
                        case nameof(markAsFlagged):
                            markAsFlagged = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(pin):
                            pin = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(archive):
                            archive = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(moveToJunk):
                            moveToJunk = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(addNote):
                            addNote = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(addNoteData):
                            addNoteData = reader.ReadElementContentAsString();
                            break;
                        // reply and replyData have no field; their content is read only to move
                        // the reader past them.
                        case "reply":
                            reader.ReadElementContentAsBoolean();
                            break;
                        case "replyData":
                            reader.ReadElementContentAsString();
                            break;
                        case nameof(markAsRead):
                            markAsRead = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(terminateProcessing):
                            terminateProcessing = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(addCategories):
                            addCategories = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(addCategoriesData):
                            addCategoriesData = readStringArrayXml(ref reader);
                            break;
                        case nameof(removeCategories):
                            removeCategories = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(removeCategoriesData):
                            removeCategoriesData = readStringArrayXml(ref reader);
                            break;
                        case nameof(hideCategories):
                            hideCategories = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(hideCategoriesData):
                            hideCategoriesData = readStringArrayXml(ref reader);
                            break;
                        case nameof(playSound):
                            playSound = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(playSoundData):
                            playSoundData = reader.ReadElementContentAsString();
                            break;
                        case nameof(prefixSubject):
                            prefixSubject = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(prefixSubjectData):
                            prefixSubjectData = reader.ReadElementContentAsString();
                            break;
                        case nameof(postfixSubject):
                            postfixSubject = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(postfixSubjectData):
                            postfixSubjectData = reader.ReadElementContentAsString();
                            break;
                        case nameof(unlessWordsInSubject):
                            unlessWordsInSubject = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(unlessWordsInSubjectData):
                            unlessWordsInSubjectData = readStringArrayXml(ref reader);
                            break;
                        case nameof(unlessFromPeople):
                            unlessFromPeople = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(unlessFromPeopleData):
                            unlessFromPeopleData = readStringArrayXml(ref reader);
                            break;
                        case nameof(unlessSentOnlyToMe):
                            unlessSentOnlyToMe = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(unlessMeInTo):
                            unlessMeInTo = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(unlessMeInCc):
                            unlessMeInCc = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(unlessMeInToOrCc):
                            unlessMeInToOrCc = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(unlessMeNotInTo):
                            unlessMeNotInTo = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(unlessToPeople):
                            unlessToPeople = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(unlessToPeopleData):
                            unlessToPeopleData = readStringArrayXml(ref reader);
                            break;
                        case nameof(unlessCcPeople):
                            unlessCcPeople = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(unlessCcPeopleData):
                            unlessCcPeopleData = readStringArrayXml(ref reader);
                            break;
                        case "unlessSentToPeople":
                        case nameof(unlessRecipients):
                            unlessRecipients = reader.ReadElementContentAsBoolean();
                            break;
                        // ReSharper disable once StringLiteralTypo
                        case "unlessSentToPeopleData":
                        case "unlessRecipientsData":
                            unlessRecipientsData = readStringArrayXml(ref reader);
                            break;
                        case nameof(unlessWordsInBody):
                            unlessWordsInBody = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(unlessWordsInBodyData):
                            unlessWordsInBodyData = readStringArrayXml(ref reader);
                            break;
                        case nameof(unlessWordsInSubjectOrBody):
                            unlessWordsInSubjectOrBody = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(unlessWordsInSubjectOrBodyData):
                            unlessWordsInSubjectOrBodyData = readStringArrayXml(ref reader);
                            break;
                        case nameof(unlessWordsInHeader):
                            unlessWordsInHeader = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(unlessWordsInHeaderData):
                            unlessWordsInHeaderData = readStringArrayXml(ref reader);
                            break;
                        case nameof(unlessHasAttachment):
                            unlessHasAttachment = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(unlessHasNoAttachment):
                            unlessHasNoAttachment = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(unlessWithSize):
                            unlessWithSize = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(unlessWithSizeMax):
                            unlessWithSizeMax = reader.ReadElementContentAsInt();
                            break;
                        case nameof(unlessWithSizeMin):
                            unlessWithSizeMin = reader.ReadElementContentAsInt();
                            break;
                        case nameof(skipNotification):
                            skipNotification = reader.ReadElementContentAsBoolean();
                            break;
                        case nameof(expandFolder):
                            expandFolder = reader.ReadElementContentAsBoolean();
                            break;
                        // Skipping unknown elements keeps the loop moving. Without it the reader
                        // would stay on the same element forever.
                        default:
                            reader.Skip();
                            break;
                    }
                }

                // Read the end tag of this object
                reader.ReadEndElement();

                // Migration runs after every field has been read, because it depends on
                // xmlVersion, which may appear anywhere in the element.
                MigrateV1DataIfNeeded();
            }
        }

        /// <summary>
        /// Reads the string child elements of a list element. An empty element gives an empty
        /// array, not null.
        /// </summary>
        private static string[] readStringArrayXml(ref XmlReader reader)
        {
            List<string> result = new List<string>();
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (!isEmpty)
            {
                while (reader.IsStartElement("string"))
                {
                    result.Add(reader.ReadElementContentAsString());
                }

                // Read the end tag of this object
                reader.ReadEndElement();
            }

            return result.ToArray();
        }

        /// <summary>
        /// Writes every field in a fixed order, booleans as true or false and numbers in the
        /// invariant culture. Null strings and arrays are omitted through the helpers below.
        /// ReadXml accepts any order, so adding an element here only needs a matching case there.
        /// </summary>
        private void WriteXml(XmlWriter writer)
        {
            writer.WriteElementString(nameof(xmlVersion), xmlVersion.ToString(CultureInfo.InvariantCulture));

            writer.WriteElementString(nameof(dataEntered), dataEntered ? "true" : "false");
            writeStringXml(nameof(originalAccountId), originalAccountId, ref writer);
            writer.WriteElementString(nameof(name), name);
            writer.WriteElementString(nameof(active), active ? "true" : "false");
            writer.WriteElementString(nameof(invocation), invocation.ToString());
            writer.WriteElementString(nameof(matchAnyConditions), matchAnyConditions ? "true" : "false");

            writer.WriteElementString(nameof(wordsInSubject), wordsInSubject ? "true" : "false");
            writeStringArrayXml(nameof(wordsInSubjectData), wordsInSubjectData, ref writer);
            writer.WriteElementString(nameof(fromPeople), fromPeople ? "true" : "false");
            writeStringArrayXml(nameof(fromPeopleData), fromPeopleData, ref writer);
            writer.WriteElementString(nameof(usingAccount), usingAccount ? "true" : "false");
            writeStringXml(nameof(usingAccountData), usingAccountData, ref writer);
            writer.WriteElementString(nameof(fromMemberOfGroup), fromMemberOfGroup ? "true" : "false");
            writeStringXml(nameof(fromMemberOfGroupData), fromMemberOfGroupData, ref writer);
            writer.WriteElementString(nameof(toMemberOfGroup), toMemberOfGroup ? "true" : "false");
            writeStringXml(nameof(toMemberOfGroupData), toMemberOfGroupData, ref writer);

            writer.WriteElementString(nameof(fromInAddressBook), fromInAddressBook ? "true" : "false");
            writer.WriteElementString(nameof(fromNotInAddressBook), fromNotInAddressBook ? "true" : "false");
            writer.WriteElementString(nameof(toInAddressBook), toInAddressBook ? "true" : "false");
            writer.WriteElementString(nameof(toNotInAddressBook), toNotInAddressBook ? "true" : "false");
            writer.WriteElementString(nameof(ccInAddressBook), ccInAddressBook ? "true" : "false");
            writer.WriteElementString(nameof(ccNotInAddressBook), ccNotInAddressBook ? "true" : "false");
            writer.WriteElementString(nameof(toOrCcInAddressBook), toOrCcInAddressBook ? "true" : "false");
            writer.WriteElementString(nameof(toOrCcNotInAddressBook), toOrCcNotInAddressBook ? "true" : "false");
            writer.WriteElementString(nameof(sentOnlyToMe), sentOnlyToMe ? "true" : "false");
            writer.WriteElementString(nameof(meInTo), meInTo ? "true" : "false");
            writer.WriteElementString(nameof(meInCc), meInCc ? "true" : "false");
            writer.WriteElementString(nameof(meInToOrCc), meInToOrCc ? "true" : "false");
            writer.WriteElementString(nameof(meNotInTo), meNotInTo ? "true" : "false");
            writer.WriteElementString(nameof(meNotInCc), meNotInCc ? "true" : "false");
            writer.WriteElementString(nameof(meNotInToOrCc), meNotInToOrCc ? "true" : "false");
            writer.WriteElementString(nameof(meInFrom), meInFrom ? "true" : "false");
            writer.WriteElementString(nameof(meNotInFrom), meNotInFrom ? "true" : "false");

            writer.WriteElementString(nameof(toPeople), toPeople ? "true" : "false");
            writeStringArrayXml(nameof(toPeopleData), toPeopleData, ref writer);
            writer.WriteElementString(nameof(ccPeople), ccPeople ? "true" : "false");
            // ReSharper disable once StringLiteralTypo
            writeStringArrayXml("ccPeopleData", ccPeopleData, ref writer);
            writer.WriteElementString(nameof(recipients), recipients ? "true" : "false");
            // ReSharper disable once StringLiteralTypo
            writeStringArrayXml("recipientsData", recipientsData, ref writer);
            writer.WriteElementString(nameof(wordsInBody), wordsInBody ? "true" : "false");
            writeStringArrayXml(nameof(wordsInBodyData), wordsInBodyData, ref writer);
            writer.WriteElementString(nameof(wordsInSubjectOrBody), wordsInSubjectOrBody ? "true" : "false");
            writeStringArrayXml(nameof(wordsInSubjectOrBodyData), wordsInSubjectOrBodyData, ref writer);
            writer.WriteElementString(nameof(wordsInHeader), wordsInHeader ? "true" : "false");
            writeStringArrayXml(nameof(wordsInHeaderData), wordsInHeaderData, ref writer);
            writer.WriteElementString(nameof(hasAttachment), hasAttachment ? "true" : "false");
            writer.WriteElementString(nameof(hasNoAttachment), hasNoAttachment ? "true" : "false");
            writer.WriteElementString(nameof(withSize), withSize ? "true" : "false");
            writer.WriteElementString(nameof(withSizeMax), withSizeMax.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(nameof(withSizeMin), withSizeMin.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(nameof(isRead), isRead ? "true" : "false");
            writer.WriteElementString(nameof(isUnread), isUnread ? "true" : "false");
            writer.WriteElementString(nameof(withDate), withDate ? "true" : "false");
            // Unset dates are omitted; set dates keep only the day.
            writeStringXml(nameof(withDateIs), withDateIs.HasValue ? FormatSerializedDate(withDateIs.Value) : null, ref writer);
            writeStringXml(nameof(withDateIsNot), withDateIsNot.HasValue ? FormatSerializedDate(withDateIsNot.Value) : null, ref writer);
            writeStringXml(nameof(withDateBefore), withDateBefore.HasValue ? FormatSerializedDate(withDateBefore.Value) : null, ref writer);
            writeStringXml(nameof(withDateAfter), withDateAfter.HasValue ? FormatSerializedDate(withDateAfter.Value) : null, ref writer);
            writer.WriteElementString(nameof(withAgeInDays), withAgeInDays ? "true" : "false");
            writer.WriteElementString(nameof(withAgeInDaysMax), withAgeInDaysMax.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(nameof(withAgeInDaysMin), withAgeInDaysMin.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(nameof(hasCategory), hasCategory ? "true" : "false");
            // ReSharper disable once StringLiteralTypo
            writeStringArrayXml("hasCategoryData", hasCategoryData, ref writer);
            writer.WriteElementString(nameof(hasClassification), hasClassification ? "true" : "false");
            // The classification arrays are always written, even when null, and ReadXml turns such
            // an empty element into an empty array.
            writer.WriteStartElement(nameof(hasClassificationData));
            if (hasClassificationData != null)
            {
                foreach (var value in hasClassificationData)
                {
                    writer.WriteElementString(nameof(MailClassification), value.ToString());
                }
            }
            writer.WriteEndElement();
            writer.WriteStartElement(nameof(doesntHaveClassificationData));
            if (doesntHaveClassificationData != null)
            {
                foreach (var value in doesntHaveClassificationData)
                {
                    writer.WriteElementString(nameof(MailClassification), value.ToString());
                }
            }
            writer.WriteEndElement();
            writer.WriteElementString(nameof(isInvitation), isInvitation ? "true" : "false");
            writer.WriteElementString(nameof(isNotInvitation), isNotInvitation ? "true" : "false");
            writer.WriteElementString(nameof(isImportant), isImportant ? "true" : "false");
            writer.WriteElementString(nameof(isLowImportance), isLowImportance ? "true" : "false");
            writer.WriteElementString(nameof(moveToFolder), moveToFolder ? "true" : "false");
            // Folder paths are written directly, so a null path gives an empty element that reads
            // back as an empty string.
            writer.WriteElementString(nameof(moveToFolderData), moveToFolderData);
            writer.WriteElementString(nameof(moveCopyToFolder), moveCopyToFolder ? "true" : "false");
            writer.WriteElementString(nameof(moveCopyToFolderData), moveCopyToFolderData);
            writer.WriteElementString(nameof(deleteMail), deleteMail ? "true" : "false");
            writer.WriteElementString(nameof(permanentlyDeleteMail), permanentlyDeleteMail ? "true" : "false");
            writer.WriteElementString(nameof(forwardToPeople), forwardToPeople ? "true" : "false");
            writeStringArrayXml(nameof(forwardToPeopleData), forwardToPeopleData, ref writer);
            writer.WriteElementString(nameof(forwardToPeopleAsAttachment), forwardToPeopleAsAttachment ? "true" : "false");
            writeStringArrayXml(nameof(forwardToPeopleAsAttachmentData), forwardToPeopleAsAttachmentData, ref writer);
            writer.WriteElementString(nameof(markAsFlagged), markAsFlagged ? "true" : "false");
            writer.WriteElementString(nameof(pin), pin ? "true" : "false");
            writer.WriteElementString(nameof(archive), archive ? "true" : "false");
            writer.WriteElementString(nameof(moveToJunk), moveToJunk ? "true" : "false");
            writer.WriteElementString(nameof(addNote), addNote ? "true" : "false");
            writeStringXml(nameof(addNoteData), addNoteData, ref writer);
            writer.WriteElementString(nameof(markAsRead), markAsRead ? "true" : "false");
            writer.WriteElementString(nameof(terminateProcessing), terminateProcessing ? "true" : "false");
            writer.WriteElementString(nameof(addCategories), addCategories ? "true" : "false");
            writeStringArrayXml(nameof(addCategoriesData), addCategoriesData, ref writer);
            writer.WriteElementString(nameof(removeCategories), removeCategories ? "true" : "false");
            writeStringArrayXml(nameof(removeCategoriesData), removeCategoriesData, ref writer);
            writer.WriteElementString(nameof(hideCategories), hideCategories ? "true" : "false");
            writeStringArrayXml(nameof(hideCategoriesData), hideCategoriesData, ref writer);
            writer.WriteElementString(nameof(playSound), playSound ? "true" : "false");
            writeStringXml(nameof(playSoundData), playSoundData, ref writer);
            writer.WriteElementString(nameof(prefixSubject), prefixSubject ? "true" : "false");
            writeStringXml(nameof(prefixSubjectData), prefixSubjectData, ref writer);
            writer.WriteElementString(nameof(postfixSubject), postfixSubject ? "true" : "false");
            writeStringXml(nameof(postfixSubjectData), postfixSubjectData, ref writer);

            writer.WriteElementString(nameof(unlessWordsInSubject), unlessWordsInSubject ? "true" : "false");
            writeStringArrayXml(nameof(unlessWordsInSubjectData), unlessWordsInSubjectData, ref writer);
            writer.WriteElementString(nameof(unlessFromPeople), unlessFromPeople ? "true" : "false");
            writeStringArrayXml(nameof(unlessFromPeopleData), unlessFromPeopleData, ref writer);
            writer.WriteElementString(nameof(unlessSentOnlyToMe), unlessSentOnlyToMe ? "true" : "false");
            writer.WriteElementString(nameof(unlessMeInTo), unlessMeInTo ? "true" : "false");
            writer.WriteElementString(nameof(unlessMeInCc), unlessMeInCc ? "true" : "false");
            writer.WriteElementString(nameof(unlessMeInToOrCc), unlessMeInToOrCc ? "true" : "false");
            writer.WriteElementString(nameof(unlessMeNotInTo), unlessMeNotInTo ? "true" : "false");
            writer.WriteElementString(nameof(unlessToPeople), unlessToPeople ? "true" : "false");
            writeStringArrayXml(nameof(unlessToPeopleData), unlessToPeopleData, ref writer);
            writer.WriteElementString(nameof(unlessCcPeople), unlessCcPeople ? "true" : "false");
            writeStringArrayXml(nameof(unlessCcPeopleData), unlessCcPeopleData, ref writer);
            writer.WriteElementString(nameof(unlessRecipients), unlessRecipients ? "true" : "false");
            writeStringArrayXml(nameof(unlessRecipientsData), unlessRecipientsData, ref writer);
            writer.WriteElementString(nameof(unlessWordsInBody), unlessWordsInBody ? "true" : "false");
            writeStringArrayXml(nameof(unlessWordsInBodyData), unlessWordsInBodyData, ref writer);
            writer.WriteElementString(nameof(unlessWordsInSubjectOrBody), unlessWordsInSubjectOrBody ? "true" : "false");
            writeStringArrayXml(nameof(unlessWordsInSubjectOrBodyData), unlessWordsInSubjectOrBodyData, ref writer);
            writer.WriteElementString(nameof(unlessWordsInHeader), unlessWordsInHeader ? "true" : "false");
            writeStringArrayXml(nameof(unlessWordsInHeaderData), unlessWordsInHeaderData, ref writer);
            writer.WriteElementString(nameof(unlessHasAttachment), unlessHasAttachment ? "true" : "false");
            writer.WriteElementString(nameof(unlessHasNoAttachment), unlessHasNoAttachment ? "true" : "false");
            writer.WriteElementString(nameof(unlessWithSize), unlessWithSize ? "true" : "false");
            writer.WriteElementString(nameof(unlessWithSizeMax), unlessWithSizeMax.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(nameof(unlessWithSizeMin), unlessWithSizeMin.ToString(CultureInfo.InvariantCulture));

            writer.WriteElementString(nameof(skipNotification), skipNotification ? "true" : "false");
            writer.WriteElementString(nameof(expandFolder), expandFolder ? "true" : "false");
        }

        /// <summary>
        /// Omits the element for null, so a reload leaves the field null.
        /// </summary>
        private static void writeStringXml(string name, string data, ref XmlWriter writer)
        {
            if (data != null)
            {
                writer.WriteElementString(name, data);
            }
        }

        /// <summary>
        /// Omits null arrays. An empty array writes an empty element, which reads back as an empty
        /// array.
        /// </summary>
        private static void writeStringArrayXml(string name, string[] data, ref XmlWriter writer)
        {
            if (data != null)
            {
                writer.WriteStartElement(name);
                foreach (string value in data)
                {
                    writer.WriteElementString("string", value);
                }

                // Close the element
                writer.WriteEndElement();
            }
        }
        #endregion
    }
}
