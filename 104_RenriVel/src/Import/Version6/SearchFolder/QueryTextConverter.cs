/*
 * Converts stored query trees into a text syntax of key:value terms, and maps query nodes to the
 * condition table that defines those keys. A stored query is a boolean node: its first child holds
 * the item conditions and its second child holds the folder restriction.
 * SplitFolderAndNonFolderQuery separates the two parts. GetRestrictionTypeFromFolderSubquery reads
 * folders through a caller-supplied lookup, and NonFolderQueryToString writes each remaining child
 * as keys plus value text. Keys are found by reducing each leaf to a database name and tag,
 * matching the pairs against the static Conditions table for the item type, and merging runs of
 * matches into cached composed conditions. Both static tables are built lazily under their own
 * locks and are shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using RenriVel.Resources.Storage.Query;
using RenriVel.Storage;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.Storage.Application;

namespace RenriVel.Import.Version6.SearchFolder
{
    /// <summary>
    /// Instances hold only the two id lookups and the English value words read in the constructor.
    /// Everything that works on the condition tables is static and can be called without an
    /// instance.
    /// </summary>
    public class QueryTextConverter
    {
        /// <summary>
        /// Root of the three nested exception types here, so catching it also catches the two
        /// derived types below.
        /// </summary>
        public class QueryConversionException : Exception
        {
            public QueryConversionException(string message) : base(message)
            { }
        }

        /// <summary>
        /// Intermediate level of the hierarchy; of the three, only TextConversionKeyException is
        /// actually thrown by this class.
        /// </summary>
        public class TextConversionException : QueryConversionException
        {
            public TextConversionException(string message) : base(message)
            { }
        }

        /// <summary>
        /// Thrown when a user-facing key is unknown for the item type (GetConditionByKey), or when
        /// a run of conditions cannot be combined into a composed condition for the requested type.
        /// </summary>
        public class TextConversionKeyException : TextConversionException
        {
            public TextConversionKeyException(string message) : base(message)
            { }
        }

        /// <summary>
        /// Resolves a category id to its display name when Category values are printed; a null
        /// result drops that id from the text.
        /// </summary>
        private readonly Func<ulong, string> categoryIdToCategoryName;
        /// <summary>
        /// Resolves a folder id inside FoldersInFolderQuery; a null result drops that folder from
        /// the yielded sequence.
        /// </summary>
        private readonly Func<ulong, Folder> folderIdToFolder;

        /// <summary>
        /// Accepted spellings of yes, split from a ';'-separated resource string. All alternatives
        /// are kept, but only the first entry is ever written.
        /// </summary>
        private readonly string[] valuesYes;
        /// <summary>
        /// Accepted spellings of no, read the same way as the yes list; only index 0 is written for
        /// a negated YesNo condition.
        /// </summary>
        private readonly string[] valuesNo;
        /// <summary>
        /// Importance word lists indexed 0 = low, 1 = medium, 2 = high, matching the numeric
        /// strings stored in importance list queries. For example, a stored value "2" prints the
        /// first word of the high list.
        /// </summary>
        private readonly string[][] valuesImportance;
                                                            
        /// <summary>
        /// Separates the key list from the value, as in read:yes. Inside unquoted values it is
        /// escaped as \: unless textOnly is set.
        /// </summary>
        public const char C_KEY_VALUE_SEPARATOR = ':';
        /// <summary>
        /// Joins several keys (subject,body) or several values of one condition. Inside unquoted
        /// values it is escaped as \, so it cannot be read as a value boundary.
        /// </summary>
        public const char C_SEPARATOR = ',';
        /// <summary>
        /// Placed between successive conditions by NonFolderQueryToString; it is never escaped by
        /// escapeText.
        /// </summary>
        public const char C_WHITESPACE = ' ';
        /// <summary>
        /// Wraps the values of exact or contains text matches and of dates. A literal quote inside
        /// any value, quoted or not, is written as \".
        /// </summary>
        public const char C_QUOTE = '"';
        /// <summary>
        /// Prefix placed before each quote, comma or colon that escapeText escapes.
        /// </summary>
        public const char C_ESCAPE = '\\';

        /// <summary>
        /// Both lookups are stored as given and invoked later, once per id, while value text or
        /// folder lists are being produced.
        /// </summary>
        public QueryTextConverter(Func<ulong, string> categoryIdToCategoryName, Func<ulong, Folder> folderIdToFolder)
        {
            this.categoryIdToCategoryName = categoryIdToCategoryName;
            this.folderIdToFolder = folderIdToFolder;

            // The value words are always read from the English resources, whatever the current UI
            // culture, so yes/no and importance words in the output do not follow the user's
            // language.
            var enConfiguration = CultureInfo.CreateSpecificCulture("en");
            // Each resource holds alternatives separated by ';'. Split keeps them all, in resource
            // order, and the first entry becomes the spelling used for output.
            valuesYes = TextConversion_base.ResourceManager.GetString("ValueList_SuggestionYes", enConfiguration).Split(';');
            valuesNo = TextConversion_base.ResourceManager.GetString("ValueList_SuggestionNo", enConfiguration).Split(';');
            // Row order here is the index stored in importance queries, so the rows must stay low,
            // medium, high for int.Parse of a stored value to select the right words.
            valuesImportance = new string[][]
            {
                    TextConversion_base.ResourceManager.GetString("ValueList_ImportanceLow", enConfiguration).Split(';'),
                    TextConversion_base.ResourceManager.GetString("ValueList_ImportanceMedium", enConfiguration).Split(';'),
                    TextConversion_base.ResourceManager.GetString("ValueList_ImportanceHigh", enConfiguration).Split(';')
            };
        }

        /// <summary>
        /// QueryDefinition must not contain folders rules
        /// </summary>
        /// <param name="query">Query to be converted to text</param>
        /// <returns>Converted query without folders, not null</returns>
        public string NonFolderQueryToString(QueryDefinition query, ItemType itemType)
        {
            // With no default condition, the first term drops its key only when its composed item
            // reports IsDefault.
            return NonFolderQueryToString(query, itemType, null);
        }

        /// <summary>
        /// Writes one term per child of the top boolean condition, with spaces between terms. The
        /// first term may be a bare value, and every later term is key:value.
        /// </summary>
        public string NonFolderQueryToString(QueryDefinition query, ItemType itemType, IComposedConditionItem defaultCondition)
        {
            // A missing query or missing condition gives an empty string rather than an exception.
            if (query == null) return string.Empty;
            if (query.Condition == null) return string.Empty;

            // A condition that is not a BooleanQuery becomes null here, so the loop below sees an
            // empty list and the method prints nothing.
            BooleanQuery boolQuery = query.Condition as BooleanQuery;
            StringBuilder builder = new StringBuilder();

            // The foreach casts each child to BooleanQuery, so a child of any other type throws
            // InvalidCastException. An empty child list yields an empty string.
            foreach (BooleanQuery partialBoolQuery in boolQuery?.Queries ?? new List<QueryCondition>())
            {
                // The partial query's children decide the key: each child is reduced to a database
                // key and tag, and the sequence is matched to one condition or composed condition
                // for itemType. An unknown pair throws KeyNotFoundException from
                // GetConditionByKeyDB.
                IComposedConditionItem composedItem = GetComposedConditionItemByQuery(partialBoolQuery, itemType);

                bool writeKey;
                // Only the very first term may omit its key. Every later term always gets its key,
                // so the space-separated text stays unambiguous for terms after the first.
                if (builder.Length > 0)
                {
                    builder.Append(C_WHITESPACE);
                    writeKey = true;
                }
                else if (defaultCondition != null)
                {
                    // With a default condition given, the first key is left out when the composed
                    // item equals that default. For example, the term is written as "x" instead of
                    // key:"x".
                    writeKey = !composedItem.EqualsConditions(defaultCondition);
                }
                else
                {
                    // Without a default condition, the item's own IsDefault flag decides whether
                    // the first key may be omitted.
                    writeKey = !composedItem.IsDefault;
                }

                if (writeKey)
                {
                    // Writes the item's keys joined by commas, and the next line adds the colon
                    // that separates them from the value.
                    appendConditionToStringBuilder(builder, composedItem);

                    builder.Append(C_KEY_VALUE_SEPARATOR);
                }

                // The value is read from the first child only; the remaining children contribute
                // only to the key built above.
                var conditionText = conditionValueToText(composedItem.ValueType, partialBoolQuery.Queries[0]);

                // An empty value text is skipped, but a key already written keeps its colon. For
                // example, the output is category: when no category id resolves to a name.
                if (!string.IsNullOrEmpty(conditionText))
                    builder.Append(conditionText);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Public form of the key writer: returns the condition's keys joined by commas, with no
        /// colon. For example, keys subject and body give subject,body, and no keys give an empty
        /// string.
        /// </summary>
        public static string BuildConditionKey(IComposedConditionItem condition)
        {
            StringBuilder builder = new StringBuilder();
            appendConditionToStringBuilder(builder, condition);
            return builder.ToString();
        }

        /// <summary>
        /// Shared by NonFolderQueryToString and BuildConditionKey so both spell keys the same way.
        /// </summary>
        private static void appendConditionToStringBuilder(StringBuilder builder, IComposedConditionItem condition)
        {
            int i = 0;

            foreach (var key in condition.Keys)
            {
                // Inserts a comma before every key except the first; the counter only records
                // whether a key has already been written.
                if (i++ > 0)
                    builder.Append(C_SEPARATOR);

                builder.Append(key);
            }
        }

        /// <summary>
        /// Chooses how to print a value from the value type of the matched condition. Each branch
        /// expects a particular node shape and casts to it, so a tree of a different shape throws
        /// InvalidCastException.
        /// </summary>
        private string conditionValueToText(ConditionValueType valueType, QueryCondition condition)
        {
            int i;
            StringBuilder resultBuilder = new StringBuilder();
            ListQuery listQuery;

            switch (valueType)
            {
                case ConditionValueType.TextToAll:
                    // Text values use full escaping (textOnly false), so colons in unquoted words
                    // are escaped as well as commas and quotes.
                    return ComposeStringFromTextMailSubquery(condition, false);
                case ConditionValueType.YesNo:
                    // Negation lives in the tree, not the key: a NotQuery prints the first no
                    // word, and any other node prints the first yes word.
                    // getKeyDbFromQueryCondition unwraps the NotQuery, so both forms map to the
                    // same condition.
                    if (condition is NotQuery)
                    {
                        return escapeText(valuesNo[0], false);
                    }

                    return escapeText(valuesYes[0], false);
                case ConditionValueType.Category:
                    // The shared counter is reset in each branch that joins several values; it
                    // counts written items only, to decide where commas go.
                    i = 0;
                    // Category ids are stored as decimal strings; Convert.ToUInt64 with base 10
                    // parses them and throws on non-numeric text.
                    listQuery = (ListQuery)condition;

                    foreach (ulong v in listQuery.Values.Select(i => Convert.ToUInt64(i, 10)))
                    {
                        string cat = categoryIdToCategoryName.Invoke(v);
                        // Unknown ids are skipped before the counter moves, so no stray comma
                        // appears. For ids 5, 9, 7 where 9 is unknown, the output is name5,name7.
                        if (cat == null) continue;
                        if (i++ > 0) resultBuilder.Append(C_SEPARATOR);
                        resultBuilder.Append(escapeText(cat, false));
                    }

                    return resultBuilder.ToString();
                case ConditionValueType.Importance:
                    i = 0;
                    listQuery = (ListQuery)condition;

                    foreach (string v in listQuery.Values)
                    {
                        if (i++ > 0) resultBuilder.Append(C_SEPARATOR);
                        // Each stored value is an index string: int.Parse("1") selects the medium
                        // row and its first word. A value outside 0..2 throws
                        // IndexOutOfRangeException, and non-numeric text throws FormatException.
                        resultBuilder.Append(escapeText(valuesImportance[int.Parse(v)][0], false));
                    }

                    return resultBuilder.ToString();
                case ConditionValueType.Size:
                    // Sizes are printed with unit suffixes by ComposeStringFromSizeSubquery, and
                    // the result is then escaped as unquoted text.
                    return escapeText(ComposeStringFromSizeSubquery(condition), false);
                case ConditionValueType.Date:
                    i = 0;

                    // A date value is a boolean node whose children each hold one date leaf,
                    // possibly wrapped in further boolean nodes.
                    foreach (QueryCondition subQuery in ((BooleanQuery)condition).Queries)
                    {
                        DateTime? date = null;
                        QueryCondition cond = subQuery;

                        // Descends through first children until a date-bearing leaf is found. A
                        // node that is neither a date leaf nor a BooleanQuery makes the cast at
                        // the bottom of the loop throw.
                        while (cond != null)
                        {
                            if (cond is DateQuery dateQuery)
                            {
                                // A Max left at DateTime.MaxValue marks an after condition, whose
                                // bound is Min; otherwise Max is the before bound. This is the
                                // same test getKeyDbFromQueryCondition uses to choose tag 0 or 2.
                                date = dateQuery.Max != DateTime.MaxValue ? dateQuery.Max : dateQuery.Min;
                                break;
                            }

                            if (cond is DayOfTheYearQuery doyQuery)
                            {
                                // Day-of-year conditions use -1 for an open End, mirroring the
                                // date case. The chosen day number is converted back into a
                                // DateTime so it prints like a normal date.
                                date = DayOfTheYearQuery.DayOfYearToDateTime(doyQuery.End != -1 ? doyQuery.End : doyQuery.Start);
                                break;
                            }

                            cond = ((BooleanQuery)cond).Queries[0];
                        }

                        // Reaching a null child without finding a date leaf throws
                        // ArgumentException, which aborts the whole conversion.
                        if (!date.HasValue) throw new ArgumentException();

                        if (i++ > 0) resultBuilder.Append(C_SEPARATOR);
                        // Dates are printed in local time using the current culture's default
                        // format and are always quoted. Because the text is quoted, only quotes
                        // are escaped, and the commas and colons common in date text stay as they
                        // are.
                        resultBuilder.AppendFormat("\"{0}\"", escapeText(date.Value.ToLocalTime().ToString(), true));
                    }

                    return resultBuilder.ToString();
            }

            // Any value type without a branch above ends here, with its name in the message.
            throw new NotImplementedException(string.Format(TextConversion_base.ExceptionControlToQueryValueNotImplemented, valueType.ToString()));
        }

        /// <summary>
        /// Prints a byte count with the largest binary unit that divides it exactly, up to T; a
        /// size of 0 prints nothing.
        /// </summary>
        private static string UlongToSize(ulong size)
        {
            if (size == 0) return string.Empty;

            int shift = 0;
            string txt = string.Empty;

            // Each mask is 2^n - 1, so a zero result means the low n bits are clear and the size
            // is a whole multiple of 2^n. For example, 3145728 passes the 10-bit and 20-bit tests
            // but not the 30-bit one, giving 3MB; 1536 fails the first test and prints 1536B.
            if ((size & 1023) == 0)
            {
                shift = 10;
                txt = "k";

                if ((size & 1048575) == 0)
                {
                    shift = 20;
                    txt = "M";

                    if ((size & 1073741823) == 0)
                    {
                        shift = 30;
                        txt = "G";

                        // No unit larger than T is tried, so 2^50 bytes print as 1024TB.
                        if ((size & 1099511627775) == 0)
                        {
                            shift = 40;
                            txt = "T";
                        }
                    }
                }
            }

            // The shift divides exactly because the masks proved the low bits are zero. The kilo
            // suffix is lower-case k and the others are upper case, as in 2kB and 5GB.
            return string.Format("{0}{1}B", (size >> shift).ToString(), txt);
        }

        /// <summary>
        /// Prints each child of a text condition, comma-separated, and the child's match type
        /// decides whether its text is quoted. textOnly is passed to escapeText for field values so
        /// that their colons stay unescaped.
        /// </summary>
        public static string ComposeStringFromTextMailSubquery(QueryCondition condition, bool textOnly)
        {
            StringBuilder resultBuilder = new StringBuilder();
            int i = 0;

            foreach (QueryCondition subQuery in ((BooleanQuery)condition).Queries)
            {
                // The separator is written before the child is examined, so every child after the
                // first is preceded by exactly one comma.
                if (i++ > 0) resultBuilder.Append(C_SEPARATOR);

                if (subQuery is FieldQuery)
                {
                    FieldQuery fieldQuery = (FieldQuery)subQuery;

                    // Exact and contains matches are quoted, with only quotes escaped. Prefix and
                    // word matches are written bare, with commas (and colons unless textOnly)
                    // escaped. For example, Contains a, b prints "a, b", while StartsWith a,b
                    // prints a\,b.
                    switch (fieldQuery.Match)
                    {
                        case FieldQuery.QueryMatchType.Equal:
                        case FieldQuery.QueryMatchType.Contains:
                        case FieldQuery.QueryMatchType.WildcardContains:
                            // Scenario 1
                            resultBuilder.AppendFormat("\"{0}\"", escapeText((string)fieldQuery.Value, true, textOnly));
                            // continue skips the BooleanQuery test below, whose else branch would
                            // otherwise throw for a FieldQuery.
                            continue;
                        case FieldQuery.QueryMatchType.StartsWith:
                        case FieldQuery.QueryMatchType.ContainsWords:
                        case FieldQuery.QueryMatchType.WildcardStartsWith:
                        case FieldQuery.QueryMatchType.WildcardContainsWords:
                            // Scenario 2
                            resultBuilder.Append(escapeText((string)fieldQuery.Value, false, textOnly));                         
                            continue;
                        default:
                            // Field matches not listed above, such as More or Less, do not belong
                            // in a text condition and throw.
                            throw new NotImplementedException();
                    }
                }

                // A boolean child holds a mail-address match as its first child. Its display name
                // is printed bare with full escaping, because textOnly is not passed on here.
                if (subQuery is BooleanQuery)
                {
                    // Scenario 3
                    MailAddressQuery mailAddressQuery = (MailAddressQuery)(subQuery as BooleanQuery)?.Queries[0];
                    resultBuilder.Append(escapeText(mailAddressQuery.DisplayName, false));
                }
                else
                {
                    // Any child that is neither a field match nor a boolean wrapper throws
                    // NotImplementedException.
                    throw new NotImplementedException();
                }
            }

            return resultBuilder.ToString();
        }

        /// <summary>
        /// Shorthand for the common case in which colons are escaped too.
        /// </summary>
        private static string escapeText(string text, bool quoted)
        {
            return escapeText(text, quoted, false);
        }

        /// <summary>
        /// Escaping rules: quotes are always escaped, and unquoted text also escapes commas, plus
        /// colons unless textOnly is set. For example, unquoted a"b,c:d becomes a\"b\,c\:d, and
        /// quoted it becomes a\"b,c:d.
        /// </summary>
        private static string escapeText(string text, bool quoted, bool textOnly)
        {
            text = text.Replace(C_QUOTE.ToString(), C_ESCAPE.ToString() + C_QUOTE);

            // Quoted text escapes only quotes, because commas and colons between the quotes
            // already belong to the value.
            if (!quoted)
            {
                text = text.Replace(C_SEPARATOR.ToString(), C_ESCAPE.ToString() + C_SEPARATOR);
                if (!textOnly)
                    text = text.Replace(C_KEY_VALUE_SEPARATOR.ToString(), C_ESCAPE.ToString() + C_KEY_VALUE_SEPARATOR);
            }

            return text;
        }


        /// <summary>
        /// Prints each More or Less size child with UlongToSize, comma-separated. The stored value
        /// must be a decimal string, and any other node or match type throws
        /// NotImplementedException.
        /// </summary>
        public static string ComposeStringFromSizeSubquery(QueryCondition condition)
        {
            StringBuilder resultBuilder = new StringBuilder();
            int i = 0;

            foreach (QueryCondition subQuery in ((BooleanQuery)condition).Queries)
            {
                if (i++ > 0) resultBuilder.Append(C_SEPARATOR);

                if (subQuery is FieldQuery)
                {
                    FieldQuery fieldQuery = (FieldQuery)subQuery;

                    switch (fieldQuery.Match)
                    {
                        case FieldQuery.QueryMatchType.More:
                        case FieldQuery.QueryMatchType.Less:
                            // ulong.Parse throws on text that is not a non-negative integer in
                            // range. A value of 0 produces an empty piece, which leaves a bare
                            // comma when several sizes are joined.
                            resultBuilder.Append(UlongToSize(ulong.Parse((string)fieldQuery.Value)));
                            break;
                        default:
                            throw new NotImplementedException();
                    }

                    // continue bypasses the throw at the end of the loop body, which is reached
                    // only by children that are not field matches.
                    continue;
                }

                throw new NotImplementedException();
            }

            return resultBuilder.ToString();
        }

        /// <summary>
        /// Lazy iterator: nothing runs until the result is enumerated, and each enumeration calls
        /// folderIdToFolder again for every id.
        /// </summary>
        public IEnumerable<Folder> FoldersInFolderQuery(QueryDefinition definition)
        {
            if (definition == null) yield break;
            QueryCondition foldersCondition = definition.Condition;
            if (foldersCondition == null) yield break;

            // Only a list condition named exactly "folder" (case-sensitive) lists folders. Any
            // other shape yields an empty sequence rather than an error.
            if (foldersCondition is IntegerListQuery integerListQuery && integerListQuery.Name.Equals("folder"))
            {
                foreach (ulong v in integerListQuery.Values)
                {
                    Folder f = folderIdToFolder(v);
                    if (f == null) continue;
                    yield return f;
                }
            }
        }

        /// <summary>
        /// Sentinel for all folders except archives: a NOT over the archive bit of folderFlags.
        /// GetRestrictionTypeFromFolderSubquery compares against it with object.Equals, so
        /// detection depends on how QueryDefinition defines equality.
        /// </summary>
        private static readonly QueryDefinition nonArchiveFolderQuery = new QueryDefinition
                    (new NotQuery(new FlagsQuery("folderFlags", (ulong)FolderFlags.IsOutlookArchive)));

        /// <summary>
        /// Split folders and non folders to 2 queries. for search folders (or rules)
        /// </summary>
        /// <param name="query">query defnition to split</param>
        /// <returns>array of length 2, if not null first the non folder query, and second the folder query</returns>
        public static QueryDefinition[] SplitFolderAndNonFolderQuery(QueryDefinition query)
        {
            // A null query gives an array holding two null entries, not two empty definitions.
            if (query == null) return new QueryDefinition[2];
            // The condition must be a BooleanQuery with at least two children, with the item
            // conditions first and the folder restriction second; otherwise the cast or the
            // indexing throws.
            var queries = ((BooleanQuery)query.Condition).Queries;

            // TrueQuery placeholders become null conditions, meaning no restriction. Limit and
            // order stay with the item part only, since the folder part is not used to produce
            // rows.
            return new QueryDefinition[]
           {
                new QueryDefinition((queries[0] is TrueQuery) ? null : queries[0], query.Limit, query.Order),
                new QueryDefinition((queries[1] is TrueQuery) ? null : queries[1])
           };
        }


        public QueryTextAndFolders QueryToStringAndFolders(QueryDefinition query, ItemType itemType)
        {
            // Overload with no default condition, so the first key is omitted only for IsDefault
            // items.
            return QueryToStringAndFolders(query, itemType, null);
        }

        /// <summary>
        /// Splits the query, reads the folder part, converts the item part to text, and bundles the
        /// text, folders and archive switch. The restriction type and the success result are
        /// computed but not passed on.
        /// </summary>
        public QueryTextAndFolders QueryToStringAndFolders(QueryDefinition query, ItemType itemType, IComposedConditionItem defaultCondition)
        {
            QueryDefinition[] parts = SplitFolderAndNonFolderQuery(query);

            FolderRestrictionType restriction;
            bool includeArchive;
            IEnumerable<Folder> folders;
            // Must run on parts[1], the folder half. Its folders are lazy, so they are resolved
            // again whenever the returned object enumerates them.
            GetRestrictionTypeFromFolderSubquery(parts[1], out restriction, out includeArchive, out folders);

            return new QueryTextAndFolders(NonFolderQueryToString(parts[0], itemType, defaultCondition), folders, includeArchive);
        }

        /// <summary>
        /// Returns whether the folder part can be used. A null condition means all folders
        /// including archives, and the archive sentinel means all folders without them. Anything
        /// else is read as a specific folder list, which must resolve to at least one folder.
        /// </summary>
        public bool GetRestrictionTypeFromFolderSubquery(QueryDefinition foldersSubQuery, out FolderRestrictionType folderRestriction, out bool includeArchive, out IEnumerable<Folder> folders)
        {
            if (foldersSubQuery.Condition == null)
            {
                // No folder condition: no list is needed, and archives are included.
                folders = null;
                includeArchive = true;
                folderRestriction = FolderRestrictionType.All;
                return true;
            }

            // The sentinel selects all folders but turns archives off.
            if (object.Equals(foldersSubQuery, nonArchiveFolderQuery))
            {
                folders = null;
                includeArchive = false;
                folderRestriction = FolderRestrictionType.All;
                return true;
            }

            // folders is lazy, so the loop below and any later enumeration each resolve the ids
            // again.
            folders = FoldersInFolderQuery(foldersSubQuery);
            includeArchive = false;
            folderRestriction = FolderRestrictionType.Specific;

            // The loop returns on the first resolved folder, so it works as an emptiness test. An
            // empty or unrecognised folder condition returns false, with folders still set to an
            // empty sequence.
            foreach (Folder _ in folders)
                return true;

            return false;

        }

        /// <summary>
        /// Builds the key of a partial query: one database-key-and-tag pair per child, in child
        /// order. Child order matters because composed conditions are matched as ordered sequences.
        /// </summary>
        public static IComposedConditionItem GetComposedConditionItemByQuery(BooleanQuery booleanQuery, ItemType type)
        {
            // Capacity matches the child count, since exactly one pair is added per child.
            List<KeyValuePair<string, ulong>> keys = new List<KeyValuePair<string, ulong>>(booleanQuery.Queries.Count);

            foreach (QueryCondition condition in booleanQuery.Queries)
            {
                keys.Add(getKeyDbFromQueryCondition(condition));
            }

            return GetComposedConditionByKeyDB(keys, type);
        }

        /// <summary>
        /// Reduces a node to the pair used to look it up in Conditions. Tags separate entries that
        /// share a database key, such as the four birthday entries or the flags entries.
        /// </summary>
        private static KeyValuePair<string, ulong> getKeyDbFromQueryCondition(QueryCondition condition)
        {
            // Boolean wrappers are keyed by their first child only.
            if (condition is BooleanQuery booleanQuery)
            {
                return getKeyDbFromQueryCondition(booleanQuery.Queries[0]);
            }

            if (condition is FieldQuery fieldQuery)
            {
                switch (fieldQuery.Match)
                {
                    // Size comparisons use the match type itself as the tag, which is how the
                    // larger and smaller entries are told apart. Every other field match uses tag
                    // 1, the tag of the text entries.
                    case FieldQuery.QueryMatchType.More:
                    case FieldQuery.QueryMatchType.Less:
                        return new KeyValuePair<string, ulong>(fieldQuery.Name, (ulong)fieldQuery.Match);
                    default:
                        return new KeyValuePair<string, ulong>(fieldQuery.Name, 1ul);
                }
            }

            if (condition is FlagsQuery flagsQuery)
            {
                // Flag tests use the tested bit as the tag: read and flag both have database key
                // flags but differ by bit.
                return new KeyValuePair<string, ulong>(flagsQuery.Name, flagsQuery.Value);
            }

            if (condition is ListQuery listQuery)
            {
                // List conditions such as category and importance are keyed by name with tag 0.
                return new KeyValuePair<string, ulong>(listQuery.Name, 0);
            }

            if (condition is NotQuery notQuery)
            {
                // Negation is transparent to the key; the YesNo value text shows it instead.
                return getKeyDbFromQueryCondition(notQuery.BaseQuery);
            }

            if (condition is MailAddressQuery mailAddressQuery)
            {
                // Mail-address conditions have no database key. The scope type is combined with
                // the offset, matching the from, to, cc and other address entries whose database
                // key is empty.
                return new KeyValuePair<string, ulong>(string.Empty, MailAddressQuery.C_MAIL_ADDRESS_FLAG_OFFSET | (ulong)mailAddressQuery.Type);
            }

            if (condition is DateQuery dateQuery)
            {
                // A Max left at DateTime.MaxValue means only a lower bound, an after condition
                // with tag 0; otherwise the condition is before, with tag 2.
                if (dateQuery.Max == DateTime.MaxValue)
                {
                    // After
                    return new KeyValuePair<string, ulong>(dateQuery.FieldName, 0ul);
                }

                // Before
                return new KeyValuePair<string, ulong>(dateQuery.FieldName, 2ul);
            }

            if (condition is DayOfTheYearQuery dayOfTheYearQuery)
            {
                // An End of -1 means only a start day, an after condition with tag 1; otherwise it
                // is before, with tag 3. Together with the date cases this gives the tags 0 to 3
                // used by the birthday and anniversary entries.
                if (dayOfTheYearQuery.End == -1)
                {
                    // After
                    return new KeyValuePair<string, ulong>(dayOfTheYearQuery.FieldName, 1ul);
                }

                // Before
                return new KeyValuePair<string, ulong>(dayOfTheYearQuery.FieldName, 3ul);
            }

            // Any other node type has no key and throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Looks up each pair in Conditions for the item type, throwing KeyNotFoundException on the
        /// first unknown pair, then merges the resulting list into composed conditions.
        /// </summary>
        public static IComposedConditionItem GetComposedConditionByKeyDB(IEnumerable<KeyValuePair<string, ulong>> keys, ItemType type)
        {
            List<ConditionItem> list = new List<ConditionItem>();

            foreach (KeyValuePair<string, ulong> key in keys)
                list.Add(GetConditionByKeyDB(key.Key, type, key.Value));

            return composeComposedCondition(list, type);
        }

        /// <summary>
        /// Greedy longest-match merge: at each position, the longest cached composed condition
        /// whose items equal the next run of the list is taken; otherwise the single item is kept.
        /// </summary>
        private static IComposedConditionItem composeComposedCondition(List<ConditionItem> list, ItemType type)
        {
            // An empty list is rejected, so a partial query needs at least one child.
            if (list.Count == 0)
                throw new ArgumentException(TextConversion_base.ExceptionAtLeastOneCondition);

            // A single item is returned as is, without trying any composed conditions.
            if (list.Count == 1)
                return list[0];

            List<IComposedConditionItem> composedItemList = new List<IComposedConditionItem>();

            for (int pos = 0; pos < list.Count;)
            {
                // Starting the best length at 1 means a cached entry must cover at least two items
                // to be used. Among entries of equal length, the first one enumerated wins.
                int composedItemLength = 1;
                IComposedConditionItem cachedComposedItem = null;

                foreach (IComposedConditionItem item in GetCachedComposedConditions(type))
                {
                    int cachedItemLength = 0;
                    bool equals = true;

                    // A cached entry is enumerated as its ConditionItems in order, and it matches
                    // only if each one equals the list item at the same offset from pos.
                    foreach (ConditionItem conditionItem in (IEnumerable<ConditionItem>)item)
                    {
                        // If the list ends before the cached entry does, the entry cannot match.
                        if (pos + cachedItemLength < list.Count)
                        {
                            if (list[pos + cachedItemLength++].Equals(conditionItem))
                                continue;
                        }

                        equals = false;
                        break;
                    }

                    if (equals)
                    {
                        // For the message list subject, body, email at pos 0, content matches 2
                        // items and the message text entry matches 3, so text wins and pos jumps
                        // to 3. With subject, body, from, only content matches, and from then
                        // stays on its own.
                        if (cachedItemLength > composedItemLength)
                        {
                            composedItemLength = cachedItemLength;
                            cachedComposedItem = item;
                        }
                    }
                }

                if (cachedComposedItem != null)
                {
                    composedItemList.Add(cachedComposedItem);
                    pos += composedItemLength;
                }
                else
                {
                    // No cached entry starts here, so the plain item is kept and the scan moves
                    // one step.
                    composedItemList.Add(list[pos++]);
                }
            }

            // A single piece covering the whole list is returned directly, without a new wrapper.
            if (composedItemList.Count == 1)
                return composedItemList[0];

            // Several pieces are wrapped in a new composed condition, which is accepted only if
            // its item type shares a bit with the requested type.
            ComposedConditionItem result = new ComposedConditionItem(composedItemList);

            if ((result.ItemType & type) > 0)
                return result;

            List<string> keys = new List<string>(result.Keys);
            // The message lists the keys joined by commas, together with the requested type.
            throw new TextConversionKeyException(
                string.Format(TextConversion_base.ExceptionCannotCreateComposedConditionWithType,
                string.Join(",", keys), type));
        }

        /// <summary>
        /// Finds an entry by its user-facing key, ignoring case, among entries that share any bit
        /// with type. The first match in table order wins; for example, attachment with Message
        /// returns the mail entry.
        /// </summary>
        public static ConditionItem GetConditionByKey(string key, ItemType type)
        {
            foreach (var curCond in Conditions)
            {
                if ((curCond.ItemType & type) > 0 &&
                    string.Compare(curCond.Key, key, true) == 0)
                    return curCond;
            }

            throw new TextConversionKeyException(string.Format(TextConversion_base.ExceptionUnknownConditionKey, key));
        }

        /// <summary>
        /// Finds an entry by database key (case-insensitive) and tag. The entry's item type must
        /// contain every bit of type, so a combined type such as Message|Contact matches only
        /// entries covering both, and None matches nothing.
        /// </summary>
        public static ConditionItem GetConditionByKeyDB(string keyDB, ItemType type, ulong tag)
        {
            foreach (var curCond in Conditions)
            {
                if (curCond.Flag == tag && (curCond.ItemType & type) == type &&
                    type != ItemType.None &&
                    string.Compare(curCond.KeyDB, keyDB, true) == 0)
                    return curCond;
            }

            // Unlike GetConditionByKey, this throws KeyNotFoundException, which is outside the
            // conversion exception hierarchy above.
            throw new KeyNotFoundException(string.Format(TextConversion_base.ExceptionUnknownConditionDatabaseKey, keyDB));
        }

        /// <summary>
        /// Built once on first use and then kept for the lifetime of the process.
        /// </summary>
        private static IList<ConditionItem> conditionsCache = null;
        private static readonly object conditionsLock = new object();

        /// <summary>
        /// Table of every known condition. In each entry, the first string is the database key
        /// matched by GetConditionByKeyDB and the second is the user-facing key matched by
        /// GetConditionByKey. The first number after the value type equals the tag produced by
        /// getKeyDbFromQueryCondition.
        /// </summary>
        public static IList<ConditionItem> Conditions
        {
            get
            {
                // Every read takes the lock, so concurrent first callers build the list only once,
                // and later readers always see the finished list.
                lock (conditionsLock)
                {
                    if (conditionsCache == null)
                    {
                        // Entries sharing a user key, such as description, attachment, before and
                        // after, are distinguished by item type. Entries sharing a database key,
                        // such as flags, birthday and size, are distinguished by tag.
                        conditionsCache = new List<ConditionItem>
                    {
                        new ConditionItem
                            (
                                true,
                                "subject",
                                "subject",
                                TextConversion_base.NameSubject,
                                TextConversion_base.DescriptionSubject,
                                ItemType.Message,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "body",
                                "body",
                                TextConversion_base.NameBody,
                                TextConversion_base.DescriptionBody,
                                ItemType.Message,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "summary",
                                "summary",
                                TextConversion_base.NameSummary,
                                TextConversion_base.DescriptionSummary,
                                ItemType.Schedule | ItemType.Task,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "description",
                                "description",
                                TextConversion_base.NameDescriptionEventTask,
                                TextConversion_base.DescriptionDescriptionEventTask,
                                ItemType.Schedule | ItemType.Task,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                string.Empty,
                                "from",
                                TextConversion_base.NameFrom,
                                TextConversion_base.DescriptionFrom,
                                ItemType.Message,
                                ConditionValueType.TextToAll,
                                (ulong)(MailAddressQuery.C_MAIL_ADDRESS_FLAG_OFFSET | (ulong)MailAddressQuery.MailAddressScopeType.From)
                            ),
                        new ConditionItem
                            (
                                false,
                                string.Empty,
                                "sender",
                                TextConversion_base.NameSender,
                                TextConversion_base.DescriptionSender,
                                ItemType.Message,
                                ConditionValueType.TextToAll,
                                (ulong)(MailAddressQuery.C_MAIL_ADDRESS_FLAG_OFFSET | (ulong)MailAddressQuery.MailAddressScopeType.Sender)
                            ),
                        new ConditionItem
                            (
                                true,
                                string.Empty,
                                "reply",
                                TextConversion_base.NameReplyTo,
                                TextConversion_base.DescriptionReplyTo,
                                ItemType.Message,
                                ConditionValueType.TextToAll,
                                (ulong)(MailAddressQuery.C_MAIL_ADDRESS_FLAG_OFFSET | (ulong)MailAddressQuery.MailAddressScopeType.ReplyTo)
                            ),
                        new ConditionItem
                            (
                                true,
                                string.Empty,
                                "to",
                                TextConversion_base.NameTo,
                                TextConversion_base.DescriptionTo,
                                ItemType.Message,
                                ConditionValueType.TextToAll,
                                (ulong) (MailAddressQuery.C_MAIL_ADDRESS_FLAG_OFFSET |
                                    (ulong)MailAddressQuery.MailAddressScopeType.To)
                            ),
                        new ConditionItem
                            (
                                true,
                                string.Empty,
                                "cc",
                                TextConversion_base.NameCc,
                                TextConversion_base.DescriptionCc,
                                ItemType.Message,
                                ConditionValueType.TextToAll,
                                (ulong) (MailAddressQuery.C_MAIL_ADDRESS_FLAG_OFFSET |
                                    (ulong)MailAddressQuery.MailAddressScopeType.Cc)
                            ),
                        new ConditionItem
                            (
                                true,
                                string.Empty,
                                "bcc",
                                TextConversion_base.NameBcc,
                                TextConversion_base.DescriptionBcc,
                                ItemType.Message,
                                ConditionValueType.TextToAll,
                                (ulong) (MailAddressQuery.C_MAIL_ADDRESS_FLAG_OFFSET |
                                    (ulong)MailAddressQuery.MailAddressScopeType.Bcc)
                            ),
                        new ConditionItem
                            (
                                true,
                                string.Empty,
                                "email",
                                TextConversion_base.NameComposedEmailMail,
                                string.Empty,
                                ItemType.Message,
                                ConditionValueType.TextToAll,
                                (ulong) (MailAddressQuery.C_MAIL_ADDRESS_FLAG_OFFSET |
                                    (ulong)MailAddressQuery.MailAddressScopeType.Composed)
                            ),
                        new ConditionItem
                            (
                                true,
                                string.Empty,
                                "recipient",
                                TextConversion_base.NameComposedRecipient,
                                string.Empty,
                                ItemType.Message,
                                ConditionValueType.TextToAll,
                                (ulong) (MailAddressQuery.C_MAIL_ADDRESS_FLAG_OFFSET |
                                    (ulong)MailAddressQuery.MailAddressScopeType.ToCcBcc)
                            ),
                        new ConditionItem
                            (
                                true,
                                "firstName",
                                "firstName",
                                TextConversion_base.NameFirstName,
                                TextConversion_base.DescriptionFirstName,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "middleName",
                                "middleName",
                                TextConversion_base.NameMiddleName,
                                TextConversion_base.DescriptionMiddleName,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "lastName",
                                "lastName",
                                TextConversion_base.NameLastName,
                                TextConversion_base.DescriptionLastName,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "fileAs",
                                "fileAs",
                                TextConversion_base.NameFileAs,
                                TextConversion_base.DescriptionFileAs,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "displayName",
                                "displayName",
                                TextConversion_base.NameDisplayName,
                                TextConversion_base.DescriptionDisplayName,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "nickName",
                                "nickName",
                                TextConversion_base.NameNickName,
                                TextConversion_base.DescriptionNickName,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "prefix",
                                "prefix",
                                TextConversion_base.NamePrefix,
                                TextConversion_base.DescriptionPrefix,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "title",
                                "title",
                                TextConversion_base.NameJobTitle,
                                TextConversion_base.DescriptionTitle,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "name",
                                "name",
                                TextConversion_base.NameComposedName,
                                string.Empty,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "address",
                                "emailAddress",
                                TextConversion_base.NameEmailAddress,
                                TextConversion_base.DescriptionEmailAddress,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "addressDisplayName",
                                "emailName",
                                TextConversion_base.NameEmailName,
                                TextConversion_base.DescriptionEmailName,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "imUin",
                                "imUin",
                                TextConversion_base.NameIMUin,
                                TextConversion_base.DescriptionIMUin,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "imDisplayName",
                                "imName",
                                TextConversion_base.NameIMName,
                                TextConversion_base.DescriptionIMName,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "telephoneNumber",
                                "phone",
                                TextConversion_base.NamePhone,
                                TextConversion_base.DescriptionPhone,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "organization",
                                "organization",
                                TextConversion_base.NameOrganization,
                                TextConversion_base.DescriptionOrganization,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "office",
                                "office",
                                TextConversion_base.NameOffice,
                                TextConversion_base.DescriptionOffice,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "profession",
                                "profession",
                                TextConversion_base.NameProfession,
                                TextConversion_base.DescriptionProffesion,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "department",
                                "department",
                                TextConversion_base.NameDepartment,
                                TextConversion_base.DescriptionDepartment,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "hobbies",
                                "hobbies",
                                TextConversion_base.NameHobbies,
                                TextConversion_base.DescriptionHobbies,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "postAddressStreet",
                                "street",
                                TextConversion_base.NameStreet,
                                TextConversion_base.DescriptionStreet,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "postAddressCounty",
                                "county",
                                TextConversion_base.NameCounty,
                                TextConversion_base.DescriptionCounty,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "postAddressCountry",
                                "country",
                                TextConversion_base.NameCountry,
                                TextConversion_base.DescriptionCountry,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "postAddressZip",
                                "zip",
                                TextConversion_base.NameZIP,
                                TextConversion_base.DescriptionZIP,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "postAddressCity",
                                "city",
                                TextConversion_base.NameCity,
                                TextConversion_base.DescriptionCity,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul
                            ),
                        new ConditionItem
                            (
                                false,
                                "description",
                                "description",
                                TextConversion_base.NameDescriptionContact,
                                TextConversion_base.DescriptionDescriptionContact,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "comment",
                                "comment",
                                TextConversion_base.NameComment,
                                TextConversion_base.DescriptionComment,
                                ItemType.Contact,
                                ConditionValueType.TextToAll,
                                1ul,
                                1ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "birthday",
                                "birthday-before",
                                TextConversion_base.NameBirthdayBefore,
                                TextConversion_base.DescriptionBirthday,
                                ItemType.Contact,
                                ConditionValueType.Date,
                                2ul,
                                3ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "birthday",
                                "birthday-after",
                                TextConversion_base.NameBirthdayAfter,
                                TextConversion_base.DescriptionBirthday,
                                ItemType.Contact,
                                ConditionValueType.Date,
                                0ul,
                                3ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "anniversary",
                                "anniversary-before",
                                TextConversion_base.NameAnniversaryBefore,
                                TextConversion_base.DescriptionAnniversary,
                                ItemType.Contact,
                                ConditionValueType.Date,
                                2ul,
                                3ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "anniversary",
                                "anniversary-after",
                                TextConversion_base.NameAnniversaryAfter,
                                TextConversion_base.DescriptionAnniversary,
                                ItemType.Contact,
                                ConditionValueType.Date,
                                0ul,
                                3ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "birthday",
                                "birthday-before-day",
                                TextConversion_base.NameBirthdayBeforeDay,
                                TextConversion_base.DescriptionBirthdayDay,
                                ItemType.Contact,
                                ConditionValueType.Date,
                                3ul,
                                3ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "birthday",
                                "birthday-after-day",
                                TextConversion_base.NameBirthdayAfterDay,
                                TextConversion_base.DescriptionBirthdayDay,
                                ItemType.Contact,
                                ConditionValueType.Date,
                                1ul,
                                3ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "anniversary",
                                "anniversary-before-day",
                                TextConversion_base.NameAnniversaryBeforeDay,
                                TextConversion_base.DescriptionAnniversaryDay,
                                ItemType.Contact,
                                ConditionValueType.Date,
                                3ul,
                                3ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "anniversary",
                                "anniversary-after-day",
                                TextConversion_base.NameAnniversaryAfterDay,
                                TextConversion_base.DescriptionAnniversaryDay,
                                ItemType.Contact,
                                ConditionValueType.Date,
                                1ul,
                                3ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "flags",
                                "flag",
                                TextConversion_base.NameIsFlagged,
                                TextConversion_base.DescriptionFlagMail,
                                ItemType.Message,
                                ConditionValueType.YesNo,
                                (ulong) MessageFlags.IsFlagged
                            ),
                        new ConditionItem
                            (
                                true,
                                "flags",
                                "read",
                                TextConversion_base.NameMarkedAsRead,
                                TextConversion_base.DescriptionRead,
                                ItemType.Message,
                                ConditionValueType.YesNo,
                                (ulong) MessageFlags.IsRead
                            ),
                        new ConditionItem
                            (
                                true,
                                "flags",
                                "attachment",
                                TextConversion_base.NameHasAttachment,
                                TextConversion_base.DescriptionAttachmentMail,
                                ItemType.Message,
                                ConditionValueType.YesNo,
                                (ulong) MessageFlags.HasAttachements
                            ),
                        new ConditionItem
                            (
                            true,
                            "flags",
                            "attachment",
                            TextConversion_base.NameHasAttachment,
                            TextConversion_base.DescriptionAttachmentEventTask,
                            ItemType.Schedule | ItemType.Task,
                            ConditionValueType.YesNo,
                            (ulong) MessageFlags.HasAttachements
                            ),
                        new ConditionItem
                            (
                            true,
                            "flags",
                            "attachment",
                            TextConversion_base.NameHasAttachment,
                            TextConversion_base.DescriptionAttachmentContact,
                            ItemType.Contact,
                            ConditionValueType.YesNo,
                            (ulong) MessageFlags.HasAttachements
                            ),
                        new ConditionItem
                            (
                                true,
                                "importance",
                                "importance",
                                TextConversion_base.NameImportance,
                                TextConversion_base.DescriptionImportance,
                                ItemType.Message,
                                ConditionValueType.Importance
                            ),
                        new ConditionItem
                            (
                                true,
                                "date",
                                "before",
                                TextConversion_base.NameBefore,
                                TextConversion_base.DescriptionBefore,
                                ItemType.Message,
                                ConditionValueType.Date,
                                2ul,
                                2ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "date",
                                "after",
                                TextConversion_base.NameAfter,
                                TextConversion_base.DescriptionAfter,
                                ItemType.Message,
                                ConditionValueType.Date,
                                0ul,
                                2ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "startUtc",
                                "before",
                                TextConversion_base.NameBeforeSchedule,
                                TextConversion_base.DescriptionBeforeSchedule,
                                ItemType.Schedule | ItemType.Task,
                                ConditionValueType.Date,
                                2ul,
                                2ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "endUtc",
                                "after",
                                TextConversion_base.NameAfterSchedule,
                                TextConversion_base.DescriptionAfterSchedule,
                                ItemType.Schedule | ItemType.Task,
                                ConditionValueType.Date,
                                0ul,
                                2ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "receivedDate",
                                "received-before",
                                TextConversion_base.NameReceivedBefore,
                                TextConversion_base.DescriptionReceivedBefore,
                                ItemType.Message,
                                ConditionValueType.Date,
                                2ul,
                                2ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "receivedDate",
                                "received-after",
                                TextConversion_base.NameReceivedAfter,
                                TextConversion_base.DescriptionReceivedAfter,
                                ItemType.Message,
                                ConditionValueType.Date,
                                0ul,
                                2ul
                            ),
                        new ConditionItem
                            (
                                true,
                                "size",
                                "larger",
                                TextConversion_base.NameLarger,
                                TextConversion_base.DescriptionLarger,
                                ItemType.Message,
                                ConditionValueType.Size,
                                (ulong) FieldQuery.QueryMatchType.More
                            ),
                        new ConditionItem
                            (
                                true,
                                "size",
                                "smaller",
                                TextConversion_base.NameSmaller,
                                TextConversion_base.DescriptionSmaller,
                                ItemType.Message,
                                ConditionValueType.Size,
                                (ulong) FieldQuery.QueryMatchType.Less
                            ),
                        new ConditionItem
                            (
                                true,
                                "categoryId",
                                "category",
                                TextConversion_base.NameCategory,
                                TextConversion_base.DescriptionCategory,
                                ItemType.Message | ItemType.Contact | ItemType.Task | ItemType.Schedule | ItemType.RSS,
                                ConditionValueType.Category
                            )
                    }.AsReadOnly();
                    }

                    // Returned as a read-only wrapper, so callers cannot add or replace entries in
                    // the shared table.
                    return conditionsCache;
                }
            }
        }

        /// <summary>
        /// Returns cached composed conditions that have at least the one item from the specified item type
        /// </summary>
        /// <param name="type">specified item type</param>
        /// <returns>enumerable of cached composed conditions</returns>
        public static IEnumerable<IComposedConditionItem> GetCachedComposedConditions(ItemType type)
        {
            // Because this is an iterator, the cache is built on the first enumeration, not when
            // the method is called.
            Dictionary<string, List<ComposedConditionItem>> cachedList = initCachedComposedCondition();

            foreach (List<ComposedConditionItem> items in cachedList.Values)
            {
                foreach (ComposedConditionItem item in items)
                {
                    // An entry is offered only if its item type contains every bit of the
                    // requested type.
                    if ((item.ItemType & type) == type)
                        yield return item;
                }
            }
        }

        /// <summary>
        /// Composed conditions grouped by their composed key; one key may hold variants for
        /// different item types, as text does.
        /// </summary>
        private static Dictionary<string, List<ComposedConditionItem>> composedConditionCache = null;
        private static readonly object composedConditionLock = new object();

        /// <summary>
        /// Builds the composed table once under its own lock. It calls GetConditionByKey, which
        /// takes the Conditions lock inside this one; Conditions never takes this lock, so the
        /// nesting only runs one way.
        /// </summary>
        private static Dictionary<string, List<ComposedConditionItem>> initCachedComposedCondition()
        {
            lock (composedConditionLock)
            {
                if (composedConditionCache == null)
                {
                    composedConditionCache = new Dictionary<string, List<ComposedConditionItem>>();

                    // Three text variants, one per item family. composeComposedCondition matches
                    // members in sequence, so each array's order must equal the order of children
                    // in the stored query, such as subject, body, email for messages.
                    composedConditionCache["text"] = new List<ComposedConditionItem>
                {
                    new ComposedConditionItem
                    (
                        new ConditionItem[]
                        {
                            GetConditionByKey("subject", ItemType.Message),
                            GetConditionByKey("body", ItemType.Message),
                            GetConditionByKey("email", ItemType.Message)
                        },
                        true,
                        TextConversion_base.NameHasTheWords,
                        "text"
                    ),
                    new ComposedConditionItem
                    (
                        new ConditionItem[]
                        {
                            GetConditionByKey("summary", ItemType.Schedule | ItemType.Task),
                            GetConditionByKey("description", ItemType.Schedule | ItemType.Task)
                        },
                        true,
                        TextConversion_base.NameHasTheWords,
                        "text"
                    ),
                    new ComposedConditionItem
                    (
                        new ConditionItem[]
                        {
                            GetConditionByKey("comment", ItemType.Contact),
                            GetConditionByKey("name", ItemType.Contact),
                            GetConditionByKey("street", ItemType.Contact),
                            GetConditionByKey("county", ItemType.Contact),
                            GetConditionByKey("country", ItemType.Contact),
                            GetConditionByKey("zip", ItemType.Contact),
                            GetConditionByKey("city", ItemType.Contact),
                            GetConditionByKey("emailAddress", ItemType.Contact),
                            GetConditionByKey("emailName", ItemType.Contact),
                            GetConditionByKey("organization", ItemType.Contact),
                            GetConditionByKey("office", ItemType.Contact),
                            GetConditionByKey("profession", ItemType.Contact),
                            GetConditionByKey("department", ItemType.Contact),
                            GetConditionByKey("hobbies", ItemType.Contact),
                            GetConditionByKey("imUin", ItemType.Contact),
                            GetConditionByKey("imName", ItemType.Contact),
                            GetConditionByKey("phone", ItemType.Contact)
                        },
                        true,
                        TextConversion_base.NameHasTheWords,
                        "text"
                    )
                };
                    // im covers the two instant-messaging fields of contacts. The same pair also
                    // appears inside the contact text variant, where the longer match wins.
                    composedConditionCache["im"] = new List<ComposedConditionItem>
                {
                    new ComposedConditionItem
                    (
                        new ConditionItem[]
                        {
                            GetConditionByKey("imUin", ItemType.Contact),
                            GetConditionByKey("imName", ItemType.Contact)
                        },
                        false,
                        TextConversion_base.NameComposedIM,
                        "im"
                    )
                };
                    // content is the message text variant without email, so subject and body alone
                    // still merge into one composed key.
                    composedConditionCache["content"] = new List<ComposedConditionItem>
                {
                    new ComposedConditionItem
                    (
                        new ConditionItem[]
                        {
                            GetConditionByKey("subject", ItemType.Message),
                            GetConditionByKey("body", ItemType.Message)
                        },
                        false,
                        TextConversion_base.NameComposedContentMail,
                        "content"
                    )
                };
                    // email for contacts pairs the address with its display name. For messages,
                    // email is a single entry in Conditions instead.
                    composedConditionCache["email"] = new List<ComposedConditionItem>
                {
                    new ComposedConditionItem
                    (
                        new ConditionItem[]
                        {
                            GetConditionByKey("emailAddress", ItemType.Contact),
                            GetConditionByKey("emailName", ItemType.Contact)
                        },
                        false,
                        TextConversion_base.NameComposedEmailContact,
                        "email"
                    )
                };
                    // address groups the five postal fields in the same order they appear inside
                    // the contact text variant, so it matches when only the postal part is
                    // present.
                    composedConditionCache["address"] = new List<ComposedConditionItem>
                {
                    new ComposedConditionItem
                    (
                        new ConditionItem[]
                        {
                            GetConditionByKey("street", ItemType.Contact),
                            GetConditionByKey("county", ItemType.Contact),
                            GetConditionByKey("country", ItemType.Contact),
                            GetConditionByKey("zip", ItemType.Contact),
                            GetConditionByKey("city", ItemType.Contact)
                        },
                        false,
                        TextConversion_base.NameComposedAddress,
                        "address"
                    )
                };
                }

                // Returned under the lock; the dictionary is only written while it is being built.
                return composedConditionCache;
            }
        }
    }
}
