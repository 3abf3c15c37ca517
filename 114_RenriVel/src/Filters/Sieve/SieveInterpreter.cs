/*
 * Runs a Sieve mail-filtering script against one message and returns the actions the script asks
 * for. The script text is tokenized fresh on each Process call and executed while it is parsed,
 * with no separate syntax tree. ProcessCommands dispatches commands and ProcessTest dispatches
 * tests, and branches that are not taken are passed over through the lexer helper's skip methods.
 * Commands share state through fields: the working flag set, the keep decision, the capabilities
 * named by require, and the growing action list. Tests compare message data, environment items or
 * named lists with script keys through Match, which picks the comparator and match type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using RenriVel.Mail;
using RenriVel.Protocols.Imap;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using Environment = System.Environment;

#nullable enable

namespace RenriVel.Filters.Sieve;

/// <summary>
/// Holds one script and interprets it per message. Process must run first, because that is where
/// mail, tokenizer and lexer helper are set for the commands and tests.
/// </summary>
public class SieveInterpreter
{
    private readonly string sieveCode;

    /// <summary>
    /// Cleared by keep, by discard, and by redirect or fileinto without :copy. If it is still true
    /// at the end, Process appends a keep action with the working flags.
    /// </summary>
    private bool implicitKeep = true;
    private IMail? mail;
    /// <summary>
    /// Replaced with an empty list at the start of each Process call. Most commands append to it,
    /// while addcategory, skipnotification and expandfolder insert at the front.
    /// </summary>
    private List<ISieveAction> actions = new();
    /// <summary>
    /// Set by require and checked before optional tags and commands. Each require replaces the
    /// previous set rather than merging into it.
    /// </summary>
    private SieveCapabilities requiredCapabilities;
    /// <summary>
    /// Working flag set. It is seeded from the message in Process and changed by addflag,
    /// removeflag and setflag. It is read by hasflag and is the default flag set for fileinto and
    /// for the final keep.
    /// </summary>
    private MailFlags currentFlags;
    /// <summary>
    /// Flags captured at the moment of an explicit keep, so flag commands that run later do not
    /// change them.
    /// </summary>
    private MailFlags keepFlags;
    /// <summary>
    /// stop ends interpretation. forcedKeep records an explicit keep, which still produces a keep
    /// action even if a later discard turns implicitKeep off.
    /// </summary>
    private bool stop, forcedKeep;
    /// <summary>
    /// Items read by the environment test, stored under lowercase names because lookups lowercase
    /// the requested name.
    /// </summary>
    private readonly Dictionary<string, string> environment;
    /// <summary>
    /// Named string lists used by :list matching in the address and header tests.
    /// </summary>
    private readonly Dictionary<string, IEnumerable<string>> lists;
    /// <summary>
    /// Assigned in Process; the null-forgiving default only satisfies nullable checks until then.
    /// </summary>
    private SieveTokenizer tokenizer = null!;
    private SieveLexerHelper lexerHelper = null!;

    /// <summary>
    /// host and domain both take the local machine name. These fixed items become visible to
    /// scripts through the environment test.
    /// </summary>
    public SieveInterpreter(string sieveCode)
    {
        this.sieveCode = sieveCode;
        this.environment = new Dictionary<string, string>();
        environment.Add("name", "em-sieve");
        environment.Add("version", "9.0.1763.0");
        environment.Add("host", Environment.MachineName);
        environment.Add("domain", Environment.MachineName);
        environment.Add("place", "UA");

        this.lists = new Dictionary<string, IEnumerable<string>>();
    }

    /// <summary>
    /// Dictionary.Add throws if the name is already present. GetList looks names up in lower case,
    /// so a list is found only if it was added under a lowercase name.
    /// </summary>
    public void AddList(string name, IEnumerable<string> contents)
    {
        lists.Add(name, contents);
    }

    /// <summary>
    /// Interprets the whole script against mail and returns the collected actions; stopped tells
    /// whether a stop command ended the run. Example: a script holding only "discard;" yields no
    /// actions, because implicitKeep is cleared and no keep is forced.
    /// </summary>
    public IEnumerable<ISieveAction> Process(IMail mail, out bool stopped)
    {
        actions = new List<ISieveAction>();

        this.mail = mail;
        tokenizer = new SieveTokenizer(sieveCode);
        lexerHelper = new SieveLexerHelper(tokenizer);

        // A stored item supplies its own flags. Any other message starts with HasAttachments when
        // the MIME view reports at least one attachment, and with no flags otherwise.
        if (mail is MailItem mailItem)
            currentFlags = mailItem.Flags;
        else
            currentFlags = (new MailView(mail, null).Attachments.Count > 0) ? MailFlags.HasAttachments : 0L;

        // ProcessCommands returns at a separator as well as at end of input, so a stray closing
        // brace at top level ends it early. The check below turns such a leftover token into an
        // error. After stop, the rest of the script is deliberately left unread.
        ProcessCommands();
        if (!stop && tokenizer.PeekToken().Type != SieveToken.TokenType.EndOfFile)
            throw new SieveException(sieveCode, Resources.Filters.Sieve.UnexpectedToken);
        // An explicit keep uses the flags captured when it ran; otherwise the flags as they stand
        // after all flag commands.
        if (implicitKeep || forcedKeep)
            actions.Add(new KeepAction(mail, forcedKeep ? keepFlags : currentFlags));
        stopped = stop;
        return actions;
    }

    /// <summary>
    /// Executes commands in sequence until end of input, a separator such as a block's closing
    /// brace, or stop. The token is only peeked first, so a separator stays in the stream for
    /// ProcessBlock to consume.
    /// </summary>
    private void ProcessCommands()
    {
        while (!stop)
        {
            var token = tokenizer.PeekToken();
            if (token.Type == SieveToken.TokenType.EndOfFile
                || token.Type == SieveToken.TokenType.Separator)
                return;

            if (token.Type != SieveToken.TokenType.Identifier)
                throw new SieveException(sieveCode, String.Format(Resources.Filters.Sieve.ExpectedIdentifierToken, token.Type));
            // Consume the command name; each command method then reads its own arguments and its
            // trailing semicolon.
            tokenizer.ReadToken();

            switch (token.Value)
            {
                case "if":
                    IfCommand();
                    break;
                case "require":
                    RequireCommand();
                    break;
                // return rather than break, so nothing after stop is read.
                case "stop":
                    StopCommand();
                    return;
                case "keep":
                    KeepCommand();
                    break;
                case "discard":
                    DiscardCommand();
                    break;
                case "redirect":
                    RedirectCommand();
                    break;
                case "fileinto":
                    FileintoCommand();
                    break;
                case "addflag":
                    AddflagCommand();
                    break;
                case "removeflag":
                    RemoveflagCommand();
                    break;
                case "setflag":
                    SetflagCommand();
                    break;
                case "addcategory":
                    AddcategoryCommand();
                    break;
                case "skipnotification":
                    SkipNotificationCommand();
                    break;
                case "expandfolder":
                    ExpandFolderCommand();
                    break;
                default:
                    throw new SieveException(sieveCode, Resources.Filters.Sieve.UnknownCommandOrToken);
            }
        }
    }

    /// <summary>
    /// Reads '{', runs the inner commands, then expects '}'. When stop was reached inside the
    /// block, the closing token is read but not checked, since the rest of the script is abandoned.
    /// </summary>
    private void ProcessBlock()
    {
        var token = tokenizer.ReadToken();
        if (token.Type != SieveToken.TokenType.Separator || token.Value != "{")
            throw new SieveException(sieveCode, String.Format(Resources.Filters.Sieve.ExpectedBlockStartToken, token.Type));
        ProcessCommands();
        token = tokenizer.ReadToken();
        if (!stop && (token.Type != SieveToken.TokenType.Separator || token.Value != "}"))
            throw new SieveException(sieveCode, String.Format(Resources.Filters.Sieve.ExpectedBlockEndToken, token.Type));
    }

    /// <summary>
    /// Reads a test name and evaluates that test. The tokenizer is left after the test's arguments,
    /// so callers can read the following block, comma or parenthesis.
    /// </summary>
    private bool ProcessTest()
    {
        var test = lexerHelper.ReadIdentifier();
        switch (test)
        {
            case "address":
                return AddressTest();
            case "allof":
                return AllofTest();
            case "anyof":
                return AnyofTest();
            case "exists":
                return ExistsTest();
            case "false":
                return FalseTest();
            case "header":
                return HeaderTest();
            case "not":
                return NotTest();
            case "size":
                return SizeTest();
            case "true":
                return TrueTest();
            case "environment":
                return EnvironmentTest();
            case "body":
                return BodyTest();
            case "ihave":
                return IhaveTest();
            case "hasflag":
                return HasflagTest();
            default:
                throw new SieveException(sieveCode, Resources.Filters.Sieve.ExpectedTestToken);
        }
    }

    /// <summary>
    /// Evaluates the if test and then each elsif in turn until one is true. That block runs, and
    /// every later elsif test and block, and any else block, is skipped without evaluation.
    /// Example: "if false {..} elsif true {A} elsif true {B} else {C}" runs only A.
    /// </summary>
    private void IfCommand()
    {
        SieveToken token;

        var ifExecuted = false;
        if (ProcessTest())
        {
            ProcessBlock();
            ifExecuted = true;
        }
        else
        {
            // do not execute the block and skip it.
            lexerHelper.SkipBlock();
        }

        // Consumes elsif clauses one by one. The token last peeked here is reused below to look
        // for else.
        while (true)
        {
            token = tokenizer.PeekToken();
            if (token.Type == SieveToken.TokenType.Identifier && token.Value == "elsif")
            {
                tokenizer.ReadToken();
                if (!ifExecuted)
                {
                    if (ProcessTest())
                    {
                        ProcessBlock();
                        ifExecuted = true;
                    }
                    else
                    {
                        // do not execute the block and skip it.
                        lexerHelper.SkipBlock();
                    }
                }
                else
                {
                    // A branch already ran, so this test is passed over as tokens without being
                    // evaluated.
                    lexerHelper.SkipTest();
                    lexerHelper.SkipBlock();
                }

                continue;
            }

            break;
        }

        if (token.Type == SieveToken.TokenType.Identifier && token.Value == "else")
        {
            tokenizer.ReadToken();
            if (!ifExecuted)
                ProcessBlock();
            else
                lexerHelper.SkipBlock();
        }
    }

    /// <summary>
    /// Maps each capability name to its flag and ORs the flags together. An unknown name makes the
    /// result false but does not stop the loop, so known names before and after it are still
    /// collected. Example: {"fileinto","foo"} gives FileInto and returns false.
    /// </summary>
    private static bool ParseCapabilities(IEnumerable<string> stringList, out SieveCapabilities parsedCapabilities)
    {
        bool validParsing = true;
        SieveCapabilities extensions = SieveCapabilities.None;
        foreach (var value in stringList)
        {
            switch (value)
            {
                case "fileinto":
                    extensions |= SieveCapabilities.FileInto;
                    break;
                case "comparator-i;ascii-numeric":
                    extensions |= SieveCapabilities.ComparatorAsciiNumeric;
                    break;
                case "relational":
                    extensions |= SieveCapabilities.Relational;
                    break;
                case "copy":
                    extensions |= SieveCapabilities.Copy;
                    break;
                case "body":
                    extensions |= SieveCapabilities.Body;
                    break;
                case "mime":
                    extensions |= SieveCapabilities.Mime;
                    break;
                case "environment":
                    extensions |= SieveCapabilities.Environment;
                    break;
                case "ihave":
                    extensions |= SieveCapabilities.IHave;
                    break;
                // Both names turn on the same list-matching capability.
                case "x-matchlist":
                case "extlists":
                    extensions |= SieveCapabilities.ExtList;
                    break;
                case "imap4flags":
                    extensions |= SieveCapabilities.Imap4Flags;
                    break;
                default:
                    validParsing = false;
                    break;
            }
        }

        parsedCapabilities = extensions;
        return validParsing;
    }

    private void RequireCommand()
    {
        // A single unknown extension name fails the whole script.
        if (!ParseCapabilities(lexerHelper.ReadStringList(), out requiredCapabilities))
            throw new SieveException(sieveCode, "Unsupported extension");
        lexerHelper.SkipSemicolon();
    }

    private void StopCommand()
    {
        stop = true;
        lexerHelper.SkipSemicolon();
    }

    /// <summary>
    /// Turns off the implicit keep and forces a keep action at the end. Only one tagged argument is
    /// read: :flags needs imap4flags and replaces the captured flags with the listed ones, and any
    /// other tag throws.
    /// </summary>
    private void KeepCommand()
    {
        implicitKeep = false;
        forcedKeep = true;

        keepFlags = currentFlags;

        if (lexerHelper.IsNextTokenTaggedParameter())
        {
            var tagged = lexerHelper.ReadTaggedParameter();
            if (tagged == "flags")
            {
                if ((requiredCapabilities & SieveCapabilities.Imap4Flags) == 0)
                    throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForImap4flags);
                keepFlags = SieveInterpreter.ImapFlagsToMailFlags(lexerHelper.ReadStringList());
            }
            else
            {
                throw new SieveException(sieveCode, Resources.Filters.Sieve.UnrecognizedTaggedArgument);
            }
        }
        lexerHelper.SkipSemicolon();
    }

    /// <summary>
    /// Only cancels the implicit keep; an earlier explicit keep still produces its keep action.
    /// </summary>
    private void DiscardCommand()
    {
        implicitKeep = false;
        lexerHelper.SkipSemicolon();
    }

    /// <summary>
    /// Tagged arguments may appear in any order and may repeat. Without :copy the implicit keep is
    /// cancelled. :asattachment needs no require.
    /// </summary>
    private void RedirectCommand()
    {
        var copy = false;
        var asAttachment = false;
        while (lexerHelper.IsNextTokenTaggedParameter())
        {
            var tagged = lexerHelper.ReadTaggedParameter();
            switch (tagged)
            {
                case "copy":
                    if ((requiredCapabilities & SieveCapabilities.Copy) == 0)
                        throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForCopy);
                    copy = true;
                    break;
                case "asattachment":
                    asAttachment = true;
                    break;
                default:
                    throw new SieveException(sieveCode, Resources.Filters.Sieve.UnrecognizedTaggedArgument2);
            }
        }
        if (!copy)
            implicitKeep = false;
        var address = lexerHelper.ReadString();
        actions.Add(new RedirectAction(mail!, address, asAttachment));
        lexerHelper.SkipSemicolon();
    }

    /// <summary>
    /// Needs the fileinto capability. Destination flags default to the working flags at this point.
    /// At most one tagged argument is read, either :copy or :flags.
    /// </summary>
    private void FileintoCommand()
    {
        var copy = false;
        var flags = currentFlags;
        if ((requiredCapabilities & SieveCapabilities.FileInto) == 0)
            throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForOptional);
        if (lexerHelper.IsNextTokenTaggedParameter())
        {
            var tagged = lexerHelper.ReadTaggedParameter();
            switch (tagged)
            {
                case "copy":
                    if ((requiredCapabilities & SieveCapabilities.Copy) == 0)
                        throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForCopy2);
                    copy = true;
                    break;
                case "flags":
                    if ((requiredCapabilities & SieveCapabilities.Imap4Flags) == 0)
                        throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForImap4flags2);
                    flags = SieveInterpreter.ImapFlagsToMailFlags(lexerHelper.ReadStringList());
                    break;
                default:
                    throw new SieveException(sieveCode, Resources.Filters.Sieve.UnrecognizedTaggedArgument3);
            }
        }

        if (!copy)
            implicitKeep = false;

        var folder = lexerHelper.ReadString();
        actions.Add(new FileIntoAction(mail!, folder, flags));
        lexerHelper.SkipSemicolon();
    }

    /// <summary>
    /// Adds the listed flags to the working set, so later fileinto, keep and hasflag see the
    /// change.
    /// </summary>
    private void AddflagCommand()
    {
        if ((requiredCapabilities & SieveCapabilities.Imap4Flags) == 0)
            throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForImap4flags3);
        var flags = SieveInterpreter.ImapFlagsToMailFlags(lexerHelper.ReadStringList());
        currentFlags |= flags;
        lexerHelper.SkipSemicolon();
    }

    private void RemoveflagCommand()
    {
        if ((requiredCapabilities & SieveCapabilities.Imap4Flags) == 0)
            throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForImap4flags4);
        var flags = SieveInterpreter.ImapFlagsToMailFlags(lexerHelper.ReadStringList());
        // Clears only the listed bits and leaves the others as they were.
        currentFlags &= ~flags;
        lexerHelper.SkipSemicolon();
    }

    private void SetflagCommand()
    {
        if ((requiredCapabilities & SieveCapabilities.Imap4Flags) == 0)
            throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForImap4flags5);
        var flags = SieveInterpreter.ImapFlagsToMailFlags(lexerHelper.ReadStringList());
        // Replaces the whole working set with the listed flags.
        currentFlags = flags;
        lexerHelper.SkipSemicolon();
    }

    /// <summary>
    /// Needs no require. Insertion at the front places category actions before any redirect or
    /// fileinto already collected; of several front-inserted actions, the one that ran last ends up
    /// first.
    /// </summary>
    private void AddcategoryCommand()
    {
        var id = lexerHelper.ReadString();

        actions.Insert(0, new AddCategoryAction(mail!, id));

        lexerHelper.SkipSemicolon();
    }

    /// <summary>
    /// Inserted at the front like addcategory; it takes no arguments.
    /// </summary>
    private void SkipNotificationCommand()
    {
        actions.Insert(0, new SkipNotificationAction());
        lexerHelper.SkipSemicolon();
    }

    /// <summary>
    /// Inserted at the front like addcategory; it takes no arguments.
    /// </summary>
    private void ExpandFolderCommand()
    {
        actions.Insert(0, new ExpandFolderAction());
        lexerHelper.SkipSemicolon();
    }

    /// <summary>
    /// Compares addresses from the headers named in the first string list with the keys in the
    /// second. The first address and key pair that matches returns true.
    /// </summary>
    private bool AddressTest()
    {
        // An empty addressPart, as with :all, compares the whole address.
        var addressPart = "";
        var comparator = "";
        var matchType = "";
        var returnCount = false;
        var mime = false;
        var anychild = false;
        var isList = false;
        while (lexerHelper.IsNextTokenTaggedParameter())
        {
            var tagged = lexerHelper.ReadTaggedParameter();
            switch (tagged)
            {
                case "localpart":
                case "domain":
                case "all":
                    addressPart = tagged;
                    break;
                case "comparator":
                    comparator = lexerHelper.ReadString();
                    break;
                case "is":
                case "contains":
                case "matches":
                    matchType = tagged;
                    break;
                // :count and :value take a relational operator string such as gt or le, which
                // becomes the match type passed to Match.
                case "count":
                case "value":
                    if ((requiredCapabilities & SieveCapabilities.Relational) == 0)
                        throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForOptional2);
                    returnCount = tagged == "count";
                    matchType = lexerHelper.ReadString();
                    break;
                case "list":
                    if ((requiredCapabilities & SieveCapabilities.ExtList) == 0)
                        throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForXMatchlist);
                    isList = true;
                    break;
                case "mime":
                    mime = true;
                    break;
                case "anychild":
                    anychild = true;
                    break;
                default:
                    throw new SieveException(sieveCode, string.Format(Resources.Filters.Sieve.UnknownTaggedParameter, tagged));
            }
        }

        // :mime or :anychild requires the mime capability.
        if (mime | anychild)
        {
            if ((requiredCapabilities & SieveCapabilities.Mime) == 0)
                throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForMime);
        }

        // requestedAddresses holds the header names to read. headerNames holds the keys, taken
        // from the second list or, under :list, from the contents of the named lists.
        var requestedAddresses = lexerHelper.ReadStringList();

        var headerNames = isList ? GetList(lexerHelper.ReadStringList()) : lexerHelper.ReadStringList();
        foreach (var headerName in requestedAddresses)
        {
            MailAddressCollection addressList;
            // With :mime, addresses are parsed from the header in the top part and, with
            // :anychild, in every nested part that has it. Parts whose value does not parse add
            // nothing.
            if (mime)
            {
                var addresses = new MailAddressCollection();

                foreach (var part in MimeEnumerator(mail!.MimeStructure, anychild,
                             _ => _.Headers.ContainsKey(headerName.ToLower())))
                {
                    if (part.Headers.ContainsKey(headerName.ToLower()) &&
                        MailAddressCollection.TryParse(part.Headers[headerName.ToLower()], out var v))
                    {
                        addresses.AddRange(v);
                    }
                }

                addressList = addresses;
            }
            else
            {
                // Without :mime only these header names are accepted. from, to, cc, bcc and sender
                // come from the parsed envelope; the resent headers are parsed from raw header
                // values.
                switch (headerName.ToLower())
                {
                    case "from":
                        addressList = new MailAddressCollection { mail!.Envelope.From };
                        break;
                    case "to":
                        addressList = mail!.Envelope.To;
                        break;
                    case "cc":
                        addressList = mail!.Envelope.CC;
                        break;
                    case "bcc":
                        addressList = mail!.Envelope.Bcc;
                        break;
                    case "sender":
                        addressList = new MailAddressCollection { mail!.Envelope.Sender };
                        break;
                    case "resent-from":
                        MailAddressCollection.TryParse(mail!.Headers["Resent-From"], out addressList!);
                        break;
                    case "resent-to":
                        MailAddressCollection.TryParse(mail!.Headers["Resent-To"], out addressList!);
                        break;
                    default:
                        throw new SieveException(sieveCode, Resources.Filters.Sieve.UnknownHeaderFieldInAddress);
                }
            }

            // With :count, the number of addresses, written as a decimal string, is matched
            // against each key. Example: three To addresses with :count "ge" "2" calls Match with
            // "3" and "2" under ge. If no key matches, the loop moves on to the next header name.
            if (returnCount)
            {
                if (headerNames.Any(value =>
                        Match(addressList.Count.ToString(CultureInfo.InvariantCulture), value, comparator, matchType)))
                    return true;
                continue;
            }

            foreach (var address in addressList)
            {
                foreach (var value in headerNames)
                {
                    var str = address.Address;
                    var key = value;
                    if (addressPart == "localpart")
                    {
                        var index = value.IndexOf('@');
                        if (index != -1)
                            key = value[..index];
                        index = str.IndexOf('@');
                        if (index != -1)
                            str = str[..index];
                    }
                    else if (addressPart == "domain")
                    {
                        var index = value.IndexOf('@');
                        if (index != -1 && ++index < value.Length)
                            key = value[index..];
                        index = str.IndexOf('@');
                        if (index != -1 && ++index < str.Length)
                            str = str[index..];
                    }

                    if (Match(str, key, comparator, matchType))
                        return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Every test is evaluated, even after one fails, because each call also consumes that test's
    /// tokens. After each test the next token must be a comma or the closing parenthesis.
    /// </summary>
    private bool AllofTest()
    {
        var allTestResult = true;
        var token = tokenizer.ReadToken();
        if (token.Type == SieveToken.TokenType.Separator && token.Value == "(")
        {
            do
            {
                allTestResult &= ProcessTest();
                token = tokenizer.ReadToken();
                if (token.Type != SieveToken.TokenType.Separator ||
                    (token.Value != "," && token.Value != ")"))
                    throw new SieveException(sieveCode, Resources.Filters.Sieve.UnexpectedCharactedIn);
            } while (token.Value != ")");

            return allTestResult;
        }

        throw new SieveException(sieveCode, Resources.Filters.Sieve.ExpectedTestListStarting);
    }

    /// <summary>
    /// Once a test is true, the rest are consumed with SkipTest and not evaluated. Example:
    /// anyof(true, header ...) never reads a header.
    /// </summary>
    private bool AnyofTest()
    {
        var anyTestResult = false;
        var token = tokenizer.ReadToken();
        if (token.Type == SieveToken.TokenType.Separator && token.Value == "(")
        {
            do
            {
                if (anyTestResult)
                    lexerHelper.SkipTest();
                else
                    anyTestResult |= ProcessTest();
                token = tokenizer.ReadToken();
                if (token.Type != SieveToken.TokenType.Separator ||
                    (token.Value != "," && token.Value != ")"))
                    throw new SieveException(sieveCode, Resources.Filters.Sieve.UnexpectedCharactedIn2);
            } while (token.Value != ")");

            return anyTestResult;
        }

        throw new SieveException(sieveCode, Resources.Filters.Sieve.ExpectedTestListStarting2);
    }

    /// <summary>
    /// Returns true only if every named header exists. With :mime each enumerated part must carry
    /// every name, and without :anychild only the top part is checked. An empty name list gives
    /// true.
    /// </summary>
    private bool ExistsTest()
    {
        var mime = false;
        var anychild = false;
        while (lexerHelper.IsNextTokenTaggedParameter())
        {
            var tagged = lexerHelper.ReadTaggedParameter();
            switch (tagged)
            {
                case "mime":
                    mime = true;
                    break;
                case "anychild":
                    anychild = true;
                    break;
                default:
                    throw new SieveException(sieveCode, string.Format(Resources.Filters.Sieve.UnknownTaggedParameter2, tagged));
            }
        }

        if (mime | anychild)
        {
            if ((requiredCapabilities & SieveCapabilities.Mime) == 0)
                throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForMime2);
        }
        var headerNames = lexerHelper.ReadStringList();

        if (mime)
        {
            foreach (var part in SieveInterpreter.MimeEnumerator(mail!.MimeStructure, anychild, _ => true))
                foreach (var entry in headerNames)
                    if (!part.Headers.ContainsKey(entry.ToLower()))
                        return false;
        }
        else
        {
            foreach (var entry in headerNames)
                if (!mail!.Headers.ContainsKey(entry.ToLower()))
                    return false;
        }

        return true;
    }

    private static bool FalseTest()
    {
        return false;
    }

    /// <summary>
    /// Tests the working flags. With :count, the number of set bits is matched. Otherwise each
    /// space-separated flag name in each key is matched against each current flag name, and a null
    /// comparator or match type falls back to the defaults in Match.
    /// </summary>
    private bool HasflagTest()
    {
        string? comparator = null;
        string? matchType = null;
        var returnCount = false;
        while (lexerHelper.IsNextTokenTaggedParameter())
        {
            var tagged = lexerHelper.ReadTaggedParameter();
            switch (tagged)
            {
                case "comparator":
                    comparator = lexerHelper.ReadString();
                    break;
                case "is":
                case "contains":
                case "matches":
                    matchType = tagged;
                    break;
                case "count":
                case "value":
                    if ((requiredCapabilities & SieveCapabilities.Relational) == 0)
                        throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForOptional3);
                    returnCount = tagged == "count";
                    matchType = lexerHelper.ReadString();
                    break;
                default:
                    throw new SieveException(sieveCode, string.Format(Resources.Filters.Sieve.UnknownTaggedParameter3, tagged));
            }
        }

        var flags = lexerHelper.ReadStringList();

        if (returnCount)
        {
            // Counts the set bits in the low 32 bits of the flag set by octal grouping. Each 3-bit
            // group first becomes its own bit count, adjacent groups are then summed into 6-bit
            // fields, and modulo 63 adds those fields. Example: 0b111 gives 7 - 3 - 1 = 3, then (3
            // + 0) % 63 = 3.
            var bits = (uint)currentFlags;
            bits = bits - ((bits >> 1) & 0xdb6db6db) - ((bits >> 2) & 0x49249249);
            var u = ((bits + (bits >> 3)) & 0xc71c71c7) % 63;
            foreach (var flag in flags)
                if (Match(u.ToString(CultureInfo.InvariantCulture), flag, comparator!, matchType!)) return true;
        }
        else
        {
            // Splitting on spaces turns the joined names back into single names. Keys are split
            // the same way, so one key may name several flags.
            var currentFlagsList = new List<string>(SieveInterpreter.MailFlagsToImapFlags(currentFlags).Split(' '));
            foreach (var input in flags)
            foreach (var item in input.Split(' '))
            foreach (var flag in currentFlagsList)
                if (Match(flag, item, comparator!, matchType!))
                    return true;
        }

        return false;
    }

    /// <summary>
    /// Collects the values of each header named in the first list and matches them against the keys
    /// in the second list, or in the named lists when :list is given.
    /// </summary>
    private bool HeaderTest()
    {
        var comparator = "";
        var matchType = "";
        var returnCount = false;
        var mime = false;
        var anychild = false;
        var isList = false;
        string? param = null;
        var paramList = Array.Empty<string>();
        while (lexerHelper.IsNextTokenTaggedParameter())
        {
            var tagged = lexerHelper.ReadTaggedParameter();
            switch (tagged)
            {
                case "comparator":
                    comparator = lexerHelper.ReadString();
                    break;
                case "is":
                case "contains":
                case "matches":
                    matchType = tagged;
                    break;
                case "count":
                case "value":
                    if ((requiredCapabilities & SieveCapabilities.Relational) == 0)
                        throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForOptional4);
                    returnCount = tagged == "count";
                    matchType = lexerHelper.ReadString();
                    break;
                case "list":
                    if ((requiredCapabilities & SieveCapabilities.ExtList) == 0)
                        throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForXMatchlist2);
                    isList = true;
                    break;
                case "mime":
                    mime = true;
                    break;
                case "anychild":
                    anychild = true;
                    break;
                // type, subtype and contenttype select part of a parsed Content-Type value. param
                // also reads the parameter names to extract.
                case "type":
                case "subtype":
                case "contenttype":
                    param = tagged;
                    break;
                case "param":
                    param = tagged;
                    paramList = lexerHelper.ReadStringList();
                    break;
                default:
                    throw new SieveException(sieveCode, string.Format(Resources.Filters.Sieve.UnknownTaggedParameter4, tagged));
            }
        }

        // Any MIME-related tag, the Content-Type selectors included, requires the mime capability.
        if (mime | anychild || param != null)
        {
            if ((requiredCapabilities & SieveCapabilities.Mime) == 0)
                throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForMime3);
        }
        var headerNames = lexerHelper.ReadStringList();

        var headerNameList = isList ? GetList(lexerHelper.ReadStringList()) : lexerHelper.ReadStringList();
        foreach (var headerName in headerNames)
        {
            var headerValues = new List<string>();

            // With :mime, headers are looked up in each enumerated part by the name as written,
            // and every occurrence is collected. When a selector is set, each value is parsed as a
            // content type and only the selected piece is kept; a parameter that is absent adds
            // nothing.
            if (mime)
            {
                foreach (var subpart in MimeEnumerator(mail!.MimeStructure, anychild, _ => true))
                {
                    if (subpart.Headers.ContainsKey(headerName))
                    {
                        foreach (var value in subpart.Headers.GetValues(headerName))
                        {
                            if (param != null)
                            {
                                var contentType = new ContentType(value);
                                if (param == "contenttype")
                                    headerValues.Add(contentType.MediaType);
                                else if (param == "type")
                                    headerValues.Add(contentType.Type);
                                else if (param == "subtype")
                                    headerValues.Add(contentType.Subtype);
                                else
                                {
                                    foreach (var requestedParameter in paramList)
                                    {
                                        if (contentType.Parameters.TryGetValue(requestedParameter, out var paramValue))
                                            headerValues.Add(paramValue);
                                    }
                                }
                            }
                            else
                                headerValues.Add(value);
                        }
                    }
                }
            }
            else
            {
                // Subject comes from the envelope, not from the raw headers; other names are
                // looked up in lower case. A missing header leaves the value list empty, so only a
                // :count test can then succeed.
                if (headerName.Equals("subject", StringComparison.OrdinalIgnoreCase))
                    headerValues.Add(mail!.Envelope.Subject);
                else if (mail!.Headers.ContainsKey(headerName.ToLower()))
                    headerValues.AddRange(mail.Headers.GetValues(headerName.ToLower()));
            }

            // :count matches how many values were collected for this header name.
            if (returnCount)
            {
                if (headerNameList.Any(value =>
                        Match(headerValues.Count.ToString(CultureInfo.InvariantCulture), value, comparator, matchType)))
                    return true;
                continue;
            }

            foreach (var key in headerNameList)
                foreach (var value in headerValues)
                    if (Match(value, key, comparator, matchType))
                        return true;
        }

        return false;
    }

    /// <summary>
    /// True only when every listed name is a known capability. Unlike require, it leaves
    /// requiredCapabilities untouched.
    /// </summary>
    private bool IhaveTest()
    {
        var capabilities = lexerHelper.ReadStringList();
        return ParseCapabilities(capabilities, out _);
    }

    private bool NotTest()
    {
        return !ProcessTest();
    }

    /// <summary>
    /// Reads :over or :under and then a number. Example: with size 2000, :over 1000 tests 1000 &lt;
    /// 2000 and is true. An equal size is neither over nor under.
    /// </summary>
    private bool SizeTest()
    {
        var sizeCondition = lexerHelper.ReadTaggedParameter();
        var argument = lexerHelper.ReadNumber();
        var size = mail!.Size;
        return sizeCondition switch
        {
            "over" => argument < size,
            "under" => argument > size,
            _ => throw new SieveException(sieveCode, Resources.Filters.Sieve.ExpectedConditionArgument),
        };
    }

    private static bool TrueTest()
    {
        return true;
    }

    /// <summary>
    /// Needs the body capability. An unrecognized tag ends tag parsing without an error and leaves
    /// that token for the key list read that follows.
    /// </summary>
    private bool BodyTest()
    {
        var comparator = "";
        var matchType = "";
        string? countOrValue = null;
        var transform = "text";
        var contentTypes = Array.Empty<string>();

        if ((requiredCapabilities & SieveCapabilities.Body) == 0)
            throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForOptional5);

        while (lexerHelper.IsNextTokenTaggedParameter())
        {
            var tagged = lexerHelper.ReadTaggedParameter();

            if (tagged == "comparator")
                comparator = lexerHelper.ReadString();
            else if (tagged is "is" or "contains" or "matches")
                matchType = tagged;
            else if (tagged is "count" or "value")
            {
                if ((requiredCapabilities & SieveCapabilities.Relational) == 0)
                    throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForOptional6);
                countOrValue = tagged;
                matchType = lexerHelper.ReadString();
            }
            else if (tagged is "raw" or "text" or "content")
            {
                transform = tagged;
                if (tagged == "content")
                    contentTypes = lexerHelper.ReadStringList();
            }
            else
                break;
        }

        var strList = lexerHelper.ReadStringList();

        // :raw matches against the whole body stream read as one string; :count in raw mode always
        // counts one.
        if (transform == "raw")
        {
            if (countOrValue == "count")
            {
                // In :raw mode, there is always one string to match
                foreach (var str in strList)
                    if (Match("1", str, comparator, matchType)) return true;
            }
            else
            {
                var msgLines = new StreamReader(new MailView(mail!, null).BodyStream).ReadToEnd();

                foreach (var str in strList)
                    if (Match(msgLines, str, comparator, matchType)) return true;
            }
        }

        else
        {
            // :text, the default, searches parts whose media type begins with text/; :content uses
            // the listed types instead.
            if (transform == "text")
                contentTypes = new string[] { "text" };

            if (countOrValue == "count")
            {
                // :count matches the number of matching parts, written as a decimal string.
                var nr = SieveInterpreter.BodyEnumerator(mail!.MimeStructure, contentTypes).Count();
                foreach (var str in strList)
                    if (Match(nr.ToString(CultureInfo.InvariantCulture), str, comparator, matchType)) return true;
            }
            else
            {
                foreach (var partUsable in SieveInterpreter.BodyEnumerator(mail!.MimeStructure, contentTypes))
                {
                    // Each part is decoded with the charset from its own Content-Type before
                    // matching.
                    var msgLines = new StreamReader(partUsable.ContentStream, CharsetEncoding.GetEncoding(partUsable.ContentType.CharSet)).ReadToEnd();

                    foreach (var str in strList)
                        if (Match(msgLines, str, comparator, matchType)) return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Matches one environment item against the keys. With :count the value is 1 if the name is
    /// known and 0 if not. Without :count, an unknown name makes the test false before any key is
    /// tried.
    /// </summary>
    private bool EnvironmentTest()
    {
        string value;
        var comparator = "";
        var matchType = "";
        string? countOrValue = null;
        while (lexerHelper.IsNextTokenTaggedParameter())
        {
            var tagged = lexerHelper.ReadTaggedParameter();
            if (tagged == "comparator")
                comparator = lexerHelper.ReadString();
            else if (tagged is "is" or "contains" or "matches")
                matchType = tagged;
            else if (tagged is "count" or "value")
            {
                if ((requiredCapabilities & SieveCapabilities.Relational) == 0)
                    throw new SieveException(sieveCode, Resources.Filters.Sieve.MissingRequireForOptional7);
                countOrValue = tagged;
                matchType = lexerHelper.ReadString();
            }
            else
                break;
        }

        var envName = lexerHelper.ReadString();
        var keyList = lexerHelper.ReadStringList();

        if (countOrValue == "count")
            value = environment.ContainsKey(envName.ToLower()) ? "1" : "0";
        else if (!environment.TryGetValue(envName.ToLower(), out value!))
            return false;

        return keyList.Any(key => Match(value, key, comparator, matchType));
    }

    /// <summary>
    /// Converts IMAP flag names to MailFlags bits and ORs them together. While the accumulated set
    /// is still empty, \SieveRedirectedMessage is mapped to Redirected in place of the library
    /// result.
    /// </summary>
    internal static MailFlags ImapFlagsToMailFlags(string[] list)
    {
        MailFlags flags = default;
        foreach (var item in list)
        {
            var flag = ImapFlags.ToMailFlags(item);
            if (flags == default)
            {
                switch (item)
                {
                    case "\\SieveRedirectedMessage":
                        flag = MailFlags.Redirected;
                        break;
                }
            }

            flags |= flag;
        }

        return flags;
    }

    /// <summary>
    /// Builds a space-separated list of names, appends the redirected marker when that bit is set,
    /// and trims trailing spaces.
    /// </summary>
    internal static string MailFlagsToImapFlags(MailFlags flags)
    {
        var result = ImapFlags.FromMailFlags(flags);

        if ((flags & MailFlags.Redirected) != 0)
            result += "\\SieveRedirectedMessage ";
        return result.TrimEnd(' ');
    }

    /// <summary>
    /// Names are lowercased before lookup and unknown names are ignored, so a list of only unknown
    /// names yields an empty array and matches nothing.
    /// </summary>
    private string[] GetList(IEnumerable<string> listNames)
    {
        var results = new List<string>();
        foreach (var name in listNames)
            if (lists.ContainsKey(name.ToLower()))
                results.AddRange(lists[name.ToLower()]);
        return results.ToArray();
    }

    /// <summary>
    /// Yields parts whose media type matches an entry, ignoring case. An entry with a slash must
    /// equal the full media type, and one without a slash must be its top-level type. A part that
    /// matches two entries is yielded twice.
    /// </summary>
    private static IEnumerable<IMimePart> BodyEnumerator(IMimePart basePart, string[] contentTypeList)
    {
        foreach (var contentType in contentTypeList)
        {
            if (contentType.Contains("/"))
            {
                if (string.Compare(basePart.ContentType.MediaType, contentType, StringComparison.InvariantCultureIgnoreCase) == 0)
                    yield return basePart;
            }

            else // only the first part of content type has been passed
            {
                if (basePart.ContentType.MediaType.StartsWith(contentType + "/", StringComparison.InvariantCultureIgnoreCase))
                    yield return basePart;
            }
        }

        // Multipart parts are descended into whether or not they matched themselves. For example,
        // {"text"} finds text/plain inside multipart/alternative.
        if (basePart.ContentType.MediaType.StartsWith("multipart/", StringComparison.InvariantCultureIgnoreCase))
            foreach (var subPart in basePart.Subparts)
                foreach (var matchingPart in BodyEnumerator(subPart, contentTypeList))
                    yield return matchingPart;
    }

    /// <summary>
    /// Yields the base part when the predicate holds. Only if anyChild is set, it then yields each
    /// matching part at every nested multipart level, depth first.
    /// </summary>
    private static IEnumerable<IMimePart> MimeEnumerator(IMimePart basePart, bool anyChild, Predicate<IMimePart> predicate)
    {
        if (predicate.Invoke(basePart))
            yield return basePart;

        if (anyChild && basePart.ContentType.MediaType.StartsWith("multipart/", StringComparison.InvariantCultureIgnoreCase))
            foreach (var subPart in basePart.Subparts)
                foreach (var matchingPart in SieveInterpreter.MimeEnumerator(subPart, anyChild, predicate))
                    yield return matchingPart;
    }

    /// <summary>
    /// Compares str against key. A null or empty comparator means i;ascii-casemap. Relational
    /// operators from :count or :value compare through the same comparator's ordering. An unknown
    /// comparator or match type throws.
    /// </summary>
    private bool Match(string str, string key, string? comparator, string matchType)
    {
        var comparatorImpl = comparator switch
        {
            null or "" or "i;ascii-casemap" => new AsciiCasemapComparator("i") as ISieveComparator,
            "i;ascii-numeric" => new AsciiNumericComparator("i") as ISieveComparator,
            "i;octet" => new OctetComparator("i") as ISieveComparator,
            _ => throw new SieveException(sieveCode, "Unsupported comparator"),
        };

        // An empty match type means "is", so tests without a match tag compare for equality.
        if (string.IsNullOrEmpty(matchType)) matchType = "is";

        return matchType switch
        {
            "contains" => comparatorImpl.Contains(str, key),
            "is" => comparatorImpl.Compare(str, key) == 0,
            "matches" => comparatorImpl.Matches(str, key),
            "gt" => comparatorImpl.Compare(str, key) > 0,
            "ge" => comparatorImpl.Compare(str, key) >= 0,
            "lt" => comparatorImpl.Compare(str, key) < 0,
            "le" => comparatorImpl.Compare(str, key) <= 0,
            "eq" => comparatorImpl.Compare(str, key) == 0,
            "ne" => comparatorImpl.Compare(str, key) != 0,
            _ => throw new SieveException(sieveCode, string.Format(Resources.Filters.Sieve.InvalidMatchType0, matchType)),
        };
    }
}
