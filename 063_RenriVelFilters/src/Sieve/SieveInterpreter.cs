/*
 * Runs a Sieve mail-filtering script against one mail and turns it into a list of ISieveAction
 * objects. Process builds a SieveTokenizer and a SieveLexerHelper over the stored script and
 * interprets tokens as it reads them. ProcessCommands dispatches each command name, while
 * IfCommand and the allof, anyof and not tests call back into ProcessTest, and branches that are
 * not taken are consumed with SkipTest and SkipBlock. Commands either add actions at once
 * (fileinto, redirect, sounds, subject changes) or edit the shared MailUpdate in currentUpdate,
 * which the final KeepAction carries. The require command sets the capability bits that later
 * commands and tests check before they accept optional syntax. Lists and list callbacks must be
 * registered before Process runs, because tests read them during evaluation.
 */
namespace RenriVel.Filters.Sieve
{
    using RenriVel.Accounts;
    using RenriVel.Filters.UI;
    using RenriVel.Filters.UserRules;
    using RenriVel.Mail;
    using RenriVel.Mail.Classification;
    using RenriVel.Protocols.Imap;
    using RenriVel.Schedule.Imip;
    using RenriVel.Settings;
    using RenriVel.Storage.Application.Mail;
    using RenriVel.Storage.Mail;
    using RenriVel.Storage.Synchronization;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.ExceptionServices;
    using System.Threading;
    using Texts = RenriVel.Resources.Filters;
    using MailFlags = RenriVel.Storage.MailFlags;

    /// <summary>
    /// Interprets sieve code.
    /// </summary>
    public class SieveInterpreter
    {
        /// <summary>
        /// Both are rebuilt by each Process call over the stored script. lexerHelper is built over
        /// this same tokenizer, and the code interleaves calls to the two while reading one token
        /// stream.
        /// </summary>
        private SieveTokenizer tokenizer;
        private SieveLexerHelper lexerHelper;

        /// <summary>
        /// Cleared by discard, by keep, and by redirect or fileinto without :copy. While it stays
        /// true, Process adds a KeepAction at the end.
        /// </summary>
        private bool implicitKeep = true;
        /// <summary>
        /// Actions produced by the script in order, except for skipnotification and expandfolder,
        /// which insert at the front. Process replaces the list on each call and returns it.
        /// </summary>
        private List<ISieveAction> actions = new List<ISieveAction>();

        private readonly string sieveCode;
        /// <summary>
        /// Mail being filtered in the current Process call. Tests read its envelope, headers, MIME
        /// structure and size.
        /// </summary>
        private IMail mail;
        /// <summary>
        /// Bits set by require. Optional commands and tagged arguments throw a SieveException when
        /// their bit is missing.
        /// </summary>
        private SieveCapabilities requiredCapabilities;
        /// <summary>
        /// Flag, category, pin and note changes gathered by commands as they run. fileinto takes
        /// its own MailUpdate built from it, and the implicit keep uses it directly.
        /// </summary>
        private MailUpdate currentUpdate;
        /// <summary>
        /// Update for an explicit keep, built from currentUpdate when keep runs plus any :flags
        /// argument. Process uses it instead of currentUpdate when forcedKeep is set.
        /// </summary>
        private MailUpdate keepUpdate;

        /// <summary>
        /// Set by stop. ProcessCommands, ProcessBlock and Process all check it so evaluation ends
        /// without reading the rest of the script.
        /// </summary>
        private bool stop;
        /// <summary>
        /// Set by an explicit keep, so the final KeepAction is still added when a later discard,
        /// redirect or fileinto clears implicitKeep.
        /// </summary>
        private bool forcedKeep;

        /// <summary>
        /// Values answered by the environment test, looked up by lowercased name. The keys here are
        /// all lowercase, and the dictionary uses the default case-sensitive comparer.
        /// </summary>
        private readonly Dictionary<string, string> environment;
        /// <summary>
        /// Named lists from AddList, used to expand the :list argument of the address and header
        /// tests into plain keys.
        /// </summary>
        private readonly Dictionary<string, IEnumerable<string>> lists;
        /// <summary>
        /// Membership predicates from AddListContainsCallback, consulted only by the address test's
        /// :list path. Unlike lists, names here compare without regard to case.
        /// </summary>
        private readonly Dictionary<string, Func<string, bool>> listContainsCallbacks;

        /// <summary>
        /// Constructs a SieveInterpreter for code.
        /// </summary>
        /// <param name="sieveCode">Code of sieve property.</param>
        public SieveInterpreter(string sieveCode)
        {
            this.sieveCode = sieveCode;

            // Fixed answers for the environment test; host and domain both take the local machine
            // name.
            this.environment = new Dictionary<string, string>()
            {
                { "name", "em-sieve" },
                { "version", "11.0.1577.0" },
                { "host", Environment.MachineName },
                { "domain", Environment.MachineName },
                { "place", "UA" },
            };

            this.lists = new Dictionary<string, IEnumerable<string>>();
            this.listContainsCallbacks = new Dictionary<string, Func<string, bool>>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Adds list to sieve.
        /// </summary>
        /// <param name="name">List name.</param>
        /// <param name="contents">List contents.</param>
        public void AddList(string name, IEnumerable<string> contents)
        {
            // Dictionary.Add throws ArgumentException when the name is already present. GetList
            // looks names up lowercased in this case-sensitive dictionary, so a list is found only
            // when it was added under an all-lowercase name.
            this.lists.Add(name, contents);
        }

        /// <summary>
        /// Adds a callback that evaluates membership in an external list,
        /// without requiring a full copy of the list contents.
        /// </summary>
        /// <param name="name">List name.</param>
        /// <param name="contains">Predicate that returns true when a value is contained in the list.</param>
        public void AddListContainsCallback(string name, Func<string, bool> contains)
        {
            // The indexer replaces an existing callback of the same name instead of throwing, so
            // registering a name twice keeps only the last predicate.
            this.listContainsCallbacks[name] = contains;
        }

        /// <summary>
        /// Processes the code.
        /// </summary>
        /// <param name="mail">Mail to be processed.</param>
        /// <param name="stopped">Informs whether the processing was stopped using <c>stop</c> command or processed all actions.</param>
        /// <returns>The actions returned by the code.</returns>
        public IEnumerable<ISieveAction> Process(IMail mail, out bool stopped)
        {
            // Start a new action list and token stream for this mail; the script text itself comes
            // from the constructor.
            this.actions = new List<ISieveAction>();
            this.mail = mail;
            this.tokenizer = new SieveTokenizer(this.sieveCode);
            this.lexerHelper = new SieveLexerHelper(this.tokenizer);
            // Seed the running update with the mail's stored flags, so flag tests and
            // addflag/removeflag see the current state. A mail that is not a MailItem starts with
            // no flags.
            this.currentUpdate = new MailUpdate
            {
                Flags = (mail as MailItem)?.Flags ?? MailFlags.None
            };

            // keepUpdate starts from the same flags, so it has a defined value even when no
            // explicit keep runs.
            this.keepUpdate = new MailUpdate
            {
                Flags = (mail as MailItem)?.Flags ?? MailFlags.None
            };

            this.ProcessCommands();

            // ProcessCommands also stops at a separator, so without this check a stray top-level
            // '}' would end processing unnoticed. After stop, the rest of the script is left
            // unread on purpose.
            if (!this.stop && this.tokenizer.PeekToken().Type != SieveToken.TokenType.EndOfFile)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.UnexpectedToken);
            }

            // Either no command cancelled the implicit keep, or an explicit keep ran. An explicit
            // keep wins and uses the update taken when it ran; otherwise the flags as they stand
            // at the end of the script are used.
            if (this.implicitKeep || this.forcedKeep)
            {
                this.actions.Add(new KeepAction(this.mail, this.forcedKeep ? this.keepUpdate : this.currentUpdate));
            }

            // Lets the caller tell a script that ended with stop from one that ran to its end.
            stopped = this.stop;
            return this.actions;
        }

        private void ProcessCommands()
        {
            // Reads one command per pass until stop is set, the input ends, or a separator such as
            // a closing brace is peeked. The separator is left unread so ProcessBlock can check
            // it.
            while (!this.stop)
            {
                SieveToken tok = this.tokenizer.PeekToken();
                if (tok.Type == SieveToken.TokenType.EndOfFile || tok.Type == SieveToken.TokenType.Separator)
                {
                    break;
                }

                // Any other token in command position, such as a string or a number, is a syntax
                // error.
                if (tok.Type != SieveToken.TokenType.Identifier)
                {
                    throw new SieveException(this.sieveCode, string.Format(Texts.Sieve.ExpectedIdentifierToken, tok.Type));
                }

                // Consume the command name; each handler reads its own arguments and the closing
                // semicolon.
                this.tokenizer.ReadToken();
                switch (tok.Value)
                {
                    case "if":
                        this.IfCommand();
                        break;
                    case "require":
                        this.RequireCommand();
                        break;
                    case "stop":
                        // StopCommand sets stop, which ends this loop and every enclosing
                        // ProcessCommands loop.
                        this.StopCommand();
                        return;
                    case "keep":
                        this.KeepCommand();
                        break;
                    case "discard":
                        this.DiscardCommand();
                        break;
                    case "redirect":
                        this.RedirectCommand();
                        break;
                    case "fileinto":
                        this.FileintoCommand();
                        break;
                    case "addflag":
                        this.AddflagCommand();
                        break;
                    case "removeflag":
                        this.RemoveflagCommand();
                        break;
                    case "setflag":
                        this.SetflagCommand();
                        break;
                    case "addcategory":
                        this.AddcategoryCommand();
                        break;
                    case "removecategory":
                        this.RemovecategoryCommand();
                        break;
                    case "hidecategory":
                        this.HidecategoryCommand();
                        break;
                    case "skipnotification":
                        this.SkipNotificationCommand();
                        break;
                    case "expandfolder":
                        this.ExpandFolderCommand();
                        break;
                    case "pin":
                        this.PinCommand();
                        break;
                    case "addnote":
                        this.AddNoteCommand();
                        break;
                    case "playsound":
                        this.PlaySoundCommand();
                        break;
                    case "prefixsubject":
                        this.PrefixSubjectCommand();
                        break;
                    case "postfixsubject":
                        this.PostfixSubjectCommand();
                        break;
                    default:
                        // An unknown command name aborts the whole script with a SieveException.
                        throw new SieveException(this.sieveCode, Texts.Sieve.UnknownCommandOrToken);
                }
            }
        }

