/*
 * Translates a Sieve mail-filter script into a sequence of UIRule objects. The entry point first
 * consumes the leading require commands and turns their extension names into a SieveCapabilities
 * mask. It then cuts the rest of the script into one if command at a time and hands each to a new
 * instance holding that text and the mask. For each if, a recursive-descent pass over the test
 * fills a shared SieveTestIfResult accumulator, and WriteTestIntoRule moves every recognized
 * setting into the rule, while the block's commands write straight onto the rule. Constructs the
 * rule model cannot express raise SieveToRuleConversionException, and malformed syntax raises
 * SieveException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenriVel.Filters.UserRules;
using RenriVel.Protocols.Imap;
using RenriVel.Resources.Filters.Sieve;

namespace RenriVel.Filters.Sieve
{
    /// <summary>
    /// Each instance parses exactly the text in sieveCode. Both constructors are private, so
    /// instances are only created inside this class: one by the static entry point, and one per
    /// rule by ConvertWithCapabilities.
    /// </summary>
    public class SieveToRuleConvertor
    {
        /// <summary>
        /// The script text this instance reads: the whole script for the instance made by
        /// ConvertSieveRuleSetToUIRules, or the text of a single if command for the per-rule
        /// instances.
        /// </summary>
        private readonly string sieveCode;
        /// <summary>
        /// Union of the extensions declared by require. It stays at its default on the top-level
        /// instance, which only reads requires; the per-rule instances receive the mask and use it
        /// in every capability check.
        /// </summary>
        private readonly SieveCapabilities supportedCapabilities;
        /// <summary>
        /// Created fresh in ConvertSingleRule, so ConvertSingleRule must run before any of the test
        /// or command handlers that read these fields.
        /// </summary>
        private SieveTokenizer tokenizer;
        private SieveLexerHelper lexerHelper;

        /// <summary>
        /// Convert all rules in a sieves script without knowing in advance the server's capabilities
        /// </summary>
        public static IEnumerable<UIRule> ConvertSieveRuleSetToUIRules(string sieveCode)
        {
            var converter = new SieveToRuleConvertor(sieveCode);

            // The require header is parsed at this call, so an unknown extension throws here. The
            // if commands are parsed only as the result is enumerated, because
            // ConvertWithCapabilities is an iterator, and their exceptions surface during
            // enumeration.
            return converter.Convert();
        }

        private SieveToRuleConvertor(string sieveCode)
        {
            this.sieveCode = sieveCode;
        }

        private SieveToRuleConvertor(string sieveCode, SieveCapabilities capabilities)
        {
            this.supportedCapabilities = capabilities;
            this.sieveCode = sieveCode;
        }

        /// <summary>
        /// Reads require commands while the next token is the require identifier and ORs each list
        /// into one mask. For example, require ["fileinto","copy"]; require ["body"]; yields
        /// FileInto | Copy | Body. Any unrecognized name throws, even though the names before it
        /// were parsed. The locals tokenizer and lexerHelper hide the fields of the same names.
        /// </summary>
        private IEnumerable<UIRule> Convert()
        {
            var tokenizer = new SieveTokenizer(sieveCode);
            var lexerHelper = new SieveLexerHelper(tokenizer);

            // everything on top of sieve script should be require commands
            var capabilities = SieveCapabilities.None;
            while (true)
            {
                var token = tokenizer.PeekToken();

                if (token.Type != SieveToken.TokenType.Identifier || token.Value != SieveOperations.REQUIRE) break;

                // The require token is consumed only after PeekToken confirmed it, so the first
                // non-require token stays in place for ConvertWithCapabilities.
                tokenizer.ReadToken();

                SieveCapabilities localCapabilities;
                if (!ParseCapabilities(lexerHelper.ReadStringList(), out localCapabilities))
                {
                    throw new SieveException(sieveCode, "Unsupported extension");
                }

                lexerHelper.SkipSemicolon();

                capabilities |= localCapabilities;
            }

            return ConvertWithCapabilities(tokenizer, lexerHelper, capabilities);
        }

        /// <summary>
        /// Each loop pass expects an if identifier or end of input. ReadWholeTest supplies the text
        /// of that command, which becomes the script of a fresh instance carrying the capability
        /// mask, so each rule is parsed with its own tokenizer.
        /// </summary>
        private IEnumerable<UIRule> ConvertWithCapabilities(SieveTokenizer tokenizer, SieveLexerHelper lexerHelper, SieveCapabilities capabilities)
        {
            while (true)
            {
                // if
                var token = tokenizer.PeekToken();
                if (token.Type == SieveToken.TokenType.EndOfFile) break;
                if (!(token.Type == SieveToken.TokenType.Identifier && token.Value == SieveOperations.IF))
                {
                    throw new SieveException(sieveCode, ErrorMessages.UnexpectedToken);
                }

                var parser = new SieveToRuleConvertor(lexerHelper.ReadWholeTest(), capabilities);

                var uiRule = parser.ConvertSingleRule();
                
                // A null from ConvertSingleRule (its text starts with stop) ends the sequence
                // without reading any further rules.
                if(uiRule == null) yield break;

                yield return uiRule;
            }
        }
        
        /// <summary>
        /// Parses the single if command in sieveCode, resetting the tokenizer fields first. It
        /// rejects a non-identifier or a require at the start and returns null for stop. Otherwise
        /// it consumes the if token and passes the comment attached to that token to IfCommand as
        /// the rule name.
        /// </summary>
        public UIRule ConvertSingleRule()
        {
            tokenizer = new SieveTokenizer(sieveCode);
            lexerHelper = new SieveLexerHelper(tokenizer);

            // if
            var token = tokenizer.PeekToken();
            if (token.Type != SieveToken.TokenType.Identifier)
                throw new SieveException(sieveCode, string.Format(ErrorMessages.ExpectedIdentifierToken, token.Type));

            if (token.Value == SieveOperations.REQUIRE)
                throw new SieveException(sieveCode, string.Format("Only single if supported in this flow but require found", token.Type));

            if (token.Value == "stop") return null;
            
            token = tokenizer.ReadToken();

            return IfCommand(token.Comment);
        }
        
        /// <summary>
        /// Parses the test and then the block into a new rule. The order is required: ProcessTest
        /// must consume the whole test before ProcessBlock expects the opening brace. After the
        /// block only end of input is allowed; elsif and else have no UIRule form and raise a
        /// conversion exception.
        /// </summary>
        private UIRule IfCommand(string comment)
        {
            var res = new UIRule{name = comment};

            try
            {
                // WriteTestIntoRule runs before ProcessBlock, so when the test cannot be mapped
                // the block is never read.
                WriteTestIntoRule(res, ProcessTest(res));

                ProcessBlock(res);
            }
            catch (SieveException)
            {
                // When a SieveException is thrown while the test or block is parsed, the result is
                // a rule constructed from the raw script text instead of a parsed one. The tokens
                // after the block are then not checked.
                return new UIRule(sieveCode);
            }

            var token = tokenizer.PeekToken();
            if (token.Type == SieveToken.TokenType.Identifier && token.Value == SieveOperations.ELSIF)
            {
                throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
            }
            else if (token.Type == SieveToken.TokenType.Identifier && token.Value == SieveOperations.ELSE)
            {
                throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
            }
            else if (token.Type != SieveToken.TokenType.EndOfFile)
            {
                throw new SieveException(sieveCode, ErrorMessages.UnexpectedToken);
            }

            return res;
        }

		/// <summary>
		/// Accumulator passed down through the nested test handlers. A null or valueless field
		/// means no test set it. Handlers fill fields, combining steps such as AnyofTest rewrite
		/// pairs of fields into one merged field, and consumers clear each field they translate so
		/// that HasUnprocessedSetting can detect leftovers.
		/// </summary>
		private class SieveTestIfResult
		{
			// addressTest 
			public bool? toSingleAddress;
			/// <summary>
			/// Address lists from to or cc header tests or the envelope to part; AnyofTest merges
			/// them into sentToPeopleAddress.
			/// </summary>
			public string[] toAddresses;
			public string[] ccAddresses;
			public string[] sentToPeopleAddress; // cc|to is present
			public string[] fromAddresses;
			public string[] subjectWords;
			public string[] bodyWords;
			public string[] subjectOrBodyWords; // both subject and body are checking for the same
			public bool? meInTo;
			public bool? meInCc;
			public bool? meInToOrCc;
			public bool? sentOnlyToMe; // only me -> AllOf(Size(over, under) via SieveOperations.Any, Not(me In To), not(me In cc)
			public bool? hasAttachment;
			public int? minSize;
			public int? maxSize;
            /// <summary>
            /// Header name to single value, filled only inside anyof; a repeated header name keeps
            /// the last value.
            /// </summary>
            public Dictionary<string, string> headerKeyValuePairs;
            /// <summary>
            /// Group names read from the envelope :member tag.
            /// </summary>
            public string fromMemberOfGroup;
            public string toMemberOfGroup;

			/// <summary>
			/// negate is set by ProcessNot before the wrapped test runs and read by AnyofTest;
			/// anyOf and allOf tell HeaderAddressTest whether repeated from lists are unioned or
			/// intersected.
			/// </summary>
			public bool negate;
			public bool anyOf;
			public bool allOf;

			/// <summary>
			/// True when any data field is still set. The negate, anyOf and allOf flags are not
			/// counted, so a result holding only flags reads as fully processed.
			/// </summary>
			public bool HasUnprocessedSetting
			{
				get
				{
					return toSingleAddress.HasValue || toAddresses != null || ccAddresses != null || sentToPeopleAddress != null || fromAddresses != null
					       || subjectWords != null
					       || subjectOrBodyWords != null
					       || bodyWords != null
					       || meInTo.HasValue || meInCc.HasValue  || meInToOrCc.HasValue
					       || sentOnlyToMe.HasValue
					       || hasAttachment.HasValue
					       || minSize.HasValue
					       || maxSize.HasValue
					       || headerKeyValuePairs!=null
					       || fromMemberOfGroup!=null
					       || toMemberOfGroup!=null;
				}
			}

			/// <summary>
			/// Shallow copy: the arrays are shared with the original. headerKeyValuePairs is not
			/// copied, so a clone never reports header pairs through HasUnprocessedSetting.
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
                    toMemberOfGroup = toMemberOfGroup,
				};
			}

		}

		/// <summary>
		/// Moves every recognized field of the test result onto the rule, clears it, and then
		/// throws if anything is left. sentToPeopleAddress is accepted only in negated form through
		/// ProcessNegateAnyOf, so reaching here with it throws. A to or cc list also ends in an
		/// exception, either at the one-sided check or at the final leftover check, since neither
		/// is cleared here.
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
				throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
			}

			if ((testResults.toAddresses == null && testResults.ccAddresses != null) ||
			    (testResults.toAddresses != null && testResults.ccAddresses == null))
			{
				throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
			}

			if (testResults.meInToOrCc.HasValue)
			{
				rule.meInToOrCc = testResults.meInToOrCc.Value;
				testResults.meInToOrCc = null;
			}

			if (testResults.meInTo.HasValue)
			{
				// A negative me-in-to result becomes the separate meNotInTo flag rather than
				// meInTo = false.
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

			// Sizes arrive in bytes, and the rule takes whole KB by integer division: size :over
			// 5000 gives withSizeMin 4, and 1023 gives 0. A maximum that is -1 after this step is
			// replaced by 100 * 1000.
			if (testResults.minSize.HasValue || testResults.maxSize.HasValue)
			{
				rule.withSize = true;
				if (testResults.minSize.HasValue) rule.withSizeMin = testResults.minSize.Value / 1024;
				if (testResults.maxSize.HasValue) rule.withSizeMax = testResults.maxSize.Value / 1024;
				if (rule.withSizeMax == -1) rule.withSizeMax = 100 * 1000;

				testResults.minSize = null;
				testResults.maxSize = null;
			}

			if (testResults.hasAttachment.HasValue)
			{
				rule.hasAttachment = testResults.hasAttachment.Value;
				testResults.hasAttachment = null;
			}

			if (testResults.headerKeyValuePairs != null)
			{
				rule.wordsInHeader = true;
				// Header pairs are flattened to "name:value" strings; a header X-Tag with value a
				// becomes "X-Tag:a".
				rule.wordsInHeaderData = testResults.headerKeyValuePairs.Select(kv => kv.Key + ":" + kv.Value).ToArray();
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

            if (testResults.HasUnprocessedSetting)
			{
				throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
			}
		}

		/// <summary>
		/// Reads the test identifier and dispatches to its handler, passing the accumulator along
		/// so nested tests add to the same object; without one a new accumulator is started. true
		/// adds nothing, false has no rule form, and an unknown identifier is a syntax error.
		/// </summary>
		private SieveTestIfResult ProcessTest(UIRule rule, SieveTestIfResult partialResults = null)
		{
			var res = partialResults ?? new SieveTestIfResult();
			
			var identifier = lexerHelper.ReadIdentifier();
			switch (identifier)
			{
				case "address":
				case "header":
					res = HeaderAddressTest(identifier, res);
					break;
				case "allof":
					res = AllofTest(rule, res);
					break;
				case "anyof":
					res = AnyofTest(rule, res);
					break;
				case "not":
					res = ProcessNot(rule, res);
					break;
				case "size":
					res = SizeTest(res);
					break;
				case "true":
					break;
				case "false":
					throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
				case "body":
					res = BodyTest(res);
					break;
				case "attachment":
					res = AttachmentTest(res);
					break;
				case "envelope":
					res = EnvelopeTest(res);
					break;
				default:
					throw new SieveException(sieveCode, ErrorMessages.ExpectedTestToken);
			}

			return res;
		}

		/// <summary>
		/// Sets negate on the shared accumulator before parsing the wrapped test, which is how a
		/// nested anyof knows to map its tests into unless fields. The accumulator must not be
		/// null. The clone taken afterwards holds whatever data fields the wrapped test left
		/// behind, and any such field means the negated test has no rule form.
		/// </summary>
		private SieveTestIfResult ProcessNot(UIRule rule, SieveTestIfResult partialResults = null)
		{
			SieveTestIfResult res = partialResults;
			res.negate = true;

			res = ProcessTest(rule, res);

			var cloned = res.Clone();

			// Cleared so that later tests sharing this accumulator are not treated as negated.
			res.negate = false;

			// removing known not usuported parameter	  
			if (res.meInTo.HasValue)
			{
				throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
			}

			if (cloned.HasUnprocessedSetting)
			{
				throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
			}

			return res;
		}
		
		/// <summary>
		/// Reads the opening brace, then each command identifier with its arguments and trailing
		/// semicolon until a non-identifier token, which must close the block. Commands write
		/// straight onto the rule, so their order matters: keep after a fileinto to the trash
		/// folder sets deleteMail back to false.
		/// </summary>
		private void ProcessBlock(UIRule rule)
		{
			// {
			var token = tokenizer.ReadToken();
			if (token.Type != SieveToken.TokenType.Separator || token.Value != SieveOperations.BLOCK_START)
			{
				throw new SieveException(sieveCode, string.Format(ErrorMessages.ExpectedBlockStartToken, token.Type));
			}

			token = tokenizer.ReadToken();

			while (token.Type == SieveToken.TokenType.Identifier)
			{
				switch (token.Value)
				{
					// commands
					case SieveOperations.STOP:
						// we should skip semicolon
						rule.terminateProcessing = true;
						break;
					case SieveOperations.KEEP: 
                        rule.deleteMail = false;
                        break;
					case SieveOperations.DISCARD:
						rule.permanentlyDeleteMail = true;
						break;
					case SieveOperations.ADDFLAG:
						AddFlagCommand(rule);
						break;
					case SieveOperations.FILE_INTO:
						FileIntoCommand(rule);
						break;
					case SieveOperations.REDIRECT:
						RedirectCommand(rule);
						break;

					default:
						throw new SieveException(sieveCode, ErrorMessages.UnknownCommandOrToken);
				}
				lexerHelper.SkipSemicolon();
				
				token = tokenizer.ReadToken();
			}
			
			if (token.Type != SieveToken.TokenType.Separator && token.Value != SieveOperations.BLOCK_END)
			{
				throw new SieveException(sieveCode, string.Format(ErrorMessages.ExpectedBlockEndToken, token.Type));
			}
		}
		
		/// <summary>
		/// Only redirect :copy has a rule form; plain redirect and :asattachment both raise a
		/// conversion exception, and :copy needs the copy require. Each accepted redirect appends
		/// its address, so two redirect :copy commands leave both addresses in forwardToPeopleData,
		/// in script order.
		/// </summary>
		private void RedirectCommand(UIRule rule)
		{
			bool copy = false;
			bool asattachment = false;

			while (lexerHelper.IsNextTokenTaggedParameter())
			{
				var identifier = lexerHelper.ReadTaggedParameter();
				switch (identifier)
				{
					case "copy":
						if ((supportedCapabilities & SieveCapabilities.Copy) == 0)
							throw new SieveException(sieveCode, ErrorMessages.MissingRequireForCopy);

						copy = true;
						break;
					case "asattachment":
						asattachment = true;
						break;
					default:
						throw new SieveException(sieveCode, ErrorMessages.UnrecognizedTaggedArgument2);
				}
			}

			if (!copy || asattachment)
			{
				throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
			}

			var address = lexerHelper.ReadString();
			
			rule.forwardToPeople = true;
			if (rule.forwardToPeopleData != null)
				rule.forwardToPeopleData = rule.forwardToPeopleData.Concat(new[] { address }).ToArray();
			else
				rule.forwardToPeopleData = new[] { address };
		}

		private void FileIntoCommand(UIRule rule)
		{
			var copy = false;

			if ((supportedCapabilities & SieveCapabilities.FileInto) == 0)
				throw new SieveException(sieveCode, ErrorMessages.MissingRequireForOptional);

			if (lexerHelper.IsNextTokenTaggedParameter())
			{
				var parameterType = lexerHelper.ReadTaggedParameter();
				switch (parameterType)
				{
					case "copy":

						if ((supportedCapabilities & SieveCapabilities.Copy) == 0)
							throw new SieveException(sieveCode, ErrorMessages.MissingRequireForCopy2);

						copy = true;

						break;

					case "flags":

						if ((supportedCapabilities & SieveCapabilities.Imap4Flags) == 0)
							throw new SieveException(sieveCode, ErrorMessages.MissingRequireForImap4flags2);

						throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);

					default:
						throw new SieveException(sieveCode, ErrorMessages.UnrecognizedTaggedArgument3);
				}
			}

			var destinationFolderPath = lexerHelper.ReadString();

			if (copy)
			{
				rule.moveCopyToFolder = true;
				rule.moveCopyToFolderData = destinationFolderPath;								
			}
			else
			{
				if(destinationFolderPath == "special://Trash")
					rule.deleteMail = true;
				else
				{
					rule.moveToFolder = true;
					rule.moveToFolderData = destinationFolderPath;					
				}
			}
		}
		
		/// <summary>
		/// Needs imap4flags. Each flag name is mapped through ImapFlags.ToMailFlags, and only the
		/// seen flag has a rule form, markAsRead; any other flag in the list throws.
		/// </summary>
		private void AddFlagCommand(UIRule rule)
		{
			if ((supportedCapabilities & SieveCapabilities.Imap4Flags) == 0)
				throw new SieveException(sieveCode, ErrorMessages.MissingRequireForImap4flags3);

			foreach (var flagName in lexerHelper.ReadStringList())
			{
				var flag = ImapFlags.ToMailFlags(flagName);

				if (flag == Storage.Mail.MailFlags.SeenFlag)
				{
					rule.markAsRead = true;
				}
				else
				{
					throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
				}
			}
		}
		
		/// <summary>
		/// Marks the shared accumulator with allOf while its sub-tests run, so repeated from lists
		/// are intersected, and clears the flag afterwards. Each sub-test must be followed by a
		/// separator or the list end. A to count of exactly 1 combined with me in to becomes
		/// sentOnlyToMe. For example, allof(header :count "eq" "to" "1", address :all :list "to"
		/// "aliases") yields sentOnlyToMe.
		/// </summary>
		private SieveTestIfResult AllofTest(UIRule rule, SieveTestIfResult partialResults)
		{
			var token = tokenizer.ReadToken();

			var res = partialResults;
			res.allOf = true;

			if (token.Type == SieveToken.TokenType.Separator && token.Value == SieveOperations.TEST_LIST_START)
			{
				do
				{
					res = ProcessTest(rule, res);

					token = tokenizer.ReadToken();
					if (token.Type != SieveToken.TokenType.Separator ||
					    (token.Value != SieveOperations.TEST_LIST_SEPARATOR && token.Value != SieveOperations.TEST_LIST_END))
					{
						throw new SieveException(sieveCode, ErrorMessages.UnexpectedCharactedIn);
					}
				} while (token.Value != SieveOperations.TEST_LIST_END);

				// it is a mix of me in to and not wrapped size constraints
				if (res.toSingleAddress.HasValue && res.toSingleAddress.Value == true && res.meInTo.HasValue && res.meInTo.Value == true)
				{
					res.sentOnlyToMe = true;
					res.toSingleAddress = null;
					res.meInTo = null;
				}

				res.allOf = false;

				return res;
			}
			else
			{
				throw new SieveException(sieveCode, ErrorMessages.ExpectedTestListStarting);
			}
		}
		
		/// <summary>
		/// Starts a fresh accumulator with anyOf set, so repeated from lists are unioned and other
		/// headers are allowed. partialResults is consulted only for its negate flag, and the
		/// returned object replaces it in the caller. After the list, pairs are merged into single
		/// fields, and under not the result is passed to ProcessNegateAnyOf.
		/// </summary>
		private SieveTestIfResult AnyofTest(UIRule rule, SieveTestIfResult partialResults)
		{
			var token = tokenizer.ReadToken();

			var res = new SieveTestIfResult{anyOf = true};

			if (token.Type == SieveToken.TokenType.Separator && token.Value == SieveOperations.TEST_LIST_START)
			{
				do
				{
					res = ProcessTest(rule, res);

					token = tokenizer.ReadToken();
					if (token.Type != SieveToken.TokenType.Separator ||
					    (token.Value != SieveOperations.TEST_LIST_SEPARATOR && token.Value != SieveOperations.TEST_LIST_END))
					{
						throw new SieveException(sieveCode, ErrorMessages.UnexpectedCharactedIn);
					}
				} while (token.Value != SieveOperations.TEST_LIST_END);

				// Me in to and me in cc, both true, become one meInToOrCc; with only one of them
				// present the fields stay as they are.
				if (res.meInTo.HasValue && res.meInTo.Value && res.meInCc.HasValue && res.meInCc.Value == true)
				{
					res.meInToOrCc = true;
					res.meInTo = null;
					res.meInCc = null;
				}

				// sent to
				if (res.toAddresses != null || res.ccAddresses != null)
				{
					// merging to and cc
					var toAndCc = new List<string>();

					if (res.toAddresses != null) toAndCc.AddRange(res.toAddresses);
					if (res.ccAddresses != null) toAndCc.AddRange(res.ccAddresses);

					res.sentToPeopleAddress = toAndCc.ToArray();

					res.toAddresses = null;
					res.ccAddresses = null;
				}

				// The two word lists are compared after sorting, so ["x","y"] and ["y","x"] match;
				// a word in only one list throws.
				if (res.bodyWords != null && res.subjectWords != null)
				{
					// Any subject, any body
					if (!res.bodyWords.OrderBy(x => x).SequenceEqual(res.subjectWords.OrderBy(x => x)))
					{
						throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
					}

					res.subjectOrBodyWords = res.bodyWords;
					res.bodyWords = null;
					res.subjectWords = null;
				}

				// Header pairs can only stand alone. The clone drops them, and the test throws if
				// any other field is still set.
				if (res.headerKeyValuePairs != null)
				{
					// let's test without headers, if only header remains, it's unable to implement
					var check = res.Clone();
					check.headerKeyValuePairs = null;
					if (check.HasUnprocessedSetting)
					{
						throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
					}
				}

				// Under not, the tests are written as unless fields right away instead of being
				// returned for WriteTestIntoRule.
				if (partialResults.negate)
				{
					return ProcessNegateAnyOf(rule, res);
				}

				res.anyOf = false;

				return res;
			}
			else
			{
				throw new SieveException(sieveCode, ErrorMessages.ExpectedTestListStarting);
			}
		}

		/// <summary>
		/// Writes each recognized field into the matching unless field of the rule and clears it,
		/// then throws if anything remains. Sizes are converted to KB exactly as in
		/// WriteTestIntoRule.
		/// </summary>
		private SieveTestIfResult ProcessNegateAnyOf(UIRule rule, SieveTestIfResult subTestsResults)
		{
			// From TO addresses?
			if (subTestsResults.fromAddresses != null)
			{
				rule.unlessFromPeople = true;
				rule.unlessFromPeopleData = subTestsResults.fromAddresses;
				subTestsResults.fromAddresses = null;
			}

			// Size only me
			if (subTestsResults.sentOnlyToMe.HasValue && subTestsResults.sentOnlyToMe.Value)
			{
				rule.unlessSentOnlyToMe = true;
				subTestsResults.sentOnlyToMe = null;
			}

			// me in To or Cc
			if (subTestsResults.meInToOrCc.HasValue && subTestsResults.meInToOrCc.Value)
			{
				rule.unlessMeInToOrCc = true;
				subTestsResults.meInToOrCc = null;
			}

			// me in To header
			if (subTestsResults.meInTo.HasValue && subTestsResults.meInTo.Value)
			{
				rule.unlessMeInTo = true;
				subTestsResults.meInTo = null;
			}

			// me in cc
			if (subTestsResults.meInCc.HasValue && subTestsResults.meInCc.Value)
			{
				rule.unlessMeInCc = true;
				subTestsResults.meInCc = null;
			}
			
			// Runs after the true case has cleared meInTo, so it only sees a false value, which
			// becomes unlessMeNotInTo.
			if (subTestsResults.meInTo.HasValue && !subTestsResults.meInTo.Value)
			{
				rule.unlessMeNotInTo = true;
				subTestsResults.meInTo = null;
			}

			// sent to
			if (subTestsResults.sentToPeopleAddress != null)
			{
				rule.unlessSentToPeople = true;
				rule.unlessSentToPeopleData = subTestsResults.sentToPeopleAddress;
				subTestsResults.sentToPeopleAddress = null;
			}

			// words in subject or body
			if (subTestsResults.subjectOrBodyWords != null)
			{
				rule.unlessWordsInSubjectOrBody = true;
				rule.unlessWordsInSubjectOrBodyData = subTestsResults.subjectOrBodyWords;
				subTestsResults.subjectOrBodyWords = null;
			}

			// words in subject
			if (subTestsResults.subjectWords != null)
			{
				rule.unlessWordsInSubject = true;
				rule.unlessWordsInSubjectData = subTestsResults.subjectWords;
				subTestsResults.subjectWords = null;
			}

			// words in body
			if (subTestsResults.bodyWords != null)
			{
				rule.unlessWordsInBody = true;
				rule.unlessWordsInBodyData = subTestsResults.bodyWords;
				subTestsResults.bodyWords = null;
			}
			
			// with size
			if (subTestsResults.minSize.HasValue || subTestsResults.maxSize.HasValue)
			{
				rule.unlessWithSize = true;
				if (subTestsResults.minSize.HasValue) rule.unlessWithSizeMin = subTestsResults.minSize.Value / 1024;
				if (subTestsResults.maxSize.HasValue) rule.unlessWithSizeMax = subTestsResults.maxSize.Value / 1024;
				if (rule.unlessWithSizeMax == -1) rule.unlessWithSizeMax = 100 * 1000;

				subTestsResults.minSize = null;
				subTestsResults.maxSize = null;
			}

			// Sets unlessHasAttachment whenever hasAttachment has a value, whether true or false.
			if (subTestsResults.hasAttachment.HasValue)
			{
				rule.unlessHasAttachment = true;
				subTestsResults.hasAttachment = null;
			}

			if (subTestsResults.headerKeyValuePairs != null)
			{
				rule.unlessWordsInHeader = true;
				rule.unlessWordsInHeaderData = subTestsResults.headerKeyValuePairs.Select(kv => kv.Key + ":" + kv.Value).ToArray();
				subTestsResults.headerKeyValuePairs = null;
			}


			if (subTestsResults.HasUnprocessedSetting)
			{
				throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
			}

			return subTestsResults;
		}
		
		/// <summary>
		/// Handles both header and address tests. It reads the tagged arguments, then the header
		/// name list, then either a key list or the :list alias reference, and records each header
		/// name into the accumulator. Apart from the alias form, to, cc and from accept only :is or
		/// no match type, subject accepts only :contains, and other headers accept only a single
		/// value inside anyof. :count converts only as a to count equal to "1".
		/// </summary>
		private SieveTestIfResult HeaderAddressTest(string parentIdentifier, SieveTestIfResult partialResults)
		{
			var headerType = SieveOperations.ALL;
			var matchType = "";
			var mime = false;
			var anychild = false;
			var list = false;
			var isContains = false;
			var allAliasesSection = false;
			string[] headerNames = { SieveOperations.FROM };
			string[] headerValues = Array.Empty<string>();
			bool countToOrCc = false;
			bool toPart = false;
			bool ccPart = false;
			string mimePart = null;

			var res = partialResults;

			while (lexerHelper.IsNextTokenTaggedParameter())
			{
				var tag = lexerHelper.ReadTaggedParameter();
				switch (tag)
				{
					// address only
					case "localpart":
					case "domain":
					case "all":
						// Address-part tags are valid only on address tests.
						if (parentIdentifier != SieveOperations.ADDRESS) throw new SieveException(sieveCode, ErrorMessages.UnexpectedToken);

						headerType = tag;
						break;

					case "comparator":
						// The comparator name is read and dropped; it does not affect which tests
						// convert.
						lexerHelper.ReadString();
						break;

					case "is":
					case "contains":
					case "matches":
						matchType = tag;
						break;

					case "count":
					case "value":
						if ((supportedCapabilities & SieveCapabilities.Relational) == 0)
							throw new SieveException(sieveCode, ErrorMessages.MissingRequireForOptional4);
						// For :count and :value the next string is the relational operator, kept
						// in matchType. For example, :value "eq" leaves matchType "eq", and an
						// address test then throws below.
						countToOrCc = tag == "count";
						matchType = lexerHelper.ReadString();
						break;

					case "list":
						if ((supportedCapabilities & SieveCapabilities.ExtList) == 0)
							throw new SieveException(sieveCode, ErrorMessages.MissingRequireForXMatchlist2);
						list = true;
						break;

					case "mime":
						mime = true;
						break;
					case "anychild":
						anychild = true;
						break;

					// header only
					case "type":
					case "subtype":
					case "contenttype":
					case "param":
						// These tags are valid only on header tests.
						if (parentIdentifier != SieveOperations.HEADER) throw new SieveException(sieveCode, ErrorMessages.UnexpectedToken);
						mimePart = tag;
						break;

					case "word":
						// Needs the extension require and, on header tests only, sets isContains,
						// which is checked again once the header names are known.
						if ((supportedCapabilities & SieveCapabilities.IceWarpExtensions) == 0)
							throw new SieveException(sieveCode, ErrorMessages.MissingRequireForIceWarpExtensions);

						// e.g. Header "From" :word :contains "address"
						if (parentIdentifier != SieveOperations.HEADER) throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
						isContains = true;
						break;

					default:
						throw new SieveException(sieveCode, string.Format(ErrorMessages.UnknownTaggedParameter4, tag));
				}
			}

			if ((mime || anychild || mimePart != null) && (supportedCapabilities & SieveCapabilities.Mime) == 0)
			{
				throw new SieveException(sieveCode, ErrorMessages.MissingRequireForMime3);
			}

			headerNames = lexerHelper.ReadStringList();

			if (list)
			{
				// With :list, the key argument must be the single string "aliases". The to and cc
				// names then set the me-in-to and me-in-cc flags below instead of address lists.
				var aliasesarr = lexerHelper.ReadStringList();

				if (aliasesarr.Length == 1 && aliasesarr[0] == "aliases")
				{
					headerValues = Array.Empty<string>();
					allAliasesSection = true;
				}
				else
				{
					throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
				}
			}
			else
			{
				headerValues = lexerHelper.ReadStringList();
			}

			// address test without count supports only "is" matching
			if (parentIdentifier == SieveOperations.ADDRESS && !countToOrCc && matchType != "" && matchType != "is")
			{
				throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
			}

			// A :word test converts only for a single From header with :contains, and becomes a
			// plain from address match with :is.
			if (isContains)
			{
				if (headerNames.Length == 1 && string.Compare(headerNames[0], SieveOperations.FROM, StringComparison.OrdinalIgnoreCase) == 0 && matchType == "contains")
				{
					isContains = false;
					matchType = "is";
				}
				else
				{
					// Header "From" :word :contains ["address"]
					throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
				}
			}

			// now fill the data
			foreach (var headerName in headerNames)
			{
				if (countToOrCc)
				{
					// The header name is compared as written, and the value must be the string
					// "1". So header :count "eq" "to" "1" sets toSingleAddress, and any other
					// count test throws.
					if (headerName == "to" && headerValues.Length == 1 && headerValues[0] == "1")
					{
						res.toSingleAddress = true;
					}
					else
					{
						throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
					}
				}
				else
				{
					// Names are lowercased here, so "To" and "to" are treated alike.
					switch (headerName.ToLowerInvariant())
					{
						case "to":
							// With the alias list and :all, the header only marks a to part; the
							// parts are turned into flags after the loop.
							if (allAliasesSection && headerType == "all")
							{
								toPart = true;
								break;
							}
							if ((matchType == "" || matchType == "is"))
								res.toAddresses = headerValues;
							else
								throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
							break;
						case "cc":
							if (allAliasesSection && headerType == "all")
							{
								ccPart = true;
								break;
							}
							if ((matchType == "" || matchType == "is"))
								res.ccAddresses = headerValues;
							else
								throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
							break;
						case "from":
							if (matchType == "" || matchType == "is")
							{
								// A from list already present is combined: unioned inside anyof,
								// intersected inside allof, and replaced otherwise. For example,
								// ["a","b"] then ["b","c"] gives ["a","b","c"] under anyof and
								// ["b"] under allof.
								if (res.fromAddresses != null)
								{
									if (res.anyOf)
									{
										res.fromAddresses = res.fromAddresses.Union(headerValues).ToArray();
									}
									else if (res.allOf)
									{
										res.fromAddresses = res.fromAddresses.Intersect(headerValues).ToArray();
									}
									else
									{
										res.fromAddresses = headerValues;
									}
								}
								else
								{
									res.fromAddresses = headerValues;
								}
							}
							else
							{
								throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
							}
							break;
						case "subject":
							if (matchType == "contains")
								res.subjectWords = headerValues;
							else
								throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
							break;
						default:
							// Other headers handled at this place
							if (headerValues.Length == 1 && res.anyOf)
							{
								if (res.headerKeyValuePairs == null)
									res.headerKeyValuePairs = new Dictionary<string, string>();

								// A later header with the same name overwrites the earlier value.
								res.headerKeyValuePairs[headerName] = headerValues[0];
							}
							else
								throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
							break;
					}
				}
			}

			// address :all :list ["to","cc"] "aliases" gives meInToOrCc; only to gives meInTo, and
			// only cc gives meInCc.
			if (toPart && ccPart)
			{
				res.meInToOrCc = true;
			}
			else if (toPart)
			{
				res.meInTo = true;
			}
			else if (ccPart)
			{
				res.meInCc = true;
			}

			return res;
		}  
		
		/// <summary>
		/// Needs the body require. Only a contains match converts, and its keys are stored as body
		/// words. The transform tags raw, text and content are accepted and ignored. A tag it does
		/// not know is read and ends the tag loop, and the following string list is then read as
		/// the keys.
		/// </summary>
		private SieveTestIfResult BodyTest(SieveTestIfResult partialResults)
		{
			var matchType = "";
			string optionalCountArg = null;

			if ((supportedCapabilities & SieveCapabilities.Body) == 0)
			{
				throw new SieveException(sieveCode, ErrorMessages.MissingRequireForOptional5);
			}

			var res = partialResults;

			var unknownTag = false;
			while (!unknownTag && lexerHelper.IsNextTokenTaggedParameter())
			{
				var tag = lexerHelper.ReadTaggedParameter();
				switch (tag)
				{
					case "comparator":
						lexerHelper.ReadString();
						break;

					case "is":
					case "contains":
					case "matches":
						matchType = tag;
						break;

					case "count":
					case "value":
						if ((supportedCapabilities & SieveCapabilities.Relational) == 0)
							throw new SieveException(sieveCode, ErrorMessages.MissingRequireForOptional6);
						optionalCountArg = tag;
						matchType = lexerHelper.ReadString();
						break;

					case "raw":
					case "text":
					case "content":
						break;

					default:
						unknownTag = true;
						break;
				}
			}

			var bodyWords = lexerHelper.ReadStringList();

			// :count is rejected after its operator is read. The match type is whichever came last
			// among :is, :contains, :matches and a :value operator, and only contains converts.
			if (optionalCountArg == "count")
				throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);

			if (matchType == "contains")
			{
				res.bodyWords = bodyWords;
			}
			else
			{
				throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
			}

			return res;
		}
		
		/// <summary>
		/// Reads :over or :under, or relational :value with "gt" or "lt" mapped to over and under,
		/// then reads the size number cast to int. over sets minSize and under sets maxSize in
		/// bytes, and a size test with neither is a syntax error. Two size tests in one allof fill
		/// both bounds on the shared accumulator, for example size :over 1000 with size :under
		/// 50000.
		/// </summary>
		private SieveTestIfResult SizeTest(SieveTestIfResult partialResults)
		{
			string optionalArg = null;
			var res = partialResults;

			while (lexerHelper.IsNextTokenTaggedParameter())
			{
				var tag = lexerHelper.ReadTaggedParameter();
				switch (tag)
				{
					case "count":
					case "value":

						if ((supportedCapabilities & SieveCapabilities.Relational) == 0)
							throw new SieveException(sieveCode, ErrorMessages.MissingRequireForOptional4);

						if (tag == "count")
							throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);

						var overUnderArg = lexerHelper.ReadString();
						switch (overUnderArg)
						{
							case "gt":
								optionalArg = "over";
								break;
							case "lt":
								optionalArg = "under";
								break;
							default:
								throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
						}
						break;

					case "over":
					case "under":
						optionalArg = tag;
						break;

					default:
						// Other tags are read and skipped, and the loop goes on to the next token.
						continue;
				}
			}

			var size = (int)lexerHelper.ReadNumber();

			switch (optionalArg)
			{
				case "over":
					res.minSize = size;
					break;
				case "under":
					res.maxSize = size;
					break;
				default:
					throw new SieveException(sieveCode, ErrorMessages.ExpectedConditionArgument);
			}

			return res;
		}
		
		/// <summary>
		/// Needs the extension require and takes no tags and a single string argument. Any
		/// non-empty argument throws; otherwise hasAttachment is set.
		/// </summary>
		private SieveTestIfResult AttachmentTest(SieveTestIfResult partialResults)
		{
			if (((SieveCapabilities.IceWarpExtensions) & this.supportedCapabilities) == 0)
				throw new SieveException(sieveCode, ErrorMessages.MissingRequireForOptional5);

			if (lexerHelper.IsNextTokenTaggedParameter())
				throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);

			var value = this.lexerHelper.ReadString();
			if (value != string.Empty)
			{
				throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
			}

			partialResults.hasAttachment = true;
			
			return partialResults;
		}
		
		/// <summary>
		/// Accepts only the full address with :is or no match type, and only the envelope parts
		/// from and to. The extension tags :local, :exists and :member must be given all together
		/// or not at all. With :member the group name is stored, and the address list becomes an
		/// address filter only when it holds more than one entry or one non-empty entry, so [""]
		/// yields only the group.
		/// </summary>
		private SieveTestIfResult EnvelopeTest(SieveTestIfResult partialResults)
		{
			var matchType = "";
			var headerType = "all";
			bool? local = null;
			bool? exists = null;
			string member = null;
			while (lexerHelper.IsNextTokenTaggedParameter())
			{
				var tag = lexerHelper.ReadTaggedParameter();
				switch (tag)
				{
					case "localpart":
					case "domain":
					case "all":
						headerType = tag;
						break;

					case "comparator":
						lexerHelper.ReadString();
						break;


					case "is":
					case "contains":
					case "matches":
						matchType = tag;
						break;

					case "local":
						if ((this.supportedCapabilities & SieveCapabilities.IceWarpExtensions) == 0)
							throw new SieveException(sieveCode, ErrorMessages.MissingRequireForIceWarpExtensions);
						local = true;
						break;
					case "exists":
						if (((SieveCapabilities.IceWarpExtensions) & this.supportedCapabilities) == 0)
							throw new SieveException(sieveCode, ErrorMessages.MissingRequireForIceWarpExtensions);
						exists = true;
						break;
					case "member":
						if ((this.supportedCapabilities & SieveCapabilities.IceWarpExtensions) == 0)
							throw new SieveException(sieveCode, ErrorMessages.MissingRequireForIceWarpExtensions);
						member = lexerHelper.ReadString();
						break;

					default:
						throw new SieveException(sieveCode, string.Format(ErrorMessages.UnknownTaggedParameter4, tag));
				}
			}

			//local only full address
			if (headerType != SieveOperations.ALL)
			{
				throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
			}

			//regex not supported, contains not supported
			if (matchType != "" && matchType != "is")
			{
				throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
			}

			if (local is true || exists is true || member != null)
			{
				// ice addons with intersection not supported for TO:, unions are
				if (local is null || local is false || exists is null || !exists.Value || member is null)
					throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
			}

			string envelopePart = this.lexerHelper.ReadString();
			var addressListRC = lexerHelper.ReadStringList();

			var res = partialResults;
			// The part name is lowercased, so "FROM" and "from" are treated alike.
			switch (envelopePart.ToLower())
			{
				case "from":
					if (member != null)
					{
						res.fromMemberOfGroup = member;
						// as group
						if (addressListRC.Length != 0 && !(addressListRC.Length <= 1 && string.IsNullOrEmpty(addressListRC[0])))
						{
							// and when there is some address filter
							res.fromAddresses = addressListRC;
						}
						break;
					}
					// Without :member the list replaces any from list already in the accumulator,
					// with no union or intersection.
					res.fromAddresses = addressListRC;
					break;
				case "to":
					if (member != null)
					{
						res.toMemberOfGroup = member;

						// as group
						if (addressListRC.Length != 0 && !(addressListRC.Length <= 1 && string.IsNullOrEmpty(addressListRC[0])))
						{
							// and when there is some address filter
							res.toAddresses = addressListRC;
						}
						break;
					}
					res.toAddresses = addressListRC;
					break;
				default:
					//only TO: and FROM: envelope parts supported for now
					throw new SieveToRuleConversionException(sieveCode, ErrorMessages.UnsupportedServerRuleConversion);
			}

			return partialResults;
		}
	
		/// <summary>
		/// Maps each extension name in one require list to its flag and ORs the flags together;
		/// x-matchlist and extlists both map to ExtList. Names are matched case-sensitively. An
		/// unknown name makes the method return false but does not stop the loop, so the out mask
		/// still holds the known names.
		/// </summary>
		private static bool ParseCapabilities(IEnumerable<string> stringList, out SieveCapabilities parsedCapabilities)
		{
			var capabilities = SieveCapabilities.None;

			var knownCapabilities = true;
			foreach (var stringListItem in stringList)
			{
				switch (stringListItem)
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
						knownCapabilities = false;
						break;
				}
			}

			parsedCapabilities = capabilities;
			return knownCapabilities;
		}
    }
}
