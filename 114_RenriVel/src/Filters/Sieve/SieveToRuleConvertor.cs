/*
 * Translates a Sieve mail-filter script into a sequence of UIRule objects, the flag-and-data form
 * used for user rules, and throws when the script uses something that form cannot express. The
 * static entry point first reads the leading require statements into a capability set. It then
 * cuts each top-level if statement out as its own text and hands it to a fresh instance carrying
 * those capabilities. That instance parses the test into a SieveTestIfResult, folding allof, anyof
 * and not combinations into single settings, copies those settings into the rule and then reads
 * the action block. A setting left over after copying means the test has no UIRule equivalent, and
 * the conversion fails.
 */
using RenriVel.Filters.UserRules;
using RenriVel.Protocols.Imap;
using RenriVel.Storage.Mail;
using System;
using System.Collections.Generic;
using System.Linq;
using SieveToRuleConversionResources = RenriVel.Resources.Filters.Sieve;

namespace RenriVel.Filters.Sieve;

/// <summary>
/// Each instance works over one piece of Sieve text: the whole script for the require pass, or one
/// extracted if statement for rule conversion.
/// </summary>
public class SieveToRuleConvertor
{
    /// <summary>
    /// Require statements are read as soon as this is called, because Convert is an ordinary
    /// method. The rules themselves are parsed lazily, one per step of enumeration, so an error in
    /// a later rule surfaces only when the caller reaches it. The sequence yields one rule per if
    /// statement until a null result or an exception.
    /// </summary>
    public static IEnumerable<UIRule> ConvertSieveRuleSetToUIRules(string sieveCode)
    {
        SieveToRuleConvertor convertor = new(sieveCode);
        return convertor.Convert();
    }

    /// <summary>
    /// Accumulates what the test part of one if statement asks for while the test is parsed. A null
    /// array, a null string or a nullable bool without a value means the condition was not
    /// requested. Combinators rewrite pairs of settings into combined ones, and the writers clear
    /// each field as they copy it into the rule, so anything left over can be detected.
    /// </summary>
    private class SieveTestIfResult
    {
        /// <summary>
        /// Set by a header :count test requiring exactly one To address; AllofTest combines it with
        /// a true meInTo into sentOnlyToMe.
        /// </summary>
        public bool? toSingleAddress;
        public string[] toAddresses;
        public string[] ccAddresses;
        /// <summary>
        /// Filled only by AnyofTest from the to and cc addresses together; only the negated path
        /// can place it in a rule.
        /// </summary>
        public string[] sentToPeopleAddress;
        public string[] fromAddresses;

        public string[] subjectWords = null;
        public string[] bodyWords = null;
        public string[] subjectOrBodyWords = null;

        /// <summary>
        /// Set from address tests whose value list is the aliases list, for the to header, the cc
        /// header or both.
        /// </summary>
        public bool? meInTo;
        public bool? meInCc;
        public bool? meInToOrCc;

        public bool? sentOnlyToMe;

        public bool? hasAttachment = null;

        public int? minSize = null;
        public int? maxSize = null;

        /// <summary>
        /// Maps a header name to a single value and is collected only inside anyof; both rule
        /// writers flatten each pair into a Name:Value string.
        /// </summary>
        public Dictionary<string, string> headerKeyValuePairs;

        /// <summary>
        /// Group names taken from envelope :member, for the from and to envelope parts.
        /// </summary>
        public string fromMemberOfGroup = null;
        public string toMemberOfGroup = null;