        private void ProcessBlock()
        {
            // A block must start with '{'. IfCommand calls this only after the test that selects
            // the block has been read.
            SieveToken tok = this.tokenizer.ReadToken();
            if (tok.Type != SieveToken.TokenType.Separator || tok.Value != "{")
            {
                throw new SieveException(this.sieveCode, string.Format(Texts.Sieve.ExpectedBlockStartToken, tok.Type));
            }

            this.ProcessCommands();

            tok = this.tokenizer.ReadToken();
            // After stop, the closing token is read but not checked. Commands after stop are left
            // unread, so the token read here need not be '}'.
            if (!this.stop && (tok.Type != SieveToken.TokenType.Separator || tok.Value != "}"))
            {
                throw new SieveException(this.sieveCode, string.Format(Texts.Sieve.ExpectedBlockEndToken, tok.Type));
            }
        }

        private bool ProcessTest()
        {
            // Reads the test name and dispatches on it. Each test consumes its own arguments and
            // returns its result, and nested tests (allof, anyof, not) recurse back into this
            // method.
            switch (this.lexerHelper.ReadIdentifier())
            {
                case "address":
                    return this.AddressTest();
                case "allof":
                    return this.AllofTest();
                case "anyof":
                    return this.AnyofTest();
                case "exists":
                    return this.ExistsTest();
                case "false":
                    return FalseTest();
                case "header":
                    return this.HeaderTest();
                case "not":
                    return this.NotTest();
                case "size":
                    return this.SizeTest();
                case "true":
                    return TrueTest();
                case "environment":
                    return this.EnvironmentTest();
                case "body":
                    return this.BodyTest();
                case "ihave":
                    return this.IhaveTest();
                case "hasflag":
                    return this.HasflagTest();
                case "attachment":
                    return this.AttachmentTest();
                case "date":
                    return this.DateTest();
                case "age":
                    return this.AgeTest();
                case "isinvitation":
                    return this.IsInvitationTest();
                case "isimportant":
                    return this.IsImportantTest();
                case "islowimportance":
                    return this.IsLowImportanceTest();
                case "hascategory":
                    return this.HasCategoryTest();
                case "hasclassification":
                    return this.HasClassificationTest();
                default:
                    throw new SieveException(this.sieveCode, Texts.Sieve.ExpectedTestToken);
            }
        }

        private void IfCommand()
        {
            // ran records whether any branch of the chain has executed. Only the first branch
            // whose test is true runs; the rest are consumed without running.
            var ran = false;
            if (this.ProcessTest())
            {
                this.ProcessBlock();
                ran = true;
            }
            else
            {
                // The test has already been evaluated and consumed, so only its block needs
                // skipping.
                this.lexerHelper.SkipBlock();
            }

            var tok = this.tokenizer.PeekToken();
            // Each elsif is consumed even when a branch already ran, so the tokens after the chain
            // line up with the next command.
            while (tok.Type == SieveToken.TokenType.Identifier && tok.Value == "elsif")
            {
                this.tokenizer.ReadToken();
                if (!ran)
                {
                    if (this.ProcessTest())
                    {
                        this.ProcessBlock();
                        ran = true;
                    }
                    else
                    {
                        this.lexerHelper.SkipBlock();
                    }
                }
                else
                {
                    // Once a branch has run, later elsif tests are skipped rather than evaluated.
                    this.lexerHelper.SkipTest();
                    this.lexerHelper.SkipBlock();
                }

                tok = this.tokenizer.PeekToken();
            }

            // else runs only when no if or elsif branch ran; otherwise its block is skipped.
            if (tok.Type == SieveToken.TokenType.Identifier && tok.Value == "else")
            {
                this.tokenizer.ReadToken();
                if (!ran)
                {
                    this.ProcessBlock();
                    return;
                }

                this.lexerHelper.SkipBlock();
            }
        }

        private static bool ParseCapabilities(IEnumerable<string> stringList, out SieveCapabilities parsedCapabilities)
        {
            // Collects a capability bit for each recognized name and returns false if any name is
            // unknown, while still returning the bits for the known names. For example, fileinto
            // plus an unknown name gives FileInto set and a false result.
            var capabilities = default(SieveCapabilities);
            var allKnown = true;
            foreach (string s in stringList)
            {
                switch (s)
                {
                    case "fileinto":
                        {
                            capabilities |= SieveCapabilities.FileInto;
                            break;
                        }

                    case "comparator-i;ascii-numeric":
                        {
                            capabilities |= SieveCapabilities.ComparatorAsciiNumeric;
                            break;
                        }

                    case "relational":
                        {
                            capabilities |= SieveCapabilities.Relational;
                            break;
                        }

                    case "copy":
                        {
                            capabilities |= SieveCapabilities.Copy;
                            break;
                        }

                    case "body":
                        {
                            capabilities |= SieveCapabilities.Body;
                            break;
                        }

                    case "mime":
                        {
                            capabilities |= SieveCapabilities.Mime;
                            break;
                        }

                    case "date":
                        {
                            capabilities |= SieveCapabilities.Date;
                            break;
                        }

                    case "index":
                        {
                            // Not applicable, singleton test operation.
                            capabilities |= SieveCapabilities.Index;
                            break;
                        }

                    case "environment":
                        {
                            capabilities |= SieveCapabilities.Environment;
                            break;
                        }

                    case "ihave":
                        {
                            capabilities |= SieveCapabilities.IHave;
                            break;
                        }

                    // Both spellings map to the same list capability.
                    case "extlists":
                    case "x-matchlist":
                        {
                            capabilities |= SieveCapabilities.ExtList;
                            break;
                        }

                    case "imap4flags":
                        {
                            capabilities |= SieveCapabilities.Imap4Flags;
                            break;
                        }

                    case "icewarpextensions":
                        {
                            capabilities |= SieveCapabilities.IceWarpExtensions;
                            break;
                        }

                    case "emextensions":
                        {
                            capabilities |= SieveCapabilities.EmExtensions;
                            break;
                        }

                    // These names are accepted so that require does not fail, but they set no bit.
                    case "envelope":
                    case "spamtest":
                    case "editheader":
                    case "regex":
                    case "enotify":
                    case "reject":
                    case "virustest":
                        {
                            // Irrelevant known extension.
                            break;
                        }

                    default:
                        {
                            // One unknown name makes the result false without stopping the loop.
                            allKnown = false;
                            break;
                        }
                }
            }

            parsedCapabilities = capabilities;
            return allKnown;
        }

        private void RequireCommand()
        {
            // Any unknown capability name aborts the script. Otherwise requiredCapabilities takes
            // the bits named in this list.
            if (!ParseCapabilities(this.lexerHelper.ReadStringList(), out this.requiredCapabilities))
            {
                throw new SieveException(this.sieveCode, "Unsupported extension");
            }

            this.lexerHelper.SkipSemicolon();
        }

        private void StopCommand()
        {
            // Only sets the flag; ProcessCommands, ProcessBlock and Process notice it and unwind.
            this.stop = true;
            this.lexerHelper.SkipSemicolon();
        }

        private void KeepCommand()
        {
            // An explicit keep both cancels the implicit one and forces the final KeepAction. Only
            // one KeepAction is produced however many keeps run, and it uses the update from the
            // last keep.
            this.implicitKeep = false;
            this.forcedKeep = true;

            // Start from the update state as it stands when keep runs; the :flags argument below
            // changes only keepUpdate's flags.
            this.keepUpdate = new MailUpdate(this.currentUpdate);

            if (this.lexerHelper.IsNextTokenTaggedParameter())
            {
                var taggedArgument = this.lexerHelper.ReadTaggedParameter();
                if (taggedArgument == "flags")
                {
                    if ((this.requiredCapabilities & SieveCapabilities.Imap4Flags) == 0)
                    {
                        throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForImap4flags);
                    }

                    // Only the IMAP-expressible bits are replaced; others, such as HasAttachments,
                    // are kept. For example, with Flagged and HasAttachments set, a :flags list
                    // that maps only to HasBeenRead gives HasBeenRead and HasAttachments.
                    this.keepUpdate.Flags = (this.keepUpdate.Flags & ~SupportedFlags)
                        | (ImapFlagsToMailFlags(this.lexerHelper.ReadStringList()) & SupportedFlags);
                }
                else
                {
                    throw new SieveException(this.sieveCode, Texts.Sieve.UnrecognizedTaggedArgument);
                }
            }

