/*
 * Turns search text into a QueryDefinition and renders conditions and tokens back into text.
 * LowlevelTokenize splits characters into raw runs, Tokenize reads those runs right to left
 * through a state machine to tell names from values, TokensToKeysValuesPairs groups each name list
 * with the values after it, GetComposedConditionByKey resolves the names against the Conditions
 * table and the composed-condition cache, and TokensToSubQuery builds one subquery per pair, which
 * StringToQuery joins with MatchAll. TokensToString, ComposeStringFromSizeSubquery and
 * CanonicalSearch go the other way. Both condition tables are built lazily under locks and keep
 * their localized text until ClearCachedValues drops them.
 */
namespace RenriVel.Storage.Query.TextConversion
{
    using RenriVel.Gui.UiParts.Search;
    using RenriVel.Mail;
    using RenriVel.Storage.Application;
    using RenriVel.Storage.Mail.Query;
    using RenriVel.Utils;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Implement methods to convert conditions to strings and back.
    /// </summary>
    public static class QueryTextConverter
    {
        /// <summary>
        /// These five characters drive both the parsing in LowlevelTokenize and the escaping in
        /// escapeText, so changing one changes what is read and what is written alike;
        /// CanonicalSearch also writes its own comma, colon and quote literals, which would have to
        /// follow such a change.
        /// </summary>
        public const char C_KEY_VALUE_SEPARATOR = ':';
        public const char C_SEPARATOR = ',';
        public const char C_WHITESPACE = ' ';
        public const char C_QUOTE = '"';
        public const char C_ESCAPE = '\\';

        /// <summary>
        /// Converts an <see cref="IComposedConditionItem"/> into a string.
        /// </summary>
        /// <param name="condition">The <see cref="IComposedConditionItem"/> to convert.</param>
        /// <returns>The condition as string.</returns>
        public static string BuildConditionKey(IComposedConditionItem condition)
        {
            StringBuilder condKey = new StringBuilder();

            // The key text is the condition's Keys joined by commas. For example, keys to and cc
            // give "to,cc", and a condition with no keys gives an empty string.
            appendConditionToStringBuilder(condKey, condition);

            return condKey.ToString();
        }

        /// <summary>
        /// Appends to the caller's builder without clearing it. The post-increment of count reads 0
        /// for the first key and at least 1 afterwards, so a comma goes before every key except the
        /// first.
        /// </summary>
        public static void appendConditionToStringBuilder(
            StringBuilder builder, IComposedConditionItem condition)
        {
            int count = 0;

            foreach (var key in condition.Keys)
            {
                if (count++ > 0)
                {
                    builder.Append(C_SEPARATOR);
                }

                builder.Append(key);
            }
        }

        public static QueryDefinition StringToQuery(string text, Storage.Application.ItemType itemType)
        {
            // A null default makes a pair without names fall back to the composed text condition
            // in GetComposedConditionByKey.
            return StringToQuery(text, itemType, null);
        }

        /// <summary>
        /// Walks the tokens from Tokenize in source order and yields one pair per run of values,
        /// together with the names that precede them. Names joined by a NameSeparator collect in
        /// one key list, and a NameValueSeparator arms clearKeys so that the next name starts a
        /// fresh list. A name with no value after it yields nothing. Values that come before any
        /// name yield a pair with an empty key list. Example: to,cc:alice subject:hi yields (to, cc
        /// | alice) and then (subject | hi).
        /// </summary>
        public static IEnumerable<ConditionKeysValuesPair> TokensToKeysValuesPairs(IEnumerable<Token> tokens)
        {
            // True between a NameValueSeparator and the next name. While it is set, the next Name
            // discards the old key list instead of adding to it.
            bool clearKeys = false;
            List<string> keys = new();
            List<Token> values = new();
            
            foreach (var token in tokens)
            {
                switch (token.Type)
                {
                    case TokenType.Name:
                        // A name after values closes the previous pair. ToArray copies both lists,
                        // which is needed because they are cleared and reused for the next pair.
                        if (values.Count > 0)
                        {
                            yield return new ConditionKeysValuesPair(keys.ToArray(), values.ToArray());
                            values.Clear();
                        }

                        if (clearKeys)
                        {
                            clearKeys = false;
                            keys.Clear();
                        }

                        keys.Add(token.Value);
                        
                        break;

                    // A second colon while clearKeys is still set, as in a::x, drops the names at
                    // once. The values after it then get an empty key list and end up with the
                    // default condition.
                    case TokenType.NameValueSeparator:
                        if (clearKeys)
                        {
                            keys.Clear();
                        }
                        else
                        {
                            clearKeys = true;
                        }

                        break;

                    case TokenType.Value:
                    case TokenType.QuotedValue:
                        values.Add(token);
                        break;

                    // Separators and whitespace only decide in Tokenize where names and values
                    // split; grouping them here needs only names, colons and values.
                    case TokenType.ValueSeparator:
                    case TokenType.NameSeparator:
                    case TokenType.Whitespace:
                        break;
                    
                    // Any other token type is unexpected here and fails at once, with the token
                    // attached as exception data.
                    default:
                        throw new NotImplementedException()
                            .WithData(("token", token.ToString()));
                }
            }

            // Values after the last name, or text with no names at all, are flushed as the final
            // pair; names left without values are dropped.
            if (values.Count > 0)
            {
                yield return new ConditionKeysValuesPair(keys.ToArray(), values.ToArray());
            }
        }