        /// <summary>
        /// True while any condition field still holds a value. The negate, anyOf and allOf context
        /// flags are not counted, so a result that carries only context counts as fully processed.
        /// </summary>
        public bool HasUnprocessedSetting
        {
            get
            {
                if (toSingleAddress.HasValue || toAddresses != null || ccAddresses != null || sentToPeopleAddress != null ||
                    fromAddresses != null || subjectWords != null || subjectOrBodyWords != null || bodyWords != null ||
                    meInTo.HasValue || meInCc.HasValue || meInToOrCc.HasValue || sentOnlyToMe.HasValue ||
                    hasAttachment.HasValue || minSize.HasValue || maxSize.HasValue || headerKeyValuePairs != null ||
                    fromMemberOfGroup != null || toMemberOfGroup != null)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Context flags. negate tells a nested anyof that it sits under not, while anyOf and allOf
        /// tell HeaderAddressTest whether repeated from tests are unioned or intersected.
        /// </summary>
        public bool negate = false;
        public bool anyOf = false;
        public bool allOf = false;

        /// <summary>
        /// Shallow copy: arrays are assigned by reference, so the copy shares them with the
        /// original. Callers use the copy to null out or inspect fields without changing the real
        /// results.
        /// </summary>
        public SieveTestIfResult Clone()
        {
            return new SieveTestIfResult
            {
                toSingleAddress = toSingleAddress,
                toAddresses = toAddresses,
                ccAddresses = ccAddresses,
                sentToPeopleAddress = sentToPeopleAddress,  
                fromAddresses = fromAddresses,
                subjectWords = subjectWords,
                bodyWords = bodyWords,
                subjectOrBodyWords = subjectOrBodyWords,
                meInTo = meInTo,
                meInCc = meInCc,
                meInToOrCc = meInToOrCc,
                sentOnlyToMe = sentOnlyToMe,
                hasAttachment = hasAttachment,
                minSize = minSize,
                maxSize = maxSize,
                allOf=allOf,
                anyOf=anyOf,
                negate=negate,
                fromMemberOfGroup=fromMemberOfGroup,
                toMemberOfGroup=toMemberOfGroup
            };
        }
    }

    /// <summary>
    /// Text this instance parses; it is also passed to every thrown exception, so the error carries
    /// the failing source.
    /// </summary>
    private readonly string sieveCode;
    /// <summary>
    /// Only the two-argument constructor sets this. Instances made with the one-argument
    /// constructor keep it at zero, so every capability check in the command and test parsers fails
    /// for them.
    /// </summary>
    private readonly SieveCapabilities supportedCapabilities;
    /// <summary>
    /// Assigned by ConvertSingleRule and then shared by all test and command parsers, which
    /// therefore work only after that method has started. Convert uses its own locals instead.
    /// </summary>
    private SieveTokenizer tokenizer;
    private SieveLexerHelper lexerHelper;

    /// <summary>
    /// Used for the require pass, which keeps its capabilities in a local variable rather than in
    /// the field.
    /// </summary>
    private SieveToRuleConvertor(string sieveCode)
    {
        this.sieveCode = sieveCode;
    }

    /// <summary>
    /// Used for one extracted if statement, carrying the capabilities gathered from the script's
    /// require statements.
    /// </summary>
    private SieveToRuleConvertor(string sieveCode, SieveCapabilities capabilities)
    {
        this.supportedCapabilities = capabilities;
        this.sieveCode = sieveCode;
    }

    /// <summary>
    /// Reads the leading require statements and merges their capabilities. It then hands the same
    /// tokenizer, now positioned at the first statement after them, to ConvertWithCapabilities.
    /// </summary>
    private IEnumerable<UIRule> Convert()
    {
        SieveTokenizer tokenizer = new(sieveCode);
        SieveLexerHelper lexerHelper = new(tokenizer);
        SieveCapabilities supportedCapabilities = 0;
        // Loops only while the next token is the identifier require. A require placed after any
        // other statement reaches ConvertWithCapabilities, which accepts only if and throws.
        while (true)
        {
            SieveToken token = tokenizer.PeekToken();
            if (token.Type != SieveToken.TokenType.Identifier || !(token.Value == "require"))
            {
                break;
            }
            // Consumes the require keyword that was only peeked, so ReadStringList starts at its
            // argument.
            tokenizer.ReadToken();
            // ParseCapabilities still returns the known flags when it fails, but any unknown
            // extension name aborts the whole script here.
            if (!ParseCapabilities(lexerHelper.ReadStringList(), 
                out SieveCapabilities parsedCapabilities)) 
                throw new SieveException(sieveCode, "Unsupported extension");
            lexerHelper.SkipSemicolon();
            // Example: require "fileinto"; require ["copy", "body"]; leaves FileInto | Copy |
            // Body.
            supportedCapabilities |= parsedCapabilities;
        }

        return ConvertWithCapabilities(tokenizer, lexerHelper, supportedCapabilities);
    }

    /// <summary>
    /// Iterator method: nothing runs until the caller enumerates. Each step reads one whole if
    /// statement from the shared tokenizer and converts it in a separate instance.
    /// </summary>
    private IEnumerable<UIRule> ConvertWithCapabilities(SieveTokenizer tokenizer, 
        SieveLexerHelper lexerHelper, 
        SieveCapabilities capabilities)
    {
        while (true)
        {
            SieveToken token = tokenizer.PeekToken();
            if (token.Type == SieveToken.TokenType.EndOfFile)
            {
                break;
            }
            // Only if statements are allowed at top level; a bare action or a late require fails
            // the whole conversion.
            if (token.Type != SieveToken.TokenType.Identifier || token.Value != "if")
                throw new SieveException(sieveCode, SieveToRuleConversionResources.UnexpectedToken);
            // The extracted text is reparsed from its start by a new instance, so a rule's errors
            // carry only that statement's text as source.
            string nextTest = lexerHelper.ReadWholeTest();
            SieveToRuleConvertor localConvertor = new(nextTest, capabilities);
            UIRule nextRule = localConvertor.ConvertSingleRule();
            // A null rule from ConvertSingleRule ends the sequence, and no later statement is
            // examined.
            if (nextRule == null)
            {
                break;
            }
            yield return nextRule;
        }
    }

    /// <summary>
    /// Parses this instance's text as one if statement and returns its rule, or null when the text
    /// starts with stop. It also creates the tokenizer and helper fields that every other parser
    /// here reads from.
    /// </summary>
    public UIRule ConvertSingleRule()
    {
        tokenizer = new(sieveCode);
        lexerHelper = new(tokenizer);
        SieveToken token = tokenizer.PeekToken();
        if (token.Type != SieveToken.TokenType.Identifier)
        {
            throw new SieveException(sieveCode, string.Format(SieveToRuleConversionResources.ExpectedIdentifierToken, token.Type));
        }
        // A require here means the text holds a script header rather than one rule.
        if (token.Value == "require")
        {
            throw new SieveException(sieveCode, string.Format("Only single if supported in this flow" +
                " but require found", token.Type));
        }
        if (token.Value == "stop")
        {
            return null;
        }
        // The comment attached to the if token becomes the rule name; when no comment is attached,
        // the name is empty.
        token = tokenizer.ReadToken();
        return IfCommand(token.Comment ?? string.Empty);
    }

    /// <summary>
    /// Builds the rule in a fixed order: first the test, whose settings fill condition fields (or
    /// unless fields under a negated anyof), then the block's actions, then a check that nothing
    /// follows the block.
    /// </summary>
    private UIRule IfCommand(string comment)
    {
        UIRule rule = new()
        {
            name = comment
        };
        // A SieveException raised while reading the test or the block does not reach the caller
        // from here. The rule is instead replaced by a UIRule constructed from this statement's
        // text.
        try
        {
            SieveTestIfResult testResults = ProcessTest(rule);
            WriteTestIntoRule(rule, testResults);

            ProcessBlock(rule);
        }
        catch (SieveException)
        {
            return new UIRule(sieveCode);
        }
        SieveToken token = tokenizer.PeekToken();
        // elsif and else chains have no UIRule form, so an if followed by either is rejected.
        if (token.Type == SieveToken.TokenType.Identifier && token.Value == "elsif")
            throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
        if (token.Type == SieveToken.TokenType.Identifier && token.Value == "else")
            throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
        // The extracted text must end right after the block; any further token is a syntax error.
        if (token.Type != SieveToken.TokenType.EndOfFile)
            throw new SieveException(sieveCode, SieveToRuleConversionResources.UnexpectedToken);

        return rule;
    }

    /// <summary>
    /// Copies each pending setting into the rule's positive condition fields and nulls it in the
    /// results, then fails if anything remains. sentToPeopleAddress, which only the negated form
    /// supports, is rejected here.
    /// </summary>
    private void WriteTestIntoRule(UIRule rule, SieveTestIfResult testResults)
    {
        if (testResults.subjectWords != null)
        {
            rule.wordsInSubject = true;
            rule.wordsInSubjectData = testResults.subjectWords;
            testResults.subjectWords = null;
        }
        if (testResults.bodyWords != null)
        {
            rule.wordsInBody = true;
            rule.wordsInBodyData = testResults.bodyWords;
            testResults.bodyWords = null;
        }
        if (testResults.subjectOrBodyWords != null)
        {
            rule.wordsInSubjectOrBody = true;
            rule.wordsInSubjectOrBodyData = testResults.subjectOrBodyWords;
            testResults.subjectOrBodyWords = null;
        }
        if (testResults.sentOnlyToMe.HasValue)
        {
            rule.sentOnlyToMe = testResults.sentOnlyToMe.Value;
            testResults.sentOnlyToMe = null;
        }
        if (testResults.sentToPeopleAddress != null)
        {
            throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
        }
        if (testResults.toAddresses != null != (testResults.ccAddresses != null) ||
            testResults.toAddresses != null && testResults.ccAddresses == null)
        {
            throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
        }
        if (testResults.meInToOrCc.HasValue)
        {
            rule.meInToOrCc = testResults.meInToOrCc.Value;
            testResults.meInToOrCc = null;
        }
        // A true meInTo sets meInTo, and a false one sets meNotInTo, so both values reach the
        // rule.
        if (testResults.meInTo.HasValue)
        {
            if (testResults.meInTo.Value)
                rule.meInTo = true;
            else
                rule.meNotInTo = true;
            testResults.meInTo = null;
        }
        if (testResults.meInCc.HasValue)
        {
            rule.meInCc = testResults.meInCc.Value;
            testResults.meInCc = null;
        }
        if (testResults.fromAddresses != null)
        {
            rule.fromPeople = true;
            rule.fromPeopleData = testResults.fromAddresses;
            testResults.fromAddresses = null;
        }
        // Sizes are held in bytes and stored in the rule in whole kilobytes by integer division: a
        // minimum of 1536 bytes becomes 1, and a maximum of 1023 bytes becomes 0.
        if (testResults.minSize.HasValue || testResults.maxSize.HasValue)
        {
            rule.withSize = true;
            if (testResults.minSize.HasValue)
                rule.withSizeMin = testResults.minSize.Value / 1024;
            if (testResults.maxSize.HasValue)
                rule.withSizeMax = testResults.maxSize.Value / 1024;
            if (rule.withSizeMax == -1)
                rule.withSizeMax = 100000;
            testResults.minSize = null;
            testResults.maxSize = null;
        }
        if (testResults.hasAttachment.HasValue)
        {
            rule.hasAttachment = testResults.hasAttachment.Value;
            testResults.hasAttachment = null;
        }
        // Example: the pair X-Priority → 1 becomes the single entry "X-Priority:1".
        if (testResults.headerKeyValuePairs != null)
        {
            rule.wordsInHeader = true;
            rule.wordsInHeaderData = testResults.headerKeyValuePairs
                .Select(kv => kv.Key + ":" + kv.Value).ToArray();
            testResults.headerKeyValuePairs = null;
        }
        if (testResults.fromMemberOfGroup != null)
        {
            rule.fromMemberOfGroup = true;
            rule.fromMemberOfGroupData = testResults.fromMemberOfGroup;
            testResults.fromMemberOfGroup = null;
        }
        if (testResults.toMemberOfGroup != null)
        {
            rule.toMemberOfGroup = true;
            rule.toMemberOfGroupData = testResults.toMemberOfGroup;
            testResults.toMemberOfGroup = null;
        }
        // Every branch above nulls what it copied, so a remaining setting has no positive rule
        // field. For example, toSingleAddress left alone without a true meInTo ends up here.
        if (testResults.HasUnprocessedSetting)
        {
            throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
        }
    }

    /// <summary>
    /// Dispatches on the test identifier and returns the results object. partialResults is passed
    /// through so nested tests inside allof and not accumulate into the same object; the top-level
    /// call passes none, which starts a fresh object.
    /// </summary>
    private SieveTestIfResult ProcessTest(UIRule rule, SieveTestIfResult partialResults = null)
    {
        SieveTestIfResult partialResultsNotNull = partialResults ?? new();
        string sieveFunction = lexerHelper.ReadIdentifier();
        switch (sieveFunction)
        {
            case "address":
            case "header":
                return HeaderAddressTest(sieveFunction, partialResultsNotNull);
            case "allof":
                return AllofTest(rule, partialResultsNotNull);
            case "anyof":
                return AnyofTest(rule, partialResultsNotNull);
            case "not":
                return ProcessNot(rule, partialResultsNotNull);
            case "size":
                return SizeTest(partialResultsNotNull);
            // true adds no condition, so the results come back unchanged.
            case "true":
                return partialResultsNotNull;
            // A test that never matches has no rule form.
            case "false":
                throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
            case "body":
                return BodyTest(partialResultsNotNull);
            case "attachment":
                return AttachmentTest(partialResultsNotNull);
            case "envelope":
                return EnvelopeTest(partialResultsNotNull);
            default:
                throw new SieveException(sieveCode, SieveToRuleConversionResources.ExpectedTestToken);
        }
    }

    /// <summary>
    /// Marks the shared results as negated so a nested anyof routes its settings to the rule's
    /// unless fields. It then parses the inner test and clears the mark.
    /// </summary>
    private SieveTestIfResult ProcessNot(UIRule rule, SieveTestIfResult partialResults = null)
    {
        SieveTestIfResult testResults = partialResults;
        if (testResults != null)
            testResults.negate = true;
        testResults = ProcessTest(rule, testResults);
        SieveTestIfResult testResultsClone = testResults.Clone();
        testResults.negate = false;

        if (testResults.meInTo.HasValue)
        {
            throw new SieveToRuleConversionException(
                sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
        }
        // Any setting still pending after the inner test means the negation cannot be expressed. A
        // negated anyof passes because ProcessNegateAnyOf has already moved and cleared every
        // setting.
        if (testResultsClone.HasUnprocessedSetting)
        {
            throw new SieveToRuleConversionException(sieveCode,
                SieveToRuleConversionResources.UnsupportedServerRuleConversion);
        }
        return testResults;
    }

    /// <summary>
    /// Reads a brace-delimited list of actions and turns each into rule fields. The loop continues
    /// while the next token is an identifier, so the first non-identifier token is taken as the
    /// block end.
    /// </summary>
    private void ProcessBlock(UIRule rule)
    {
        SieveToken token = tokenizer.ReadToken();
        if (token.Type != SieveToken.TokenType.Separator || token.Value != "{")
            throw new SieveException(sieveCode, string.Format(
                SieveToRuleConversionResources.ExpectedBlockStartToken,
                token.Type));
        token = tokenizer.ReadToken();
        while (token.Type == SieveToken.TokenType.Identifier)
        {
            switch (token.Value)
            {
                case "stop":
                    rule.terminateProcessing = true;
                    break;
                case "keep":
                    rule.deleteMail = false;
                    break;
                case "discard":
                    rule.permanentlyDeleteMail = true;
                    break;
                case "addflag":
                    AddFlagCommand(rule);
                    break;
                case "fileinto":
                    FileIntoCommand(rule);
                    break;
                case "redirect":
                    RedirectCommand(rule);
                    break;
                default:
                    throw new SieveException(sieveCode, SieveToRuleConversionResources.UnknownCommandOrToken);
            }
            // Every action, including those with arguments, must be followed by a semicolon before
            // the next one is read.
            lexerHelper.SkipSemicolon();
            token = tokenizer.ReadToken();
        }
        if (token.Type != SieveToken.TokenType.Separator && token.Value != "}")
            throw new SieveException(sieveCode, string.Format(
                SieveToRuleConversionResources.ExpectedBlockEndToken, 
                token.Type));
    }

    /// <summary>
    /// Only redirect :copy converts; a plain redirect, or one with :asattachment, is rejected.
    /// Repeated redirect actions in one block accumulate addresses.
    /// </summary>
    private void RedirectCommand(UIRule rule)
    {
        bool copyToFolder = false;
        bool asAttachment = false;
        string forwardAddress;
        // Tags may come in any order and number; copy also needs the copy capability from require.
        while (lexerHelper.IsNextTokenTaggedParameter())
        {
            string taggedParameter = lexerHelper.ReadTaggedParameter();
            if (taggedParameter == "copy")
            {
                if ((supportedCapabilities & SieveCapabilities.Copy) == 0)
                    throw new SieveException(sieveCode, SieveToRuleConversionResources.MissingRequireForCopy);
                copyToFolder = true;
            }
            else if (taggedParameter == "asattachment")
                asAttachment = true;
            else
                throw new SieveException(sieveCode, SieveToRuleConversionResources.UnrecognizedTaggedArgument2);
        }
        if (!copyToFolder || asAttachment)
            throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);

        forwardAddress = lexerHelper.ReadString();

        rule.forwardToPeople = true;
        // Example: redirect :copy "a@x"; redirect :copy "b@x"; leaves forwardToPeopleData as
        // ["a@x", "b@x"].
        if(rule.forwardToPeopleData != null)
            rule.forwardToPeopleData = rule.forwardToPeopleData.Concat(new[] { forwardAddress } ).ToArray();
        else
            rule.forwardToPeopleData = new[] { forwardAddress };
    }

    /// <summary>
    /// Needs the fileinto capability. At most one tag is read: :copy is accepted with the copy
    /// capability, while :flags is rejected once its capability is confirmed.
    /// </summary>
    private void FileIntoCommand(UIRule rule)
    {
        bool copyToFolder = false;
        if ((supportedCapabilities & SieveCapabilities.FileInto) == 0)
            throw new SieveException(sieveCode, SieveToRuleConversionResources.MissingRequireForOptional);
        if (lexerHelper.IsNextTokenTaggedParameter())
        {
            string taggedParameter = lexerHelper.ReadTaggedParameter();
            if (taggedParameter == "copy")
            {
                if ((supportedCapabilities & SieveCapabilities.Copy) == 0)
                    throw new SieveException(sieveCode, SieveToRuleConversionResources.MissingRequireForCopy2);
                copyToFolder = true;
            }
            else if (taggedParameter == "flags")
            {
                if ((supportedCapabilities & SieveCapabilities.Imap4Flags) == 0)
                    throw new SieveException(sieveCode, SieveToRuleConversionResources.MissingRequireForImap4flags2);
                throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
            }
            else
                throw new SieveException(sieveCode, SieveToRuleConversionResources.UnrecognizedTaggedArgument3);
        }
        string folder = lexerHelper.ReadString();
        if (copyToFolder)
        {
            rule.moveCopyToFolder = true;
            rule.moveCopyToFolderData = folder;
        }
        else if (folder == "special://Trash")
        {
            rule.deleteMail = true;
        }
        else
        {
            rule.moveToFolder = true;
            rule.moveToFolderData = folder;
        }
    }

    /// <summary>
    /// Needs imap4flags. Each flag in the list is mapped through ImapFlags.ToMailFlags; only a flag
    /// mapping to MailFlags.Seen converts, as markAsRead, and any other flag rejects the rule.
    /// </summary>
    private void AddFlagCommand(UIRule rule)
    {

        if ((supportedCapabilities & SieveCapabilities.Imap4Flags) == 0)
            throw new SieveException(sieveCode, SieveToRuleConversionResources.MissingRequireForImap4flags3);
        foreach (string item in lexerHelper.ReadStringList())
            switch (ImapFlags.ToMailFlags(item))
            {
                case MailFlags.Seen:
                    rule.markAsRead = true;
                    break;
                default:
                    throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
            }
    }

    /// <summary>
    /// Parses allof(...) into the caller's results object, so each sub-test adds its settings to
    /// it, and repeated from tests are intersected while allOf is set. The list must open with a
    /// parenthesis and separate tests with commas.
    /// </summary>
    private SieveTestIfResult AllofTest(UIRule rule, SieveTestIfResult partialResults)
    {
        SieveToken token = tokenizer.ReadToken();
        SieveTestIfResult testResults = partialResults;
        testResults.allOf = true;
        if (token.Type == SieveToken.TokenType.Separator && token.Value == "(")
        {
            do
            {
                testResults = ProcessTest(rule, testResults);
                token = tokenizer.ReadToken();
                if (token.Type != SieveToken.TokenType.Separator || !(token.Value == "," || token.Value == ")"))
                    throw new SieveException(
                        sieveCode, SieveToRuleConversionResources.UnexpectedCharactedIn);
            }
            while (token.Value != ")");

            // Example: allof(header :count "eq" "to" "1", address :list "to" "aliases") sets
            // toSingleAddress and meInTo, which combine into sentOnlyToMe and clear both.
            if (testResults.toSingleAddress.HasValue && testResults.toSingleAddress.Value
                && testResults.meInTo.HasValue && testResults.meInTo.Value)
            {
                testResults.sentOnlyToMe = true;
                testResults.toSingleAddress = null;
                testResults.meInTo = null;
            }

            // allOf is cleared before returning so that later from tests outside this list are not
            // intersected.
            testResults.allOf = false;
            return testResults;
        }
        else
            throw new SieveException(sieveCode, SieveToRuleConversionResources.ExpectedTestListStarting);
    }

    /// <summary>
    /// Parses anyof(...) into a fresh results object with anyOf set, so sub-tests union their from
    /// addresses and may add header pairs. From the caller's object, only its negate flag is read.
    /// Afterwards, pairs of settings are merged into their either-or forms.
    /// </summary>
    private SieveTestIfResult AnyofTest(UIRule rule, SieveTestIfResult partialResults)
    {
        SieveToken token = tokenizer.ReadToken();
        SieveTestIfResult testResults = new() { anyOf = true };
        if (token.Type == SieveToken.TokenType.Separator && token.Value == "(")
        {
            do
            {
                testResults = ProcessTest(rule, testResults);
                token = tokenizer.ReadToken();
                if (token.Type != SieveToken.TokenType.Separator || !(token.Value == "," || token.Value == ")"))
                    throw new SieveException(
                        sieveCode, SieveToRuleConversionResources.UnexpectedCharactedIn);
            }
            while (token.Value != ")");

            // To and cc both marked with my address become a single meInToOrCc.
            if (testResults.meInTo.HasValue && testResults.meInTo.Value && (testResults.meInCc.HasValue && testResults.meInCc.Value))
            {
                testResults.meInToOrCc = true;
                testResults.meInTo = null;
                testResults.meInCc = null;
            }
            // Example: anyof(address "to" "a@x", address "cc" "b@x") becomes sentToPeopleAddress
            // ["a@x", "b@x"]; only ProcessNegateAnyOf accepts that field.
            if (testResults.toAddresses != null || testResults.ccAddresses != null)
            {
                List<string> sentToPeopleConnection = new();
                if (testResults.toAddresses != null)
                    sentToPeopleConnection.AddRange(testResults.toAddresses);
                if (testResults.ccAddresses != null)
                    sentToPeopleConnection.AddRange(testResults.ccAddresses);
                testResults.sentToPeopleAddress = sentToPeopleConnection.ToArray();
                testResults.toAddresses = null;
                testResults.ccAddresses = null;
            }
            // Subject and body word lists must hold the same words in any order to merge into
            // subjectOrBodyWords. For example, ["a","b"] and ["b","a"] merge, while differing
            // lists reject the rule.
            if (testResults.bodyWords != null && testResults.subjectWords != null)
            {
                if (testResults.bodyWords.OrderBy(x => x).SequenceEqual(testResults.subjectWords.OrderBy(x => x)))
                {
                    testResults.subjectOrBodyWords = testResults.bodyWords;
                    testResults.bodyWords = null;
                    testResults.subjectWords = null;
                }
                else
                    throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
            }
            // Header pairs must stand alone in the anyof. Checking a copy with the pairs removed
            // detects any other pending setting without altering the real results.
            if (testResults.headerKeyValuePairs != null)
            {
                SieveTestIfResult testResultsClone = testResults.Clone();
                testResultsClone.headerKeyValuePairs = null;
                if (testResultsClone.HasUnprocessedSetting)
                {
                    throw new SieveToRuleConversionException(
                        sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
                }
            }

            // Under not, settings are written straight into the rule's unless fields and cleared.
            if (partialResults.negate)
                return ProcessNegateAnyOf(rule, testResults);
            else
            {
                testResults.anyOf = false;
                return testResults;
            }
        }
        else
            throw new SieveException(sieveCode, SieveToRuleConversionResources.ExpectedTestListStarting);
    }

    /// <summary>
    /// Moves each pending setting into the matching unless field of the rule and nulls it, then
    /// fails if anything is left, so the returned results hold no condition. Only true values of
    /// sentOnlyToMe, meInToOrCc and meInCc are mapped; a false one stays pending and triggers the
    /// final check.
    /// </summary>
    private SieveTestIfResult ProcessNegateAnyOf(UIRule rule, SieveTestIfResult subTestsResults)
    {
        if(subTestsResults.fromAddresses != null)
        {
            rule.unlessFromPeople = true;
            rule.unlessFromPeopleData = subTestsResults.fromAddresses;
            subTestsResults.fromAddresses = null;
        }
        if(subTestsResults.sentOnlyToMe.HasValue && subTestsResults.sentOnlyToMe.Value)
        {
            rule.unlessSentOnlyToMe = true;
            subTestsResults.sentOnlyToMe = null;
        }
        if (subTestsResults.meInToOrCc.HasValue && subTestsResults.meInToOrCc.Value)
        {
            rule.unlessMeInToOrCc = true;
            subTestsResults.meInToOrCc = null;
        }
        if (subTestsResults.meInTo.HasValue && subTestsResults.meInTo.Value)
        {
            rule.unlessMeInTo = true;
            subTestsResults.meInTo = null;
        }
        if (subTestsResults.meInCc.HasValue && subTestsResults.meInCc.Value)
        {
            rule.unlessMeInCc = true;
            subTestsResults.meInCc = null;
        }
        // Runs after the true case above has cleared meInTo, so it only sees a false value, which
        // it maps to unlessMeNotInTo.
        if (subTestsResults.meInTo.HasValue && !subTestsResults.meInTo.Value)
        {
            rule.unlessMeNotInTo = true;
            subTestsResults.meInTo = null;
        }
        if (subTestsResults.sentToPeopleAddress != null)
        {
            rule.unlessSentToPeople = true;
            rule.unlessSentToPeopleData = subTestsResults.sentToPeopleAddress;
            subTestsResults.sentToPeopleAddress = null;
        }
        if (subTestsResults.subjectOrBodyWords != null)
        {
            rule.unlessWordsInSubjectOrBody = true;
            rule.unlessWordsInSubjectOrBodyData = subTestsResults.subjectOrBodyWords;
            subTestsResults.subjectOrBodyWords = null;
        }
        if (subTestsResults.subjectWords != null)
        {
            rule.unlessWordsInSubject = true;
            rule.unlessWordsInSubjectData = subTestsResults.subjectWords;
            subTestsResults.subjectWords = null;
        }
        if (subTestsResults.bodyWords != null)
        {
            rule.unlessWordsInBody = true;
            rule.unlessWordsInBodyData = subTestsResults.bodyWords;
            subTestsResults.bodyWords = null;
        }
        // Uses the same byte-to-kilobyte integer division as WriteTestIntoRule: 2048 bytes becomes
        // 2.
        if (subTestsResults.minSize.HasValue || subTestsResults.maxSize.HasValue)
        {
            rule.unlessWithSize = true;
            if (subTestsResults.minSize.HasValue)
                rule.unlessWithSizeMin = subTestsResults.minSize.Value / 1024;
            if (subTestsResults.maxSize.HasValue)
                rule.unlessWithSizeMax = subTestsResults.maxSize.Value / 1024;
            if (rule.unlessWithSizeMax == -1)
                rule.unlessWithSizeMax = 100000;
            subTestsResults.minSize = null;
            subTestsResults.maxSize = null;
        }
        // Any attachment setting, whatever its value, becomes unlessHasAttachment.
        if (subTestsResults.hasAttachment.HasValue)
        {
            rule.unlessHasAttachment = true;
            subTestsResults.hasAttachment = null;
        }
        if (subTestsResults.headerKeyValuePairs != null)
        {
            rule.unlessWordsInHeader = true;
            rule.unlessWordsInHeaderData = subTestsResults.headerKeyValuePairs
                .Select(kv => kv.Key + ":" + kv.Value).ToArray();
            subTestsResults.headerKeyValuePairs = null;
        }
        if (subTestsResults.HasUnprocessedSetting)
        {
            throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
        }
        return subTestsResults;
    }

    /// <summary>
    /// Handles header and address tests, which share syntax: optional tags, then a header-name
    /// list, then a value list. Each recognised header name writes one kind of setting into the
    /// results. Any other header, or a match type the rule form cannot express, is rejected.
    /// </summary>
    private SieveTestIfResult HeaderAddressTest(string parentIdentifier, SieveTestIfResult partialResults)
    {
        // Defaults when no tag is given: the whole address and an empty match type, which is
        // accepted everywhere :is is.
        string addressPart = "all";
        string matchType = "";
        string[] values;
        bool valuesAreAliases = false;
        bool getSingleValues = false;
        bool toHeaderContainedAddress = false;
        bool ccHeaderContainedAddress = false;
        bool findMimeHeader = false;
        bool anyChildContentType = false;
        bool valueAliasesList = false;
        string headerIdentifier = null;
        bool wordInSubject = false;
        SieveTestIfResult testResults = partialResults;
        string[] headerNames;

        while (lexerHelper.IsNextTokenTaggedParameter())
        {
            string taggedParameter = lexerHelper.ReadTaggedParameter();
            switch (taggedParameter)
            {
                case "localpart":
                case "domain":
                case "all":
                    if(parentIdentifier != "address")
                        throw new SieveException(sieveCode, SieveToRuleConversionResources.UnexpectedToken);
                    addressPart = taggedParameter;
                    break;
                // The comparator name is read and discarded; it does not affect the conversion.
                case "comparator":
                    lexerHelper.ReadString();
                    break;
                case "is":
                case "contains":
                case "matches":
                    matchType = taggedParameter;
                    break;
                case "count":
                case "value":
                {
                    if ((supportedCapabilities & SieveCapabilities.Relational) == 0)
                        throw new SieveException(sieveCode, SieveToRuleConversionResources.MissingRequireForOptional4);
                    // :count sets getSingleValues. For both tags, the following string, the
                    // relational operator, is stored in matchType in place of is, contains or
                    // matches.
                    getSingleValues = taggedParameter == "count";
                    matchType = lexerHelper.ReadString();
                    break;
                }
                // :list means the value list names a list rather than literal values.
                case "list":
                {
                    if ((supportedCapabilities & SieveCapabilities.ExtList) == 0)
                        throw new SieveException(sieveCode, SieveToRuleConversionResources.MissingRequireForXMatchlist2);
                    valueAliasesList = true;
                    break;
                }
                case "mime":
                    findMimeHeader = true;
                    break;
                case "anychild":
                    anyChildContentType = true;
                    break;
                case "type":
                case "subtype":
                case "contenttype":
                case "param":
                    if (parentIdentifier != "header")
                        throw new SieveException(sieveCode, SieveToRuleConversionResources.UnexpectedToken);
                    headerIdentifier = taggedParameter;
                    break;
                // word is accepted only on header tests, and further down only for a single from
                // header with contains.
                case "word":
                {
                    if ((supportedCapabilities & SieveCapabilities.IceWarpExtensions) == 0)
                        throw new SieveException(sieveCode, SieveToRuleConversionResources.MissingRequireForIceWarpExtensions);
                    if (parentIdentifier != "header")
                        throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
                    wordInSubject = true;
                    break;
                }
                default:
                    throw new SieveException(sieveCode, string.Format(SieveToRuleConversionResources.UnknownTaggedParameter4, taggedParameter));
            }
        }

        // MIME tags are checked only against the capability; they do not change how the test
        // converts.
        if (findMimeHeader || anyChildContentType || headerIdentifier != null)
        {
            if ((supportedCapabilities & SieveCapabilities.Mime) == 0)
                throw new SieveException(sieveCode, SieveToRuleConversionResources.MissingRequireForMime3);
        }

        headerNames = lexerHelper.ReadStringList();

        // With :list, the only accepted list is the single name aliases. The value array is then
        // empty, and the to and cc cases turn the test into meInTo or meInCc.
        if (valueAliasesList)
        {
            string[] aliases = lexerHelper.ReadStringList();
            if (aliases.Length == 1 && aliases[0] == "aliases")
            {
                values = Array.Empty<string>();
                valuesAreAliases = true;
            }
            else
            {
                throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
            }
        }
        else
        {
            values = lexerHelper.ReadStringList();
        }

        // Address tests convert only with no match type, :is, or :count.
        if (parentIdentifier == "address" && !(getSingleValues || matchType == "is" || matchType == ""))
        {
            throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
        }

        // header :word "from" with contains is rewritten as an exact from match, so the values are
        // used as given rather than wrapped in wildcards.
        if (wordInSubject)
        {
            if (headerNames.Length == 1 && headerNames.Contains("from", StringComparer.OrdinalIgnoreCase) && matchType == "contains")
            {
                wordInSubject = false;
                matchType = "is";
            }
            else
            {
                throw new SieveToRuleConversionException(
                    sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
            }
        }

        foreach (string headerName in headerNames)
        {
            // With :count, the only accepted form is a To header counted against the single value
            // "1". It is recorded as toSingleAddress for AllofTest to combine.
            if (getSingleValues)
            {
                if (headerName == "to" && values.Length == 1 && values[0] == "1")
                {
                    testResults.toSingleAddress = true;
                    continue;
                }
                else
                    throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
            }
            // Header names are matched case-insensitively.
            switch (headerName.ToLowerInvariant())
            {
                // The aliases list with the whole address marks my address in To; otherwise,
                // values with no match type or :is become toAddresses.
                case "to":
                {
                    if (valuesAreAliases && addressPart == "all")
                    {
                        toHeaderContainedAddress = true;
                    }
                    else
                    {
                        if (matchType != "" && matchType != "is")
                            throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
                        testResults.toAddresses = values;
                    }
                    continue;
                }
                case "cc":
                {
                    if (valuesAreAliases && addressPart == "all")
                    {
                        ccHeaderContainedAddress = true;
                    }
                    else
                    {
                        if (matchType != "" && matchType != "is")
                            throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
                        testResults.ccAddresses = values;
                    }
                    continue;
                }
                case "from":
                {
                    string[] valuesTemp = values;
                    // contains becomes wildcard patterns, with each value split on semicolons:
                    // "alice;bob" gives "*alice*" and "*bob*".
                    if (matchType == "contains")
                        valuesTemp = valuesTemp.SelectMany((v) => v.Split(';').Select((sv) => "*" + sv + "*")).ToArray();
                    // A second from test in the same combinator merges: union inside anyof,
                    // intersection inside allof, replacement otherwise. Example: from ["a"] then
                    // ["b"] gives ["a","b"] in anyof and an empty list in allof.
                    if(testResults.fromAddresses != null)
                    {
                        if(testResults.anyOf)
                            testResults.fromAddresses = testResults.fromAddresses.Union(valuesTemp).ToArray();
                        else if(testResults.allOf)
                            testResults.fromAddresses = testResults.fromAddresses.Intersect(valuesTemp).ToArray();
                        else
                            testResults.fromAddresses = valuesTemp;
                    }
                    else
                    {
                        testResults.fromAddresses = valuesTemp;
                    }
                    continue;
                }
                // Subject tests convert only with :contains.
                case "subject":
                {
                    if (matchType != "contains")
                        throw new SieveToRuleConversionException(
                            sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
                    testResults.subjectWords = values;
                    continue;
                }
                // Any other header converts only inside anyof and with exactly one value; a
                // repeated header name overwrites the earlier value.
                default:
                    if (values.Length == 1 && testResults.anyOf)
                    {
                        if (testResults.headerKeyValuePairs == null)
                            testResults.headerKeyValuePairs = new();
                        testResults.headerKeyValuePairs[headerName] = values[0];
                        continue;
                    }
                    else
                        throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
            }
        }

        // The flags are combined after the loop, so a test naming both to and cc with aliases
        // yields one meInToOrCc rather than two separate settings.
        if (toHeaderContainedAddress & ccHeaderContainedAddress)
            testResults.meInToOrCc = true;
        else if (toHeaderContainedAddress)
            testResults.meInTo = true;
        else if (ccHeaderContainedAddress)
            testResults.meInCc = true;

        return testResults;
    }

    /// <summary>
    /// Needs the body capability and converts only body :contains without :count. The transform
    /// tags :raw, :text and :content are accepted and ignored, and the argument of :comparator is
    /// discarded.
    /// </summary>
    private SieveTestIfResult BodyTest(SieveTestIfResult partialResults)
    {
        string matchType = "";
        string matchRelationalValue = string.Empty;
        if ((supportedCapabilities & SieveCapabilities.Body) == 0)
            throw new SieveException(sieveCode, SieveToRuleConversionResources.MissingRequireForOptional5);
        SieveTestIfResult testResults = partialResults;
        while (lexerHelper.IsNextTokenTaggedParameter())
        {
            string taggedParameter = lexerHelper.ReadTaggedParameter();
            if (taggedParameter == "comparator") lexerHelper.ReadString();
            else if (taggedParameter == "is" || taggedParameter == "contains" || taggedParameter == "matches")
                matchType = taggedParameter;
            else if (taggedParameter == "count" || taggedParameter == "value")
            {
                if ((supportedCapabilities & SieveCapabilities.Relational) == 0)
                    throw new SieveException(sieveCode, SieveToRuleConversionResources.MissingRequireForOptional6);
                matchRelationalValue = taggedParameter;
                matchType = lexerHelper.ReadString();
            }
            else if (taggedParameter == "raw" || taggedParameter == "text" || taggedParameter == "content") continue;
            else break;
        }

        string[] words = lexerHelper.ReadStringList();

        // Counting body matches has no rule form; :value keeps its operator in matchType, which
        // then fails the contains check below.
        if (matchRelationalValue == "count")
        {
            throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
        }

        if (matchType != "contains")
            throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
        testResults.bodyWords = words;
        return testResults;
    }

    /// <summary>
    /// Converts size :over and :under, and their relational forms :value "gt" and :value "lt", into
    /// minSize or maxSize in bytes; :count and other operators are rejected. Example: size :over
    /// 2048000 sets minSize 2048000, stored later as 2000 kilobytes.
    /// </summary>
    private SieveTestIfResult SizeTest(SieveTestIfResult partialResults)
    {
        string matchType = string.Empty;
        SieveTestIfResult testResults = partialResults;
        while(lexerHelper.IsNextTokenTaggedParameter())
        {
            string taggedParameter = lexerHelper.ReadTaggedParameter();
            switch (taggedParameter)
            {
                case "count":
                case "value":
                {
                    if ((supportedCapabilities & SieveCapabilities.Relational) == 0)
                        throw new SieveException(sieveCode, SieveToRuleConversionResources.MissingRequireForOptional4);
                    if (taggedParameter == "count")
                        throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
                    string matchRelationalValue = lexerHelper.ReadString();
                    switch (matchRelationalValue)
                    {
                        case "gt":
                            matchType = "over";
                            break;
                        case "lt":
                            matchType = "under";
                            break;
                        default:
                            throw new SieveToRuleConversionException(
                                sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
                    }
                    break;
                }
                case "over":
                case "under":
                    matchType = taggedParameter;
                    break;
            }
        }
        // A test with none of the size tags leaves matchType empty and fails below; when several
        // are given, the last one wins.
        int size = (int)lexerHelper.ReadNumber();
        switch (matchType)
        {
            case "over":
                testResults.minSize = size;
                break;
            case "under":
                testResults.maxSize = size;
                break;
            default:
                throw new SieveException(sieveCode, SieveToRuleConversionResources.ExpectedConditionArgument);
        }
        return testResults;
    }

    /// <summary>
    /// Needs the IceWarp extensions capability and accepts only attachment with no tags and an
    /// empty string argument, which sets hasAttachment.
    /// </summary>
    private SieveTestIfResult AttachmentTest(SieveTestIfResult partialResults)
    {
        if ((supportedCapabilities & SieveCapabilities.IceWarpExtensions) == 0)
            throw new SieveException(sieveCode, SieveToRuleConversionResources.MissingRequireForOptional5);
        if (lexerHelper.IsNextTokenTaggedParameter())
            throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
        string attachment = lexerHelper.ReadString();
        if (attachment != string.Empty)
            throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
        SieveTestIfResult testResults = partialResults;
        testResults.hasAttachment = true;
        return testResults;
    }

    /// <summary>
    /// Converts envelope tests on from or to into address lists or a group membership; the group
    /// name comes from :member.
    /// </summary>
    private SieveTestIfResult EnvelopeTest(SieveTestIfResult partialResults)
    {
        string addressPart = "all";
        string matchType = "";
        bool? isLocalAddress = null;
        bool? doesMemberAddressExist = null;
        string findMemberOfGroup = null;
        while(lexerHelper.IsNextTokenTaggedParameter())
        {
            string taggedParameter = lexerHelper.ReadTaggedParameter();
            switch (taggedParameter)
            {
                case "localpart":
                case "domain":
                case "all":
                    addressPart = taggedParameter;
                    break;
                case "comparator":
                    lexerHelper.ReadString();
                    break;
                case "is":
                case "contains":
                case "matches":
                    matchType = taggedParameter;
                    break;
                case "local":
                    if ((supportedCapabilities & SieveCapabilities.IceWarpExtensions) == 0)
                        throw new SieveException(sieveCode, SieveToRuleConversionResources.MissingRequireForIceWarpExtensions);
                    isLocalAddress = true;
                    break;
                case "exists":
                    if ((supportedCapabilities & SieveCapabilities.IceWarpExtensions) == 0)
                        throw new SieveException(sieveCode, SieveToRuleConversionResources.MissingRequireForIceWarpExtensions);
                    doesMemberAddressExist = true;
                    break;
                case "member":
                    if ((supportedCapabilities & SieveCapabilities.IceWarpExtensions) == 0)
                        throw new SieveException(sieveCode, SieveToRuleConversionResources.MissingRequireForIceWarpExtensions);
                    findMemberOfGroup = lexerHelper.ReadString();
                    break;
                default:
                    throw new SieveException(sieveCode, string.Format(SieveToRuleConversionResources.UnknownTaggedParameter4, taggedParameter));
            }
        }
        // Only the whole envelope address, with no match type or :is, converts.
        if (addressPart != "all")
            throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
        if (matchType != "" && matchType != "is")
            throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
        if (((!isLocalAddress.HasValue || !isLocalAddress.Value) && (!doesMemberAddressExist.HasValue || !doesMemberAddressExist.Value)) ||
                findMemberOfGroup != null)
        {
            if (!(isLocalAddress.HasValue && isLocalAddress.Value &&
                doesMemberAddressExist.HasValue && isLocalAddress.Value) || findMemberOfGroup == null)
                throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
        }
        // After the tags come the envelope part name and then the address list.
        string type = lexerHelper.ReadString();
        string[] addresses = lexerHelper.ReadStringList();
        SieveTestIfResult testResults = partialResults;
        // Part names match case-insensitively; only from and to convert.
        switch(type.ToLower())
        {
            case "from":
                {
                    // With :member, the group is recorded, and the addresses are kept only when
                    // they hold something beyond a single empty string; an empty list or [""]
                    // records just the group.
                    if(findMemberOfGroup != null)
                    {
                        testResults.fromMemberOfGroup = findMemberOfGroup;
                        if (addresses.Length != 0 && (addresses.Length > 1 || !string.IsNullOrEmpty(addresses[0])))
                            testResults.fromAddresses = addresses;
                    }
                    else
                        testResults.fromAddresses = addresses;
                    break;
                }
            case "to":
                {
                    if (findMemberOfGroup != null)
                    {
                        testResults.toMemberOfGroup = findMemberOfGroup;
                        if (addresses.Length != 0 && (addresses.Length > 1 || !string.IsNullOrEmpty(addresses[0])))
                            testResults.toAddresses = addresses;
                    }
                    else
                        testResults.toAddresses = addresses;
                    break;
                }
            default:
                throw new SieveToRuleConversionException(sieveCode, SieveToRuleConversionResources.UnsupportedServerRuleConversion);
        }
        return testResults;
    }

    /// <summary>
    /// Maps each required extension name to its flag, OR-ing them together. Unknown names do not
    /// stop the loop; they only make the return value false, so the out value still carries every
    /// known flag. An empty list yields zero and true.
    /// </summary>
    private static bool ParseCapabilities(IEnumerable<string> stringList, out SieveCapabilities parsedCapabilities)
    {
        SieveCapabilities capabilities = 0;
        bool allValid = true;
        foreach (string item in stringList)
        {
            // Names are matched exactly, so case matters.
            switch (item)
            {
                case "fileinto":
                    capabilities |= SieveCapabilities.FileInto;
                    break;
                case "comparator-i;ascii-numeric":
                    capabilities |= SieveCapabilities.ComparatorAsciiNumeric;
                    break;
                case "relational":
                    capabilities |= SieveCapabilities.Relational;
                    break;
                case "copy":
                    capabilities |= SieveCapabilities.Copy;
                    break;
                case "body":
                    capabilities |= SieveCapabilities.Body;
                    break;
                case "mime":
                    capabilities |= SieveCapabilities.Mime;
                    break;
                case "environment":
                    capabilities |= SieveCapabilities.Environment;
                    break;
                case "ihave":
                    capabilities |= SieveCapabilities.IHave;
                    break;
                // Both names set the same flag.
                case "x-matchlist":
                case "extlists":
                    capabilities |= SieveCapabilities.ExtList;
                    break;
                case "imap4flags":
                    capabilities |= SieveCapabilities.Imap4Flags;
                    break;
                case "icewarpextensions":
                    capabilities |= SieveCapabilities.IceWarpExtensions;
                    break;
                case "envelope":
                    capabilities |= SieveCapabilities.Envelope;
                    break;
                case "regex":
                    capabilities |= SieveCapabilities.Regex;
                    break;
                case "enotify":
                    capabilities |= SieveCapabilities.Enotify;
                    break;
                case "reject":
                    capabilities |= SieveCapabilities.EReject;
                    break;
                case "editheader":
                    capabilities |= SieveCapabilities.EditHeader;
                    break;
                case "virustest":
                    capabilities |= SieveCapabilities.VirusTest;
                    break;
                case "spamtest":
                    capabilities |= SieveCapabilities.SpamTest;
                    break;
                default:
                    allValid = false;
                    break;
            }
        }

        parsedCapabilities = capabilities;

        return allValid;
    }
}
