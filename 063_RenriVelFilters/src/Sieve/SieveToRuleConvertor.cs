/*
 * Translates a Sieve script into UI filter rules, one rule per top-level if command. The static
 * entry point builds a converter on the whole script, which reads the leading require statements
 * into a capability set and then hands the text of each if command to a fresh converter that
 * carries those capabilities. That per-rule converter tokenizes its own text and parses the test
 * into a SieveTestIfResult. It writes the fields the rule model can represent into a UIRule and
 * maps the action block onto rule flags. Malformed syntax and missing requires raise
 * SieveException, while valid Sieve that has no rule equivalent raises
 * SieveToRuleConversionException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Filters.UI;
using RenriVel.Filters.UserRules;
using RenriVel.Protocols.Imap;

namespace RenriVel.Filters.Sieve
{
    public class SieveToRuleConvertor
    {
        /// <summary>
        /// Accumulator for one if test. Each parse method fills in fields, and the combinators
        /// (allof, anyof, not) merge or rewrite them. WriteTestIntoRule or ProcessNegateAnyOf then
        /// moves each field into the rule and sets it back to null. A null field means that
        /// condition was never seen, so any field still non-null at the end is a condition the rule
        /// model cannot hold.
        /// </summary>
        private class SieveTestIfResult
        {
            /// <summary>
            /// Set only by an address :count test on "to" with the value "1". It is never written
            /// to a rule directly; allof must fold it together with meInTo into sentOnlyToMe, or it
            /// is left over and conversion fails.
            /// </summary>
            public bool? toSingleAddress = null;
            public string[] toAddresses = null;
            public string[] ccAddresses = null;
            /// <summary>
            /// Filled only by AnyofTest, which joins the to and cc address lists when they sit
            /// under one anyof. Only the negated anyof path can consume it, as unlessRecipients.
            /// </summary>
            public string[] sentToPeopleAddress = null;
            public string[] fromAddresses = null;
            public string[] subjectWords = null;
            public string[] bodyWords = null;
            public string[] subjectOrBodyWords = null;
            public bool? meInTo = null;
            public bool? meInCc = null;
            public bool? meInToOrCc = null;
            public bool? sentOnlyToMe = null;
            public bool? hasAttachment = null;
            public int? minSize = null;
            public int? maxSize = null;
            /// <summary>
            /// Header name to single value, collected only for headers other than to, cc, from and
            /// subject inside an anyof. A repeated header name overwrites the earlier value, and
            /// each pair is later written as "name:value".
            /// </summary>
            public Dictionary<string, string> headerKeyValuePairs = null;
            public string fromMemberOfGroup = null;
            public string toMemberOfGroup = null;

            /// <summary>
            /// Set by ProcessNot on the shared result before the inner test is parsed, so
            /// AttachmentTest and AnyofTest can see that they are being negated. ProcessNot clears
            /// it again afterwards.
            /// </summary>
            public bool negate = false;
            /// <summary>
            /// anyOf and allOf are active only while a combinator's list is being parsed.
            /// HeaderAddressTest reads them to decide whether repeated from values are united,
            /// intersected or replaced.
            /// </summary>
            public bool anyOf = false;
            public bool allOf = false;

            /// <summary>
            /// True while any condition field is still non-null. The flags negate, anyOf and allOf
            /// are left out, so the check covers only conditions and not parser state. Writers null
            /// out each field they consume, which makes this the final check for leftovers.
            /// </summary>
            public bool HasUnprocessedSetting
            {
                get
                {
                    return toSingleAddress != null || toAddresses != null || ccAddresses != null ||
                           sentToPeopleAddress != null || fromAddresses != null || subjectWords != null ||
                           subjectOrBodyWords != null ||
                           bodyWords != null || meInTo != null || meInCc != null || meInToOrCc != null ||
                           sentOnlyToMe != null || hasAttachment != null || minSize != null || maxSize != null ||
                           headerKeyValuePairs != null || fromMemberOfGroup != null || toMemberOfGroup != null;
                }
            }

            /// <summary>
            /// Shallow copy: the arrays are shared with the original, not duplicated.
            /// headerKeyValuePairs is not among the copied fields, so a clone always starts with it
            /// null. Callers use a clone to test for leftovers without disturbing the real result.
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
                           allOf = allOf,
                           anyOf = anyOf,
                           negate = negate,
                           fromMemberOfGroup = fromMemberOfGroup,
                           toMemberOfGroup = toMemberOfGroup
                       };
            }
        }

        /// <summary>
        /// Public entry point. It runs the require parsing at once; the per-rule conversion happens
        /// only as the returned sequence is enumerated.
        /// </summary>
        public static IEnumerable<UIRule> ConvertSieveRuleSetToUIRules(string sieveCode)
        {
            var converter = new SieveToRuleConvertor(sieveCode);
            return converter.Convert();
        }

        /// <summary>
        /// On the top-level converter this is the whole script; on a per-rule converter it is the
        /// text of one if command. Every exception receives it as context.
        /// </summary>
        private readonly string sieveCode;
        /// <summary>
        /// Set only by the two-argument constructor, which the per-rule converter uses. Every
        /// require check in the parse helpers reads this field.
        /// </summary>
        private readonly SieveCapabilities supportedCapabilities;
        
        /// <summary>
        /// Created by ConvertSingleRule. All of the parse helpers read from these two fields, so
        /// ConvertSingleRule has to run before any of them.
        /// </summary>
        private SieveTokenizer tokenizer;
        private SieveLexerHelper lexerHelper;

        private SieveToRuleConvertor(string sieveCode)
        {
            this.sieveCode = sieveCode;
        }

        private SieveToRuleConvertor(string sieveCode, SieveCapabilities capabilities)
        {
            this.supportedCapabilities = capabilities;
            this.sieveCode = sieveCode;
        }

        private IEnumerable<UIRule> Convert()
        {
            // Locals are used here instead of the fields, because the top-level pass only reads
            // require statements and then splits the script into commands.
            SieveTokenizer tokenizer = new SieveTokenizer(this.sieveCode);
            SieveLexerHelper lexerHelper = new SieveLexerHelper(tokenizer);

            SieveCapabilities supportedCapabilities = SieveCapabilities.None;

            // Only require statements at the head of the script are read. For example, require
            // ["fileinto","copy"]; require "body"; ORs together FileInto, Copy and Body. A require
            // that appears later is rejected by ConvertSingleRule.
            while (tokenizer.PeekToken().Type == SieveToken.TokenType.Identifier &&
                   tokenizer.PeekToken().Value == "require")
            {
                tokenizer.ReadToken();
                // If even one listed name is unknown the whole script fails, even when the other
                // names in the same list were recognised.
                if (!ParseCapabilities(lexerHelper.ReadStringList(), out SieveCapabilities capabilities))
                {
                    throw new SieveException(sieveCode, "Unsupported extension");
                }

                lexerHelper.SkipSemicolon();

                supportedCapabilities |= capabilities;
            }
            
            return ConvertWithCapabilities(tokenizer, lexerHelper, supportedCapabilities);
        }

        private IEnumerable<UIRule> ConvertWithCapabilities(SieveTokenizer tokenizer, SieveLexerHelper lexerHelper, SieveCapabilities capabilities)
        {
            // Iterator body, so each if is parsed only when the caller asks for the next rule. The
            // loop runs until the tokenizer reports end of input.
            while (tokenizer.PeekToken().Type != SieveToken.TokenType.EndOfFile)
            {
                SieveToken command = tokenizer.PeekToken();
                UIRule rule;
                try
                {
                    // Top-level commands other than if are syntax errors here; the catch below
                    // turns that into the end of the sequence.
                    if (command.Type != SieveToken.TokenType.Identifier || command.Value != "if")
                    {
                        throw new SieveException(sieveCode, Resources.Filters.Sieve.UnexpectedToken);
                    }

                    // ReadWholeTest yields the text of the next command, and a new converter with
                    // the required capabilities parses it in isolation. Its sieveCode is therefore
                    // just that command.
                    var ruleConvertor = new SieveToRuleConvertor(lexerHelper.ReadWholeTest(), capabilities);
                    rule = ruleConvertor.ConvertSingleRule();
                }
                catch (SieveException)
                {
                    yield break;
                }

                // A null rule comes from a top-level stop command, which also ends the sequence.
                if (rule == null)
                {
                    yield break;
                }

                yield return rule;
            }
        }

        /// <summary>
        /// Public, but it depends on the capabilities and text given at construction, so it is
        /// reached through ConvertWithCapabilities. It returns null for stop and the converted rule
        /// otherwise.
        /// </summary>
        public UIRule ConvertSingleRule()
        {
            tokenizer = new SieveTokenizer(this.sieveCode);
            lexerHelper = new SieveLexerHelper(tokenizer);
            
            SieveToken command = tokenizer.PeekToken();
            if (command.Type != SieveToken.TokenType.Identifier)
            {
                throw new SieveException(this.sieveCode, String.Format(Resources.Filters.Sieve.ExpectedIdentifierToken, command.Type));
            }
            
            if (command.Value == "require") 
            {
                throw new SieveException(this.sieveCode, String.Format("Only single if supported in this flow but require found", command.Type));
            }

            if (command.Value == "stop")
            {
                return null;
            }

            // The leading token is consumed here. Its attached comment, or an empty string when
            // there is none, becomes the rule name.
            command = tokenizer.ReadToken();

            return IfCommand(command.Comment != null ? command.Comment : string.Empty);
        }

        private UIRule IfCommand(string comment)
        {
            // The comment is used as the rule name throughout, and also for the fallback rule
            // below.
            UIRule rule = new UIRule { name = comment };

            SieveTestIfResult testResults;
            try
            {
                // The test is parsed and written into the rule before the block is read, because
                // ProcessNegateAnyOf writes unless fields straight into the rule during parsing.
                testResults = ProcessTest(rule);
                WriteTestIntoRule(rule, testResults);

                ProcessBlock(rule);
            }
            catch (SieveException)
            {
                // A SieveException from the test or the block produces a rule built from the
                // comment, the value true and the raw command text, instead of a converted rule.
                return new UIRule(comment, true, sieveCode);
            }

            // Only end of input may follow the action block, because this converter's text holds a
            // single command.
            SieveToken nextCommand = tokenizer.PeekToken();
            if (nextCommand.Type == SieveToken.TokenType.Identifier && nextCommand.Value == "elsif")
            {
                throw new SieveToRuleConversionException(sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
            }
            
            if (nextCommand.Type == SieveToken.TokenType.Identifier && nextCommand.Value == "else")
            {
                throw new SieveToRuleConversionException(sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
            }

            if (nextCommand.Type != SieveToken.TokenType.EndOfFile)
            {
                throw new SieveException(this.sieveCode, Resources.Filters.Sieve.UnexpectedToken);
            }

            return rule;
        }
        
        /// <summary>
        /// Moves every recognised condition from the test result into positive rule fields and
        /// nulls each field it consumes. Any condition left at the end, such as both to and cc set,
        /// a lone toSingleAddress or an anyof recipient list, makes conversion fail.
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

            if (testResults.sentOnlyToMe != null)
            {
                rule.sentOnlyToMe = testResults.sentOnlyToMe.Value;
                testResults.sentOnlyToMe = null;
            }

            // Joined to and cc lists from an anyof have no positive rule field; only the negated
            // form (unlessRecipients) supports them.
            if (testResults.sentToPeopleAddress != null)
            {
                throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
            }

            // The addresses become a single recipients list only when exactly one of the to and cc
            // lists is set. When both are set they stay in the result and fail the leftover check
            // at the end.
            if (testResults.toAddresses == null && testResults.ccAddresses != null ||
                testResults.toAddresses != null && testResults.ccAddresses == null)
            {
                List<string> recipients = new List<string>(testResults.sentToPeopleAddress ?? new string[] { });

                if (testResults.toAddresses != null)
                {
                    recipients.AddRange(testResults.toAddresses);
                }

                if (testResults.ccAddresses != null)
                {
                    recipients.AddRange(testResults.ccAddresses);
                }

                rule.recipients = true;
                rule.recipientsData = recipients.ToArray();
                testResults.toAddresses = null;
                testResults.ccAddresses = null;
            }

            if (testResults.meInToOrCc != null)
            {
                rule.meInToOrCc = testResults.meInToOrCc.Value;
                testResults.meInToOrCc = null;
            }

            // A true value sets meInTo; a false value sets the separate meNotInTo flag.
            if (testResults.meInTo != null)
            {
                if (testResults.meInTo.Value)
                {
                    rule.meInTo = true;
                }
                else
                {
                    rule.meNotInTo = true;
                }

                testResults.meInTo = null;
            }

            if (testResults.meInCc != null)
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

            // Sizes arrive in bytes and are stored in whole kilobytes by integer division; for
            // example, a minimum of 5000 bytes becomes 4.
            if (testResults.minSize != null || testResults.maxSize != null)
            {
                rule.withSize = true;
                if (testResults.minSize != null)
                {
                    rule.withSizeMin = testResults.minSize.Value / 1024;
                }

                if (testResults.maxSize != null)
                {
                    rule.withSizeMax = testResults.maxSize.Value / 1024;
                }

                // A maximum that still reads -1 after this step is replaced by 100000.
                if (rule.withSizeMax == -1)
                {
                    rule.withSizeMax = 100000;
                }
                
                testResults.minSize = null;
                testResults.maxSize = null;
            }

            if (testResults.hasAttachment != null)
            {
                if (testResults.hasAttachment.Value)
                {
                    rule.hasAttachment = true;
                }
                else
                {
                    rule.hasNoAttachment = true;
                }

                testResults.hasAttachment = null;
            }

            if (testResults.headerKeyValuePairs != null)
            {
                rule.wordsInHeader = true;
                // Each header pair is flattened to a "name:value" string; for example, X-Prio with
                // the value 1 becomes "X-Prio:1".
                rule.wordsInHeaderData = testResults.headerKeyValuePairs.Select(kv => $"{kv.Key}:{kv.Value}").ToArray();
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

            // Any setting not consumed above has no rule equivalent, so the whole if is rejected.
            if (testResults.HasUnprocessedSetting)
            {
                throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
            }
        }

        /// <summary>
        /// Reads one test identifier and sends it to the matching parser. All the parsers write
        /// into the same result object, except anyof, which returns a new one. The top-level call
        /// passes null, so a fresh result is created.
        /// </summary>
        private SieveTestIfResult ProcessTest(UIRule rule, SieveTestIfResult partialResults = null)
        {
            SieveTestIfResult testResults = partialResults ?? new SieveTestIfResult();

            string commandName = lexerHelper.ReadIdentifier();
            switch (commandName)
            {
                case "address":
                case "header":
                    testResults = HeaderAddressTest(commandName, testResults);
                    break;
                case "allof":
                    testResults = AllofTest(rule, testResults);
                    break;
                case "anyof":
                    testResults = AnyofTest(rule, testResults);
                    break;
                case "not":
                    testResults = ProcessNot(rule, testResults);
                    break;
                case "size":
                    testResults = SizeTest(testResults);
                    break;
                // The true test adds no condition, so the rule ends up with only its actions.
                case "true":
                    break;
                case "false":
                    throw new SieveToRuleConversionException(this.sieveCode,
                        Resources.Filters.Sieve.UnsupportedServerRuleConversion);
                case "body":
                    testResults = BodyTest(testResults);
                    break;
                case "attachment":
                    testResults = AttachmentTest(testResults);
                    break;
                case "envelope":
                    testResults = EnvelopeTest(testResults);
                    break;
                default:
                    throw new SieveException(this.sieveCode, Resources.Filters.Sieve.ExpectedTestToken);
            }

            return testResults;
        }

        /// <summary>
        /// Marks the shared result as negated and parses the inner test with it. The only forms it
        /// accepts are a negated attachment test and a negated anyof, which has already written
        /// everything into unless fields. Anything else raises a conversion exception.
        /// </summary>
        private SieveTestIfResult ProcessNot(UIRule rule, SieveTestIfResult partialResults = null)
        {
            SieveTestIfResult testResults = partialResults;

            if (testResults != null)
            {
                testResults.negate = true;
            }

            testResults = ProcessTest(rule, testResults);

            // The clone is used only for the leftover check. The real result keeps hasAttachment,
            // so WriteTestIntoRule can still turn a false value into hasNoAttachment.
            SieveTestIfResult testResultsClone = testResults.Clone();
            testResults.negate = false;
            
            // Optimized case for IceWarp where NOT(ATTACHMENT) represents has-no-attachment condition
            if (testResults.hasAttachment != null)
            {
                testResultsClone.hasAttachment = null;
            }

            // A negated to-list test directly under not has no rule form. A negated anyof never
            // reaches this check with meInTo set, because it has already moved meInTo into an
            // unless field.
            if (testResults.meInTo != null)
            {
                throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
            }

            // Any other condition still present, including ones collected before this not in an
            // enclosing allof, cannot be negated here.
            if (testResultsClone.HasUnprocessedSetting)
            {
                throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
            }

            return testResults;
        }

        /// <summary>
        /// Expects a brace, then a run of identifier commands, each followed by a semicolon. The
        /// first token that is not an identifier ends the loop and is checked as the closing brace.
        /// Any unknown command is a syntax error.
        /// </summary>
        private void ProcessBlock(UIRule rule)
        {
            SieveToken token = tokenizer.ReadToken();
            if (token.Type != SieveToken.TokenType.Separator || token.Value != "{")
            {
                throw new SieveException(this.sieveCode, String.Format(Resources.Filters.Sieve.ExpectedBlockStartToken, token.Type));
            }

            token = tokenizer.ReadToken();
            while (token.Type == SieveToken.TokenType.Identifier)
            {
                switch (token.Value)
                {
                    case "stop":
                        rule.terminateProcessing = true;
                        break;
                    case "keep":
                        // keep only clears deleteMail and does not set a move or copy action.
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
                        throw new SieveException(this.sieveCode, Resources.Filters.Sieve.UnknownCommandOrToken);
                }

                lexerHelper.SkipSemicolon();

                token = tokenizer.ReadToken();
            }

            if (token.Type != SieveToken.TokenType.Separator && token.Value != "}")
            {
                throw new SieveException(this.sieveCode, String.Format(Resources.Filters.Sieve.ExpectedBlockEndToken, token.Type));
            }
        }

        /// <summary>
        /// Only redirect with :copy (which requires the copy extension) and no :asattachment has a
        /// rule form. Several redirects in one block collect into one forward list, in order.
        /// </summary>
        private void RedirectCommand(UIRule rule)
        {
            bool copy = false;
            bool attachment = false;
            while (lexerHelper.IsNextTokenTaggedParameter())
            {
                string arg = lexerHelper.ReadTaggedParameter();
                if (arg == "copy")
                {
                    if ((this.supportedCapabilities & SieveCapabilities.Copy) == 0)
                    {
                        throw new SieveException(this.sieveCode, Resources.Filters.Sieve.MissingRequireForCopy);
                    }

                    copy = true;
                }
                else if (arg == "asattachment")
                {
                    attachment = true;
                }
                else
                {
                    throw new SieveException(this.sieveCode, Resources.Filters.Sieve.UnrecognizedTaggedArgument2);
                }
            }

            if (!copy || attachment)
            {
                throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
            }

            string targetAddress = lexerHelper.ReadString();

            rule.forwardToPeople = true;
            if (rule.forwardToPeopleData != null)
            {
                // Concat builds a new array with the address appended, so earlier redirects are
                // kept.
                rule.forwardToPeopleData = rule.forwardToPeopleData.Concat(new[] { targetAddress }).ToArray();
            }
            else
            {
                rule.forwardToPeopleData = new[] { targetAddress };
            }
        }

        /// <summary>
        /// Accepts at most one tagged parameter before the folder name. :copy makes a move-copy
        /// action, :flags is rejected as unconvertible after its require check, and any other tag
        /// is a syntax error.
        /// </summary>
        private void FileIntoCommand(UIRule rule)
        {
            bool copyArgOccurred = false;
            if ((this.supportedCapabilities & SieveCapabilities.FileInto) == 0)
            {
                throw new SieveException(this.sieveCode, Resources.Filters.Sieve.MissingRequireForOptional);
            }

            if (lexerHelper.IsNextTokenTaggedParameter())
            {
                string arg = lexerHelper.ReadTaggedParameter();
                if (arg == "copy")
                {
                    if ((supportedCapabilities & SieveCapabilities.Copy) == 0)
                    {
                        throw new SieveException(this.sieveCode, Resources.Filters.Sieve.MissingRequireForCopy2);
                    }

                    copyArgOccurred = true;
                }
                else if (arg == "flags")
                {
                    if ((this.supportedCapabilities & SieveCapabilities.Imap4Flags) == 0)
                    {
                        throw new SieveException(this.sieveCode, Resources.Filters.Sieve.MissingRequireForImap4flags2);
                    }

                    throw new SieveToRuleConversionException(this.sieveCode,
                        Resources.Filters.Sieve.UnsupportedServerRuleConversion);
                }
                else
                {
                    throw new SieveException(this.sieveCode, Resources.Filters.Sieve.UnrecognizedTaggedArgument3);
                }
            }

            string targetFolder = lexerHelper.ReadString();

            if (copyArgOccurred)
            {
                rule.moveCopyToFolder = true;
                rule.moveCopyToFolderData = targetFolder;
            }
            else if (targetFolder == "special://Trash")
            {
                rule.deleteMail = true;
            }
            else
            {
                // A later fileinto in the same block overwrites the target folder set here.
                rule.moveToFolder = true;
                rule.moveToFolderData = targetFolder;
            }
        }

        /// <summary>
        /// Each flag name is mapped through the IMAP flag helper. Only the read and flagged states
        /// have rule fields, so a list that maps to both HasBeenRead and Flagged sets both options,
        /// and any other flag rejects the rule.
        /// </summary>
        private void AddFlagCommand(UIRule rule)
        {
            if ((this.supportedCapabilities & SieveCapabilities.Imap4Flags) == 0)
            {
                throw new SieveException(this.sieveCode, Resources.Filters.Sieve.MissingRequireForImap4flags3);
            }

            string[] flags = lexerHelper.ReadStringList();

            foreach (string flag in flags)
            {
                var mailFlag = RenriVel.Protocols.Imap.ImapFlags.ToMailFlags(flag);

                if (mailFlag == Storage.MailFlags.HasBeenRead)
                {
                    rule.markAsRead = true;
                }
                else if (mailFlag == Storage.MailFlags.Flagged)
                {
                    rule.markAsFlagged = true;
                }
                else
                {
                    throw new SieveToRuleConversionException(sieveCode,
                        Resources.Filters.Sieve.UnsupportedServerRuleConversion);
                }
            }
        }

        /// <summary>
        /// Parses allof with the caller's result object, so every sub-test writes into the same
        /// accumulator. allOf stays set during the list so that repeated from tests are
        /// intersected. Items must be separated by commas and closed by a parenthesis.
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
                    if (token.Type != SieveToken.TokenType.Separator || (token.Value != "," && token.Value != ")"))
                    {
                        throw new SieveException(this.sieveCode, Resources.Filters.Sieve.UnexpectedCharactedIn);
                    }
                }
                while (token.Value != ")");

                if (testResults.toSingleAddress.HasValue &&
                    testResults.toSingleAddress.Value &&
                    testResults.meInTo.HasValue &&
                    testResults.meInTo.Value)
                {
                    testResults.sentOnlyToMe = true;
                    testResults.toSingleAddress = null;
                    testResults.meInTo = null;
                }

                testResults.allOf = false;
                return testResults;
            }
            
            throw new SieveException(this.sieveCode, Resources.Filters.Sieve.ExpectedTestListStarting);
        }

        /// <summary>
        /// Parses anyof into a new result marked anyOf, so its sub-tests are merged among
        /// themselves before anything else sees them. The caller receives this new object in place
        /// of partialResults; only partialResults.negate is read from the latter.
        /// </summary>
        private SieveTestIfResult AnyofTest(UIRule rule, SieveTestIfResult partialResults)
        {
            SieveToken token = tokenizer.ReadToken();

            SieveTestIfResult testResults = new SieveTestIfResult { anyOf = true };

            if (token.Type == SieveToken.TokenType.Separator && token.Value == "(")
            {
                do
                {
                    testResults = ProcessTest(rule, testResults);
                    token = tokenizer.ReadToken();
                    if (token.Type != SieveToken.TokenType.Separator || (token.Value != "," && token.Value != ")"))
                    {
                        throw new SieveException(this.sieveCode, Resources.Filters.Sieve.UnexpectedCharactedIn);
                    }
                }
                while (token.Value != ")");

                // Separate to-list and cc-list checks under anyof combine into the single "me in
                // To or Cc" option.
                if (testResults.meInTo != null && testResults.meInTo.Value &&
                    testResults.meInCc != null && testResults.meInCc.Value)
                {
                    testResults.meInToOrCc = true;
                    testResults.meInTo = null;
                    testResults.meInCc = null;
                }

                // Any to or cc address lists under anyof are joined into one recipient list, with
                // to addresses first.
                if (testResults.toAddresses != null || testResults.ccAddresses != null)
                {
                    List<string> recipients = new List<string>();

                    if (testResults.toAddresses != null)
                    {
                        recipients.AddRange(testResults.toAddresses);
                    }

                    if (testResults.ccAddresses != null)
                    {
                        recipients.AddRange(testResults.ccAddresses);
                    }

                    testResults.sentToPeopleAddress = recipients.ToArray();
                    testResults.toAddresses = null;
                    testResults.ccAddresses = null;
                }

                // Subject and body words can be combined only when both hold the same words in any
                // order. For example, subject [a,b] with body [b,a] becomes subjectOrBodyWords
                // [b,a]; differing lists are rejected.
                if (testResults.bodyWords != null && testResults.subjectWords != null)
                {
                    if (!testResults.bodyWords.OrderBy(x => x).SequenceEqual(testResults.subjectWords.OrderBy(x => x)))
                    {
                        throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
                    }
                    else
                    {
                        testResults.subjectOrBodyWords = testResults.bodyWords;
                        testResults.bodyWords = null;
                        testResults.subjectWords = null;
                    }
                }

                // Header pairs can appear in an anyof only on their own; mixing them with any
                // other condition is rejected.
                if (testResults.headerKeyValuePairs != null)
                {
                    SieveTestIfResult testResultsClone = testResults.Clone();
                    testResultsClone.headerKeyValuePairs = null;

                    if (testResultsClone.HasUnprocessedSetting)
                    {
                        throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
                    }
                }

                // Under not, the sub-results are moved straight into the rule's unless fields
                // instead of being returned as positive conditions.
                if (partialResults.negate)
                {
                    return ProcessNegateAnyOf(rule, testResults);
                }

                testResults.anyOf = false;
                return testResults;
            }

            throw new SieveException(this.sieveCode, Resources.Filters.Sieve.ExpectedTestListStarting);
        }

        /// <summary>
        /// Writes each sub-result of a negated anyof into the rule's matching unless field and
        /// nulls the field, returning an emptied result so that ProcessNot and WriteTestIntoRule
        /// find nothing further to do. Sizes are converted to kilobytes and an unlessWithSizeMax of
        /// -1 becomes 100000, as in the positive case. Any condition with no unless form causes a
        /// conversion exception.
        /// </summary>
        private SieveTestIfResult ProcessNegateAnyOf(UIRule rule, SieveTestIfResult subTestsResults)
        {
            if (subTestsResults.fromAddresses != null)
            {
                rule.unlessFromPeople = true;
                rule.unlessFromPeopleData = subTestsResults.fromAddresses;
                subTestsResults.fromAddresses = null;
            }

            if (subTestsResults.sentOnlyToMe != null && subTestsResults.sentOnlyToMe.Value)
            {
                rule.unlessSentOnlyToMe = true;
                subTestsResults.sentOnlyToMe = null;
            }

            if (subTestsResults.meInToOrCc != null && subTestsResults.meInToOrCc.Value)
            {
                rule.unlessMeInToOrCc = true;
                subTestsResults.meInToOrCc = null;
            }

            // meInTo true is handled before meInTo false, and each branch clears the field, so
            // only one of unlessMeInTo and unlessMeNotInTo is set.
            if (subTestsResults.meInTo != null && subTestsResults.meInTo.Value)
            {
                rule.unlessMeInTo = true;
                subTestsResults.meInTo = null;
            }

            if (subTestsResults.meInCc != null && subTestsResults.meInCc.Value)
            {
                rule.unlessMeInCc = true;
                subTestsResults.meInCc = null;
            }

            if (subTestsResults.meInTo != null && !subTestsResults.meInTo.Value)
            {
                rule.unlessMeNotInTo = true;
                subTestsResults.meInTo = null;    
            }
            
            if (subTestsResults.sentToPeopleAddress != null)
            {
                rule.unlessRecipients = true;
                rule.unlessRecipientsData = subTestsResults.sentToPeopleAddress;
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

            if (subTestsResults.minSize != null || subTestsResults.maxSize != null)
            {
                rule.unlessWithSize = true;
                if (subTestsResults.minSize != null)
                {
                    rule.unlessWithSizeMin = subTestsResults.minSize.Value / 1024;
                }

                if (subTestsResults.maxSize != null)
                {
                    rule.unlessWithSizeMax = subTestsResults.maxSize.Value / 1024;
                }

                if (rule.unlessWithSizeMax == -1)
                {
                    rule.unlessWithSizeMax = 100000;
                }

                subTestsResults.minSize = null;
                subTestsResults.maxSize = null;
            }

            // Any attachment value, true or false, sets unlessHasAttachment.
            if (subTestsResults.hasAttachment != null)
            {
                rule.unlessHasAttachment = true;
                subTestsResults.hasAttachment = null;
            }

            if (subTestsResults.headerKeyValuePairs != null)
            {
                rule.unlessWordsInHeader = true;
                rule.unlessWordsInHeaderData = subTestsResults.headerKeyValuePairs.Select(kv => $"{kv.Key}:{kv.Value}").ToArray();
                subTestsResults.headerKeyValuePairs = null;
            }

            if (subTestsResults.HasUnprocessedSetting)
            {
                throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
            }

            return subTestsResults;
        }

        /// <summary>
        /// Shared parser for the header and address tests. It first collects tagged options, checks
        /// that each one's required extension is present, and reads the header names and the key
        /// list. Then each header name is mapped onto a result field. Only a narrow set of forms
        /// converts: exact or unqualified to and cc, from, subject with :contains, a to :count of
        /// 1, :list "aliases" on to and cc, and single-value custom headers under anyof.
        /// </summary>
        private SieveTestIfResult HeaderAddressTest(string parentIdentifier, SieveTestIfResult partialResults)
        {
            string addressPart = "all";
            string matchType = String.Empty;
            
            bool isAddressesListCompare = false;
            bool compareCount = false;
            bool mimeUsed = false;
            bool anyChildUsed = false;
            bool valueCompare = false;
            
            bool toPart = false;
            bool ccPart = false;
            
            // Only the from header takes part in the :word form handled below.
            string[] headerRelationalComparison = { "from" };

            // Only records whether one of these header-only MIME options was given; its value is
            // not used beyond the Mime require check.
            string listFingerprint = null;

            SieveTestIfResult testResults = partialResults;

            while (lexerHelper.IsNextTokenTaggedParameter())
            {
                string taggedParameter = lexerHelper.ReadTaggedParameter();
                switch (taggedParameter)
                {
                    case "localpart":
                    case "domain":
                    case "all":
                        if (parentIdentifier != "address")
                        {
                            throw new SieveException(this.sieveCode, Resources.Filters.Sieve.UnexpectedToken);
                        }
                            
                        addressPart = taggedParameter;
                        break;
                    case "comparator":
                        // The comparator name is read and discarded.
                        lexerHelper.ReadString();

                        // We will always compare case insensitively so ignore this tag

                        break;
                    case "is":
                    case "contains":
                    case "matches":
                        matchType = taggedParameter;
                        break;
                    case "count":
                    case "value":
                        
                        if ((this.supportedCapabilities & SieveCapabilities.Relational) == 0)
                        {
                            throw new SieveException(this.sieveCode, Resources.Filters.Sieve.MissingRequireForOptional4);
                        }
                        // After :count or :value, matchType holds the relational operator string
                        // (for example "eq"), not is, contains or matches.
                        compareCount = taggedParameter == "count";
                        matchType = lexerHelper.ReadString();
                    
                        break;
                    case "list":
                        // The extlists and x-matchlist requires both enable this option.
                        if ((this.supportedCapabilities & SieveCapabilities.ExtList) == 0)
                        {
                            throw new SieveException(this.sieveCode, Resources.Filters.Sieve.MissingRequireForXMatchlist2);
                        }
                    
                        isAddressesListCompare = true;
                        break;
                    case "mime":
                        mimeUsed = true;
                        break;
                    case "anychild":
                        anyChildUsed = true;
                        break;
                    case "subtype":
                    case "param":
                    case "type":
                    case "contenttype":
                        if (parentIdentifier != "header")
                        {
                            throw new SieveException(this.sieveCode, Resources.Filters.Sieve.UnexpectedToken);
                        }
                        
                        listFingerprint = taggedParameter;
                        break;
                    // Accepted only on header tests; the check further down narrows it to a single
                    // from header with :contains.
                    case "word":
                        if ((this.supportedCapabilities & SieveCapabilities.IceWarpExtensions) == 0)
                        {
                            throw new SieveException(this.sieveCode, Resources.Filters.Sieve.MissingRequireForIceWarpExtensions);
                        }

                        if (parentIdentifier != "header")
                        {
                            throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
                        }
                        
                        valueCompare = true;
                        break;
                    default:
                        throw new SieveException(this.sieveCode, String.Format(Resources.Filters.Sieve.UnknownTaggedParameter4, taggedParameter));
                }
            }

            // The MIME options are allowed only when the mime extension was required, and they are
            // checked together after all tags have been read.
            if ((mimeUsed || anyChildUsed || listFingerprint != null) && (this.supportedCapabilities & SieveCapabilities.Mime) == 0)
            {
                throw new SieveException(this.sieveCode, Resources.Filters.Sieve.MissingRequireForMime3);
            }

            string[] headerNames = lexerHelper.ReadStringList();

            string[] input;
            // With :list, the second argument names a list instead of giving values, and only the
            // single name "aliases" is convertible. It yields an empty input, and the to and cc
            // cases below read it as "me".
            if (isAddressesListCompare)
            {
                string[] unsuportedList = lexerHelper.ReadStringList();
                if (unsuportedList.Length == 1 && unsuportedList[0] == "aliases")
                {
                    // List of aliases is equal to empty string in conversion rules
                    
                    input = Array.Empty<string>();
                }
                else
                {
                    throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
                }
            }
            else
            {
                input = lexerHelper.ReadStringList();
            }

            // Address tests convert only as :count or as an exact or unqualified match; contains,
            // matches and relational value operators are rejected.
            if (parentIdentifier == "address" && !compareCount && matchType != "is" && matchType != "")
            {
                throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
            }

            if (valueCompare)
            {
                // The :word form converts only when the sole header is from and the match is
                // :contains. It then continues as an exact from match, so the values are kept
                // without wildcards.
                if (headerNames.Length == 1 &&
                    headerRelationalComparison.Contains(headerNames[0], StringComparer.OrdinalIgnoreCase) &&
                    matchType == "contains")
                {
                    valueCompare = false;
                    matchType = "is";
                }
                else
                {
                    throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
                }
            }

            foreach (string headerName in headerNames)
            {
                if (compareCount)
                {
                    // Count tests convert only as "to has exactly one address". The relational
                    // operator after :count is not checked.
                    if (headerName == "to" && input.Length == 1 && input[0] == "1")
                    {
                        testResults.toSingleAddress = true;
                    }
                    else
                    {
                        throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
                    }
                    continue;
                }

                switch (headerName.ToLowerInvariant())
                {
                    case "to":
                        if (isAddressesListCompare && addressPart == "all")
                        {
                            toPart = true;
                            break;
                        }

                        if (matchType != "" && matchType != "is")
                        {
                            throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
                        }

                        testResults.toAddresses = input;

                        break;
                    case "cc":
                        if (isAddressesListCompare && addressPart == "all")
                        {
                            ccPart = true;
                            break;
                        }

                        if (matchType != "" && matchType != "is")
                        {
                            throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
                        }

                        testResults.ccAddresses = input;

                        break;
                    case "from":
                        string[] inputInUserRulesForm = input;

                        // Each contains value is split on semicolons and wrapped in asterisks; for
                        // example, "a;b" becomes "*a*" and "*b*".
                        if (matchType == "contains")
                        {
                            inputInUserRulesForm = inputInUserRulesForm
                                .SelectMany(v => v.Split(';').Select(sv => "*" + sv + "*")).ToArray();
                        }

                        // When from appears more than once, anyof takes the union of the lists,
                        // allof takes their intersection, and otherwise the later list replaces
                        // the earlier one.
                        if (testResults.fromAddresses != null)
                        {
                            if (testResults.anyOf)
                            {
                                testResults.fromAddresses = testResults.fromAddresses.Union(inputInUserRulesForm).ToArray();
                            }
                            else if (testResults.allOf)
                            {
                                testResults.fromAddresses =
                                    testResults.fromAddresses.Intersect(inputInUserRulesForm).ToArray();
                            }
                            else
                            {
                                testResults.fromAddresses = inputInUserRulesForm;
                            }
                        }
                        else
                        {
                            testResults.fromAddresses = inputInUserRulesForm;
                        }

                        break;
                    case "subject":
                        if (matchType != "contains")
                        {
                            throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
                        }

                        testResults.subjectWords = EncodeContainsValues(input);

                        break;
                    default:
                        // Other headers convert only inside an anyof and only with one value each.
                        if (input.Length == 1 && testResults.anyOf)
                        {
                            if (testResults.headerKeyValuePairs == null)
                            {
                                testResults.headerKeyValuePairs = new Dictionary<string, string>();
                            }

                            testResults.headerKeyValuePairs[headerName] = input[0];
                        }
                        else
                        {
                            throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
                        }

                        break;
                }
            }

            // A list test on both to and cc collapses into meInToOrCc, while one on a single
            // header gives meInTo or meInCc.
            if (toPart && ccPart)
            {
                testResults.meInToOrCc = true;
            }
            else if (toPart)
            {
                testResults.meInTo = true;
            }
            else if (ccPart)
            {
                testResults.meInCc = true;
            }

            return testResults;
        }

        /// <summary>
        /// Requires the body extension and converts only :contains with an optional comparator.
        /// :count is rejected, and :value leaves an operator in matchType, so it fails the contains
        /// check.
        /// </summary>
        private SieveTestIfResult BodyTest(SieveTestIfResult partialResults)
        {
            string matchType = String.Empty;
            string valueOperation = String.Empty;

            if ((this.supportedCapabilities & SieveCapabilities.Body) == 0)
            {
                throw new SieveException(this.sieveCode, Resources.Filters.Sieve.MissingRequireForOptional5);
            }

            SieveTestIfResult testResults = partialResults;
            while (lexerHelper.IsNextTokenTaggedParameter())
            {
                string taggedParameter = lexerHelper.ReadTaggedParameter();
                if (taggedParameter == "comparator")
                {
                    lexerHelper.ReadString();
                }
                else if (taggedParameter == "is" || taggedParameter == "contains" || taggedParameter == "matches")
                {
                    matchType = taggedParameter;
                }
                else if (taggedParameter == "count" || taggedParameter == "value")
                {
                    if ((this.supportedCapabilities & SieveCapabilities.Relational) == 0)
                    {
                        throw new SieveException(this.sieveCode, Resources.Filters.Sieve.MissingRequireForOptional6);
                    }

                    valueOperation = taggedParameter;
                    matchType = lexerHelper.ReadString();
                }
                else if (taggedParameter != "raw" && taggedParameter != "text" && taggedParameter != "content")
                {
                    break;
                }
            }

            string[] input = lexerHelper.ReadStringList();

            if (valueOperation == "count")
            {
                throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
            }

            if (matchType != "contains")
            {
                throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
            }

            testResults.bodyWords = EncodeContainsValues(input);

            return testResults;
        }

        /// <summary>
        /// Encodes each value as a contains match in the form UIRule expects; the subject and body
        /// words pass through the same encoding, so the anyof comparison compares them like for
        /// like.
        /// </summary>
        private static string[] EncodeContainsValues(string[] values)
        {
            return values.Select(value => UIRule.EncodeValue(value, UI.MatchType.Contains)).ToArray();
        }

        /// <summary>
        /// Accepts :over and :under, or :value with "gt" or "lt", which are mapped to over and
        /// under. Unknown tags are read and ignored. over stores a minimum and under a maximum; for
        /// example, :over 102400 gives minSize 102400, which the rule later holds as 100 KB.
        /// </summary>
        private SieveTestIfResult SizeTest(SieveTestIfResult partialResults)
        {
            string op = String.Empty;
            SieveTestIfResult testResults = partialResults;
            while (lexerHelper.IsNextTokenTaggedParameter())
            {
                string taggedParameter = lexerHelper.ReadTaggedParameter();
                if (taggedParameter == "count" || taggedParameter == "value")
                {
                    if ((this.supportedCapabilities & SieveCapabilities.Relational) == 0)
                    {
                        throw new SieveException(this.sieveCode, Resources.Filters.Sieve.MissingRequireForOptional4);
                    }

                    if (taggedParameter == "count")
                    {
                        throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
                    }

                    op = lexerHelper.ReadString() switch 
                    {
                        "gt" => "over",
                        "lt" => "under",
                        _ => throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion),
                    };
                }
                else if (taggedParameter == "over" || taggedParameter == "under")
                {
                    op = taggedParameter;
                }
            }

            // The number is cast to int before being stored in the byte size fields.
            int size = (int)lexerHelper.ReadNumber();
            switch (op)
            {
                case "over":
                    testResults.minSize = size;
                    break;
                case "under":
                    testResults.maxSize = size;
                    break;
                default:
                    // A size test with no comparison option cannot be converted.
                    throw new SieveException(this.sieveCode, Resources.Filters.Sieve.ExpectedConditionArgument);
            }

            return testResults;
        }

        /// <summary>
        /// Accepts only the form with no tagged parameter and an empty string argument. The
        /// condition is stored as the inverse of the negate flag, so under not it becomes false,
        /// which WriteTestIntoRule writes as hasNoAttachment.
        /// </summary>
        private SieveTestIfResult AttachmentTest(SieveTestIfResult partialResults)
        {
            if ((this.supportedCapabilities & SieveCapabilities.IceWarpExtensions) == 0)
            {
                throw new SieveException(this.sieveCode, Resources.Filters.Sieve.MissingRequireForOptional5);
            }

            // Because of the short-circuit, the string argument is read only when no tagged
            // parameter comes first.
            if (lexerHelper.IsNextTokenTaggedParameter() || lexerHelper.ReadString() != string.Empty)
            {
                throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
            }

            SieveTestIfResult testResults = partialResults;
            testResults.hasAttachment = !testResults.negate;

            return testResults;
        }

        /// <summary>
        /// Converts envelope tests on from and to with the "all" address part. The :local, :exists
        /// and :member options must appear together or not at all; together they give a group
        /// membership condition, with the :member string as the group name.
        /// </summary>
        private SieveTestIfResult EnvelopeTest(SieveTestIfResult partialResults)
        {
            string addressPart = "all";
            string matchType = String.Empty;
            bool? localCompare = null;
            bool? existsCompare = null;
            string memberCompare = null;

            while (lexerHelper.IsNextTokenTaggedParameter())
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

                        // We will always compare case insensitively so ignore this tag

                        break;
                    case "is":
                    case "contains":
                    case "matches":
                        matchType = taggedParameter;
                        break;
                    case "local":
                        if ((this.supportedCapabilities & SieveCapabilities.IceWarpExtensions) == 0)
                        {
                            throw new SieveException(this.sieveCode, Resources.Filters.Sieve.MissingRequireForIceWarpExtensions);
                        }
                        localCompare = true;
                        break;
                    case "exists":
                        if ((this.supportedCapabilities & SieveCapabilities.IceWarpExtensions) == 0)
                        {
                            throw new SieveException(this.sieveCode, Resources.Filters.Sieve.MissingRequireForIceWarpExtensions);
                        }
                        existsCompare = true;
                        break;
                    case "member":
                        if ((this.supportedCapabilities & SieveCapabilities.IceWarpExtensions) == 0)
                        {
                            throw new SieveException(this.sieveCode, Resources.Filters.Sieve.MissingRequireForIceWarpExtensions);
                        }
                        memberCompare = lexerHelper.ReadString();
                        break;
                    default:
                        throw new SieveException(this.sieveCode, String.Format(Resources.Filters.Sieve.UnknownTaggedParameter4, taggedParameter));
                }
            }

            if (addressPart != "all")
            {
                throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
            }

            // If any of the three group options is present, all of them must be.
            if ((localCompare != null && localCompare.Value) || (existsCompare != null && existsCompare.Value) || (memberCompare != null))
            {
                if (localCompare == null || !localCompare.Value ||
                    existsCompare == null || !existsCompare.Value ||
                    memberCompare == null)
                {
                    throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
                }
            }

            string headerName = lexerHelper.ReadString();
            string[] input = lexerHelper.ReadStringList();

            SieveTestIfResult testResults = partialResults;
            switch (headerName.ToLower())
            {
                case "from":
                    if (matchType != "" && matchType != "is")
                    {
                        throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
                    }

                    if (memberCompare != null)
                    {
                        testResults.fromMemberOfGroup = memberCompare;
                        // The address list is kept next to the group only when it holds real
                        // content; for example, [""] is ignored while ["a"] sets the addresses.
                        if (input.Length > 0 && (input.Length > 1 || !String.IsNullOrEmpty(input[0])))
                        {
                            testResults.fromAddresses = input;
                        }
                    }
                    else
                    {
                        testResults.fromAddresses = input;
                    }

                    break;
                case "to":
                    if (memberCompare != null)
                    {
                        testResults.toMemberOfGroup = memberCompare;
                        if (input.Length > 0 && (input.Length > 1 || !String.IsNullOrEmpty(input[0])))
                        {
                            testResults.toAddresses = input;
                        }
                    }
                    else
                    {
                        testResults.toAddresses = input;
                    }

                    break;
                default:
                    throw new SieveToRuleConversionException(this.sieveCode, Resources.Filters.Sieve.UnsupportedServerRuleConversion);
            }

            return testResults;
        }

        /// <summary>
        /// Ors the flag for each known require name into the result. Unknown names are skipped but
        /// make the return value false. An empty list gives true with no flags set.
        /// </summary>
        private static bool ParseCapabilities(IEnumerable<string> stringList, out SieveCapabilities parsedCapabilities)
        {
            SieveCapabilities parsed = SieveCapabilities.None;
            bool parsedAll = true;
            foreach (string capability in stringList)
            {
                switch (capability)
                {
                    case "fileinto":
                        parsed |= SieveCapabilities.FileInto;
                        break;
                    case "comparator-i;ascii-numeric":
                        parsed |= SieveCapabilities.ComparatorAsciiNumeric;
                        break;
                    case "relational":
                        parsed |= SieveCapabilities.Relational;
                        break;
                    case "copy":
                        parsed |= SieveCapabilities.Copy;
                        break;
                    case "body":
                        parsed |= SieveCapabilities.Body;
                        break;
                    case "mime":
                        parsed |= SieveCapabilities.Mime;
                        break;
                    case "environment":
                        parsed |= SieveCapabilities.Environment;
                        break;
                    case "ihave":
                        parsed |= SieveCapabilities.IHave;
                        break;
                    case "extlists":
                    // Both spellings enable the same list extension flag.
                    case "x-matchlist":
                        parsed |= SieveCapabilities.ExtList;
                        break;
                    case "imap4flags":
                        parsed |= SieveCapabilities.Imap4Flags;
                        break;
                    case "icewarpextensions":
                        parsed |= SieveCapabilities.IceWarpExtensions;
                        break;
                    case "envelope":
                        parsed |= SieveCapabilities.Envelope;
                        break;
                    case "regex":
                        parsed |= SieveCapabilities.Regex;
                        break;
                    case "enotify":
                        parsed |= SieveCapabilities.Enotify;
                        break;
                    case "reject":
                        parsed |= SieveCapabilities.EReject;
                        break;
                    case "editheader":
                        parsed |= SieveCapabilities.EditHeader;
                        break;
                    case "virustest":
                        parsed |= SieveCapabilities.VirusTest;
                        break;
                    case "spamtest":
                        parsed |= SieveCapabilities.SpamTest;
                        break;
                    default:
                        parsedAll = false;
                        break;
                }
            }

            parsedCapabilities = parsed;
            return parsedAll;
        }
    }
}