        /// <summary>
        /// Converts an searching string into an <see cref="QueryDefinition"/>.
        /// </summary>
        /// <param name="text">The search text.</param>
        /// <param name="itemType">The type of the searched items.</param>
        /// <param name="defaultCondition">The condition name to use when no name is provided.</param>
        /// <returns>The search condition.</returns>
        public static QueryDefinition StringToQuery(
            string text, ItemType itemType, string defaultCondition)
        {
            // Null or empty text means no query. Text that tokenizes to no values at all, such as
            // only spaces or a bare name with a colon, also ends as null below.
            if (string.IsNullOrEmpty(text)) return null;

            // Limit the maximum length of a query text
            int max = 10000;
            // Texts longer than max characters are rejected before tokenizing. The exception
            // message carries both the actual length and the allowed length.
            if (text.Length > max)
            {
                throw new TextConversionInvalidValueException(
                    string.Format(RenriVel.Resources.Storage.Query.TextConversion_base.QueryTooLong, text.Length, max));
            }

            var conditions = new List<QueryCondition>();

            // Pairs are produced lazily, so an unknown key or a bad value throws while this loop
            // runs, before any query is returned.
            var pairs = TokensToKeysValuesPairs(TokenizeSearch(text));

            foreach (var (keys, tokens) in pairs)
            {
                // Each pair's names resolve to one condition, either a single item or a
                // composition. An empty name list falls back to defaultCondition, or to text when
                // that is null.
                var condition = GetComposedConditionByKey(keys, itemType, defaultCondition);

                // Only the pair's value tokens reach the subquery builder; names and separators
                // have already been used up by grouping.
                QueryCondition subQuery = TokensToSubQuery(condition, tokens);

                conditions.Add(subQuery);
            }

            if (conditions.Count > 0)
            {
                // Pairs are ANDed, so from:alice subject:hi needs both subqueries to match. Values
                // within one pair, and fields within one condition, are ORed in TokensToSubQuery.
                return new QueryDefinition(BooleanQuery.MatchAll(conditions.ToArray()));
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Converts the <paramref name="tokens"/> into a subquery.
        /// </summary>
        /// <param name="composedCondition">The condition which defines the query type.</param>
        /// <param name="tokens">The tokens to convert.</param>
        /// <returns>The subquery</returns>
        /// <exception cref="NotImplementedException">Method was called with wrong parameter or parameter types which are not expected.</exception>
        public static QueryCondition TokensToSubQuery(IComposedConditionItem composedCondition, IEnumerable<Token> tokens)
        {
            var queries = new List<QueryCondition>();

            // Every item of the condition gets the same tokens, and the items' subqueries are ORed
            // at the end. For example, text:foo on mail matches foo in any one of the composed
            // mail text fields.
            foreach (var conditionItem in composedCondition)
            {
                // The switch reads the ValueType of the whole composed condition, not of each
                // item, so every item is built as the same kind of subquery.
                switch (composedCondition.ValueType)
                {
                    case ConditionValueType.Text:
                        // Text items with the Normal flag search a named field through KeyDB.
                        // Items with an empty KeyDB and another flag are mail address conditions,
                        // and BuildMailSubquery derives the address type from their flag.
                        if (conditionItem.Flag == (ulong)TextConditionValueType.Normal)
                        {
                            // BuildStringSubquery receives the item's own ItemType rather than the
                            // searched type; that value decides its body, title and description
                            // branches.
                            queries.Add(BuildStringSubquery(conditionItem.KeyDB, tokens, conditionItem.ItemType));
                        }
                        else if (string.IsNullOrEmpty(conditionItem.KeyDB))
                        {
                            queries.Add(BuildMailSubquery(conditionItem.Flag, tokens));
                        }
                        else
                        {
                            // A text item that has both a non-Normal flag and a KeyDB fits neither
                            // path, so it is reported with both objects attached.
                            throw new NotImplementedException()
                                .WithData(("conditionItem", conditionItem.ToString()), ("composedCondition", composedCondition.ToString()));
                        }
                        break;

                    case ConditionValueType.Flag:
                        // Flag, category and importance builders receive the whole item; size and
                        // date builders receive only the parts they read.
                        queries.Add(buildFlagSubquery(conditionItem, tokens));
                        break;

                    case ConditionValueType.Category:
                        queries.Add(buildCategorySubquery(conditionItem, tokens));
                        break;

                    case ConditionValueType.Importance:
                        queries.Add(buildImportanceSubquery(conditionItem, tokens));
                        break;

                    case ConditionValueType.Size:
                        queries.Add(BuildSizeSubquery(conditionItem.Flag, tokens));
                        break;

                    case ConditionValueType.Date:
                        queries.Add(BuildDateSubquery(conditionItem.KeyDB, conditionItem.Flag, tokens, conditionItem.ParameterTag));
                        break;

                    default:
                        // A value type without a branch here throws, with a localized message that
                        // names the type.
                        throw new NotImplementedException(
                            string.Format(RenriVel.Resources.Storage.Query.TextConversion_base.ExceptionControlToQueryValueNotImplemented, composedCondition.ValueType))
                            .WithData(("conditionItem", conditionItem.ToString()), ("composedCondition", composedCondition.ToString()));
                }
            }

            // Each entry is itself an OR over the pair's values, so the result matches when any
            // field matches any value.
            return BooleanQuery.MatchAny(queries.ToArray());
        }

        /// <summary>
        /// If any token equals the localized no-category or no-tag text, the whole subquery becomes
        /// NoCategoryQuery and the other tokens are discarded. Every other token is mapped from a
        /// localized category name to its stored Name through Program.CategoryManager. A name it
        /// does not know is passed on unchanged.
        /// </summary>
        private static QueryCondition buildCategorySubquery(ConditionItem conditionItem, IEnumerable<Token> tokens)
        {
            var names = new List<string>();

            foreach (var token in tokens)
            {
                if (token.Value == RenriVel.Resources.Storage.Application.Categories_base.NoCategory ||
                    token.Value == RenriVel.Resources.Storage.Application.Categories_base.NoTag)
                {
                    return new NoCategoryQuery();
                }

                if (Program.CategoryManager.TryGetCategoryByLocalizedName(token.Value, out var category))
                {
                    names.Add(category.Name);
                }
                else
                {
                    names.Add(token.Value);
                }
            }

            return new CategoryNameQuery(names);
        }

        /// <summary>
        /// Each token must match one of the localized importance words, ignoring case. The index of
        /// the matching list becomes the MailImportance value, so ValuesImportance must keep the
        /// order low, medium, high in step with the enum's numbers. Example: a token found in
        /// ValuesImportance[2] gives (MailImportance)2. An unknown word throws
        /// TextConversionInvalidValueException.
        /// </summary>
        private static QueryCondition buildImportanceSubquery(ConditionItem conditionItem, IEnumerable<Token> tokens)
        {
            var importanceList = new List<MailImportance>();

            foreach (var token in tokens)
            {
                // Normal is only a placeholder; it never reaches the result, because a token that
                // matches no list throws below.
                var importance = MailImportance.Normal;

                bool found = false;
                // The found flag is needed because break leaves only the inner loop; it stops the
                // outer loop at the first list that matches.
                for (var i = 0; i < ValuesImportance.Length; ++i)
                {
                    for (var j = 0; j < ValuesImportance[i].Length; ++j)
                    {
                        if (token.Value.Equals(ValuesImportance[i][j], StringComparison.InvariantCultureIgnoreCase))
                        {
                            importance = (MailImportance)i;
                            found = true;

                            break;
                        }
                    }

                    if (found)
                    {
                        break;
                    }
                }

                if (!found)
                {
                    throw new TextConversionInvalidValueException(
                        string.Format(RenriVel.Resources.Storage.Query.TextConversion_base.ExceptionInvalidImportanceValue, token.Value));
                }

                importanceList.Add(importance);
            }

            return new ImportanceQuery(importanceList.ToArray());
        }

        /// <summary>
        /// Accepts exactly one yes or no word. A word found in ValuesYes requires the item's flag
        /// bit, and a word found in ValuesNo wraps the same query in NotQuery. A second token
        /// throws even if it repeats the first. Any other word throws, naming the first yes word
        /// and the first no word as suggestions. An empty token list returns null, which pairs from
        /// TokensToKeysValuesPairs never supply because each pair holds at least one value.
        /// </summary>
        private static QueryCondition buildFlagSubquery(ConditionItem conditionItem, IEnumerable<Token> tokens)
        {
            QueryCondition subquery = null;

            foreach (var token in tokens)
            {
                if (subquery != null)
                {
                    throw new TextConversionException(
                        string.Format(RenriVel.Resources.Storage.Query.TextConversion_base.ExceptionOnlyOneValueExpectedAsParameter, conditionItem.Key));
                }
                else if (arrayContainsInvariant(ValuesYes, token.Value))
                {
                    subquery = new ItemFlagsQuery((Storage.ItemFlags)(int)conditionItem.Flag);
                }
                else if (arrayContainsInvariant(ValuesNo, token.Value))
                {
                    subquery = new NotQuery(new ItemFlagsQuery((Storage.ItemFlags)(int)conditionItem.Flag));
                }
                else
                {
                    throw new TextConversionInvalidValueException(
                        string.Format(RenriVel.Resources.Storage.Query.TextConversion_base.ExceptionUnexpectedValueUseInstead, token.Value, ValuesYes[0], ValuesNo[0]));
                }
            }

            return subquery;
        }

        /// <summary>
        /// Membership test that ignores case using the invariant culture; the first equal entry
        /// ends the search.
        /// </summary>
        private static bool arrayContainsInvariant(string[] values, string text)
        {
            foreach (string v in values)
            {
                if (string.Equals(text, v, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Converts the <paramref name="tokens"/> into a string subquery.
        /// </summary>
        /// <param name="keyDB">The condition item key to determine the query type.</param>
        /// <param name="tokens">The tokens to convert.</param>
        /// <param name="itemType">The type of the searched items.</param>
        /// <returns>The subquery</returns>
        public static QueryCondition BuildStringSubquery(string keyDB, IEnumerable<Token> tokens, Storage.Application.ItemType itemType)
        {
            // Builds one field query per value token and ORs them, so subject:a,b matches when
            // either value matches. The quoted flag tells each query whether the value came in
            // quotes. keyDB is the condition item's database key. Body and title depend on
            // itemType and throw for any item type they do not handle, while description picks the
            // contact field for contacts and the schedule field for every other type.
            var queries = new List<QueryCondition>();

            foreach (var token in tokens)
            {
                // Only tokens whose type shares a bit with Value or QuotedValue produce queries,
                // so any whitespace or separator tokens passed in are skipped.
                if ((token.Type & (TokenType.Value | TokenType.QuotedValue)) != 0)
                {
                    bool quoted = token.Type == TokenType.QuotedValue;
                    
                    QueryCondition q;

                    switch (keyDB)
                    {
                        case "subject":
                            q = new SubjectQuery(token.Value, quoted);
                            break;

                        case "body":
                            if (itemType == Storage.Application.ItemType.Mail)
                            {
                                q = new Storage.Mail.Query.BodyQuery(token.Value, quoted);
                            }
                            else if (itemType == Storage.Application.ItemType.Note)
                            {
                                q = new Storage.Note.Query.BodyQuery(token.Value, quoted);
                            }
                            else
                            {
                                throw new NotImplementedException()
                                    .WithData(("token", token.ToString()), ("keyDB", keyDB));
                            }
                            break;

                        case "summary":
                            q = new Storage.Schedule.Query.SummaryQuery(token.Value, quoted);
                            break;

                        case "description":
                            if (itemType == Storage.Application.ItemType.Contact)
                            {
                                q = new Storage.Contact.Query.DescriptionQuery(token.Value, quoted);
                            }
                            else
                            {
                                q = new Storage.Schedule.Query.DescriptionQuery(token.Value, quoted);
                            }
                            break;

                        case "location":
                            q = new Storage.Schedule.Query.LocationQuery(token.Value, quoted);
                            break;

                        case "firstName":
                            q = new Storage.Contact.Query.FirstNameQuery(token.Value, quoted);
                            break;

                        case "middleName":
                            q = new Storage.Contact.Query.MiddleNameQuery(token.Value, quoted);
                            break;

                        case "lastName":
                            q = new Storage.Contact.Query.LastNameQuery(token.Value, quoted);
                            break;

                        case "fileAs":
                            q = new Storage.Contact.Query.FileAsQuery(token.Value, quoted);
                            break;

                        case "displayName":
                            q = new Storage.Contact.Query.DisplayNameQuery(token.Value, quoted);
                            break;

                        case "nickName":
                            q = new Storage.Contact.Query.NickNameQuery(token.Value, quoted);
                            break;

                        case "prefix":
                            q = new Storage.Contact.Query.PrefixQuery(token.Value, quoted);
                            break;

                        case "title":
                            if (itemType == Storage.Application.ItemType.Contact)
                            {
                                q = new Storage.Contact.Query.TitleQuery(token.Value, quoted);
                            }
                            else if (itemType == Storage.Application.ItemType.Note)
                            {
                                q = new Storage.Note.Query.TitleQuery(token.Value, quoted);
                            }
                            else
                            {
                                throw new NotImplementedException()
                                    .WithData(("token", token.ToString()), ("keyDB", keyDB));
                            }

                            break;

                        case "name":
                            q = new Storage.Contact.Query.NameQuery(token.Value, quoted);
                            break;

                        case "address":
                            q = new Storage.Contact.Query.MailAddressQuery(token.Value, quoted);
                            break;

                        case "addressDisplayName":
                            q = new Storage.Contact.Query.MailNameQuery(token.Value, quoted);
                            break;

                        case "imUin":
                            q = new Storage.Contact.Query.ImUinQuery(token.Value, quoted);
                            break;

                        case "imDisplayName":
                            q = new Storage.Contact.Query.ImNameQuery(token.Value, quoted);
                            break;

                        case "telephoneNumber":
                            q = new Storage.Contact.Query.PhoneQuery(token.Value, quoted);
                            break;

                        case "organization":
                            q = new Storage.Contact.Query.OrganizationQuery(token.Value, quoted);
                            break;

                        case "office":
                            q = new Storage.Contact.Query.OfficeQuery(token.Value, quoted);
                            break;

                        case "profession":
                            q = new Storage.Contact.Query.ProfessionQuery(token.Value, quoted);
                            break;

                        case "department":
                            q = new Storage.Contact.Query.DepartmentQuery(token.Value, quoted);
                            break;

                        case "hobbies":
                            q = new Storage.Contact.Query.HobbiesQuery(token.Value, quoted);
                            break;

                        case "street":
                            q = new Storage.Contact.Query.AddressStreetQuery(token.Value, quoted);
                            break;

                        case "county":
                            q = new Storage.Contact.Query.AddressCountyQuery(token.Value, quoted);
                            break;

                        case "country":
                            q = new Storage.Contact.Query.AddressCountryQuery(token.Value, quoted);
                            break;

                        case "zip":
                            q = new Storage.Contact.Query.AddressZipQuery(token.Value, quoted);
                            break;

                        case "city":
                            q = new Storage.Contact.Query.AddressCityQuery(token.Value, quoted);
                            break;

                        case "postalAddress":
                            q = new Storage.Contact.Query.AddressQuery(token.Value, quoted);
                            break;

                        case "comment":
                            q = new Storage.Contact.Query.CommentQuery(token.Value, quoted);
                            break;

                        case "filename":
                            q = new Storage.IndexedAttachment.Query.FilenameQuery(token.Value, quoted);
                            break;

                        case "itemSubject":
                            q = new Storage.IndexedAttachment.Query.ItemSubjectQuery(token.Value, quoted);
                            break;

                        case "content":
                            q = new Storage.IndexedAttachment.Query.ContentQuery(token.Value, quoted);
                            break;

                        // senderReceiver on indexed attachments ORs an address match and a
                        // display-name match for the same value.
                        case "senderReceiverNameOrEmail":
                            q = BooleanQuery.MatchAny(
                                new Storage.IndexedAttachment.Query.SenderReceiverEmailAddressQuery(token.Value, quoted),
                                new Storage.IndexedAttachment.Query.SenderReceiverDisplayNameQuery(token.Value, quoted));
                            break;

                        case "attachmentContent":
                            q = new Storage.Mail.Query.AttachmentContentQuery(token.Value, quoted);
                            break;

                        case "attachmentName":
                            q = new Storage.Mail.Query.AttachmentNameQuery(token.Value, quoted);
                            break;

                        // A keyDB not listed here throws, so every Text condition with the Normal
                        // flag in Conditions relies on having a case in this switch.
                        default:
                            throw new NotImplementedException()
                                .WithData(("token", token.ToString()), ("keyDB", keyDB));
                    }

                    queries.Add(q);
                }
            }

            return BooleanQuery.MatchAny(queries.ToArray());
        }

        /// <summary>
        /// Converts the <paramref name="tokens"/> into a mail address subquery.
        /// </summary>
        /// <param name="tag">The condition item tag which contains the mail address type.</param>
        /// <param name="tokens">The tokens to convert.</param>
        /// <returns>The subquery</returns>
        public static QueryCondition BuildMailSubquery(ulong tag, IEnumerable<Token> tokens)
        {
            // The address type comes from the condition's flag with bit 256 cleared. The address
            // conditions in Conditions all have that bit set, so only their remaining bits reach
            // MailAddressType.
            var queries = new List<QueryCondition>();

            var addressType = (Storage.Mail.MailAddressType)(int)(tag & ~256ul);

            foreach (var token in tokens)
            {
                if ((token.Type & (TokenType.Value | TokenType.QuotedValue)) != 0)
                {
                    // Values that QueryCondition.IsWildCardExpression accepts are searched in both
                    // text slots of MailAddressQuery, once with the value in each slot, and either
                    // match counts. Plain values go to FuzzyMailAddressQuery instead.
                    if (QueryCondition.IsWildCardExpression(token.Value))
                    {
                        queries.Add(BooleanQuery.MatchAny(
                            new MailAddressQuery(addressType, token.Value, null, true),
                            new MailAddressQuery(addressType, null, token.Value, true)));
                    }
                    else
                    {
                        queries.Add(new FuzzyMailAddressQuery(addressType, token.Value));
                    }
                }
            }

            return BooleanQuery.MatchAny(queries.ToArray());
        }

        /// <summary>
        /// Converts the <paramref name="tokens"/> into a size subquery.
        /// </summary>
        /// <param name="tag">The condition item tag which contains the size type.</param>
        /// <param name="tokens">The tokens to convert.</param>
        /// <returns>The subquery</returns>
        public static QueryCondition BuildSizeSubquery(ulong tag, IEnumerable<Token> tokens)
        {
            // Tag 0, used by larger, makes each value a lower bound with no upper limit. Any other
            // tag, used by smaller, makes the value an upper bound starting from 0. Example:
            // larger:5MB parses to 5 << 20 = 5242880 and becomes SizeQuery(5242880,
            // ulong.MaxValue). Several values are ORed.
            var queries = new List<QueryCondition>();

            foreach (var token in tokens)
            {
                if ((token.Type & (TokenType.Value | TokenType.QuotedValue)) != 0)
                {
                    if (tag == 0)
                    {
                        queries.Add(new SizeQuery(SizeToUlong(token.Value), ulong.MaxValue));
                    }
                    else
                    {
                        queries.Add(new SizeQuery(0, SizeToUlong(token.Value)));
                    }
                }
            }

            return BooleanQuery.MatchAny(queries.ToArray());
        }

        /// <summary>
        /// Converts the <paramref name="tokens"/> into a date subquery.
        /// </summary>
        /// <param name="keyDB">The condition item key to determine the query type.</param>
        /// <param name="flag">The condition item flag which contains the date type.</param>
        /// <param name="tokens">The tokens to convert.</param>
        /// <param name="parameterTag">The condition item parameter tag.</param>
        /// <returns>The subquery</returns>
        public static QueryCondition BuildDateSubquery(string keyDB, ulong flag, IEnumerable<Token> tokens, ulong parameterTag)
        {
            // Parses each value with DateTime.TryParse, which follows the current culture, and
            // throws at the first value that does not parse. Only one date is allowed, but the
            // count is checked after the loop. So two valid dates throw the one-value error, while
            // an unparsable second value throws the parse error first.
            var queries = new List<QueryCondition>();

            // The item's Flag holds the DateConditionValueSubType and its ParameterTag holds the
            // DateConditionValueTag bits; both are narrowed through int.
            var subType = (DateConditionValueSubType)(int)flag;
            var tag = (DateConditionValueTag)(int)parameterTag;

            foreach (var token in tokens)
            {
                if (DateTime.TryParse(token.Value, out var date))
                {
                    // A date typed without zone information is relabelled as local time with the
                    // same ticks. A date whose kind is already known keeps it.
                    if (date.Kind == DateTimeKind.Unspecified)
                    {
                        date = new DateTime(date.Ticks, DateTimeKind.Local);
                    }

                    queries.Add(BuildDateSubquery(keyDB, subType, date, tag));
                }
                else
                {
                    throw new TextConversionException(
                        string.Format(RenriVel.Resources.Storage.Query.TextConversion_base.ExceptionNotAValidDateTimeValue, token.Value));
                }
            }

            if (queries.Count > 1)
            {
                throw new TextConversionException(
                    RenriVel.Resources.Storage.Query.TextConversion_base.ExceptionOnlyOneValueAllowedDate);
            }

            return BooleanQuery.MatchAny(queries.ToArray());
        }

        /// <summary>
        /// Builds a subquery of the given type and value.
        /// </summary>
        /// <param name="keyDB">The condition item key to determine the query type.</param>
        /// <param name="matchType">The subtype</param>
        /// <param name="dateTime">The date and time value.</param>
        /// <param name="parameterTag">The condition item parameter tag.</param>
        /// <returns>The subquery</returns>
        public static QueryCondition BuildDateSubquery(
            string keyDB, DateConditionValueSubType matchType, DateTime dateTime, DateConditionValueTag parameterTag)
        {
            // matchType picks the direction and whether only the day of the year counts, and the
            // Inclusive bit of parameterTag goes to the queries that take it. Year-free matching
            // exists only for birthday and anniversary, where -1 marks the open end of the day
            // range. With the year kept, startUtc and endUtc build time ranges, receivedDate and
            // date use the received and sent date queries, and birthday and anniversary use full
            // dates.
            bool inclusive = (parameterTag & DateConditionValueTag.Inclusive) != 0;
            bool ignoreYear, after;

            switch (matchType)
            {
                case DateConditionValueSubType.Greater:
                    ignoreYear = false;
                    after = true;
                    break;

                case DateConditionValueSubType.GreaterDayOfYear:
                    ignoreYear = true;
                    after = true;
                    break;

                case DateConditionValueSubType.Smaller:
                    ignoreYear = false;
                    after = false;
                    break;

                case DateConditionValueSubType.SmallerDayOfYear:
                    ignoreYear = true;
                    after = false;
                    break;

                default:
                    // An unknown subtype raises a bare ArgumentException before any field is
                    // looked at.
                    throw new ArgumentException();
            }

            QueryCondition dateQuery;

            // Ignore the year
            if (ignoreYear)
            {
                // DateTimeToDayOfTheYear turns the date into a day index. After makes that index
                // the start of the range with -1 as the open end; before makes it the end with -1
                // as the open start.
                if (keyDB == "birthday")
                {
                    if (after)
                    {
                        dateQuery = new Storage.Contact.Query.BirthdayQuery(
                            DayOfTheYearQuery.DateTimeToDayOfTheYear(dateTime), -1, inclusive);
                    }
                    else
                    {
                        dateQuery = new Storage.Contact.Query.BirthdayQuery(
                            -1, DayOfTheYearQuery.DateTimeToDayOfTheYear(dateTime), inclusive);
                    }
                }
                else if (keyDB == "anniversary")
                {
                    if (after)
                    {
                        dateQuery = new Storage.Contact.Query.AnniversaryQuery(
                            DayOfTheYearQuery.DateTimeToDayOfTheYear(dateTime), -1, inclusive);
                    }
                    else
                    {
                        dateQuery = new Storage.Contact.Query.AnniversaryQuery(
                            -1, DayOfTheYearQuery.DateTimeToDayOfTheYear(dateTime), inclusive);
                    }
                }
                else
                {
                    throw new NotImplementedException()
                        .WithData(("ignoreYear", "true"), ("keyDB", keyDB));
                }
            }

            // Do not ignore the year
            else if (keyDB == "startUtc")
            {
                // Schedule before matches on the start time, with a range from DateTime.MinValue
                // to the date. Neither after nor inclusive is read here, and Conditions pairs
                // startUtc only with the Smaller subtype and endUtc only with Greater.
                dateQuery = new Storage.Schedule.Query.TimeRangeQuery(DateTime.MinValue, dateTime);
            }

            else if (keyDB == "endUtc")
            {
                dateQuery = new Storage.Schedule.Query.TimeRangeQuery(dateTime, DateTime.MaxValue);
            }

            else if (keyDB == "receivedDate")
            {
                if (after)
                {
                    dateQuery = new Storage.Mail.Query.ReceivedDateQuery(
                        dateTime, DateTime.MaxValue, inclusive);
                }
                else
                {
                    dateQuery = new Storage.Mail.Query.ReceivedDateQuery(
                        DateTime.MinValue, dateTime, inclusive);
                }
            }

            else if (keyDB == "date")
            {
                if (after)
                {
                    dateQuery = new Storage.Mail.Query.SentDateQuery(
                        dateTime, DateTime.MaxValue, inclusive);
                }
                else
                {
                    dateQuery = new Storage.Mail.Query.SentDateQuery(
                        DateTime.MinValue, dateTime, inclusive);
                }
            }

            else if (keyDB == "birthday")
            {
                if (after)
                {
                    dateQuery = new Storage.Contact.Query.BirthdayQuery(
                        dateTime, DateTime.MaxValue, inclusive);
                }
                else
                {
                    // For full birthday and anniversary dates, the before range starts one tick
                    // above DateTime.MinValue instead of at it, unlike the receivedDate and date
                    // ranges.
                    dateQuery = new Storage.Contact.Query.BirthdayQuery(
                        DateTime.MinValue.AddTicks(1), dateTime, inclusive);
                }
            }
            else if (keyDB == "anniversary")
            {
                if (after)
                {
                    dateQuery = new Storage.Contact.Query.AnniversaryQuery(
                        dateTime, DateTime.MaxValue, inclusive);
                }
                else
                {
                    dateQuery = new Storage.Contact.Query.AnniversaryQuery(
                        DateTime.MinValue.AddTicks(1), dateTime, inclusive);
                }
            }
            else
            {
                throw new NotImplementedException()
                    .WithData(("ignoreYear", "false"), ("keyDB", keyDB));
            }

            return dateQuery;
        }

        /// <summary>
        /// Parses a number with an optional unit. A trailing B means bytes and a trailing b means
        /// bits, giving a shift of -3 that divides by 8. A K, M, G or T before it, in either case,
        /// adds 10, 20, 30 or 40 to the shift. Spaces around the number and the letters are
        /// trimmed. Example: 1kb gives a shift of -3 + 10 = 7, so 1 &lt;&lt; 7 = 128 bytes, and 5MB
        /// gives 5 &lt;&lt; 20.
        /// </summary>
        private static ulong SizeToUlong(string text)
        {
            string orgText = text;

            text = text?.Trim();

            // Null, empty or blank text counts as a size of 0.
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }

            int shift;
            switch (text[text.Length - 1])
            {
                case 'B':
                    shift = 0;
                    text = text.Substring(0, text.Length - 1).Trim();
                    break;

                case 'b':
                    shift = -3;
                    text = text.Substring(0, text.Length - 1).Trim();
                    break;

                default:
                    shift = 0;
                    break;
            }

            if (!string.IsNullOrEmpty(text))
            {
                switch (text[text.Length - 1])
                {
                    case 'K':
                    case 'k':
                        shift += 10;
                        text = text.Substring(0, text.Length - 1).Trim();
                        break;

                    case 'M':
                    case 'm':
                        shift += 20;
                        text = text.Substring(0, text.Length - 1).Trim();
                        break;

                    case 'G':
                    case 'g':
                        shift += 30;
                        text = text.Substring(0, text.Length - 1).Trim();
                        break;

                    case 'T':
                    case 't':
                        shift += 40;
                        text = text.Substring(0, text.Length - 1).Trim();
                        break;

                    default:
                        break;
                }
            }

            // If only unit letters remain, as in KB, TryParse fails and sets size to 0, which the
            // empty-text check accepts, so the result is 0. Any other text that does not parse
            // throws with the original input in the message.
            ulong size = 1;
            if (ulong.TryParse(text, out size) || string.IsNullOrEmpty(text))
            {
                return size << shift;
            }
            else
            {
                throw new TextConversionInvalidValueException(
                    string.Format(RenriVel.Resources.Storage.Query.TextConversion_base.ExceptionInvalidSizeValue, orgText));
            }
        }

        /// <summary>
        /// Writes the largest unit that divides the size evenly, testing the low 10, 20, 30 and 40
        /// bits in turn. Example: 5242880 has its low 20 bits clear but not its low 30, so it
        /// becomes 5MB. 3072 becomes 3kB, and 1536 has bit 9 set, so it stays 1536B. Zero gives an
        /// empty string. Every output reads back through SizeToUlong to the same number.
        /// </summary>
        private static string UlongToSize(ulong size)
        {
            if (size == 0)
            {
                return string.Empty;
            }

            int shift = 0;
            string unit = string.Empty;

            if ((size & ((1 << 10) - 1)) == 0)
            {
                shift = 10;
                unit = "k";

                if ((size & ((1 << 20) - 1)) == 0)
                {
                    shift = 20;
                    unit = "M";

                    if ((size & ((1 << 30) - 1)) == 0)
                    {
                        shift = 30;
                        unit = "G";

                        // The three smaller masks still fit in an int, but 1 << 40 needs the ulong
                        // literal to be computed at all.
                        if ((size & ((1UL << 40) - 1)) == 0)
                        {
                            shift = 40;
                            unit = "T";
                        }
                    }
                }
            }

            return string.Format("{0}{1}B", (size >> shift).ToString(), unit);
        }

        /// <summary>
        /// Rebuilds value text from tokens and drops names, separators and whitespace. Values are
        /// joined by commas. Quoted values are wrapped in quotes with their inner quotes escaped.
        /// Plain values get quotes and commas escaped but colons left alone, which matches
        /// TokenizeText, where a colon is ordinary text.
        /// </summary>
        public static string TokensToString(IEnumerable<Token> tokens)
        {
            StringBuilder result = new StringBuilder();
            int subCount = 0;
            foreach (Token token in tokens)
            {
                if (token.Type == TokenType.QuotedValue || token.Type == TokenType.Value)
                {
                    if (subCount++ > 0)
                    {
                        result.Append(C_SEPARATOR);
                    }

                    if (token.Type == TokenType.QuotedValue)
                    {
                        result.AppendFormat("{1}{0}{1}", escapeText(token.Value, true, true), C_QUOTE);
                    }
                    else
                    {
                        result.Append(escapeText(token.Value, false, true));
                    }
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Puts the escape character before each character that LowlevelTokenize would otherwise
        /// treat as syntax, so it is read back literally. Quotes are always escaped, commas only
        /// outside quotes, and colons only outside quotes when textOnly is false. Example: a,b:c
        /// unquoted with textOnly false becomes a\,b\:c.
        /// </summary>
        private static string escapeText(string text, bool quoted, bool textOnly)
        {
            text = text.Replace(C_QUOTE.ToString(), C_ESCAPE.ToString() + C_QUOTE.ToString());
            if (!quoted)
            {
                text = text.Replace(C_SEPARATOR.ToString(), C_ESCAPE.ToString() + C_SEPARATOR.ToString());

                if (!textOnly)
                {
                    text = text.Replace(C_KEY_VALUE_SEPARATOR.ToString(), C_ESCAPE.ToString() + C_KEY_VALUE_SEPARATOR.ToString());
                }
            }
            return text;
        }

        /// <summary>
        /// Converts a <see cref="QueryCondition"/> of type <see cref="SizeQuery"/> into a string.
        /// </summary>
        /// <param name="condition">The <see cref="QueryCondition"/>.</param>
        /// <returns>The <see cref="SizeQuery"/> as a string.</returns>
        public static string ComposeStringFromSizeSubquery(QueryCondition condition)
        {
            // A single SizeQuery prints its lower bound when that is nonzero and its upper bound
            // otherwise, mirroring BuildSizeSubquery, where larger sets Min and smaller sets Max.
            // Anything else is cast to BooleanQuery, and each child must be a SizeQuery, printed
            // the same way and joined by commas. A non-BooleanQuery fails with
            // InvalidCastException at the cast, and a child of another kind throws
            // NotImplementedException.
            StringBuilder result = new StringBuilder();
            if (condition is SizeQuery)
            {
                SizeQuery sizeQuery = (SizeQuery)condition;
                if (sizeQuery.Min != 0)
                {
                    result.Append(UlongToSize(sizeQuery.Min));
                }
                else
                {
                    result.Append(UlongToSize(sizeQuery.Max));
                }

                return result.ToString();
            }
            else
            {
                int subCount = 0;
                foreach (QueryCondition subQuery in ((BooleanQuery)condition).Conditions)
                {
                    if (subCount++ > 0)
                    {
                        result.Append(C_SEPARATOR);
                    }

                    if (subQuery is SizeQuery)
                    {
                        SizeQuery sizeQuery = (SizeQuery)subQuery;
                        if (sizeQuery.Min != 0)
                        {
                            result.Append(UlongToSize(sizeQuery.Min));
                        }
                        else
                        {
                            result.Append(UlongToSize(sizeQuery.Max));
                        }
                    }
                    else
                    {
                        throw new NotImplementedException()
                            .WithData(("subQuery.Type", subQuery.GetType().Name));
                    }
                }

                return result.ToString();
            }
        }

        /// <summary>
        /// Checks if the given <see cref="IComposedConditionItem"/> can be applied to a specific <see cref="Storage.Application.ItemType"/>.
        /// i.e. does a Condition with <c>ItemTypes</c> <see cref="Storage.Application.ItemType.Mail | Storage.Application.ItemType.Contact | Storage.Application.ItemType.Calendar | Storage.Application.ItemType.Task"/>
        /// apply to a Mail/<see cref="Storage.Application.ItemType.Mail"/> Folder or not?
        /// </summary>
        /// <param name="composedConditionItem">The <see cref="IComposedConditionItem"/> to check.</param>
        /// <param name="itemType">The <see cref="Storage.Application.ItemType"/> the Condition shall apply to.</param>
        /// <returns><code>true</code> if applicable; otherwise, <code>false</code>.</returns>
        public static bool IsApplicable(IComposedConditionItem composedConditionItem, Storage.Application.ItemType itemType)
        {
            return IsApplicable(composedConditionItem.ItemType, itemType);
        }

        /// <summary>
        /// Checks if the given <see cref="RenriVel.Storage.Application.ItemType"/> can be applied to a specific <see cref="Storage.Application.ItemType"/>.
        /// i.e. does a Condition with <c>ItemTypes</c> <see cref="Storage.Application.ItemType.Mail | Storage.Application.ItemType.Contact | Storage.Application.ItemType.Calendar | Storage.Application.ItemType.Task"/>
        /// apply to a Mail/<see cref="Storage.Application.ItemType.Mail"/> Folder or not?
        /// </summary>
        /// <param name="conditionItemType">The <see cref="RenriVel.Storage.Application.ItemType"/> to check.</param>
        /// <param name="itemType">The <see cref="Storage.Application.ItemType"/> the Condition shall apply to.</param>
        /// <returns><code>true</code> if applicable; otherwise, <code>false</code>.</returns>
        public static bool IsApplicable(RenriVel.Storage.Application.ItemType conditionItemType, Storage.Application.ItemType itemType)
        {
            // Every bit of itemType must be present in the condition's types, and itemType must be
            // nonzero. Example: a condition for mail, note, schedule and contact applies to Mail,
            // but not to Mail combined with IndexedAttachment, and no condition applies to 0.
            return (conditionItemType & itemType) == itemType && itemType != 0;
        }

        /// <summary>
        /// Returns the folders a search is limited to, where null means no limit. CurrentFolder
        /// copies the active folders. CurrentFolderWithSubfolders adds each active folder's whole
        /// subtree without duplicates, up to 1000 folders, and when that cap is hit it sets
        /// maxReached and stops. Custom copies the selection, or gives null when the selection is
        /// empty.
        /// </summary>
        public static List<Folder> GetFoldersFromRestrictionType(
            FolderRestrictionType type, IEnumerable<Folder> activeFolders, 
            IEnumerable<Folder> customFolderSelection, Storage.Application.ItemType itemType, out bool maxReached)
        {
            maxReached = false;

            List<Folder> restrictedFolders;
            switch (type)
            {
                // Don't restrict folders
                case FolderRestrictionType.AllFolders:
                    // For indexed attachments, even an unrestricted search gets a list holding the
                    // global IndexedAttachment folder of Program.AccountManager; every other type
                    // gets null.
                    restrictedFolders = itemType == Storage.Application.ItemType.IndexedAttachment
                        ? new List<Folder>() { Program.AccountManager.GlobalFolders[Storage.Application.ItemType.IndexedAttachment] }
                        : null;
                    break;

                case FolderRestrictionType.CurrentFolder:
                    restrictedFolders = new List<Folder>();
                    restrictedFolders.AddRange(activeFolders);
                    break;

                case FolderRestrictionType.CurrentFolderWithSubfolders:
                    // The dictionary serves as a set, so a folder reached from more than one
                    // active folder is listed only once.
                    Dictionary<Folder, object> folders = new Dictionary<Folder, object>();

                    foreach (var activeFolder in activeFolders)
                    {
                        // Once the cap is hit, the remaining active folders are skipped, but the
                        // folders gathered so far are still returned.
                        if (!addSubfolders(folders, activeFolder, 1000))
                        {
                            maxReached = true;
                            break;
                        }
                    }

                    restrictedFolders = new List<Folder>(folders.Count);
                    restrictedFolders.AddRange(folders.Keys);
                    break;

                case FolderRestrictionType.Custom:
                    List<Folder> customSelection = new List<Folder>(customFolderSelection);

                    if (customSelection != null && customSelection.Count > 0)
                    {
                        restrictedFolders = new List<Folder>();
                        restrictedFolders.AddRange(customSelection);
                    }
                    else
                    {
                        restrictedFolders = null;
                    }

                    break;

                default:
                    throw new NotImplementedException()
                        .WithData(("type", type.ToString()));
            }

            return restrictedFolders;
        }

        /// <summary>
        /// Depth-first walk that adds root and then its subfolders. A folder already present is
        /// skipped along with its subtree, so no folder is walked twice. It returns false when
        /// adding a new folder would make the count exceed max, and that false unwinds the whole
        /// recursion. Example: with max 1000, the 1001st distinct folder returns false and is not
        /// added.
        /// </summary>
        private static bool addSubfolders(Dictionary<Folder, object> folders, Folder root, int max)
        {
            if (!folders.ContainsKey(root))
            {
                if (folders.Count == max)
                {
                    return false;
                }

                folders.Add(root, null);

                foreach (var subfolder in root.Subfolders)
                {
                    if (!addSubfolders(folders, subfolder, max))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // Whether this value is based on "en" or has English support in the UI
        private static string[] GetResourceWithFallback(string name, string backwardsCompatibility)
        {
            // Builds a word list from a semicolon-separated resource. The current culture's words
            // come first, then the English words and the fixed backwardsCompatibility words, each
            // added only if not already present. Nothing is cached, so every caller reads the
            // resources again.
            var values = new List<string>();
            values.AddRange(
                Resources.Storage.Query.TextConversion_base.ResourceManager.GetString(name, CultureChanger.Instance.CurrentCulture).Split(';'));
            // Union removes duplicates between the English words and backwardsCompatibility.
            // Contains then skips any word the current culture already supplied, and it compares
            // case-sensitively.
            foreach (var value in
                Resources.Storage.Query.TextConversion_base.ResourceManager.GetString(name, 
                    System.Globalization.CultureInfo.CreateSpecificCulture("en")).Split(';').Union(backwardsCompatibility.Split(';')))
            {
                if (!values.Contains(value))
                {
                    values.Add(value);
                }
            }

            return values.ToArray();
        }

        /// <summary>
        /// Gets a list of values for a leading "Yes" that shall be recognized during search.
        /// </summary>
        public static string[] ValuesYes
        {
            get
            {
                // The lock serializes the resource reads, and each get returns a new array. Its
                // first entry is the current culture's first yes word, which buildFlagSubquery
                // shows as a suggestion.
                lock (valuesLock)
                {
                    return GetResourceWithFallback("ValueList_SuggestionYes", "ja;si;да;evet");
                }
            }
        }

        /// <summary>
        /// Gets a list of values for a leading "No" that shall be recognized during search.
        /// </summary>
        public static string[] ValuesNo
        {
            get
            {
                // Same rules as ValuesYes. Its first entry is the no word that buildFlagSubquery
                // suggests.
                lock (valuesLock)
                {
                    return GetResourceWithFallback("ValueList_SuggestionNo", "nein;neen;nei;нет;nej;hayır");
                }
            }
        }

        // With importance, we want a real order
        /// <summary>
        /// Gets a list of values for a importance keys that shall be recognized during search.
        /// </summary>
        public static string[][] ValuesImportance
        {
            get
            {
                lock (valuesLock)
                {
                    // Index 0 is low, 1 is medium and 2 is high. buildImportanceSubquery casts the
                    // index to MailImportance, and CanonicalSearch maps indexes 0 and 1 to low and
                    // medium. Each get rebuilds all three lists and also stores them in
                    // valuesImportanceCache.
                    string[][] values = new string[][]
                    {
                        GetResourceWithFallback("ValueList_ImportanceLow", "niedrig;alacsony;bassa;laag;lav;низкая;låg;düşük"),
                        GetResourceWithFallback("ValueList_ImportanceMedium", "mittel;közepes;media;midden;средняя;mellan;orta"),
                        GetResourceWithFallback("ValueList_ImportanceHigh", "hoch;magas;alta;hoog;høy;высокая;hög;yüksek"),
                    };

                    valuesImportanceCache = values;
                    return values;
                }
            }
        }

        /// <summary>
        /// Splits text into raw runs of one kind each: text, quoted text, single whitespace
        /// characters, single commas and single colons, ended by an EOT token. Quotes are left out
        /// of the run text. A backslash is dropped before a quote, before a comma outside quotes,
        /// and before a colon outside quotes when names are parsed, so that the character is kept
        /// literally. With textOnly a colon is ordinary text. Each run records its source start and
        /// a PosIndex mapping of its characters.
        /// </summary>
        private static IEnumerable<LowlevelToken> LowlevelTokenize(string text, bool textOnly)
        {
            int pos = 0;
            int tokenPosition = 0;
            bool quoted = false;
            bool escaped = false;

            StringBuilder buffer = new StringBuilder();
            // posIndex starts with 0 and gains one entry per consumed source character: the buffer
            // length after that character. A skipped quote or backslash still adds an entry, so
            // the list length minus one always equals the run's source length.
            List<int> posIndex = new() { 0 };

            LowlevelTokenType currentToken = LowlevelTokenType.None;

            // pos runs one past the end, so the final pass can flush the last run and emit EOT.
            while (pos <= text.Length)
            {
                // lastToken is the kind of the run being built before this character is
                // classified.
                LowlevelTokenType lastToken = currentToken;
                bool append = true;
                // yield forces a flush even when the kind does not change. That keeps each comma,
                // colon and whitespace character a run of its own, and starts a new run at every
                // opening quote.
                bool yield = false;
                if (pos < text.Length)
                {
                    switch (text[pos])
                    {
                        case C_SEPARATOR:
                            if (quoted)
                            {
                                currentToken = LowlevelTokenType.QuotedText;
                            }
                            else
                            {
                                currentToken = LowlevelTokenType.Separator;
                                yield = true;
                            }
                            break;

                        case C_KEY_VALUE_SEPARATOR:
                            if (quoted)
                            {
                                currentToken = LowlevelTokenType.QuotedText;
                            }
                            else
                            {
                                if (textOnly)
                                {
                                    currentToken = LowlevelTokenType.Text;
                                }
                                else
                                {
                                    currentToken = LowlevelTokenType.KeyValueSeparator;
                                    yield = true;
                                }
                            }
                            break;

                        case C_ESCAPE:
                            // A backslash right after an escaping backslash is plain text. The
                            // pair keeps both characters, and the second backslash does not escape
                            // what follows.
                            if (escaped)
                            {
                                escaped = false;
                            }
                            else
                            {
                                // Escaping consumes the backslash: its posIndex entry is added
                                // here, and pos moves to the escaped character, which the shared
                                // code below appends. Inside quotes, commas and colons need no
                                // escape, so the backslash before them stays in the text.
                                if (pos + 1 < text.Length)
                                {
                                    switch (text[pos + 1])
                                    {
                                        case C_SEPARATOR:
                                            if (quoted) break;
                                            posIndex.Add(buffer.Length);
                                            pos++;
                                            break;

                                        case C_QUOTE:
                                            posIndex.Add(buffer.Length);
                                            pos++;
                                            break;

                                        case C_KEY_VALUE_SEPARATOR:
                                            if (textOnly || quoted) break;
                                            posIndex.Add(buffer.Length);
                                            pos++;
                                            break;

                                        case C_ESCAPE:
                                            escaped = true;
                                            break;
                                    }
                                }
                            }
                            // The backslash, or the character it escapes, joins the current text
                            // run or quoted run.
                            currentToken = quoted ? LowlevelTokenType.QuotedText : LowlevelTokenType.Text;
                            break;

                        case C_QUOTE:
                            // The quote character itself is never appended. An opening quote
                            // forces a new run, while a closing quote keeps the run open until a
                            // character of another kind arrives. Example: ab"c d" gives Text ab
                            // and QuotedText c d, and "x""y" gives two quoted runs because the
                            // second opening quote forces a flush.
                            append = false;
                            currentToken = LowlevelTokenType.QuotedText;
                            quoted = !quoted;
                            yield = quoted;
                            break;

                        default:
                            if (quoted)
                            {
                                currentToken = LowlevelTokenType.QuotedText;
                            }
                            else
                            {
                                // Outside quotes, each whitespace character becomes a run of its
                                // own; inside quotes, whitespace is part of the quoted text.
                                if (Char.IsWhiteSpace(text[pos]))
                                {
                                    currentToken = LowlevelTokenType.Whitespace;
                                    yield = true;
                                }
                                else
                                {
                                    currentToken = LowlevelTokenType.Text;
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // At the end position no character is read. EOT differs from every run kind,
                    // so any pending run is flushed below.
                    currentToken = LowlevelTokenType.EOT;
                }

                // A run is closed when its kind changes or yield is set. None before the first
                // character keeps an empty leading run from being emitted. tokenPosition becomes
                // pos, the start of the next run.
                if (lastToken != LowlevelTokenType.None && (yield || currentToken != lastToken))
                {
                    // The token gets a copy of posIndex, because the list is trimmed back to its
                    // leading 0 and reused for the next run.
                    yield return new LowlevelToken(lastToken, buffer.ToString(), new List<int>(posIndex), tokenPosition);
                    posIndex.RemoveRange(1, posIndex.Count - 1);
                    buffer.Length = 0;
                    tokenPosition = pos;
                }
                // The EOT token always has empty text, because any pending run was flushed just
                // above; for empty input it is the only token.
                if (currentToken == LowlevelTokenType.EOT)
                {
                    yield return new LowlevelToken(currentToken, buffer.ToString(), new List<int>(posIndex), tokenPosition);
                    yield break;
                }
                else
                {
                    if (append)
                    {
                        buffer.Append(text[pos]);
                    }

                    posIndex.Add(buffer.Length);
                    pos++;
                }
            }
        }

        /// <summary>
        /// One raw run: its kind, its text without quotes or consumed backslashes, its source
        /// start, and PosIndex, which is handed out read-only for BuildToken and GetTokenPosition
        /// to read.
        /// </summary>
        private class LowlevelToken
        {
            public LowlevelToken(LowlevelTokenType lowType, string text, List<int> posIndex, int position)
            {
                this.lowType = lowType;
                this.text = text;
                this.posIndex = posIndex;
                this.position = position;
            }

            private LowlevelTokenType lowType;
            public LowlevelTokenType LowType => lowType;

            private string text;
            public string Text => text;

            private List<int> posIndex;
            public IList<int> PosIndex => posIndex.AsReadOnly();

            private int position;
            public int Position => position;

            public override string ToString()
            {
                return string.Format("{0} = {1}, {2} = {3}", "LowType", LowType, "Text", Text);
            }
        }

        /// <summary>
        /// Holds one group of names with the value tokens that follow them. Deconstruct lets
        /// callers write foreach (var (keys, tokens) in pairs).
        /// </summary>
        public class ConditionKeysValuesPair
        {
            public string[] Keys { get; private set; }

            public Token[] Values { get; private set; }

            public ConditionKeysValuesPair(string[] keys, Token[] tokens)
            {
                Keys = keys;
                Values = tokens;
            }

            public void Deconstruct(out string[] keys, out Token[] tokens)
            {
                keys = Keys;
                tokens = Values;
            }
        }


        /// <summary>
        /// Colons are plain text here, so no names are recognized and every word becomes a value.
        /// </summary>
        public static List<Token> TokenizeText(string text)
        {
            return Tokenize(text, true);
        }

        /// <summary>
        /// Colons separate names from values here, as needed for name:value search text.
        /// </summary>
        public static List<Token> TokenizeSearch(string text)
        {
            return Tokenize(text, false);
        }

        /// <summary>
        /// Classifies raw runs into Name, Value, QuotedValue, separator and Whitespace tokens by
        /// reading them right to left. Text is a name only if a colon follows it, and reading
        /// backwards meets the colon first. reverseTokenList gathers the runs of the token being
        /// built in reverse order, and BuildToken restores source order. Whitespace tokens, often
        /// empty ones, are emitted between the others. The result is reversed at the end to give
        /// source order.
        /// </summary>
        public static List<Token> Tokenize(string text, bool textOnly)
        {
            List<LowlevelToken> tokens = new List<LowlevelToken>(LowlevelTokenize(text, textOnly));
            List<Token> result = new List<Token>();
            List<LowlevelToken> reverseTokenList = new List<LowlevelToken>();

            // The rightmost run can only belong to a value, so scanning starts in ExpectedValue.
            TokenizerStates state = TokenizerStates.ExpectedValue;
            // The EOT from LowlevelTokenize is dropped and, after reversing, replaced by a
            // synthetic EOT at position 0, so the machine finishes after the leftmost run. The
            // removal always has something to remove, because LowlevelTokenize always ends with
            // EOT.
            tokens.RemoveAt(tokens.Count - 1);
            tokens.Reverse();
            tokens.Add(new LowlevelToken(LowlevelTokenType.EOT, string.Empty, new List<int> { 0 }, 0));

            foreach (LowlevelToken lowlevelToken in tokens)
            {
                switch (state)
                {
                    case TokenizerStates.ExpectedValue:
                        switch (lowlevelToken.LowType)
                        {
                            case LowlevelTokenType.KeyValueSeparator:
                                // A colon on the right of whatever comes next means the text to
                                // its left is a name list. Pending whitespace is flushed first as
                                // its own token.
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                result.Add(BuildToken(TokenType.NameValueSeparator, reverseTokenList, lowlevelToken.Position));
                                reverseTokenList.Clear();
                                state = TokenizerStates.ExpectedName;
                                break;

                            case LowlevelTokenType.QuotedText:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.QuotedTextValue;
                                break;

                            case LowlevelTokenType.Separator:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                result.Add(BuildToken(TokenType.ValueSeparator, reverseTokenList, lowlevelToken.Position));
                                reverseTokenList.Clear();
                                break;

                            case LowlevelTokenType.Text:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.TextValue;
                                break;

                            // Whitespace is held until the next run decides which token it belongs
                            // to.
                            case LowlevelTokenType.Whitespace:
                                reverseTokenList.Add(lowlevelToken);
                                break;

                            case LowlevelTokenType.EOT:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                break;

                            default:
                                throw new NotImplementedException()
                                    .WithData(("state", state.ToString()), ("currentToken", lowlevelToken.ToString()));
                        }
                        break;

                    // Text and whitespace keep accumulating, so unquoted words separated by spaces
                    // form one value until a colon, comma, quote or the start of input. Example:
                    // from:x foo gives the single value x foo for from.
                    case TokenizerStates.TextValue:
                        switch (lowlevelToken.LowType)
                        {
                            case LowlevelTokenType.KeyValueSeparator:
                                // Whitespace at the end of the reverse list lies to the left of
                                // the value in the source. It is split off, so the value has no
                                // leading whitespace and the gap becomes its own Whitespace token.
                                int subPosition = reverseTokenList.Count;
                                while (subPosition > 0 && reverseTokenList[subPosition - 1].LowType == LowlevelTokenType.Whitespace)
                                {
                                    subPosition--;
                                }

                                List<LowlevelToken> sublist = reverseTokenList.GetRange(0, subPosition);
                                result.Add(BuildToken(TokenType.Value, sublist, GetTokenPosition(sublist, lowlevelToken)));
                                sublist = reverseTokenList.Count > subPosition ? reverseTokenList.GetRange(subPosition, reverseTokenList.Count - subPosition) : new List<LowlevelToken>();
                                result.Add(BuildToken(TokenType.Whitespace, sublist, GetTokenPosition(sublist, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                result.Add(BuildToken(TokenType.NameValueSeparator, reverseTokenList, lowlevelToken.Position));
                                reverseTokenList.Clear();
                                state = TokenizerStates.ExpectedName;
                                break;

                            case LowlevelTokenType.QuotedText:
                                subPosition = reverseTokenList.Count;
                                while (subPosition > 0 && reverseTokenList[subPosition - 1].LowType == LowlevelTokenType.Whitespace)
                                {
                                    subPosition--;
                                }

                                sublist = reverseTokenList.GetRange(0, subPosition);
                                result.Add(BuildToken(TokenType.Value, sublist, GetTokenPosition(sublist, lowlevelToken)));
                                sublist = reverseTokenList.Count > subPosition ? reverseTokenList.GetRange(subPosition, reverseTokenList.Count - subPosition) : new List<LowlevelToken>();
                                result.Add(BuildToken(TokenType.Whitespace, sublist, GetTokenPosition(sublist, lowlevelToken)));
                                reverseTokenList.Clear();
                                // A quoted run directly left of a text value gets a synthetic
                                // empty separator, so "a"b yields two values as if a comma stood
                                // between them. The separator's position is the end of the quoted
                                // run: for "a" at 0 that is 0 plus three consumed characters,
                                // which is 3.
                                reverseTokenList.Add(new LowlevelToken(LowlevelTokenType.Separator, string.Empty, new List<int>(), GetTokenPosition(null, lowlevelToken)));
                                result.Add(BuildToken(TokenType.ValueSeparator, reverseTokenList, reverseTokenList[0].Position));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.QuotedTextValue;
                                break;

                            // A comma ends the value and returns to ExpectedValue, because a name
                            // can only stand right before a colon.
                            case LowlevelTokenType.Separator:
                                subPosition = reverseTokenList.Count;
                                while (subPosition > 0 && reverseTokenList[subPosition - 1].LowType == LowlevelTokenType.Whitespace)
                                {
                                    subPosition--;
                                }

                                sublist = reverseTokenList.GetRange(0, subPosition);
                                result.Add(BuildToken(TokenType.Value, sublist, GetTokenPosition(sublist, lowlevelToken)));
                                sublist = reverseTokenList.Count > subPosition ? reverseTokenList.GetRange(subPosition, reverseTokenList.Count - subPosition) : new List<LowlevelToken>();
                                result.Add(BuildToken(TokenType.Whitespace, sublist, GetTokenPosition(sublist, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                result.Add(BuildToken(TokenType.ValueSeparator, reverseTokenList, lowlevelToken.Position));
                                reverseTokenList.Clear();
                                state = TokenizerStates.ExpectedValue;
                                break;

                            case LowlevelTokenType.Text:
                                reverseTokenList.Add(lowlevelToken);
                                break;

                            case LowlevelTokenType.Whitespace:
                                reverseTokenList.Add(lowlevelToken);
                                break;

                            case LowlevelTokenType.EOT:
                                subPosition = reverseTokenList.Count;
                                while (subPosition > 0 && reverseTokenList[subPosition - 1].LowType == LowlevelTokenType.Whitespace)
                                {
                                    subPosition--;
                                }

                                sublist = reverseTokenList.GetRange(0, subPosition);
                                result.Add(BuildToken(TokenType.Value, sublist, GetTokenPosition(sublist, lowlevelToken)));
                                sublist = reverseTokenList.Count > subPosition ? reverseTokenList.GetRange(subPosition, reverseTokenList.Count - subPosition) : new List<LowlevelToken>();
                                result.Add(BuildToken(TokenType.Whitespace, sublist, GetTokenPosition(sublist, lowlevelToken)));
                                reverseTokenList.Clear();
                                break;

                            default:
                                throw new NotImplementedException()
                                    .WithData(("state", state.ToString()), ("currentToken", lowlevelToken.ToString()));
                        }
                        break;

                    // A quoted run is always a complete value, so whatever run comes next emits
                    // it. Another quoted run or text to its left starts a new value, and
                    // whitespace leads back to ExpectedValue.
                    case TokenizerStates.QuotedTextValue:
                        switch (lowlevelToken.LowType)
                        {
                            case LowlevelTokenType.KeyValueSeparator:
                                result.Add(BuildToken(TokenType.QuotedValue, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                result.Add(BuildToken(TokenType.NameValueSeparator, reverseTokenList, lowlevelToken.Position));
                                reverseTokenList.Clear();
                                state = TokenizerStates.ExpectedName;
                                break;

                            case LowlevelTokenType.QuotedText:
                                result.Add(BuildToken(TokenType.QuotedValue, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                // Two quoted runs side by side get the same synthetic empty
                                // separator, so "a""b" yields two values.
                                reverseTokenList.Add(new LowlevelToken(LowlevelTokenType.Separator, string.Empty, new List<int>(), GetTokenPosition(null, lowlevelToken)));
                                result.Add(BuildToken(TokenType.ValueSeparator, reverseTokenList, reverseTokenList[0].Position));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.QuotedTextValue;
                                break;

                            case LowlevelTokenType.Separator:
                                result.Add(BuildToken(TokenType.QuotedValue, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                result.Add(BuildToken(TokenType.ValueSeparator, reverseTokenList, lowlevelToken.Position));
                                reverseTokenList.Clear();
                                state = TokenizerStates.ExpectedValue;
                                break;

                            case LowlevelTokenType.Text:
                                result.Add(BuildToken(TokenType.QuotedValue, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.TextValue;
                                break;

                            case LowlevelTokenType.Whitespace:
                                result.Add(BuildToken(TokenType.QuotedValue, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.ExpectedValue;
                                break;

                            case LowlevelTokenType.EOT:
                                result.Add(BuildToken(TokenType.QuotedValue, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                break;

                            default:
                                throw new NotImplementedException()
                                    .WithData(("state", state.ToString()), ("currentToken", lowlevelToken.ToString()));
                        }
                        break;

                    // Reached just after a colon while reading leftwards. Text or quoted text
                    // becomes a name, a comma adds another name to the same list, one whitespace
                    // character may stand between name and colon, and another colon emits another
                    // NameValueSeparator.
                    case TokenizerStates.ExpectedName:
                        switch (lowlevelToken.LowType)
                        {
                            case LowlevelTokenType.KeyValueSeparator:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                result.Add(BuildToken(TokenType.NameValueSeparator, reverseTokenList, lowlevelToken.Position));
                                reverseTokenList.Clear();
                                break;

                            case LowlevelTokenType.QuotedText:
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.Name;
                                break;

                            case LowlevelTokenType.Separator:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                result.Add(BuildToken(TokenType.NameSeparator, reverseTokenList, lowlevelToken.Position));
                                reverseTokenList.Clear();
                                state = TokenizerStates.ExpectedName;
                                break;

                            case LowlevelTokenType.Text:
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.Name;
                                break;

                            case LowlevelTokenType.Whitespace:
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.AfterNameWhitespace;
                                break;

                            case LowlevelTokenType.EOT:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                break;

                            default:
                                throw new NotImplementedException()
                                    .WithData(("state", state.ToString()), ("currentToken", lowlevelToken.ToString()));
                        }
                        break;

                    // One whitespace character was seen left of a colon. Text or quoted text here
                    // is still a name, as in from :x. A second whitespace character gives up on a
                    // name and returns to ExpectedValue, so with two spaces from and x both end up
                    // as values with no name.
                    case TokenizerStates.AfterNameWhitespace:
                        switch (lowlevelToken.LowType)
                        {
                            case LowlevelTokenType.KeyValueSeparator:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                result.Add(BuildToken(TokenType.NameValueSeparator, reverseTokenList, lowlevelToken.Position));
                                reverseTokenList.Clear();
                                state = TokenizerStates.ExpectedName;
                                break;

                            case LowlevelTokenType.QuotedText:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.Name;
                                break;

                            case LowlevelTokenType.Separator:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                result.Add(BuildToken(TokenType.NameSeparator, reverseTokenList, lowlevelToken.Position));
                                reverseTokenList.Clear();
                                state = TokenizerStates.ExpectedName;
                                break;

                            case LowlevelTokenType.Text:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.Name;
                                break;

                            case LowlevelTokenType.Whitespace:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.ExpectedValue;
                                break;

                            case LowlevelTokenType.EOT:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                break;

                            default:
                                throw new NotImplementedException()
                                    .WithData(("state", state.ToString()), ("currentToken", lowlevelToken.ToString()));
                        }
                        break;

                    // A name is closed by whatever lies to its left. A colon, as in a:b:c, makes a
                    // another name before b. Text or a quoted run directly to the left becomes a
                    // value with an empty whitespace gap, a comma continues the name list, and
                    // whitespace moves on to BeforeNameWhitespace.
                    case TokenizerStates.Name:
                        switch (lowlevelToken.LowType)
                        {
                            case LowlevelTokenType.KeyValueSeparator:
                                result.Add(BuildToken(TokenType.Name, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                result.Add(BuildToken(TokenType.NameValueSeparator, reverseTokenList, lowlevelToken.Position));
                                reverseTokenList.Clear();
                                state = TokenizerStates.ExpectedName;
                                break;

                            case LowlevelTokenType.QuotedText:
                                result.Add(BuildToken(TokenType.Name, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                // The empty Whitespace token stands for the gap that is missing
                                // between the adjacent value and the name.
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.QuotedTextValue;
                                break;

                            case LowlevelTokenType.Separator:
                                result.Add(BuildToken(TokenType.Name, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                result.Add(BuildToken(TokenType.NameSeparator, reverseTokenList, lowlevelToken.Position));
                                reverseTokenList.Clear();
                                state = TokenizerStates.ExpectedName;
                                break;

                            case LowlevelTokenType.Text:
                                result.Add(BuildToken(TokenType.Name, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.TextValue;
                                break;

                            case LowlevelTokenType.Whitespace:
                                result.Add(BuildToken(TokenType.Name, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.BeforeNameWhitespace;
                                break;

                            case LowlevelTokenType.EOT:
                                result.Add(BuildToken(TokenType.Name, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                break;

                            default:
                                throw new NotImplementedException()
                                    .WithData(("state", state.ToString()), ("currentToken", lowlevelToken.ToString()));
                        }
                        break;

                    // Whitespace lies left of a name. Text or quoted text here is the previous
                    // pair's value, a comma keeps collecting names so to, cc:x names both, a colon
                    // starts another name list, and a second whitespace character returns to
                    // ExpectedValue.
                    case TokenizerStates.BeforeNameWhitespace:
                        switch (lowlevelToken.LowType)
                        {
                            case LowlevelTokenType.KeyValueSeparator:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                result.Add(BuildToken(TokenType.NameValueSeparator, reverseTokenList, lowlevelToken.Position));
                                reverseTokenList.Clear();
                                state = TokenizerStates.ExpectedName;
                                break;

                            case LowlevelTokenType.QuotedText:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.QuotedTextValue;
                                break;

                            case LowlevelTokenType.Separator:
                                // The comma here emits no NameSeparator token;
                                // TokensToKeysValuesPairs groups the names without one.
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                state = TokenizerStates.ExpectedName;
                                break;

                            case LowlevelTokenType.Text:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.TextValue;
                                break;

                            case LowlevelTokenType.Whitespace:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                reverseTokenList.Add(lowlevelToken);
                                state = TokenizerStates.ExpectedValue;
                                break;

                            case LowlevelTokenType.EOT:
                                result.Add(BuildToken(TokenType.Whitespace, reverseTokenList, GetTokenPosition(reverseTokenList, lowlevelToken)));
                                reverseTokenList.Clear();
                                break;

                            default:
                                throw new NotImplementedException()
                                    .WithData(("state", state.ToString()), ("currentToken", lowlevelToken.ToString()));
                        }
                        break;

                    default:
                        throw new NotImplementedException()
                            .WithData(("state", state.ToString()));
                }
            }

            // Tokens were appended right to left; reversing gives callers source order.
            result.Reverse();
            return result;
        }

        /// <summary>
        /// Start position of the token being built: the last entry of the reverse list is its
        /// leftmost run. When the list is empty, the token is empty and sits right after
        /// currentToken, the run to its left, at that run's start plus its source length, which is
        /// its PosIndex count minus one. Example: a left run starting at 4 that consumed 3
        /// characters puts the empty token at 7.
        /// </summary>
        private static int GetTokenPosition(List<LowlevelToken> reverseTokenList, LowlevelToken currentToken)
        {
            if (reverseTokenList != null && reverseTokenList.Count > 0)
            {
                return reverseTokenList[reverseTokenList.Count - 1].Position;
            }
            else if (currentToken != null)
            {
                return currentToken.Position + currentToken.PosIndex.Count - 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// None only marks the state before the first character and is never emitted as a token.
        /// </summary>
        private enum LowlevelTokenType
        {
            None,
            Text,
            QuotedText,
            Whitespace,
            Separator,
            KeyValueSeparator,
            EOT
        }

        /// <summary>
        /// States of the right-to-left reader in Tokenize. Each names what the next run to the left
        /// is expected to belong to.
        /// </summary>
        private enum TokenizerStates
        {
            ExpectedValue,
            TextValue,
            QuotedTextValue,
            ExpectedName,
            Name,
            AfterNameWhitespace,
            BeforeNameWhitespace
        }

        /// <summary>
        /// Reverses the list in place into source order, trims whole whitespace runs from both ends
        /// and joins the text of the remaining runs; callers clear the list right afterwards.
        /// posIndex keeps one entry per source character: inner runs map to their offsets in the
        /// joined text, and trimmed runs map to the current edge. Example: runs ab and a space give
        /// text ab with posIndex 0, 1, 2, 2. A list of only whitespace gives an empty value.
        /// </summary>
        private static Token BuildToken(TokenType type, List<LowlevelToken> reverseTokenList, int position)
        {
            reverseTokenList.Reverse();
            StringBuilder buffer = new StringBuilder();
            List<int> posIndex = new() { 0 };
            int from = 0;
            while (from < reverseTokenList.Count)
            {
                if (reverseTokenList[from].LowType != LowlevelTokenType.Whitespace)
                {
                    break;
                }
                from++;
            }
            int to = reverseTokenList.Count;
            while (to > from)
            {
                if (reverseTokenList[to - 1].LowType != LowlevelTokenType.Whitespace)
                {
                    break;
                }

                to--;
            }

            for (int i = 0; i < reverseTokenList.Count; i++)
            {
                var reverseToken = reverseTokenList[i];
                if (i >= from && i < to)
                {
                    for (int j = 1; j < reverseToken.PosIndex.Count; j++)
                    {
                        posIndex.Add(buffer.Length + reverseToken.PosIndex[j]);
                    }
                    buffer.Append(reverseToken.Text);
                }
                else
                {
                    for (int j = 1; j < reverseToken.PosIndex.Count; j++)
                    {
                        posIndex.Add(buffer.Length);
                    }
                }
            }
            return new Token(type, buffer.ToString(), position, posIndex);
        }

        /// <summary>
        /// Converts an input text into the es canonical representation
        /// </summary>
        /// <param name="text">The text that shall be processed</param>
        /// <returns>The input text presented in the canonical representation</returns>
        public static string CanonicalSearch(string text, Storage.Application.ItemType itemType, string defaultCondition = null)
        {
            // Re-renders search text in a normalized form. Each pair is written as its names
            // joined by commas and a colon, followed by its values, with a space before every
            // later named pair. Example: to,cc: alice becomes to,cc:alice. The condition is
            // resolved only to read its ValueType, so unknown names throw here just as in
            // StringToQuery.
            var pairs = TokensToKeysValuesPairs(Tokenize(text, false)).ToList();
            
            StringBuilder builder = new();
            foreach (var (keys, tokens) in pairs)
            {
                if (keys.Length != 0)
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(' ');
                    }

                    builder.Append(String.Join(",", keys) + ":");
                }
                else
                {
                    // A pair without names gets the default name written in front when one is
                    // given, and otherwise its values are written bare. No space is added before
                    // such a pair.
                    if(defaultCondition != null)
                    {
                        builder.Append(defaultCondition + ":");
                    }
                }

                var condition = GetComposedConditionByKey(keys, itemType, defaultCondition);

                // notFirst stays true until the first value is written, and every value written
                // while it is false gets a comma in front.
                bool notFirst = true;
                if (condition.ValueType == ConditionValueType.Flag)
                {
                    foreach (var token in tokens)
                    {
                        // Only the first value is read. Any word not found in ValuesYes is written
                        // as no.
                        if (arrayContainsInvariant(ValuesYes, token.Value))
                        {
                            builder.Append("yes");
                        }
                        else
                        {
                            builder.Append("no");
                        }
                        break;
                    }
                }
                else if (condition.ValueType == ConditionValueType.Importance)
                {
                    foreach (var token in tokens)
                    {
                        if (!notFirst)
                        {
                            builder.Append(',');
                        }
                        // Values are matched against the low and medium lists, and anything else
                        // is written as high, whereas buildImportanceSubquery throws on unknown
                        // words.
                        if (arrayContainsInvariant(ValuesImportance[0], token.Value))
                        {
                            builder.Append("low");
                        }
                        else if (arrayContainsInvariant(ValuesImportance[1], token.Value))
                        {
                            builder.Append("medium");
                        }
                        else
                        {
                            builder.Append("high");
                        }
                        notFirst= false;
                    }
                }
                else
                {
                    foreach (var token in tokens)
                    {
                        if (!notFirst)
                        {
                            builder.Append(',');
                        }
                        if (token.Type == TokenType.QuotedValue)
                        {
                            // One quote character goes on each side; only the inner quotes are
                            // escaped, and unquoted values also get commas and colons escaped.
                            builder.Append(@""""+escapeText(token.Value, true, false)+@"""");
                        }
                        else
                        {
                            builder.Append(escapeText(token.Value, false, false));
                        }
                        notFirst = false;
                    }
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Gets a <see cref="IComposedConditionItem"/> for a specified search key.
        /// </summary>
        /// <param name="keys">The key which shall be resolved.</param>
        /// <param name="type">The <see cref="RenriVel.Storage.Application.ItemType"/> the condition must match.</param>
        /// <returns>The condition with the specified key.</returns>
        public static IComposedConditionItem GetComposedConditionByKey(IEnumerable<string> keys, Storage.Application.ItemType type)
        {
            // A null default makes an empty name list resolve to text.
            return GetComposedConditionByKey(keys, type, null);
        }

        /// <summary>
        /// Gets a <see cref="IComposedConditionItem"/> for a specified search key.
        /// </summary>
        /// <param name="keys">The key which shall be resolved.</param>
        /// <param name="type">The <see cref="RenriVel.Storage.Application.ItemType"/> the condition must match.</param>
        /// <param name="defaultCondition">The key to use when keys are not provided.</param>
        /// <returns>The condition with the specified key.</returns>
        public static IComposedConditionItem GetComposedConditionByKey(IEnumerable<string> keys, Storage.Application.ItemType type, string defaultCondition)
        {
            // Each name is looked up first as a composed condition that applies to the type, such
            // as text, and then as a single condition. One name returns its condition as it is;
            // several names are flattened into their items and recomposed. Example: on mail, email
            // finds no applicable composed entry, since that one is for contacts, so it resolves
            // to the single email condition.
            List<ConditionItem> list = new List<ConditionItem>();
            IComposedConditionItem result = null;

            int count = 0;

            foreach (var key in keys)
            {
                count++;
                var composed = GetCachedComposedCondition(key, type);
                if (composed != null)
                {
                    result = composed;
                    foreach (var condItem in composed)
                    {
                        list.Add(condItem);
                    }
                    continue;
                }

                // A name that is neither composed nor single throws TextConversionKeyException
                // here, which aborts the whole query.
                var conditionItem = GetConditionByKey(key, type);

                result = conditionItem;
                list.Add(conditionItem);
            }

            // With no names, the lookup is retried with defaultCondition split at commas, or with
            // text. Each split name either adds items or throws, so the retry never meets an empty
            // list again.
            if (list.Count == 0)
            {
                return GetComposedConditionByKey(defaultCondition?.Split(',') ?? new string[] { "text" }, type);
            }

            // count counts names, not items, so a single composed name such as text returns the
            // composed object itself and is not recomposed from its items.
            if (count == 1)
            {
                return result;
            }
            else
            {
                return composeComposedCondition(list, type);
            }
        }

        /// <summary>
        /// Resolves pairs of database key and flag, each of which must match exactly, and composes
        /// them. An empty input throws ArgumentException in composeComposedCondition, and an
        /// unknown pair throws KeyNotFoundException.
        /// </summary>
        public static IComposedConditionItem GetComposedConditionByKeyDB(IEnumerable<KeyValuePair<string, ulong>> keys, Storage.Application.ItemType type)
        {
            List<ConditionItem> list = new List<ConditionItem>();
            foreach (KeyValuePair<string, ulong> key in keys)
            {
                list.Add(GetConditionByKeyDB(key.Key, type, key.Value));
            }

            return composeComposedCondition(list, type);
        }

        /// <summary>
        /// Rebuilds a composition from a flat item list. At each position it substitutes the
        /// longest cached composed condition for the type whose items appear there in order, and
        /// only matches of two or more items replace anything. Example on mail: subject, body, to
        /// becomes content followed by to, because content holds subject and body, while the
        /// five-item text entry fails at to. A single result is returned on its own.
        /// </summary>
        private static IComposedConditionItem composeComposedCondition(List<ConditionItem> list, Storage.Application.ItemType type)
        {
            if (list.Count == 0)
            {
                throw new ArgumentException(RenriVel.Resources.Storage.Query.TextConversion_base.ExceptionAtLeastOneCondition);
            }

            if (list.Count == 1)
            {
                return list[0];
            }

            // Compose into condition items that can be searched/replaced both by single ConditionItem objects and ComposedConditionItem objects
            List<IComposedConditionItem> composedList = new List<IComposedConditionItem>();
            // i advances by the length of the chosen match, or by one for an item that no composed
            // condition covers.
            for (int i = 0; i < list.Count; )
            {
                int maxLength = 1;
                IComposedConditionItem localMax = null;

                foreach (IComposedConditionItem composedCondition in GetCachedComposedConditions(type))
                {
                    int composedPos = 0;
                    bool match = true;

                    foreach (var conditionItem in composedCondition)
                    {
                        // composedPos counts the items matched so far; running past the end of the
                        // list counts as a mismatch.
                        if ((i + composedPos >= list.Count) || !list[i + composedPos++].Equals(conditionItem))
                        {
                            match = false;
                            break;
                        }
                    }
                    // On equal lengths, the first composed condition found in cache order is kept.
                    if (match && composedPos > maxLength)
                    {
                        maxLength = composedPos;
                        localMax = composedCondition;
                    }
                }

                if (localMax != null)
                {
                    composedList.Add(localMax);
                    i += maxLength;
                }
                else
                {
                    composedList.Add(list[i++]);
                }
            }

            if (composedList.Count == 1)
            {
                return composedList[0];
            }

            var result = new ComposedConditionItem(composedList, false, null, null);

            // The assembled composition must share at least one item type with type; otherwise its
            // keys are reported in a TextConversionKeyException.
            if ((result.ItemType & type) != 0)
            {
                return result;
            }
            else
            {
                var resultKeys = new List<string>(result.Keys);

                throw new TextConversionKeyException(
                    string.Format(RenriVel.Resources.Storage.Query.TextConversion_base.ExceptionCannotCreateComposedConditionWithType,
                        string.Join(",", resultKeys), type));
            }
        }

        /// <summary>
        /// Gets a <see cref="ConditionItem"/> for a specified search key.
        /// </summary>
        /// <param name="key">The key which shall be resolved.</param>
        /// <param name="type">The <see cref="RenriVel.Storage.Application.ItemType"/> the condition must match.</param>
        /// <returns>The condition with the specified key.</returns>
        public static ConditionItem GetConditionByKey(string key, Storage.Application.ItemType type)
        {
            // Returns the first entry in Conditions order whose types overlap type and whose Key
            // equals key, ignoring case in the current culture. That order decides between entries
            // sharing a key, such as flag for mail and for schedule when type includes both.
            // IsActive is not checked, so inactive entries still resolve when typed.
            foreach (ConditionItem item in Conditions)
            {
                if ((item.ItemType & type) != 0)
                {
                    if (String.Compare(item.Key, key, true) == 0)
                    {
                        return item;
                    }
                }
            }

            throw new TextConversionKeyException(
                string.Format(RenriVel.Resources.Storage.Query.TextConversion_base.ExceptionUnknownConditionKey, key));
        }

        /// <summary>
        /// Gets a <see cref="ConditionItem"/> for a specified database key.
        /// </summary>
        /// <param name="keyDB">The database key which shall be resolved.</param>
        /// <param name="type">The <see cref="RenriVel.Storage.Application.ItemType"/> the condition must match.</param>
        /// <returns>The condition with the specified database key.</returns>
        public static ConditionItem GetConditionByKeyDB(string keyDB, Storage.Application.ItemType type, ulong tag)
        {
            // Needs an exact flag match and a condition whose types include all of type. Several
            // entries share one KeyDB, such as flags or birthday, and the flag tells them apart.
            // Failure raises KeyNotFoundException, which lies outside the TextConversionException
            // family.
            foreach (ConditionItem item in Conditions)
            {
                if (item.Flag == tag && (item.ItemType & type) == type && type != 0)
                {
                    if (String.Compare(item.KeyDB, keyDB, true) == 0)
                    {
                        return item;
                    }
                }
            }

            throw new KeyNotFoundException(
                string.Format(RenriVel.Resources.Storage.Query.TextConversion_base.ExceptionUnknownConditionDatabaseKey, keyDB));
        }

        /// <summary>
        /// Gets a list of all defined <see cref="ConditionItem"/>s which are applicable to folders of the given type.
        /// </summary>
        /// <param name="type">The item type to obtain the appropriate conditions for.</param>
        /// <returns>The <see cref="ConditionItem"/>s which are applicable to folders of the given type.</returns>
        public static IEnumerable<IComposedConditionItem> GetApplicableConditions(Storage.Application.ItemType type)
        {
            // Composed conditions whose types cover all of type come first, then the active single
            // conditions that IsApplicable accepts; type 0 therefore gets no single conditions.
            foreach (var item in GetCachedComposedConditions(type))
            {
                yield return item;
            }

            foreach (ConditionItem item in Conditions)
            {
                if (IsApplicable(item, type) && item.IsActive)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// valuesLock serializes the localized word lists, and conditionsLock and
        /// composedConditionLock guard their caches. initCachedComposedCondition reaches
        /// conditionsLock through GetConditionByKey while holding composedConditionLock, so the
        /// nesting order is composed first, then conditions; ClearCachedValues takes the two locks
        /// one after another, never nested.
        /// </summary>
        private static object staticLock = new();
        private static object valuesLock = new();
        private static string[][] valuesImportanceCache = null;
        private static IList<ConditionItem> conditionsCache = null;
        private static object conditionsLock = new();
        private static Dictionary<string, List<ComposedConditionItem>> composedConditionCache = null;
        private static object composedConditionLock = new();

        /// <summary>
        /// Gets the collection of conditions in conjunction with their string keys.
        /// </summary>
        /// <value>
        /// The <see cref="IList{ConditionItem}"/> your are looking for.
        /// </value>
        public static IList<ConditionItem> Conditions
        {
            get
            {
                // Built once under conditionsLock and read-only afterwards; the localized names
                // and descriptions are captured at build time. Entry order matters because
                // GetConditionByKey returns the first match. The second constructor argument is
                // the field key that BuildStringSubquery and BuildDateSubquery switch on, and the
                // third is the Key matched by GetConditionByKey, as the lookups in
                // initCachedComposedCondition show. Text entries with an empty field key are the
                // mail address conditions handled by BuildMailSubquery.
                lock (conditionsLock)
                {
                    if (conditionsCache == null)
                    {
                        // Date entries pass a DateConditionValueSubType as the flag, plus a final
                        // parameter tag in which BuildDateSubquery tests the Inclusive bit; the
                        // day variants of birthday and anniversary use the DayOfYear subtypes.
                        // Size entries use flag 0 for larger and a nonzero flag for smaller. Flag
                        // entries store the ItemFlags bit to test. Mail uses the date field for
                        // before and after, while schedules use startUtc for before and endUtc for
                        // after.
                        conditionsCache = new List<ConditionItem>()
                        {
                            new ConditionItem(true, "subject", "subject", Resources.Storage.Query.TextConversion_base.NameSubject,
                                Resources.Storage.Query.TextConversion_base.DescriptionSubject,
                                Storage.Application.ItemType.Mail, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "body", "body", Resources.Storage.Query.TextConversion_base.NameBody,
                                Resources.Storage.Query.TextConversion_base.DescriptionBody, 
                                Storage.Application.ItemType.Mail, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "summary", "summary", Resources.Storage.Query.TextConversion_base.NameSummary,
                                Resources.Storage.Query.TextConversion_base.DescriptionSummary, 
                                Storage.Application.ItemType.Schedule, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "description", "description",
                                Resources.Storage.Query.TextConversion_base.NameDescriptionEventTask, Resources.Storage.Query.TextConversion_base.DescriptionDescriptionEventTask, 
                                Storage.Application.ItemType.Schedule, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "location", "location", Resources.Storage.Query.TextConversion_base.NameLocationEventTask, Resources.Storage.Query.TextConversion_base.DescriptionLocationEventTask, 
                                Storage.Application.ItemType.Schedule, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "attachmentContent", "attachmentContent", Resources.Storage.Query.TextConversion_base.NameAttachmentContent,
                                Resources.Storage.Query.TextConversion_base.DescriptionAttachmentContent,
                                Storage.Application.ItemType.Mail, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "attachmentName", "attachmentName", Resources.Storage.Query.TextConversion_base.NameFilename,
                                Resources.Storage.Query.TextConversion_base.DescriptionFilename,
                                Storage.Application.ItemType.Mail, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, string.Empty, "from", Resources.Storage.Query.TextConversion_base.NameFrom,
                                Resources.Storage.Query.TextConversion_base.DescriptionFrom, Storage.Application.ItemType.Mail, ConditionValueType.Text, 258),
                            new ConditionItem(false, string.Empty, "sender", Resources.Storage.Query.TextConversion_base.NameSender,
                                Resources.Storage.Query.TextConversion_base.DescriptionSender, Storage.Application.ItemType.Mail, ConditionValueType.Text, 260),
                            new ConditionItem(true, string.Empty, "reply", Resources.Storage.Query.TextConversion_base.NameReplyTo,
                                Resources.Storage.Query.TextConversion_base.DescriptionReplyTo, Storage.Application.ItemType.Mail, ConditionValueType.Text, 264),
                            new ConditionItem(true, string.Empty, "to", Resources.Storage.Query.TextConversion_base.NameTo,
                                Resources.Storage.Query.TextConversion_base.DescriptionTo, Storage.Application.ItemType.Mail, ConditionValueType.Text, 272),
                            new ConditionItem(true, string.Empty, "cc", Resources.Storage.Query.TextConversion_base.NameCc,
                                Resources.Storage.Query.TextConversion_base.DescriptionCc, Storage.Application.ItemType.Mail, ConditionValueType.Text, 288),
                            new ConditionItem(true, string.Empty, "bcc", Resources.Storage.Query.TextConversion_base.NameBcc,
                                Resources.Storage.Query.TextConversion_base.DescriptionBcc, Storage.Application.ItemType.Mail, ConditionValueType.Text, 320),
                            new ConditionItem(true, string.Empty, "email", Resources.Storage.Query.TextConversion_base.NameComposedEmailMail,
                                Resources.Storage.Query.TextConversion_base.DescriptionEmail,
                                Storage.Application.ItemType.Mail, ConditionValueType.Text, 382),
                            new ConditionItem(true, string.Empty, "recipient", Resources.Storage.Query.TextConversion_base.NameComposedRecipient,
                                Resources.Storage.Query.TextConversion_base.DescriptionRecipient,
                                Storage.Application.ItemType.Mail, ConditionValueType.Text, 368),
                            new ConditionItem(true, "firstName", "firstName", Resources.Storage.Query.TextConversion_base.NameFirstName,
                                Resources.Storage.Query.TextConversion_base.DescriptionFirstName,
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "middleName", "middleName", Resources.Storage.Query.TextConversion_base.NameMiddleName,
                                Resources.Storage.Query.TextConversion_base.DescriptionMiddleName, 
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "lastName", "lastName", Resources.Storage.Query.TextConversion_base.NameLastName,
                                Resources.Storage.Query.TextConversion_base.DescriptionLastName,
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "fileAs", "fileAs", Resources.Storage.Query.TextConversion_base.NameFileAs,
                                Resources.Storage.Query.TextConversion_base.DescriptionFileAs, 
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "displayName", "displayName", Resources.Storage.Query.TextConversion_base.NameDisplayName,
                                Resources.Storage.Query.TextConversion_base.DescriptionDisplayName,
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "nickName", "nickName", Resources.Storage.Query.TextConversion_base.NameNickName,
                                Resources.Storage.Query.TextConversion_base.DescriptionNickName,
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "prefix", "prefix", Resources.Storage.Query.TextConversion_base.NamePrefix,
                                Resources.Storage.Query.TextConversion_base.DescriptionPrefix, 
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "title", "title", Resources.Storage.Query.TextConversion_base.NameTitle,
                                Resources.Storage.Query.TextConversion_base.DescriptionTitle,
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "name", "name", Resources.Storage.Query.TextConversion_base.NameComposedName, "",
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "address", "emailAddress", Resources.Storage.Query.TextConversion_base.NameEmailAddress,
                                Resources.Storage.Query.TextConversion_base.DescriptionEmailAddress,
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "addressDisplayName", "emailName", Resources.Storage.Query.TextConversion_base.NameEmailName,
                                Resources.Storage.Query.TextConversion_base.DescriptionEmailName,
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "imUin", "imUin", Resources.Storage.Query.TextConversion_base.NameIMUin,
                                Resources.Storage.Query.TextConversion_base.DescriptionIMUin,
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "imDisplayName", "imName", Resources.Storage.Query.TextConversion_base.NameIMName,
                                Resources.Storage.Query.TextConversion_base.DescriptionIMName, 
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "telephoneNumber", "phone", Resources.Storage.Query.TextConversion_base.NamePhone,
                                Resources.Storage.Query.TextConversion_base.DescriptionPhone, 
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "organization", "organization", Resources.Storage.Query.TextConversion_base.NameOrganization,
                                Resources.Storage.Query.TextConversion_base.DescriptionOrganization,
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "office", "office", Resources.Storage.Query.TextConversion_base.NameOffice,
                                Resources.Storage.Query.TextConversion_base.DescriptionOffice,
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "profession", "profession", Resources.Storage.Query.TextConversion_base.NameProfession,
                                Resources.Storage.Query.TextConversion_base.DescriptionProffesion,
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "department", "department", Resources.Storage.Query.TextConversion_base.NameDepartment,
                                Resources.Storage.Query.TextConversion_base.DescriptionDepartment,
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "hobbies", "hobbies", Resources.Storage.Query.TextConversion_base.NameHobbies,
                                Resources.Storage.Query.TextConversion_base.DescriptionHobbies,
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "street", "street", Resources.Storage.Query.TextConversion_base.NameStreet,
                                Resources.Storage.Query.TextConversion_base.DescriptionStreet, 
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "county", "county", Resources.Storage.Query.TextConversion_base.NameCounty,
                                Resources.Storage.Query.TextConversion_base.DescriptionCounty,
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "country", "country", Resources.Storage.Query.TextConversion_base.NameCountry,
                                Resources.Storage.Query.TextConversion_base.DescriptionCountry, 
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "zip", "zip", Resources.Storage.Query.TextConversion_base.NameZIP,
                                Resources.Storage.Query.TextConversion_base.DescriptionZIP, 
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "city", "city", Resources.Storage.Query.TextConversion_base.NameCity,
                                Resources.Storage.Query.TextConversion_base.DescriptionCity,
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "postalAddress", "address", Resources.Storage.Query.TextConversion_base.NameComposedAddress,
                                "",
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(false, "description", "description", Resources.Storage.Query.TextConversion_base.NameDescriptionContact,
                                Resources.Storage.Query.TextConversion_base.DescriptionDescriptionContact,
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "comment", "comment", Resources.Storage.Query.TextConversion_base.NameComment,
                                Resources.Storage.Query.TextConversion_base.DescriptionComment,
                                Storage.Application.ItemType.Contact, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),

                            new ConditionItem(true, "birthday", "birthday-before", Resources.Storage.Query.TextConversion_base.NameBirthdayBefore,
                                Resources.Storage.Query.TextConversion_base.DescriptionBirthday,
                                Storage.Application.ItemType.Contact, ConditionValueType.Date, (ulong)DateConditionValueSubType.Smaller, 1),

                            new ConditionItem(true, "birthday", "birthday-after", Resources.Storage.Query.TextConversion_base.NameBirthdayAfter,
                                Resources.Storage.Query.TextConversion_base.DescriptionBirthday,
                                Storage.Application.ItemType.Contact, ConditionValueType.Date, (ulong)DateConditionValueSubType.Greater, 1),

                            new ConditionItem(true, "anniversary", "anniversary-before", Resources.Storage.Query.TextConversion_base.NameAnniversaryBefore,
                                Resources.Storage.Query.TextConversion_base.DescriptionAnniversary,
                                Storage.Application.ItemType.Contact, ConditionValueType.Date, (ulong)DateConditionValueSubType.Smaller, 1),

                            new ConditionItem(true, "anniversary", "anniversary-after", Resources.Storage.Query.TextConversion_base.NameAnniversaryAfter,
                                Resources.Storage.Query.TextConversion_base.DescriptionAnniversary,
                                Storage.Application.ItemType.Contact, ConditionValueType.Date, (ulong)DateConditionValueSubType.Greater, 1),

                            new ConditionItem(true, "birthday", "birthday-before-day", Resources.Storage.Query.TextConversion_base.NameBirthdayBeforeDay,
                                Resources.Storage.Query.TextConversion_base.DescriptionBirthdayDay,
                                Storage.Application.ItemType.Contact, ConditionValueType.Date, (ulong)DateConditionValueSubType.SmallerDayOfYear, 1),

                            new ConditionItem(true, "birthday", "birthday-after-day", Resources.Storage.Query.TextConversion_base.NameBirthdayAfterDay,
                                Resources.Storage.Query.TextConversion_base.DescriptionBirthdayDay,
                                Storage.Application.ItemType.Contact, ConditionValueType.Date, (ulong)DateConditionValueSubType.GreaterDayOfYear, 1),

                            new ConditionItem(true, "anniversary", "anniversary-before-day", Resources.Storage.Query.TextConversion_base.NameAnniversaryBeforeDay,
                                Resources.Storage.Query.TextConversion_base.DescriptionAnniversaryDay,
                                Storage.Application.ItemType.Contact, ConditionValueType.Date, (ulong)DateConditionValueSubType.SmallerDayOfYear, 1),

                            new ConditionItem(true, "anniversary", "anniversary-after-day", Resources.Storage.Query.TextConversion_base.NameAnniversaryAfterDay,
                                Resources.Storage.Query.TextConversion_base.DescriptionAnniversaryDay,
                                Storage.Application.ItemType.Contact, ConditionValueType.Date, (ulong)DateConditionValueSubType.GreaterDayOfYear, 1),

                            new ConditionItem(true, "flags", "flag", Resources.Storage.Query.TextConversion_base.NameFlagMail,
                                Resources.Storage.Query.TextConversion_base.DescriptionFlagMail,
                                Storage.Application.ItemType.Mail, ConditionValueType.Flag, (ulong)Storage.ItemFlags.Flagged),

                            new ConditionItem(true, "flags", "read", Resources.Storage.Query.TextConversion_base.NameMarkedAsRead,
                                Resources.Storage.Query.TextConversion_base.DescriptionRead,
                                Storage.Application.ItemType.Mail, ConditionValueType.Flag, (ulong)Storage.ItemFlags.Seen),

                            new ConditionItem(true, "flags", "flag", Resources.Storage.Query.TextConversion_base.NameFlagEventTaskContact,
                                Resources.Storage.Query.TextConversion_base.DescriptionFlagEventTaskContact,
                                Storage.Application.ItemType.Schedule, ConditionValueType.Flag, (ulong)Storage.ItemFlags.Flagged),

                            new ConditionItem(true, "flags", "signed", Resources.Storage.Query.TextConversion_base.NameSigned,
                                Resources.Storage.Query.TextConversion_base.DescriptionSigned,
                                Storage.Application.ItemType.Mail, ConditionValueType.Flag, (ulong)Storage.ItemFlags.Signed),

                            new ConditionItem(true, "flags", "encrypted", Resources.Storage.Query.TextConversion_base.NameEncrypted,
                                Resources.Storage.Query.TextConversion_base.DescriptionEncrypted,
                                Storage.Application.ItemType.Mail, ConditionValueType.Flag, (ulong)Storage.ItemFlags.Encrypted),

                            new ConditionItem(true, "flags", "attachment", Resources.Storage.Query.TextConversion_base.NameAttachmentMail,
                                Resources.Storage.Query.TextConversion_base.DescriptionAttachmentMail,
                                Storage.Application.ItemType.Mail, ConditionValueType.Flag, (ulong)Storage.ItemFlags.Attachment),

                            new ConditionItem(true, "flags", "attachment", Resources.Storage.Query.TextConversion_base.NameAttachmentEventTask,
                                Resources.Storage.Query.TextConversion_base.DescriptionAttachmentEventTask,
                                Storage.Application.ItemType.Schedule, ConditionValueType.Flag, (ulong)Storage.ItemFlags.Attachment),

                            new ConditionItem(true, "flags", "attachment", Resources.Storage.Query.TextConversion_base.NameAttachmentContact,
                                Resources.Storage.Query.TextConversion_base.DescriptionAttachmentContact,
                                Storage.Application.ItemType.Contact, ConditionValueType.Flag, (ulong)Storage.ItemFlags.Attachment),

                            new ConditionItem(true, "importance", "importance", Resources.Storage.Query.TextConversion_base.NameImportance,
                                Resources.Storage.Query.TextConversion_base.DescriptionImportance,
                                Storage.Application.ItemType.Mail, ConditionValueType.Importance),

                            new ConditionItem(true, "date", "before", Resources.Storage.Query.TextConversion_base.NameBefore,
                                Resources.Storage.Query.TextConversion_base.DescriptionBefore,
                                Storage.Application.ItemType.Mail, ConditionValueType.Date, (ulong)DateConditionValueSubType.Smaller, 1),

                            new ConditionItem(true, "date", "after", Resources.Storage.Query.TextConversion_base.NameAfter,
                                Resources.Storage.Query.TextConversion_base.DescriptionAfter,
                                Storage.Application.ItemType.Mail, ConditionValueType.Date, (ulong)DateConditionValueSubType.Greater, 1),

                            new ConditionItem(true, "startUtc", "before", Resources.Storage.Query.TextConversion_base.NameBeforeSchedule,
                                Resources.Storage.Query.TextConversion_base.DescriptionBeforeSchedule,
                                Storage.Application.ItemType.Schedule, ConditionValueType.Date, (ulong)DateConditionValueSubType.Smaller, 1),

                            new ConditionItem(true, "endUtc", "after", Resources.Storage.Query.TextConversion_base.NameAfterSchedule,
                                Resources.Storage.Query.TextConversion_base.DescriptionAfterSchedule,
                                Storage.Application.ItemType.Schedule, ConditionValueType.Date, (ulong)DateConditionValueSubType.Greater, 1),

                            new ConditionItem(true, "receivedDate", "received-before", Resources.Storage.Query.TextConversion_base.NameReceivedBefore,
                                Resources.Storage.Query.TextConversion_base.DescriptionReceivedBefore,
                                Storage.Application.ItemType.Mail, ConditionValueType.Date, (ulong)DateConditionValueSubType.Smaller, 1),

                            new ConditionItem(true, "receivedDate", "received-after", Resources.Storage.Query.TextConversion_base.NameReceivedAfter,
                                Resources.Storage.Query.TextConversion_base.DescriptionReceivedAfter,
                                Storage.Application.ItemType.Mail, ConditionValueType.Date, (ulong)DateConditionValueSubType.Greater, 1),

                            new ConditionItem(true, "size", "larger", Resources.Storage.Query.TextConversion_base.NameLarger,
                                Resources.Storage.Query.TextConversion_base.DescriptionLarger,
                                Storage.Application.ItemType.Mail, ConditionValueType.Size, 0),

                            new ConditionItem(true, "size", "smaller", Resources.Storage.Query.TextConversion_base.NameSmaller,
                                Resources.Storage.Query.TextConversion_base.DescriptionSmaller,
                                Storage.Application.ItemType.Mail, ConditionValueType.Size, 1 << 1),
                            new ConditionItem(true, "title", "title", Resources.Storage.Query.TextConversion_base.NameTitle, Resources.Storage.Query.TextConversion_base.DescriptionTitleNote,
                                Storage.Application.ItemType.Note, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "body", "body", Resources.Storage.Query.TextConversion_base.NameBody, Resources.Storage.Query.TextConversion_base.DescriptionBodyNote,
                                Storage.Application.ItemType.Note, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "filename", "filename", Resources.Storage.Query.TextConversion_base.NameFilename, Resources.Storage.Query.TextConversion_base.DescriptionFilename,
                                Storage.Application.ItemType.IndexedAttachment, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "itemSubject", "itemSubject", Resources.Storage.Query.TextConversion_base.NameAttachmentSourceSubjectOrTitle,
                                Resources.Storage.Query.TextConversion_base.DescriptionAttachmentSubjectOrTitle,
                                Storage.Application.ItemType.IndexedAttachment, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "content", "content", Resources.Storage.Query.TextConversion_base.NameAttachmentContent,
                                Resources.Storage.Query.TextConversion_base.DescriptionAttachmentContent,
                                Storage.Application.ItemType.IndexedAttachment, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "senderReceiverNameOrEmail", "senderReceiver", Resources.Storage.Query.TextConversion_base.NameSenderReceiver,
                                Resources.Storage.Query.TextConversion_base.DescriptionSenderReceiverIndexedAttachments,
                                Storage.Application.ItemType.IndexedAttachment, ConditionValueType.Text, (ulong)TextConditionValueType.Normal),
                            new ConditionItem(true, "categoryName", "tag", Resources.Storage.Query.TextConversion_base.NameCategory, Resources.Storage.Query.TextConversion_base.DescriptionCategory,
                                Storage.Application.ItemType.Mail | Storage.Application.ItemType.Note | Storage.Application.ItemType.Schedule | Storage.Application.ItemType.Contact,
                                ConditionValueType.Category)
                        }.AsReadOnly();
                    }
                    return conditionsCache;
                }
            }
        }

        /// <summary>
        /// Try to get a <see cref="ComposedConditionItem"/> with the given name and <see cref="RenriVel.Storage.Application.ItemType"/>.
        /// </summary>
        /// <param name="name">The key the <see cref="RenriVel.Storage.Application.ItemType"/> must match.</param>
        /// <param name="type">The <see cref="RenriVel.Storage.Application.ItemType"/> the condition must match.</param>
        /// <returns>The composed condition with the specified <see cref="RenriVel.Storage.Application.ItemType"/> and the provided key; or <c>null</c>.</returns>
        public static ComposedConditionItem GetCachedComposedCondition(string name, Storage.Application.ItemType type)
        {
            // Looks up composed conditions by their name, for instance text, and returns the first
            // in list order that IsApplicable accepts for the type. text holds one entry per item
            // type, so the type selects which fields text means. Null tells the caller to try the
            // single conditions.
            if (initCachedComposedCondition().TryGetValue(name, out List<ComposedConditionItem> items))
            {
                foreach (var item in items)
                {
                    if (IsApplicable(item, type))
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets a list of all defined <see cref="ComposedConditionItem"/>s which are applicable to folders of the given type.
        /// </summary>
        /// <param name="type">The item type to obtain the appropriate conditions for.</param>
        /// <returns>The <see cref="ComposedConditionItem"/>s which are applicable to folders of the given type.</returns>
        public static IEnumerable<IComposedConditionItem> GetCachedComposedConditions(Storage.Application.ItemType type)
        {
            // Walks every name in the cache and yields each composed condition whose types include
            // all of type; composeComposedCondition matches against them in this order.
            var cache = initCachedComposedCondition();

            foreach (var list in cache.Values)
            {
                foreach (var composedConditionItem in list)
                {
                    if ((composedConditionItem.ItemType & type) == type)
                    {
                        yield return composedConditionItem;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the cache for composed conditions and returns it.
        /// </summary>
        /// <returns>The dictionary containing the composed conditions.</returns>
        private static Dictionary<string, List<ComposedConditionItem>> initCachedComposedCondition()
        {
            // Built lazily under composedConditionLock from items resolved by Key through
            // GetConditionByKey, so Conditions must contain every key used here or construction
            // throws. The items are the same instances as in Conditions, so the Equals test in
            // composeComposedCondition finds them in flattened lists.
            lock (composedConditionLock)
            {
                if (composedConditionCache == null)
                {
                    composedConditionCache = new Dictionary<string, List<ComposedConditionItem>>();

                    composedConditionCache["text"] = new List<ComposedConditionItem>(new ComposedConditionItem[]{
                        new ComposedConditionItem(new ConditionItem[] {
                                GetConditionByKey("subject", Storage.Application.ItemType.Mail),
                                GetConditionByKey("body", Storage.Application.ItemType.Mail),
                                GetConditionByKey("email", Storage.Application.ItemType.Mail),
                                GetConditionByKey("attachmentName", Storage.Application.ItemType.Mail),
                                GetConditionByKey("attachmentContent", Storage.Application.ItemType.Mail) }, true, Resources.Storage.Query.TextConversion_base.NameComposedAllTextFieldsMail, "text"),
                        new ComposedConditionItem(new ConditionItem[] {
                            GetConditionByKey("summary", Storage.Application.ItemType.Schedule),
                            GetConditionByKey("description", Storage.Application.ItemType.Schedule),
                            GetConditionByKey("location", Storage.Application.ItemType.Schedule) }, true, Resources.Storage.Query.TextConversion_base.NameComposedAllTextFieldsEventTask, "text"),
                        new ComposedConditionItem(new ConditionItem[] {
                            GetConditionByKey("comment", Storage.Application.ItemType.Contact),
                            GetConditionByKey("name", Storage.Application.ItemType.Contact),
                            GetConditionByKey("street", Storage.Application.ItemType.Contact),
                            GetConditionByKey("county", Storage.Application.ItemType.Contact),
                            GetConditionByKey("country", Storage.Application.ItemType.Contact),
                            GetConditionByKey("zip", Storage.Application.ItemType.Contact),
                            GetConditionByKey("city", Storage.Application.ItemType.Contact),
                            GetConditionByKey("emailAddress", Storage.Application.ItemType.Contact),
                            GetConditionByKey("emailName", Storage.Application.ItemType.Contact),
                            GetConditionByKey("organization", Storage.Application.ItemType.Contact),
                            GetConditionByKey("office", Storage.Application.ItemType.Contact),
                            GetConditionByKey("profession", Storage.Application.ItemType.Contact),
                            GetConditionByKey("department", Storage.Application.ItemType.Contact),
                            GetConditionByKey("hobbies", Storage.Application.ItemType.Contact),
                            GetConditionByKey("imUin", Storage.Application.ItemType.Contact),
                            GetConditionByKey("imName", Storage.Application.ItemType.Contact),
                            GetConditionByKey("phone", Storage.Application.ItemType.Contact) }, true, Resources.Storage.Query.TextConversion_base.NameComposedAllTextFieldsContact, "text"),
                        new ComposedConditionItem(new ConditionItem[] {
                            GetConditionByKey("title", Storage.Application.ItemType.Note),
                            GetConditionByKey("body", Storage.Application.ItemType.Note) }, true, Resources.Storage.Query.TextConversion_base.NameComposedAllTextFieldsNote, "text"),
                        new ComposedConditionItem(new ConditionItem[] {
                            GetConditionByKey("filename", Storage.Application.ItemType.IndexedAttachment),
                            GetConditionByKey("itemSubject", Storage.Application.ItemType.IndexedAttachment),
                            GetConditionByKey("content", Storage.Application.ItemType.IndexedAttachment),
                            GetConditionByKey("senderReceiver", Storage.Application.ItemType.IndexedAttachment) }, true, Resources.Storage.Query.TextConversion_base.NameComposedAllTextFieldsIndexedAttachment, "text"),
                    });

                    composedConditionCache["im"] = new List<ComposedConditionItem>(new ComposedConditionItem[]{
                        new ComposedConditionItem(new ConditionItem[] {
                                GetConditionByKey("imUin", Storage.Application.ItemType.Contact),
                                GetConditionByKey("imName", Storage.Application.ItemType.Contact) }, false, Resources.Storage.Query.TextConversion_base.NameComposedIM, "im"),
                    });

                    composedConditionCache["content"] = new List<ComposedConditionItem>(new ComposedConditionItem[]{
                        new ComposedConditionItem(new ConditionItem[] {
                                GetConditionByKey("subject", Storage.Application.ItemType.Mail),
                                GetConditionByKey("body", Storage.Application.ItemType.Mail) }, false, Resources.Storage.Query.TextConversion_base.NameComposedContentMail, "content"),
                    });

                    composedConditionCache["email"] = new List<ComposedConditionItem>(new ComposedConditionItem[]{
                        new ComposedConditionItem(new ConditionItem[] {
                                GetConditionByKey("emailAddress", Storage.Application.ItemType.Contact),
                                GetConditionByKey("emailName", Storage.Application.ItemType.Contact) }, false, Resources.Storage.Query.TextConversion_base.NameComposedEmailContact, "email"),
                    });
                }

                return composedConditionCache;
            }
        }

        /// <summary>
        /// Removes any cache for strings associated with conditions (i.e. their text and tips).
        /// </summary>
        /// <remarks>Internally, the cache needs to be cleared whenever the UI is switched to a different language.</remarks>
        public static void ClearCachedValues()
        {
            // Both caches are cleared together because composed entries hold items from the
            // conditions cache, and keeping them would pair old items with new ones. The yes, no
            // and importance word lists are rebuilt on every get and need no clearing.
            lock (conditionsLock)
            {
                conditionsCache = null;
            }

            lock (composedConditionLock)
            {
                composedConditionCache = null;
            }
        }

        /// <summary>
        /// Exception during the parsing of a of the search text.
        /// </summary>
        public class QueryConversionException : Exception
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="QueryConversionException"/> class.
            /// </summary>
            /// <param name="message">The message that describes the error.</param>
            public QueryConversionException(string message) : base(message)
            {
            }
        }

        /// <summary>
        /// Exception during the parsing of a of the search text.
        /// </summary>
        /// <seealso cref="QueryConversionException" />
        public class TextConversionException : QueryConversionException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="TextConversionException"/> class.
            /// </summary>
            /// <param name="message">The message that describes the error.</param>
            public TextConversionException(string message) : base(message)
            {
            }
        }

        /// <summary>
        /// Exception about unknown keys in the search text.
        /// </summary>
        /// <seealso cref="QueryConversionException" />
        public class TextConversionKeyException : TextConversionException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="TextConversionKeyException"/> class.
            /// </summary>
            /// <param name="message">The message that describes the error.</param>
            public TextConversionKeyException(string message) : base(message)
            {
            }
        }

        /// <summary>
        /// Exception about unknown or not accepted values in the search text.
        /// </summary>
        public class TextConversionInvalidValueException : TextConversionException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="TextConversionInvalidValueException"/> class.
            /// </summary>
            /// <param name="message">The message that describes the error.</param>
            public TextConversionInvalidValueException(string message) : base(message)
            {
            }
        }
    }
}