            this.lexerHelper.SkipSemicolon();
        }

        private void DiscardCommand()
        {
            // Only cancels the implicit keep. No action is added, and an earlier explicit keep
            // still forces the final KeepAction.
            this.implicitKeep = false;

            this.lexerHelper.SkipSemicolon();
        }

        private void RedirectCommand()
        {
            // Accepts :copy and :asattachment in any order, and any number of times, before the
            // address.
            var copy = false;
            var attachment = false;
            while (this.lexerHelper.IsNextTokenTaggedParameter())
            {
                var taggedArgument = this.lexerHelper.ReadTaggedParameter();
                if (taggedArgument == "copy")
                {
                    if ((this.requiredCapabilities & SieveCapabilities.Copy) == 0)
                    {
                        throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForCopy);
                    }

                    copy = true;
                }
                else if (taggedArgument == "asattachment")
                {
                    attachment = true;
                }
                else
                {
                    throw new SieveException(this.sieveCode, Texts.Sieve.UnrecognizedTaggedArgument2);
                }
            }

            // Without :copy the implicit keep is cancelled, even when the redirect itself is
            // suppressed below.
            if (!copy)
            {
                this.implicitKeep = false;
            }

            var address = this.lexerHelper.ReadString();
            // A message already marked Deleted, by the script's flag commands or by its stored
            // flags, produces no RedirectAction; its address is still consumed.
            if (!this.currentUpdate.Flags.HasFlag(MailFlags.Deleted))
            {
                this.actions.Add(new RedirectAction(this.mail, address, attachment));
            }

            this.lexerHelper.SkipSemicolon();
        }

        private void FileintoCommand()
        {
            // update starts from the flags as they are now, so the filed message carries the
            // script's flag changes up to this point.
            var copy = false;
            var update = new MailUpdate(this.currentUpdate);
            if ((this.requiredCapabilities & SieveCapabilities.FileInto) == 0)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForOptional);
            }

            // At most one tagged argument is read here. :copy keeps the implicit keep, and :flags
            // replaces the supported flag bits for this filed message only.
            if (this.lexerHelper.IsNextTokenTaggedParameter())
            {
                var taggedArgument = this.lexerHelper.ReadTaggedParameter();
                if (taggedArgument == "copy")
                {
                    if ((this.requiredCapabilities & SieveCapabilities.Copy) == 0)
                    {
                        throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForCopy2);
                    }

                    copy = true;
                }
                else if (taggedArgument == "flags")
                {
                    if ((this.requiredCapabilities & SieveCapabilities.Imap4Flags) == 0)
                    {
                        throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForImap4flags2);
                    }

                    // Same masking as keep :flags: unsupported bits such as HasAttachments
                    // survive, and the IMAP-expressible ones are replaced by the listed flags.
                    update.Flags = (update.Flags & ~SupportedFlags)
                        | (ImapFlagsToMailFlags(this.lexerHelper.ReadStringList()) & SupportedFlags);
                }
                else
                {
                    throw new SieveException(this.sieveCode, Texts.Sieve.UnrecognizedTaggedArgument3);
                }
            }

            if (!copy)
            {
                this.implicitKeep = false;
            }

            var folder = this.lexerHelper.ReadString();
            // The action gets its own update object, so later addflag or removeflag commands
            // change currentUpdate and not this action's flags.
            this.actions.Add(new FileIntoAction(this.mail, folder, update));
            this.lexerHelper.SkipSemicolon();
        }

        private void AddflagCommand()
        {
            if ((this.requiredCapabilities & SieveCapabilities.Imap4Flags) == 0)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForImap4flags3);
            }

            // Flags are ORed into the running update without the SupportedFlags mask; later tests
            // and actions see them at once.
            var flags = ImapFlagsToMailFlags(this.lexerHelper.ReadStringList());
            this.currentUpdate.Flags |= flags;

            this.lexerHelper.SkipSemicolon();
        }

        private void RemoveflagCommand()
        {
            if ((this.requiredCapabilities & SieveCapabilities.Imap4Flags) == 0)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForImap4flags4);
            }

            var flags = ImapFlagsToMailFlags(this.lexerHelper.ReadStringList());
            // Clears each listed flag. Flags that are not set are unaffected, and an empty list
            // changes nothing.
            this.currentUpdate.Flags &= ~flags;

            this.lexerHelper.SkipSemicolon();
        }

        private void SetflagCommand()
        {
            if ((this.requiredCapabilities & SieveCapabilities.Imap4Flags) == 0)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForImap4flags5);
            }

            var flags = ImapFlagsToMailFlags(this.lexerHelper.ReadStringList());
            // Replaces all IMAP-expressible bits with the list and keeps the rest. For example,
            // with Flagged and HasAttachments stored, a setflag whose list maps only to Deleted
            // leaves Deleted and HasAttachments.
            this.currentUpdate.Flags = (this.currentUpdate.Flags & ~SupportedFlags)
                | (flags & SupportedFlags);

            this.lexerHelper.SkipSemicolon();
        }

        private void AddcategoryCommand()
        {
            var flags = this.lexerHelper.ReadString();
            // Removing the name from the opposite set means that, for the same name, whichever of
            // addcategory and removecategory runs later wins.
            this.currentUpdate.CategoriesToAdd.Add(flags);
            this.currentUpdate.CategoriesToRemove.Remove(flags);

            this.lexerHelper.SkipSemicolon();
        }

        private void RemovecategoryCommand()
        {
            if ((this.requiredCapabilities & SieveCapabilities.EmExtensions) == 0)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForEmExtensions);
            }

            var flags = this.lexerHelper.ReadString();
            // Mirror of addcategory: whichever of the two runs last for a name decides.
            this.currentUpdate.CategoriesToRemove.Add(flags);
            this.currentUpdate.CategoriesToAdd.Remove(flags);

            this.lexerHelper.SkipSemicolon();
        }

        private void HidecategoryCommand()
        {
            if ((this.requiredCapabilities & SieveCapabilities.EmExtensions) == 0)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForEmExtensions);
            }

            var flags = this.lexerHelper.ReadString();
            // Hidden names are only added; nothing here removes them from the add set.
            this.currentUpdate.CategoriesToHide.Add(flags);

            this.lexerHelper.SkipSemicolon();
        }

        /// <summary>
        /// Inserts at the front rather than appending, so with several such commands the one
        /// written last ends up first in the list.
        /// </summary>
        private void SkipNotificationCommand()
        {
            // These actions need to be processed first to properly allow for the latter overwriting the effect of the prior.
            this.actions.Insert(0, new SkipNotificationAction());

            this.lexerHelper.SkipSemicolon();
        }

        private void ExpandFolderCommand()
        {
            // These actions need to be processed first to properly allow for the latter overwriting the effect of the prior.
            this.actions.Insert(0, new ExpandFolderAction());

            this.lexerHelper.SkipSemicolon();
        }

        private void PinCommand()
        {
            if ((this.requiredCapabilities & SieveCapabilities.EmExtensions) == 0)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForEmExtensions);
            }

            // Pinning can only be turned on; no command here sets it back to false.
            this.currentUpdate.IsPinned = true;

            this.lexerHelper.SkipSemicolon();
        }

        private void AddNoteCommand()
        {
            var note = this.lexerHelper.ReadString();
            // Each addnote replaces the previous note rather than appending to it.
            this.currentUpdate.Note = note;

            this.lexerHelper.SkipSemicolon();
        }

        private void PlaySoundCommand()
        {
            var value = this.lexerHelper.ReadString();
            // Appended in script order, unlike skipnotification and expandfolder.
            this.actions.Add(new PlaySoundAction(value));

            this.lexerHelper.SkipSemicolon();
        }

        private void PrefixSubjectCommand()
        {
            var value = this.lexerHelper.ReadString();
            // Each command adds its own action, so two prefixsubject commands produce two
            // ChangeSubjectAction entries.
            this.actions.Add(new ChangeSubjectAction(value, SubjectChangeType.Prefix));

            this.lexerHelper.SkipSemicolon();
        }

        private void PostfixSubjectCommand()
        {
            var value = this.lexerHelper.ReadString();
            // Same as prefixsubject but with the Postfix change type.
            this.actions.Add(new ChangeSubjectAction(value, SubjectChangeType.Postfix));

            this.lexerHelper.SkipSemicolon();
        }

        private bool AddressTest()
        {
            // Empty strings mean the defaults: the whole address, the ascii-casemap comparator and
            // the is match type. Match resolves the last two.
            var addressPart = string.Empty;
            var comparator = string.Empty;
            var matchType = string.Empty;
            var relative = false;
            var mime = false;
            var anyChild = false;
            var isList = false;
            while (this.lexerHelper.IsNextTokenTaggedParameter())
            {
                var taggedArgument = this.lexerHelper.ReadTaggedParameter();

                switch (taggedArgument)
                {
                    // Address part.
                    case "localpart":
                    case "domain":
                    case "all":
                        // A later address-part tag overrides an earlier one; only localpart and
                        // domain change the text that is compared.
                        addressPart = taggedArgument;
                        break;

                    // Comparator.
                    case "comparator":
                        comparator = this.lexerHelper.ReadString();
                        break;

                    // Match type.
                    case "is":
                    case "contains":
                    case "matches":
                        matchType = taggedArgument;
                        break;
                    case "count":
                    case "value":
                        if ((this.requiredCapabilities & SieveCapabilities.Relational) == 0)
                        {
                            throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForOptional2);
                        }

                        // :count compares the number of addresses, and :value compares each
                        // address. In both cases the relational operator string becomes the match
                        // type passed to Match.
                        relative = taggedArgument == "count";
                        matchType = this.lexerHelper.ReadString();
                        break;

                    case "list":
                        if ((this.requiredCapabilities & SieveCapabilities.ExtList) == 0)
                        {
                            throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForXMatchlist);
                        }

                        isList = true;
                        break;

                    // MIME.
                    case "mime":
                        mime = true;
                        break;
                    case "anychild":
                        anyChild = true;
                        break;

                    default:
                        throw new SieveException(this.sieveCode, string.Format(Texts.Sieve.UnknownTaggedParameter, taggedArgument));
                }
            }

            // MIME options are checked after all tags are read, so their position among the tags
            // does not matter.
            if ((mime || anyChild) && (this.requiredCapabilities & SieveCapabilities.Mime) == 0)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForMime);
            }

            // The first argument names the header fields and the second gives the keys. With
            // :list, the second argument names lists whose contents become the keys.
            string[] headerNameList = this.lexerHelper.ReadStringList();
            string[] keyList;
            String[] externalListNames = Array.Empty<String>();
            if (isList)
            {
                externalListNames = this.lexerHelper.ReadStringList();
                // Lists not registered with AddList add nothing, so keyList can be empty and leave
                // only the callbacks below able to match.
                keyList = GetList(externalListNames);
            }
            else
            {
                keyList = this.lexerHelper.ReadStringList();
            }

            foreach (var header in headerNameList)
            {
                MailAddressCollection addressList;
                // With :mime, addresses come from MIME part headers. Without :anychild only the
                // top part is examined; with it, every part of a multipart tree is.
                if (mime)
                {
                    var tempAddresses = new MailAddressCollection();
                    var matchingParts = MimeEnumerator(
                        this.mail.MimeStructure,
                        anyChild,
                        (mimeData) =>
                        {
                            return true;
                        }
                        );
                    foreach (IMimePart mimePart in matchingParts)
                    {
                        // Part headers are looked up by the lowercased name, and a value that does
                        // not parse as addresses is skipped.
                        if (mimePart.Headers.ContainsKey(header.ToLower()) && MailAddressCollection.TryParse(mimePart.Headers[header.ToLower()], out var localAddresses))
                        {
                            tempAddresses.AddRange(localAddresses);
                        }
                    }

                    addressList = tempAddresses;
                }
                else
                {
                    // Without :mime only these fields are supported, and they are taken from the
                    // parsed envelope; any other header name aborts the script.
                    switch (header.ToLower())
                    {
                        case "from":
                            addressList = new MailAddressCollection
                            {
                                this.mail.Envelope.From,
                            };
                            break;
                        case "to":
                            addressList = this.mail.Envelope.To;
                            break;
                        case "cc":
                            addressList = this.mail.Envelope.CC;
                            break;
                        case "bcc":
                            addressList = this.mail.Envelope.Bcc;
                            break;
                        case "sender":
                            addressList = new MailAddressCollection
                            {
                                this.mail.Envelope.Sender,
                            };
                            break;
                        case "resent-from":
                            // The Resent fields come from the raw headers. The parse result is not
                            // checked, and addressList holds whatever TryParse left in its out
                            // argument.
                            MailAddressCollection.TryParse(this.mail.Headers["Resent-From"], out addressList);
                            break;
                        case "resent-to":
                            MailAddressCollection.TryParse(this.mail.Headers["Resent-To"], out addressList);
                            break;
                        default:
                            throw new SieveException(this.sieveCode, Texts.Sieve.UnknownHeaderFieldInAddress);
                    }
                }

                // With :count, the number of addresses in this field is compared as text against
                // each key; three To addresses give the string "3".
                if (relative)
                {
                    if (keyList.Any((value) =>
                    {
                        // The count is formatted with the invariant culture, so the comparators
                        // see plain digits.
                        var numberString = addressList.Count.ToString(CultureInfo.InvariantCulture);
                        return this.Match(numberString, value, comparator, matchType);
                    }))
                    {
                        return true;
                    }
                }
                else
                {
                    foreach (var address in addressList)
                    {
                        var addressString = address.Address;
                        if (addressPart == "localpart")
                        {
                            // localpart keeps everything before the first '@'; an address without
                            // '@' is compared whole.
                            var localPartIndex = addressString.IndexOf('@');
                            if (localPartIndex != -1)
                            {
                                addressString = addressString.Substring(0, localPartIndex);
                            }
                        }
                        else if (addressPart == "domain")
                        {
                            // domain keeps everything after the first '@'. An address that ends in
                            // '@', or that has no '@', is compared whole.
                            var domainIndex = addressString.IndexOf('@');
                            if (domainIndex != -1 && (domainIndex + 1) < addressString.Length)
                            {
                                addressString = addressString.Substring(domainIndex + 1);
                            }
                        }

                        // List callbacks are tried only for is matching, or when no match type was
                        // given. They receive the chosen address part, not the keys.
                        if (isList)
                        {
                            if (matchType == string.Empty || matchType == "is")
                            {
                                // A list name without a registered callback simply does not match.
                                if (externalListNames.Any(listName =>
                                        this.listContainsCallbacks.TryGetValue(listName, out Func<string, bool> contains)
                                        && contains(addressString)))
                                {
                                    return true;
                                }
                            }
                        }

                        // Keys are cut to the same address part as the address, so a full address
                        // given as a key can still match a :localpart or :domain test.
                        foreach (var key in keyList)
                        {
                            var keyString = key;
                            var addressString2 = addressString;
                            if (addressPart == "localpart")
                            {
                                var keyLocalPartIndex = key.IndexOf('@');
                                if (keyLocalPartIndex != -1)
                                {
                                    keyString = key.Substring(0, keyLocalPartIndex);
                                }
                            }
                            else if (addressPart == "domain")
                            {
                                var keyDomainIndex = key.IndexOf('@');
                                if (keyDomainIndex != -1 && (keyDomainIndex + 1) < key.Length)
                                {
                                    keyString = key.Substring(keyDomainIndex + 1);
                                }
                            }

                            if (this.Match(addressString2, keyString, comparator, matchType))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            // No header, address or key matched, which includes the case where every collection
            // was empty.
            return false;
        }

        private bool AllofTest()
        {
            // Every test in the list is evaluated, even after one returns false, because each
            // ProcessTest call is what consumes that test's tokens.
            var result = true;
            var tok = this.tokenizer.ReadToken();
            if (tok.Type == SieveToken.TokenType.Separator && tok.Value == "(")
            {
                do
                {
                    result &= this.ProcessTest();

                    tok = this.tokenizer.ReadToken();
                    // Only ',' or ')' may follow each test, and the loop ends at ')'.
                    if (tok.Type != SieveToken.TokenType.Separator || (tok.Value != "," && tok.Value != ")"))
                    {
                        throw new SieveException(this.sieveCode, Texts.Sieve.UnexpectedCharactedIn);
                    }
                }
                while (tok.Value != ")");

                return result;
            }
            else
            {
                // allof must be followed by '('.
                throw new SieveException(this.sieveCode, Texts.Sieve.ExpectedTestListStarting);
            }
        }

        private bool AnyofTest()
        {
            // Unlike allof, anyof short-circuits: once one test is true, the remaining tests are
            // consumed with SkipTest and not evaluated.
            var result = false;
            var tok = this.tokenizer.ReadToken();
            if (tok.Type == SieveToken.TokenType.Separator && tok.Value == "(")
            {
                do
                {
                    if (result)
                    {
                        this.lexerHelper.SkipTest();
                    }
                    else
                    {
                        result |= this.ProcessTest();
                    }

                    tok = this.tokenizer.ReadToken();
                    if (tok.Type != SieveToken.TokenType.Separator || (tok.Value != "," && tok.Value != ")"))
                    {
                        throw new SieveException(this.sieveCode, Texts.Sieve.UnexpectedCharactedIn2);
                    }
                }
                while (tok.Value != ")");

                return result;
            }
            else
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.ExpectedTestListStarting2);
            }
        }

        private bool ExistsTest()
        {
            // Every named header must exist for a true result; the first missing one returns false
            // at once.
            bool mime = false;
            bool anyChild = false;
            while (this.lexerHelper.IsNextTokenTaggedParameter())
            {
                var taggedArgument = this.lexerHelper.ReadTaggedParameter();

                switch (taggedArgument)
                {
                    // MIME.
                    case "mime":
                        mime = true;
                        break;
                    case "anychild":
                        anyChild = true;
                        break;

                    default:
                        throw new SieveException(this.sieveCode, string.Format(Texts.Sieve.UnknownTaggedParameter2, taggedArgument));
                }
            }

            if ((mime || anyChild) && (this.requiredCapabilities & SieveCapabilities.Mime) == 0)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForMime2);
            }

            string[] headerNameList = this.lexerHelper.ReadStringList();

            // With :mime, every enumerated part must carry all the headers, so a single part that
            // lacks one makes the test false.
            if (mime)
            {
                var matchingParts = MimeEnumerator(
                    this.mail.MimeStructure,
                    anyChild,
                    (mimeData) =>
                    {
                        return true;
                    }
                    );
                foreach (IMimePart mimePart in matchingParts)
                {
                    foreach (var header in headerNameList)
                    {
                        if (!mimePart.Headers.ContainsKey(header.ToLower()))
                        {
                            return false;
                        }
                    }
                }
            }
            else
            {
                foreach (var header in headerNameList)
                {
                    // Top-level headers are looked up by the lowercased name.
                    if (!this.mail.Headers.ContainsKey(header.ToLower()))
                    {
                        return false;
                    }
                }
            }

            // An empty header list leaves nothing to fail and returns true, and so does a :mime
            // enumeration that yields no parts.
            return true;
        }

        private static bool FalseTest()
        {
            return false;
        }

        private bool HasflagTest()
        {
            // Match resolves a null comparator to ascii-casemap and a null match type to is.
            string comparator = null;
            string matchType = null;
            var countSemantics = false;
            while (this.lexerHelper.IsNextTokenTaggedParameter())
            {
                var taggedArgument = this.lexerHelper.ReadTaggedParameter();
                switch (taggedArgument)
                {
                    // Comparator.
                    case "comparator":
                        comparator = this.lexerHelper.ReadString();
                        break;

                    // Match type.
                    case "is":
                    case "contains":
                    case "matches":
                        matchType = taggedArgument;
                        break;
                    case "count":
                    case "value":
                        if ((this.requiredCapabilities & SieveCapabilities.Relational) == 0)
                        {
                            throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForOptional3);
                        }

                        countSemantics = taggedArgument == "count";
                        matchType = this.lexerHelper.ReadString();
                        break;

                    default:
                        throw new SieveException(this.sieveCode, string.Format(Texts.Sieve.UnknownTaggedParameter3, taggedArgument));
                }
            }

            var keyList = this.lexerHelper.ReadStringList();

            if (countSemantics)
            {
                // The running flag word, including bits outside SupportedFlags, is treated as an
                // unsigned integer.
                var count = (uint)this.currentUpdate.Flags;
                // These two steps compute the number of set bits in count. Traced: count 5 gives 5
                // - 2 - 1 = 2, and (2 + 0) masked is 2, with 2 % 63 = 2. Count 7 gives 7 - 3 - 1 =
                // 3 and ends as 3.
                var result = count - ((count >> 1) & 0xDB6DB6DBu) - ((count >> 2) & 0x49249249u);
                result = ((result + (result >> 3)) & 0xC71C71C7u) % 63;

                foreach (var value in keyList)
                {
                    if (Match(result.ToString(CultureInfo.InvariantCulture), value, comparator, matchType))
                    {
                        return true;
                    }
                }
            }
            else
            {
                // Flag names come from the running update as one space-separated string, which is
                // split into single names.
                var list = new List<string>(MailFlagsToImapFlags(this.currentUpdate.Flags).Split(' '));
                foreach (var value in keyList)
                {
                    // A key string may itself hold several names separated by spaces. The test is
                    // true if any key name matches any set flag name.
                    foreach (var keyValue in value.Split(' '))
                    {
                        foreach (var listValue in list)
                        {
                            if (this.Match(listValue, keyValue, comparator, matchType))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        private bool HeaderTest()
        {
            // Empty comparator and match type fall back to ascii-casemap and is in Match.
            var comparator = string.Empty;
            var matchType = string.Empty;
            string[] keyList;
            var countSemantics = false;
            var mime = false;
            var anyChild = false;
            var isList = false;
            var isWord = false;
            string contentSubTag = null;
            string[] contentParamList = Array.Empty<string>();
            // Header names for which the :word option is accepted. The same list also drives the
            // relaxed matching below when IceWarpExtensions is required.
            string[] allowForWordMatch = new string[] { "from" };
            while (this.lexerHelper.IsNextTokenTaggedParameter())
            {
                var taggedArgument = this.lexerHelper.ReadTaggedParameter();
                switch (taggedArgument)
                {
                    // Comparator.
                    case "comparator":
                        comparator = this.lexerHelper.ReadString();
                        break;

                    // Match type.
                    case "is":
                    case "contains":
                    case "matches":
                        matchType = taggedArgument;
                        break;
                    case "count":
                    case "value":
                        if ((this.requiredCapabilities & SieveCapabilities.Relational) == 0)
                        {
                            throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForOptional4);
                        }

                        countSemantics = taggedArgument == "count";
                        matchType = this.lexerHelper.ReadString();
                        break;

                    case "list":
                        if ((this.requiredCapabilities & SieveCapabilities.ExtList) == 0)
                        {
                            throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForXMatchlist2);
                        }

                        isList = true;
                        break;

                    // MIME.
                    case "mime":
                        mime = true;
                        break;
                    case "anychild":
                        anyChild = true;
                        break;
                    case "subtype":
                    case "type":
                    case "contenttype":
                        // The last content tag given wins; :param also records the names of the
                        // parameters to read.
                        contentSubTag = taggedArgument;
                        break;
                    case "param":
                        contentSubTag = taggedArgument;
                        contentParamList = this.lexerHelper.ReadStringList();
                        break;
                    case "word":
                        if ((this.requiredCapabilities & SieveCapabilities.IceWarpExtensions) == 0)
                        {
                            throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForIceWarpExtensions);
                        }

                        isWord = true;
                        break;

                    default:
                        throw new SieveException(this.sieveCode, string.Format(Texts.Sieve.UnknownTaggedParameter4, taggedArgument));
                }
            }

            // Any of the MIME-related options needs the mime capability.
            if (mime || anyChild || contentSubTag != null)
            {
                if ((this.requiredCapabilities & SieveCapabilities.Mime) == 0)
                {
                    throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForMime3);
                }
            }

            string[] headerNameList = this.lexerHelper.ReadStringList();
            if (isList)
            {
                keyList = this.GetList(this.lexerHelper.ReadStringList());
            }
            else
            {
                keyList = this.lexerHelper.ReadStringList();
            }

            if (isWord)
            {
                // :word is accepted only for a single from header with :contains, and then it
                // behaves as plain contains. Any other use aborts the script.
                if (headerNameList.Length == 1 && allowForWordMatch.Contains(headerNameList[0], StringComparer.OrdinalIgnoreCase) && matchType == "contains")
                {
                    isWord = false;
                    matchType = "contains";
                }
                else
                {
                    throw new SieveException(this.sieveCode, string.Format(Texts.Sieve.UnknownTaggedParameter4, "word"));
                }
            }
            else if (this.requiredCapabilities.HasFlag(SieveCapabilities.IceWarpExtensions) && allowForWordMatch.Contains(headerNameList[0], StringComparer.OrdinalIgnoreCase))
            {
                // When IceWarpExtensions is required and from is the first header, an is or
                // missing match type becomes contains.
                if (matchType == "is" || string.IsNullOrEmpty(matchType))
                {
                    matchType = "contains";
                }
            }

            foreach (var headerName in headerNameList)
            {
                var values = new List<string>();
                // Values are collected per header name, from MIME parts with :mime and from the
                // top-level mail otherwise.
                if (mime)
                {
                    var matchingParts = MimeEnumerator(
                        this.mail.MimeStructure,
                        anyChild,
                        (mimeData) =>
                        {
                            return true;
                        }
                        );
                    foreach (IMimePart mimePart in matchingParts)
                    {
                        // Here the header name is used as written, not lowercased as in the
                        // top-level branch below.
                        if (mimePart.Headers.ContainsKey(headerName))
                        {
                            foreach (var value in mimePart.Headers.GetValues(headerName))
                            {
                                if (contentSubTag != null)
                                {
                                    // With a content tag, each value is parsed as a Content-Type.
                                    // contenttype yields the media type, type and subtype yield
                                    // its two halves, and :param yields the named parameters that
                                    // are present.
                                    var contentType = new ContentType(value);
                                    switch (contentSubTag)
                                    {
                                        case "contenttype":
                                            values.Add(contentType.MediaType);
                                            break;
                                        case "type":
                                            values.Add(contentType.Type);
                                            break;
                                        case "subtype":
                                            values.Add(contentType.Subtype);
                                            break;
                                        default:
                                            foreach (var parameter in contentParamList)
                                            {
                                                if (contentType.Parameters.TryGetValue(parameter, out var paramValue))
                                                {
                                                    values.Add(paramValue);
                                                }
                                            }
                                            break;
                                    }
                                }
                                else
                                {
                                    values.Add(value);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Subject comes from the parsed envelope instead of the raw header.
                    if (headerName.Equals("subject", StringComparison.OrdinalIgnoreCase))
                    {
                        values.Add(this.mail.Envelope.Subject);
                    }
                    else
                    {
                        if (this.mail.Headers.ContainsKey(headerName.ToLower()))
                        {
                            values.AddRange(this.mail.Headers.GetValues(headerName.ToLower()));
                        }
                    }
                }

                // With :count, the number of values found for this header is compared, so a
                // missing header counts as 0.
                if (countSemantics)
                {
                    foreach (var value in keyList)
                    {
                        var numberString = values.Count.ToString(CultureInfo.InvariantCulture);
                        if (Match(numberString, value, comparator, matchType))
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    // Otherwise the test is true if any value of this header matches any key;
                    // header names are tried in turn until one matches.
                    foreach (var headerValue in keyList)
                    {
                        foreach (var value in values)
                        {
                            if (this.Match(value, headerValue, comparator, matchType))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        private bool IhaveTest()
        {
            // True only when every listed name is known. Unlike require, it does not change
            // requiredCapabilities, and unknown names return false instead of throwing.
            return ParseCapabilities(this.lexerHelper.ReadStringList(), out _);
        }

        private bool NotTest()
        {
            var test = !this.ProcessTest();
            return test;
        }

        private bool SizeTest()
        {
            // Expects :over or :under followed by a number.
            var key = this.lexerHelper.ReadTaggedParameter();

            var size = this.lexerHelper.ReadNumber();
            var mailSize = this.mail.Size;

            switch (key)
            {
                case "over":
                    // over is true when the mail is strictly larger than the number, and under
                    // when it is strictly smaller. A mail of size 100 tested against 100 passes
                    // neither.
                    return size < mailSize;

                case "under":
                    return size > mailSize;

                default:
                    throw new SieveException(this.sieveCode, Texts.Sieve.ExpectedConditionArgument);
            }
        }

        private static bool TrueTest()
        {
            return true;
        }

        private bool BodyTest()
        {
            var comparator = string.Empty;
            var matchType = string.Empty;
            string countTest = null;
            var transform = "text";
            string[] contentTypes = Array.Empty<string>();

            if ((this.requiredCapabilities & SieveCapabilities.Body) == 0)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForOptional5);
            }

            var unknownArgument = false;
            // An unrecognized tag ends tag parsing. That tag has already been read and is ignored,
            // and the next token is read as the key list.
            while (!unknownArgument && this.lexerHelper.IsNextTokenTaggedParameter())
            {
                var taggedArgument = this.lexerHelper.ReadTaggedParameter();
                switch (taggedArgument)
                {
                    case "comparator":
                        comparator = this.lexerHelper.ReadString();
                        break;
                    case "is":
                    case "contains":
                    case "matches":
                        matchType = taggedArgument;
                        break;
                    case "count":
                    case "value":
                        if ((this.requiredCapabilities & SieveCapabilities.Relational) == 0)
                        {
                            throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForOptional6);
                        }

                        countTest = taggedArgument;
                        matchType = this.lexerHelper.ReadString();
                        break;
                    case "raw":
                    case "text":
                    case "content":
                        transform = taggedArgument;
                        if (taggedArgument == "content")
                        {
                            contentTypes = this.lexerHelper.ReadStringList();
                        }
                        break;

                    default:
                        unknownArgument = true;
                        break;
                }
            }

            var keyList = this.lexerHelper.ReadStringList();
            string body;
            // raw matches against the body stream of the whole mail read as one string; text and
            // content match individual MIME parts.
            if (transform == "raw")
            {
                if (countTest == "count")
                {
                    // The raw body counts as a single item, so :count compares against "1".
                    var numberString = "1";
                    foreach (var key in keyList)
                    {
                        if (this.Match(numberString, key, comparator, matchType))
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    if (this.mail is MailItem mailItem1)
                    {
                        // Blocks until the stored mail's body and attachments have been fetched,
                        // before the body stream is opened.
                        EnsureFullyPrefetched(mailItem1);
                    }

                    // The using block disposes the stream; the StreamReader over it is not
                    // disposed separately.
                    using (var stm = new MailView(this.mail).BodyStream)
                    {
                        body = new StreamReader(stm).ReadToEnd();
                        foreach (var key in keyList)
                        {
                            if (this.Match(body, key, comparator, matchType))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            else
            {
                if (transform == "text")
                {
                    contentTypes = new string[] { "text" };
                }

                if (countTest == "count")
                {
                    // Counts the matching parts. For example, a multipart mail with a text/plain
                    // and a text/html part yields "2".
                    var count = BodyEnumerator(this.mail.MimeStructure, contentTypes).Count();
                    var numberString = count.ToString(CultureInfo.InvariantCulture);
                    foreach (var key in keyList)
                    {
                        if (this.Match(numberString, key, comparator, matchType))
                        {
                            return true;
                        }
                    }

                    return false;
                }
                else
                {
                    // Parts are read one at a time, and the loop stops at the first part whose
                    // text matches a key.
                    var matchingParts = BodyEnumerator(this.mail.MimeStructure, contentTypes);
                    foreach (var mimePart in matchingParts)
                    {
                        // Prefetch is requested again before each part is read.
                        if (this.mail is MailItem mailItem2)
                        {
                            EnsureFullyPrefetched(mailItem2);
                        }

                        using (var stm = mimePart.ContentStream)
                        {
                            // Each part is decoded with the charset from its own Content-Type.
                            body = new StreamReader(stm, CharsetEncoding.GetEncoding(mimePart.ContentType.CharSet)).ReadToEnd();
                            foreach (var key in keyList)
                            {
                                if (this.Match(body, key, comparator, matchType))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        private bool EnvironmentTest()
        {
            var comparator = string.Empty;
            var matchType = string.Empty;
            string countTest = null;
            var unknownArgument = false;
            // As in the body test, an unknown tag ends the tag loop and is ignored.
            while (!unknownArgument && this.lexerHelper.IsNextTokenTaggedParameter())
            {
                var taggedArgument = this.lexerHelper.ReadTaggedParameter();
                switch (taggedArgument)
                {
                    // Comparator.
                    case "comparator":
                        comparator = this.lexerHelper.ReadString();
                        break;

                    // Match type.
                    case "is":
                    case "contains":
                    case "matches":
                        matchType = taggedArgument;
                        break;
                    case "count":
                    case "value":
                        if ((this.requiredCapabilities & SieveCapabilities.Relational) == 0)
                        {
                            throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForOptional7);
                        }

                        countTest = taggedArgument;
                        matchType = this.lexerHelper.ReadString();
                        break;
                    default:
                        unknownArgument = true;
                        break;
                }
            }

            var name = this.lexerHelper.ReadString();
            string[] keyList = this.lexerHelper.ReadStringList();

            string value;
            // :count gives "1" when the name is known and "0" otherwise.
            if (countTest == "count")
            {
                value = this.environment.ContainsKey(name.ToLower()) ? "1" : "0";
            }
            else if (!this.environment.TryGetValue(name.ToLower(), out value))
            {
                // An unknown name makes the test false without consulting the keys.
                return false;
            }

            // True if the value matches any key; an empty key list gives false.
            return keyList.Any((key) => this.Match(value, key, comparator, matchType));
        }

        private bool AttachmentTest()
        {
            // The string list argument is read and ignored. The result depends only on the
            // HasAttachments flag in the running update, which starts from the stored flags.
            this.lexerHelper.ReadStringList();

            return this.currentUpdate.Flags.HasFlag(MailFlags.HasAttachments);
        }

        private bool DateTest()
        {
            // The date capability is required before any argument is read.
            if ((this.requiredCapabilities & SieveCapabilities.Date) == 0)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForOptional);
            }

            var comparator = string.Empty;
            var matchType = string.Empty;
            string countTest = null;
            string zone = null;
            var originalZone = false;

            while (this.lexerHelper.IsNextTokenTaggedParameter())
            {
                var taggedArgument = this.lexerHelper.ReadTaggedParameter();
                switch (taggedArgument)
                {
                    case "zone":
                        // :zone and :originalzone exclude each other, so whichever comes second
                        // aborts the script.
                        if (originalZone)
                        {
                            throw new SieveException(this.sieveCode, Texts.Sieve.ExpectedConditionArgument);
                        }

                        zone = this.lexerHelper.ReadString();
                        break;
                    case "originalzone":
                        if (zone != null)
                        {
                            throw new SieveException(this.sieveCode, Texts.Sieve.ExpectedConditionArgument);
                        }

                        originalZone = true;
                        break;
                    case "comparator":
                        comparator = this.lexerHelper.ReadString();
                        break;
                    case "is":
                    case "contains":
                    case "matches":
                        matchType = taggedArgument;
                        break;
                    case "count":
                    case "value":
                        if ((this.requiredCapabilities & SieveCapabilities.Relational) == 0)
                        {
                            throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForOptional4);
                        }

                        countTest = taggedArgument;
                        matchType = this.lexerHelper.ReadString();
                        break;
                    case "last":
                    case "index":
                        // :last and :index are recognized only to give a specific error when index
                        // was not required; they are never supported and always throw.
                        if ((this.requiredCapabilities & SieveCapabilities.Index) == 0)
                        {
                            throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForOptional7);
                        }

                        throw new SieveException(this.sieveCode, string.Format(Texts.Sieve.UnknownTaggedParameter4, taggedArgument));

                    default:
                        throw new SieveException(this.sieveCode, string.Format(Texts.Sieve.UnknownTaggedParameter4, taggedArgument));
                }
            }

            var headerName = this.lexerHelper.ReadString();
            var datePart = this.lexerHelper.ReadString();
            var keyList = this.lexerHelper.ReadStringList();

            // The header is looked up by its name as written, and the first value that parses as a
            // date is used.
            var dateExists = TryGetHeaderDateValue(this.mail, headerName, out var parsedDate);

            // :count is 1 or 0, depending on whether a parseable date exists.
            if (countTest == "count")
            {
                var numberString = dateExists ? "1" : "0";
                foreach (var key in keyList)
                {
                    if (this.Match(numberString, key, comparator, matchType))
                    {
                        return true;
                    }
                }

                return false;
            }

            // A missing or unparseable date makes the value test false.
            if (!dateExists)
            {
                return false;
            }

            // The requested part is formatted in the chosen zone and then compared as text.
            var actual = ExtractDatePartValue(parsedDate, datePart, zone, originalZone);
            foreach (var key in keyList)
            {
                if (this.Match(actual, key, comparator, matchType))
                {
                    return true;
                }
            }

            return false;
        }

        private bool AgeTest()
        {
            if ((this.requiredCapabilities & SieveCapabilities.EmExtensions) == 0)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForEmExtensions);
            }

            // Expects :over, :under or :is followed by a day count.
            var constraint = this.lexerHelper.ReadTaggedParameter();
            var expectedAge = this.lexerHelper.ReadNumber();

            // A mail with neither a received date nor an origination date never matches.
            var mailDate = GetEffectiveMailDate(this.mail);
            if (mailDate == null)
            {
                return false;
            }

            // Whole days between today's local date and the normalized mail date. For a mail dated
            // three days ago, actualAge is 3, so :over 2 and :is 3 match and :under 3 does not.
            var actualAge = (DateTime.Now.Date - mailDate.Value).Days;

            return constraint switch
            {
                "over" => actualAge > expectedAge,
                "under" => actualAge < expectedAge,
                "is" => actualAge == expectedAge,
                _ => throw new SieveException(this.sieveCode, Texts.Sieve.ExpectedConditionArgument),
            };
        }

        private bool HasCategoryTest()
        {
            if ((this.requiredCapabilities & SieveCapabilities.EmExtensions) == 0)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForEmExtensions);
            }

            // Only stored MailItem objects carry category names; other mails return false.
            if (this.mail is not MailItem mailItem)
            {
                return false;
            }

            var categories = this.lexerHelper.ReadStringList();
            // An empty category list matches every MailItem.
            if (categories == null || categories.Length == 0)
            {
                return true;
            }

            // Each value is decoded into a match type and a category name.
            var tags = categories.Select(UIRule.DecodeValue).ToArray();
            // True when there are no positive tags, or when at least one positive tag names a
            // category of the mail. Names compare case-insensitively, both as written and with a
            // NUL character in front.
            bool exactMatch = !tags.Any(tag => tag.Item1 != UI.MatchType.NotExactMatch)
                || tags.Any(tag => tag.Item1 != UI.MatchType.NotExactMatch
                    && mailItem.CategoryNames.Any(category => category.Equals(tag.Item2, StringComparison.OrdinalIgnoreCase) || category.Equals("\0" + tag.Item2, StringComparison.OrdinalIgnoreCase)));
            // True when no NotExactMatch tag names a category of the mail, using the same
            // comparison; with no such tags, All returns true.
            bool anyNotMatches = tags.Where(tag => tag.Item1 == UI.MatchType.NotExactMatch).Select(tag => tag.Item2).All(tag => !mailItem.CategoryNames.Any(category => category.Equals(tag, StringComparison.OrdinalIgnoreCase) || category.Equals("\0" + tag, StringComparison.OrdinalIgnoreCase)));

            // Example: tags A (positive) and B (NotExactMatch) match a mail whose only category is
            // A. They do not match a mail in both A and B, nor one in neither.
            return exactMatch && anyNotMatches;
        }

        private bool HasClassificationTest()
        {
            if ((this.requiredCapabilities & SieveCapabilities.EmExtensions) == 0)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForEmExtensions);
            }

            if (this.mail is not MailItem mailItem)
            {
                return false;
            }

            var classifications = this.lexerHelper.ReadStringList();
            // An empty classification list matches every MailItem.
            if (classifications == null || classifications.Length == 0)
            {
                return true;
            }

            // Every value must parse as a classification, or the script aborts. The test is true
            // when the mail's classification is among the parsed values.
            return classifications.Select(this.ParseClassification).Contains(mailItem.Classification);
        }

        private bool IsInvitationTest()
        {
            if ((this.requiredCapabilities & SieveCapabilities.EmExtensions) == 0)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForEmExtensions);
            }

            if (this.mail == null)
            {
                return false;
            }

            // True when any iMIP part is found in the MIME structure.
            return ImipProcessor.FindImipPartsByHeader(this.mail.MimeStructure).Any();
        }

        private bool IsImportantTest()
        {
            if ((this.requiredCapabilities & SieveCapabilities.EmExtensions) == 0)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForEmExtensions);
            }

            if (this.mail == null)
            {
                return false;
            }

            // Only High counts; normal and low importance give false.
            return this.mail.Envelope.Importance == MailImportance.High;
        }

        private bool IsLowImportanceTest()
        {
            if ((this.requiredCapabilities & SieveCapabilities.EmExtensions) == 0)
            {
                throw new SieveException(this.sieveCode, Texts.Sieve.MissingRequireForEmExtensions);
            }

            if (this.mail == null)
            {
                return false;
            }

            // Only Low counts; normal and high importance give false.
            return this.mail.Envelope.Importance == MailImportance.Low;
        }

        /// <summary>
        /// The flags imap4flags sets and removes: the ones IMAP keeps as system flags and keywords.
        /// </summary>
        private const MailFlags SupportedFlags = MailFlags.HasBeenRead | MailFlags.Flagged | MailFlags.RepliedTo | MailFlags.Forwarded | MailFlags.Deleted | MailFlags.Draft | MailFlags.DispositionNotified | MailFlags.Delivered;

        /// <summary>
        /// Each string is passed whole to ImapFlags.ToMailFlags and the results are ORed together;
        /// an empty list yields MailFlags.None.
        /// </summary>
        internal static MailFlags ImapFlagsToMailFlags(string[] list)
        {
            return list.Aggregate(MailFlags.None, (flags, flagList) => flags | ImapFlags.ToMailFlags(flagList.AsSpan()));
        }

        internal static string MailFlagsToImapFlags(MailFlags flags)
        {
            // The reverse conversion, used by hasflag, which splits the result on spaces.
            return ImapFlags.FromMailFlags(flags);
        }

        /// <summary>
        /// Concatenates the contents of each named list in order. Unknown names are skipped and
        /// duplicates are kept.
        /// </summary>
        private string[] GetList(IEnumerable<string> listNames)
        {
            var list = new List<string>();
            foreach (var listName in listNames)
            {
                if (this.lists.ContainsKey(listName.ToLower()))
                {
                    list.AddRange(this.lists[listName.ToLower()]);
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Yields basePart once for each entry that matches its media type, then recurses into the
        /// children of multipart parts.
        /// </summary>
        private static IEnumerable<IMimePart> BodyEnumerator(IMimePart basePart, string[] contentTypeList)
        {
            foreach (var contentType in contentTypeList)
            {
                // An entry with '/' must equal the full media type, ignoring case, so text/plain
                // matches only text/plain.
                if (contentType.Contains("/"))
                {
                    if (string.Compare(basePart.ContentType.MediaType, contentType, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        yield return basePart;
                    }
                }
                else
                {
                    // An entry without '/' is a top-level type, so text matches both text/plain
                    // and text/html.
                    if (basePart.ContentType.MediaType.StartsWith(contentType + "/", StringComparison.InvariantCultureIgnoreCase))
                    {
                        yield return basePart;
                    }
                }
            }

            // Children are searched whether or not the multipart part itself matched, so content
            // "multipart" can yield a container as well as its text children.
            if (basePart.ContentType.MediaType.StartsWith("multipart/", StringComparison.InvariantCultureIgnoreCase))
            {
                foreach (var subPart in basePart.Subparts)
                {
                    foreach (var matchingPart in BodyEnumerator(subPart, contentTypeList))
                    {
                        yield return matchingPart;
                    }
                }
            }
        }

        /// <summary>
        /// Prefers the stored received date, then the envelope origination date; when both hold the
        /// default value there is no date.
        /// </summary>
        private static DateTime? GetEffectiveMailDate(IMail mail)
        {
            if (mail is MailItem mailItem && mailItem.ReceivedDate != default)
            {
                return NormalizeDate(mailItem.ReceivedDate);
            }

            var envelopeDate = mail.Envelope.OriginationDate;
            return envelopeDate == default ? null : NormalizeDate(envelopeDate);
        }

        private static bool TryGetHeaderDateValue(IMail mail, string headerName, out MailDateTime parsedDate)
        {
            // The first header value that parses wins, and later values are not examined.
            foreach (var value in mail.Headers.GetValues(headerName))
            {
                if (TryParseHeaderDateValue(value, out parsedDate))
                {
                    return true;
                }
            }

            parsedDate = null;
            return false;
        }

        /// <summary>
        /// MailDateTime signals a failed parse with a UniversalTime of DateTime.MinValue.
        /// </summary>
        private static bool TryParseHeaderDateValue(string headerValue, out MailDateTime parsedDate)
        {
            if (!string.IsNullOrWhiteSpace(headerValue))
            {
                parsedDate = new MailDateTime(headerValue);
                if (parsedDate.UniversalTime != DateTime.MinValue)
                {
                    return true;
                }

                // Fallback for values that carry text, a semicolon and then a date: only the part
                // after the last ';' is parsed.
                var semicolonIndex = headerValue.LastIndexOf(';');
                if (semicolonIndex >= 0)
                {
                    parsedDate = new MailDateTime(headerValue.Substring(semicolonIndex + 1).Trim());
                    if (parsedDate.UniversalTime != DateTime.MinValue)
                    {
                        return true;
                    }
                }
            }

            // Blank values, and values that fail both attempts, give false with a null result.
            parsedDate = null;
            return false;
        }

        private static string ExtractDatePartValue(MailDateTime headerDate, string datePart, string zone, bool useOriginalZone)
        {
            // :originalzone uses the offset written in the header, and :zone uses a parsed fixed
            // offset. Otherwise the local machine's offset at that instant is used.
            var effectiveOffset = useOriginalZone
                ? headerDate.TimeZoneOffset
                : zone != null
                    ? ParseZoneOffset(zone)
                    : TimeZoneInfo.Local.GetUtcOffset(headerDate.UniversalTime);

            // Convert the UTC instant to that offset; every part below except julian and std11 is
            // formatted from this value.
            var localDateTime = new DateTimeOffset(headerDate.UniversalTime, TimeSpan.Zero).ToOffset(effectiveOffset);

            // Part names are matched case-insensitively, and an unknown part throws with the part
            // name as the code text. iso8601 ends with Z for a zero offset and with a +hh:mm form
            // otherwise. weekday gives 0 for Sunday through 6 for Saturday, as DayOfWeek does.
            // julian uses the UTC date, not the shifted one.
            return datePart.ToLowerInvariant() switch
            {
                "date" => localDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                "day" => localDateTime.ToString("dd", CultureInfo.InvariantCulture),
                "hour" => localDateTime.ToString("HH", CultureInfo.InvariantCulture),
                "iso8601" => localDateTime.Offset == TimeSpan.Zero
                    ? localDateTime.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture) + "Z"
                    : localDateTime.ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture),
                "julian" => ToModifiedJulianDay(localDateTime.UtcDateTime).ToString(CultureInfo.InvariantCulture),
                "minute" => localDateTime.ToString("mm", CultureInfo.InvariantCulture),
                "month" => localDateTime.ToString("MM", CultureInfo.InvariantCulture),
                "second" => localDateTime.ToString("ss", CultureInfo.InvariantCulture),
                "std11" => new MailDateTime(headerDate.UniversalTime, effectiveOffset).ToEncodedString(),
                "time" => localDateTime.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                "weekday" => ((int)localDateTime.DayOfWeek).ToString(CultureInfo.InvariantCulture),
                "year" => localDateTime.ToString("yyyy", CultureInfo.InvariantCulture),
                "zone" => FormatZoneOffset(effectiveOffset),
                _ => throw new SieveException(datePart, Texts.Sieve.UnexpectedTokenInString),
            };
        }

        /// <summary>
        /// Accepts only a sign and four digits. For example, +0530 gives 5 hours 30 minutes and
        /// -0800 gives minus 8 hours, while +5:30 fails because "5:" is not two digits.
        /// </summary>
        private static TimeSpan ParseZoneOffset(string zone)
        {
            if (zone.Length != 5
                || (zone[0] != '+' && zone[0] != '-')
                || !int.TryParse(zone.AsSpan(1, 2), NumberStyles.None, CultureInfo.InvariantCulture, out var hours)
                || !int.TryParse(zone.AsSpan(3, 2), NumberStyles.None, CultureInfo.InvariantCulture, out var minutes))
            {
                throw new SieveException(zone, Texts.Sieve.UnexpectedTokenInString);
            }

            // Hours and minutes build a positive span, then the sign is applied to the whole, so
            // -0130 is minus 90 minutes rather than minus one hour plus 30.
            var magnitude = new TimeSpan(hours, minutes, 0);
            return zone[0] == '-' ? -magnitude : magnitude;
        }

        /// <summary>
        /// Writes the sign and the zero-padded hours and minutes: minus 5 hours 30 minutes becomes
        /// -0530, and zero becomes +0000.
        /// </summary>
        private static string FormatZoneOffset(TimeSpan offset)
        {
            var sign = offset < TimeSpan.Zero ? "-" : "+";
            var absolute = offset.Duration();
            return string.Format(CultureInfo.InvariantCulture, "{0}{1:00}{2:00}", sign, absolute.Hours, absolute.Minutes);
        }

        /// <summary>
        /// Works on the UTC calendar date; the time of day is dropped first.
        /// </summary>
        private static long ToModifiedJulianDay(DateTime utcDateTime)
        {
            var date = utcDateTime.Date;
            // a is 1 for January and February and 0 otherwise, so the computed year starts in
            // March and a leap day falls at its end. For January, y is Year + 4799 and m is 10;
            // for March, m is 0.
            long a = (14 - date.Month) / 12;
            long y = date.Year + 4800 - a;
            long m = date.Month + 12 * a - 3;
            // The sum is a day number that rises by exactly one from each calendar day to the
            // next, and the constant offsets shift it to the scale this method returns.
            return date.Day + ((153 * m) + 2) / 5 + 365 * y + (y / 4) - (y / 100) + (y / 400) - 32045 - 2400001;
        }

        /// <summary>
        /// UTC values are moved to local time before the time of day is dropped; Local and
        /// Unspecified values keep their clock time.
        /// </summary>
        private static DateTime NormalizeDate(DateTime date)
        {
            return (date.Kind == DateTimeKind.Utc ? date.ToLocalTime() : date).Date;
        }

        /// <summary>
        /// Yields basePart when the predicate accepts it. Then, only with anyChild and a multipart
        /// part, it walks the descendants depth-first; children recurse with anyChild true, so the
        /// whole tree is walked.
        /// </summary>
        private static IEnumerable<IMimePart> MimeEnumerator(IMimePart basePart, bool anyChild, Predicate<IMimePart> predicate)
        {
            if (predicate(basePart))
            {
                yield return basePart;
            }

            if (anyChild && basePart.ContentType.MediaType.StartsWith("multipart/", StringComparison.InvariantCultureIgnoreCase))
            {
                foreach (var subPart in basePart.Subparts)
                {
                    foreach (var matchingPart in MimeEnumerator(subPart, true, predicate))
                    {
                        yield return matchingPart;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a comparator from its name and applies the match type; an unknown comparator or
        /// match type aborts the script.
        /// </summary>
        private bool Match(string str, string key, string comparator, string matchType)
        {
            // A new comparator is created on every call, and a null or empty name selects
            // ascii-casemap.
            ISieveComparator comparatorType = comparator switch
            {
                null or "" or "i;ascii-casemap" => new AsciiCasemapComparator("i"),
                "i;ascii-numeric" => new AsciiNumericComparator("i"),
                "i;octet" => new OctetComparator("i"),
                _ => throw new SieveException(this.sieveCode, "Unsupported comparator"),
            };

            // A missing match type means is.
            if (string.IsNullOrEmpty(matchType))
            {
                matchType = "is";
            }

            switch (matchType)
            {
                case "contains":
                    return comparatorType.Contains(str, key);

                // Default match type.
                case "is":
                    return comparatorType.Compare(str, key) == 0;
                case "matches":
                    return comparatorType.Matches(str, key);

                // Relational.
                case "gt":
                    // Relational operators from :value or :count use the comparator's ordering; eq
                    // behaves like is.
                    return comparatorType.Compare(str, key) > 0;
                case "ge":
                    return comparatorType.Compare(str, key) >= 0;
                case "lt":
                    return comparatorType.Compare(str, key) < 0;
                case "le":
                    return comparatorType.Compare(str, key) <= 0;
                case "eq":
                    return comparatorType.Compare(str, key) == 0;
                case "ne":
                    return comparatorType.Compare(str, key) != 0;
                default:
                    throw new SieveException(this.sieveCode, string.Format(Texts.Sieve.InvalidMatchType0, matchType));
            }
        }

        /// <summary>
        /// Requests body and attachment prefetch for one mail and blocks the calling thread until
        /// the completion callback fires.
        /// </summary>
        internal static void EnsureFullyPrefetched(MailItem mailItem)
        {
            Exception backgroundException = null;
            using (var mre = new ManualResetEvent(false))
            {
                mailItem.Folder.MailItems.Prefetch([mailItem], PrefetchType.BodyAndAttachments, Storage.Synchronization.SynchronizationPriority.Foreground, e =>
                {
                    // The callback may run on another thread, so it records any failure before
                    // releasing the wait.
                    backgroundException = e.Exception;
                    mre.Set();
                });

                mre.WaitOne();
                if (backgroundException != null)
                {
                    // Rethrows the background failure on this thread with its original stack
                    // trace.
                    ExceptionDispatchInfo.Capture(backgroundException).Throw();
                }
            }
        }

        /// <summary>
        /// Converts one script string to a classification and throws a SieveException on an unknown
        /// name; the tokenizer's script text is used in the exception when available.
        /// </summary>
        private MailClassification ParseClassification(string s)
        {
            if (MailClassificationExtensions.TryParseMailClassification(s, out var result))
            {
                return result;
            }

            throw new SieveException(this.tokenizer?.script ?? s, Texts.Sieve.UnexpectedTokenInString);
        }
    }
}
