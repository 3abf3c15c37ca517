/*
 * Produces autocomplete suggestions for a search-query editor and keeps per-item-type histories of
 * submitted queries and free-text values. SuggestConditions, SuggestValues and SuggestQueries are
 * lazy iterators: nothing runs until a caller enumerates them. StringPositionInfo tokenizes the
 * query text with QueryTextConverter and walks the tokens around the caret. From that walk it
 * decides whether a condition name or a value is being typed, and which separator characters
 * belong around a completion. AddToHistory parses a submitted query, records its free-text values
 * in textValueHistory and, when every part converts, stores the whole query in queryHistory. That
 * query history is loaded from and written back to the settings string. Both histories are
 * ItemTypeHistory objects holding one TextHistory per item type, each with its own lock, and use
 * an escaped text format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using RenriVel.Categories;
using RenriVel.Mail.Classification;
using RenriVel.Schedule;
using RenriVel.Storage.Application;
using RenriVel.Utils;
using RenriVel.Utils.Text;

namespace RenriVel.Storage.Query.TextConversion
{
    /// <summary>
    /// Provides a mechanism for getting conditions and condition values which apply for the specified item type.
    /// </summary>
    public class QuerySuggestionProvider
    {
        /// <summary>
        /// Gets the category manager.
        /// </summary>
        /// <value>
        /// The category manager.
        /// </value>
        private readonly CategoryManager categoryManager;

        /// <summary>
        /// Gets the email suggestion provider.
        /// </summary>
        /// <value>
        /// The email suggestion provider.
        /// </value>
        private readonly EmailSuggestionProvider emailSuggestionProvider;

        /// <summary>
        /// A maximum count of history items.
        /// </summary>
        private static readonly int maxHistoryCount = 100;

        /// <summary>
        /// A maximum count of history items that will be serialized.
        /// </summary>
        private static readonly int maxStoredHistoryCount = 8;
        /// <summary>
        /// Source of the query history read by the constructor, and the target that AddToHistory
        /// and RemoveFromHistory rewrite while StoreQueryHistory is set.
        /// </summary>
        private RenriVel.Settings.Settings settings;
        /// <summary>
        /// When false, the histories still change in memory, but settings.SearchHistory is left
        /// untouched; as an auto-property it starts out false.
        /// </summary>
        public bool StoreQueryHistory { get; set; }

        /// <summary>
        /// A search history of values.
        /// </summary>
        private readonly ItemTypeHistory queryHistory;

        /// <summary>
        /// Gets the search history of values.
        /// </summary>
        /// <value>
        /// The search history of values.
        /// </value>
        private readonly ItemTypeHistory textValueHistory;

        /// <summary>
        /// Suggests from the categories, the addresses and the search history stored in the
        /// settings.
        /// </summary>
        public QuerySuggestionProvider(CategoryManager categoryManager, EmailSuggestionProvider emailSuggestionProvider, RenriVel.Settings.Settings settings)
        {
            this.categoryManager = categoryManager;
            this.emailSuggestionProvider = emailSuggestionProvider;
            this.settings = settings;
            this.queryHistory = new ItemTypeHistory(maxHistoryCount);
            this.textValueHistory = new ItemTypeHistory(maxHistoryCount);
            // Only the query history is restored; the text-value history starts empty on every
            // construction and is never written to the settings.
            this.queryHistory.Deserialize(settings.SearchHistory);
        }

        /// <summary>
        /// Gets the condition suggestions for the specified item type.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="valueType">Type of the value.</param>
        /// <param name="start">The start of the condition.</param>
        /// <param name="limit">The limit.</param>
        /// <returns>The system conditions for <paramref name="itemType"/>.</returns>
        public IEnumerable<QuerySuggestion> SuggestConditions(ItemType itemType, ConditionValueType valueType, string start, int limit)
        {
            // A limit of zero means no cap, so the counting below never stops the sequence in
            // practice.
            if (limit == 0)
            {
                limit = int.MaxValue;
            }

            // Runs lazily on enumeration; the applicable conditions come in QueryTextConverter's
            // order and are filtered one by one.
            foreach (var condition in QueryTextConverter.GetApplicableConditions(itemType))
            {
                // ConditionValueType.None acts as a wildcard that keeps conditions of every value
                // type.
                if (valueType == ConditionValueType.None || condition.ValueType == valueType)
                {
                    string conditionKey = QueryTextConverter.BuildConditionKey(condition);
                    // A null or empty start keeps every key; otherwise the key must begin with
                    // start, compared case-insensitively under the invariant culture, and the key
                    // is matched without any leading minus.
                    if (string.IsNullOrEmpty(start) || conditionKey.StartsWith(start, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Negating conditions get a "-" in front of their caption, although the
                        // prefix test above ran on the bare key.
                        var suggestion = new QuerySuggestion(condition.IsNegation ? "-" + conditionKey : conditionKey, condition.Description, condition, null);
                        yield return suggestion;
                        if (limit-- <= 0)
                        {
                            yield break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the condition values for the specified type of item and condition.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="valueType">Type of the condition value to return.</param>
        /// <param name="flag">The value related to <paramref name="valueType"/>.</param>
        /// <param name="start">The start of the condition value.</param>
        /// <param name="limit">The limit.</param>
        /// <returns>The condition values for the <paramref name="itemType"/>.</returns>
        public IEnumerable<QuerySuggestion> SuggestValues(ItemType itemType, ConditionValueType valueType, ulong flag, string start, int limit)
        {
            if (limit == 0)
            {
                limit = int.MaxValue;
            }

            // Candidates for the chosen value type are gathered first and then cut by prefix and
            // limit in FilterSuggestions; a value type with no case below produces an empty
            // sequence.
            var suggestions = new List<QuerySuggestion>();
            switch (valueType)
            {
                case ConditionValueType.Category:
                    {
                        // The categories come from the manager for this item type; each suggestion
                        // carries its category object as payload.
                        foreach (var category in categoryManager[itemType])
                        {
                            suggestions.Add(new QuerySuggestion(category.DisplayName, string.Empty, category, null));
                        }

                        // A final no-tag entry carries a null payload, which lets a consumer tell
                        // it apart from a real category.
                        suggestions.Add(new QuerySuggestion(RenriVel.Resources.Storage.Application.Categories_base.NoTag, string.Empty, null, null));
                    }
                    break;
                case ConditionValueType.Classification:
                    {
                        // The caption is the lowercased enum member name, the description comes
                        // from GetDescription, and the enum value is passed on as payload.
                        foreach (MailClassification value in Enum.GetValues<MailClassification>())
                        {
                            string description = value.GetDescription();
                            suggestions.Add(new QuerySuggestion(value.ToString().ToLowerInvariant(), description, value, null));
                        }

                        break;
                    }
                case ConditionValueType.Flag:
                    {
                        // Only the first spelling in each yes/no list is offered, even though the
                        // lists may hold several accepted spellings.
                        suggestions.Add(new QuerySuggestion(QueryTextConverter.ValuesYes[0], string.Empty));
                        suggestions.Add(new QuerySuggestion(QueryTextConverter.ValuesNo[0], string.Empty));
                    }
                    break;
                case ConditionValueType.Importance:
                    {
                        // One suggestion per importance level, using the first alias of each
                        // level.
                        foreach (var importanceValue in QueryTextConverter.ValuesImportance)
                        {
                            suggestions.Add(new QuerySuggestion(importanceValue[0], string.Empty));
                        }
                    }
                    break;
                case ConditionValueType.Status:
                    {
                        foreach (var statusValue in QueryTextConverter.ValuesStatus)
                        {
                            // Likewise, only the first alias in Item1 of each status entry is
                            // offered.
                            suggestions.Add(new QuerySuggestion(statusValue.Item1[0], string.Empty));
                        }
                    }
                    break;
                case ConditionValueType.ChatAttribute:
                    {
                        // A fixed list of chat attribute keywords, each with no description.
                        suggestions.AddRange(new string[] { "star", "pin", "link", "reaction", "file", "action" }.Select(s => new QuerySuggestion(s, string.Empty)));
                    }
                    break;
                case ConditionValueType.Size:
                    {
                        // Fixed size examples; the unit suffixes must be ones the size parser
                        // accepts.
                        foreach (var value in new string[] { "10kB", "25kB", "100kB", "500kB", "1MB", "10MB" })
                        {
                            suggestions.Add(new QuerySuggestion(value, string.Empty));
                        }
                    }
                    break;
                case ConditionValueType.Date:
                    {
                        // Dates are derived from local DateTime.Now. AddMonths and AddYears clamp
                        // to the last valid day, so on 31 March the month-back suggestion is the
                        // last day of February.
                        var today = DateTime.Now;
                        suggestions.Add(new QuerySuggestion(DateTimeUtils.ToShortDateString(today), RenriVel.Resources.Storage.Query.TextConversion_base.DateToday));
                        suggestions.Add(new QuerySuggestion(DateTimeUtils.ToShortDateString(today.AddDays(-1)), RenriVel.Resources.Storage.Query.TextConversion_base.DateYesterday));
                        suggestions.Add(new QuerySuggestion(DateTimeUtils.ToShortDateString(today.AddDays(-7)), RenriVel.Resources.Storage.Query.TextConversion_base.DateBeforeWeek));
                        suggestions.Add(new QuerySuggestion(DateTimeUtils.ToShortDateString(today.AddMonths(-1)), RenriVel.Resources.Storage.Query.TextConversion_base.DateBeforeMonth));
                        suggestions.Add(new QuerySuggestion(DateTimeUtils.ToShortDateString(today.AddYears(-1)), RenriVel.Resources.Storage.Query.TextConversion_base.DateBeforeYear));
                    }
                    break;
                case ConditionValueType.RelativeDate:
                    {
                        // Relative-date tokens are fixed strings; only their descriptions are
                        // localized.
                        suggestions.Add(new QuerySuggestion("1Day", RenriVel.Resources.Storage.Query.TextConversion_base.ValueList_RelativeDate1Day));
                        suggestions.Add(new QuerySuggestion("3Days", RenriVel.Resources.Storage.Query.TextConversion_base.ValueList_RelativeDate3Days));
                        suggestions.Add(new QuerySuggestion("1Week", RenriVel.Resources.Storage.Query.TextConversion_base.ValueList_RelativeDate1Week));
                        suggestions.Add(new QuerySuggestion("2Weeks", RenriVel.Resources.Storage.Query.TextConversion_base.ValueList_RelativeDate2Weeks));
                        suggestions.Add(new QuerySuggestion("1Month", RenriVel.Resources.Storage.Query.TextConversion_base.ValueList_RelativeDate1Month));
                        suggestions.Add(new QuerySuggestion("2Months", RenriVel.Resources.Storage.Query.TextConversion_base.ValueList_RelativeDate2Months));
                        suggestions.Add(new QuerySuggestion("6Months", RenriVel.Resources.Storage.Query.TextConversion_base.ValueList_RelativeDate6Months));
                        suggestions.Add(new QuerySuggestion("1Year", RenriVel.Resources.Storage.Query.TextConversion_base.ValueList_RelativeDate1Year));
                    }
                    break;
                case ConditionValueType.Text:
                    {
                        // Bit 0 of the flag turns on text-value history. GetRecords already keeps
                        // only records whose text starts with start.
                        if ((flag & 1ul) > 0)
                        {
                            foreach (var record in textValueHistory[itemType].GetRecords(start))
                            {
                                var valueCopy = record;
                                // The remove callback deletes the exact (text, timestamp) pair, so
                                // a record re-added later with a new time is not affected.
                                suggestions.Add(new QuerySuggestion(record.Item1, RenriVel.Resources.Storage.Query.TextConversion_base.HistoryTextValue, record.Item2, () => textValueHistory[itemType].RemoveRecord(valueCopy)));
                            }
                        }

                        // Any bit of this mask turns on address suggestions; because 382 is even,
                        // bit 0 alone does not.
                        if ((flag & 382ul) > 0)
                        {
                            // The address provider receives start and limit itself and does its
                            // own matching.
                            suggestions.AddRange(emailSuggestionProvider.GetSuggestions(start, limit, CancellationToken.None));
                        }

                        // Both text sources have already been matched against start, so clearing
                        // it stops FilterSuggestions from applying a second, case-insensitive
                        // prefix test; only the limit still applies.
                        start = null;
                        break;
                    }
            }

            // For every other value type, this is where the prefix from start and the limit are
            // applied to the collected list.
            foreach (var suggestion in FilterSuggestions(suggestions, start, limit))
            {
                yield return suggestion;
            }
        }

        /// <summary>
        /// Filters the suggestions.
        /// </summary>
        /// <param name="suggestions">The suggestions.</param>
        /// <param name="start">The start.</param>
        /// <param name="limit">The limit.</param>
        /// <returns>Filtered suggestions.</returns>
        private static IEnumerable<QuerySuggestion> FilterSuggestions(IEnumerable<QuerySuggestion> suggestions, string start, int limit)
        {
            // Possibly a negation is used.
            // Case insensitive is used, so that user can get suggestions the easier way.
            if (start?.StartsWith('-') == true)
            {
                // A leading minus marks negation and is not part of the value, so "-im" is matched
                // as "im".
                start = start.Substring(1);
            }

            // Unlike SuggestConditions, this test compares case-insensitively under the current
            // culture; a null or empty start lets everything through.
            foreach (var suggestion in suggestions)
            {
                if (string.IsNullOrEmpty(start) || suggestion.Caption.StartsWith(start, StringComparison.CurrentCultureIgnoreCase))
                {
                    yield return suggestion;
                    if (limit-- <= 0)
                    {
                        yield break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the query suggestions for the specified item type.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="start">The start of the condition value.</param>
        /// <param name="limit">The limit.</param>
        /// <returns>The query suggestions for <paramref name="itemType" />.</returns>
        public IEnumerable<QuerySuggestion> SuggestQueries(ItemType itemType, string start, int limit)
        {
            // Here a limit of zero or less yields nothing, unlike the other Suggest methods, where
            // zero means unlimited.
            if (limit > 0)
            {
                // Records are newest first, because AddRecords inserts at the front and
                // deserialization keeps the stored order.
                foreach (var record in queryHistory[itemType].GetRecords(start))
                {
                    var suggestionCopy = record;
                    // Removing through the callback changes only the in-memory history; the
                    // settings are not rewritten until the next AddToHistory.
                    yield return new QuerySuggestion(record.Item1, RenriVel.Resources.Storage.Query.TextConversion_base.HistoryQuery, record.Item2, () => queryHistory[itemType].RemoveRecord(suggestionCopy));
                    // Pre-decrement: a limit of 3 yields exactly three records before stopping.
                    if (--limit <= 0)
                    {
                        yield break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the history.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="text">The text.</param>
        public void AddToHistory(ItemType itemType, string text)
        {
            // Null or empty input changes neither history nor the settings.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            bool convertExceptionThrown = false;
            // The text is split into tokens, and the tokens are grouped into key-list/value-list
            // pairs, one pair per condition in the query.
            var pairs = new List<QueryTextConverter.ConditionKeysValuesPair>(QueryTextConverter.TokensToKeysValuesPairs(QueryTextConverter.TokenizeSearch(text)));
            // This local shadows the field and holds only the current item type's text-value
            // history.
            var textValueHistory = this.textValueHistory[itemType];
            foreach (var pair in pairs)
            {
                {
                    try
                    {
                        // Unknown keys throw TextConversionException. The catch below is per pair,
                        // so the remaining pairs are still processed.
                        var cond = QueryTextConverter.GetComposedConditionByKey(pair.Keys, itemType);
                        bool processed = false;
                        bool skip = false;
                        // The first decisive item wins. A text item with flag bit 0 sends its
                        // values to text history after validation. A date item with an empty KeyDB
                        // skips validation, yet its values are still recorded because processed is
                        // set too.
                        foreach (ConditionItem item in cond)
                        {
                            if (item.ValueType == ConditionValueType.Text
                                && (item.Flag & 1ul) > 0)
                            {
                                processed = true;
                                break;
                            }
                            else
                            {
                                if (item.ValueType == ConditionValueType.Date && string.IsNullOrEmpty(item.KeyDB))
                                {
                                    skip = true;
                                    processed = true;
                                    break;
                                }
                            }
                        }

                        if (!skip)
                        {
                            // Called only for validation; the result is discarded. If this throws,
                            // the exception jumps past the recording below, so that pair's values
                            // are not stored, and the flag blocks adding the whole query.
                            QueryTextConverter.TokensToSubQuery(cond, pair.Values);
                        }

                        if (processed)
                        {
                            var values = new List<string>();
                            foreach (var value in pair.Values)
                            {
                                // Empty values are dropped here; AddRecords then trims each one
                                // and removes duplicates.
                                if (!string.IsNullOrEmpty(value.Value))
                                {
                                    values.Add(value.Value);
                                }
                            }

                            if (values.Count > 0)
                            {
                                textValueHistory.AddRecords(values);
                            }
                        }
                    }
                    catch (QueryTextConverter.TextConversionException)
                    {
                        convertExceptionThrown = true;
                    }
                }
            }

            // The whole query text is stored only when no pair failed to convert; text values from
            // the pairs that converted have already been recorded.
            if (!convertExceptionThrown)
            {
                queryHistory[itemType].AddRecords(new string[] { text });
                if (StoreQueryHistory)
                {
                    // At most maxStoredHistoryCount (8) records per item type are persisted,
                    // although 100 are kept in memory.
                    this.settings.SearchHistory = queryHistory.Serialize(maxStoredHistoryCount);
                }
            }
        }

        /// <summary>
        /// Removes from history.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="text">The text.</param>
        public void RemoveFromHistory(ItemType itemType, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            // Removes the exact text from this item type's text-value history; text that is not
            // present is ignored.
            this.textValueHistory[itemType].RemoveRecordByKey(text);
            // The settings string is rebuilt from the query history under the same
            // StoreQueryHistory rule as AddToHistory.
            if (StoreQueryHistory)
            {
                this.settings.SearchHistory = queryHistory.Serialize(maxStoredHistoryCount);
            }
        }

        /// <summary>
        /// Gets a position information about the currently selected text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="position">The position.</param>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="defaultCondition">The default condition.</param>
        /// <returns>
        /// An information about the currently selected text.
        /// </returns>
        public static IEnumerable<SearchPositionInfo> StringPositionInfo(string text, int position, ItemType itemType, string defaultCondition)
        {
            // For empty text, two slots are offered at offset 0. The first is a condition name
            // followed by ':'. The second is a value followed by ' ', tied to the comma-separated
            // defaultCondition keys, or to "text" when defaultCondition is null.
            if (string.IsNullOrEmpty(text))
            {
                yield return new SearchPositionInfo(new Token(TokenType.Name, string.Empty, 0, new List<int> { 0 }), string.Empty, TokenType.Name, null, ConditionValueType.None, string.Empty, ':'.ToString());
                yield return new SearchPositionInfo(new Token(TokenType.Value, string.Empty, 0, new List<int> { 0 }), string.Empty, TokenType.Value, QueryTextConverter.GetComposedConditionByKey(defaultCondition == null ? new string[] { "text" } : defaultCondition.Split(','), itemType), ConditionValueType.None, string.Empty, ' '.ToString());
                yield break;
            }

            // Chooses the token under the caret. The bounds are inclusive, so a caret between two
            // tokens touches both. Name and Value rank 4, QuotedValue 3, Whitespace 2 and
            // everything else 1. The strict comparison keeps the leftmost token on a tie; for
            // example, a caret right after a name that touches a following separator picks the
            // name.
            int bestSuggestType = 0, bestSuggestPosition = -1;
            var tokens = QueryTextConverter.TokenizeSearch(text);
            for (int i = 0; i < tokens.Count; i++)
            {
                if (tokens[i].Position <= position && tokens[i].Position + tokens[i].Length >= position)
                {
                    int type = 1;
                    switch (tokens[i].Type)
                    {
                        case TokenType.Name:
                        case TokenType.Value:
                            type = 4;
                            break;
                        case TokenType.QuotedValue:
                            type = 3;
                            break;
                        case TokenType.Whitespace:
                            type = 2;
                            break;
                    }

                    if (type > bestSuggestType)
                    {
                        bestSuggestType = type;
                        bestSuggestPosition = i;
                    }
                }
            }

            // A caret outside every token yields nothing at all.
            if (bestSuggestPosition == -1)
            {
                yield break;
            }

            var currentToken = tokens[bestSuggestPosition];
            string prefix = string.Empty;
            // TextIndex maps raw offsets inside the token to offsets in its Value, so escaped or
            // quoted text cuts correctly. For a token at 5 with the caret at 8, the prefix is
            // Value up to TextIndex[3]. A caret past the mapped range leaves the prefix empty.
            if (currentToken.TextIndex.Count - 1 >= position - currentToken.Position)
            {
                prefix = currentToken.Value.Substring(0, currentToken.TextIndex[position - currentToken.Position]);
            }

            var list = new List<string>();
            IComposedConditionItem conditionRef = null;
            ConditionValueType conditionValueRestriction = ConditionValueType.None;
            TokenType condType = TokenType.None;
            bool keyLoadingStarted = false;
            bool furtherValue = false;
            var keyValueSeparatorState = ConditionTokenSearchState.Initial;
            // Walks left from the chosen token to the start. list gathers condition names in
            // reverse order, condType records whether the caret is on a name or a value, and
            // keyValueSeparatorState tracks what separates the value from earlier tokens. Setting
            // i to -1 ends the walk once the keys are complete.
            for (int i = bestSuggestPosition; i >= 0; i--)
            {
                var token = tokens[i];
                switch (token.Type)
                {
                    case TokenType.Negation:
                        {
                            break;
                        }
                    case TokenType.OrStart:
                        {
                            break;
                        }
                    case TokenType.OrEnd:
                        {
                            break;
                        }
                    // The first decisive token being a name means the caret is on a condition
                    // name; every name passed on the way left is collected for lookup.
                    case TokenType.Name:
                        {
                            if (condType == TokenType.None)
                            {
                                condType = TokenType.Name;
                            }

                            list.Add(token.Value);
                            keyLoadingStarted = true;
                            keyValueSeparatorState = ConditionTokenSearchState.End;
                            break;
                        }
                    // With nothing decided yet, a separator under the caret itself counts as name
                    // position, while one reached from further right means a value follows it.
                    case TokenType.NameValueSeparator:
                        {
                            if (keyLoadingStarted)
                            {
                                i = -1;
                            }

                            if (condType == TokenType.None)
                            {
                                if (i == bestSuggestPosition)
                                {
                                    condType = TokenType.Name;
                                }
                                else
                                {
                                    condType = TokenType.Value;
                                }
                            }

                            keyLoadingStarted = true;
                            keyValueSeparatorState = ConditionTokenSearchState.End;
                            break;
                        }
                    // A value is skipped once keys are being collected. Otherwise the first value
                    // decides the value position, and a second value before any key means the
                    // caret value continues a list, which sets furtherValue.
                    case TokenType.Value:
                    case TokenType.QuotedValue:
                        {
                            if (keyLoadingStarted)
                            {
                                i = -1;
                            }
                            else
                            {
                                switch (condType)
                                {
                                    case TokenType.None:
                                        {
                                            condType = TokenType.Value;
                                            break;
                                        }
                                    case TokenType.Value:
                                        {
                                            furtherValue = true;
                                            break;
                                        }
                                }
                            }

                            switch (keyValueSeparatorState)
                            {
                                case ConditionTokenSearchState.Initial:
                                    {
                                        // An unquoted value holding whitespace may really be
                                        // several words, so a new name could start inside it.
                                        if (token.Type == TokenType.Value && LastWhitespace(token.Value) >= 0)
                                        {
                                            furtherValue = true;
                                        }

                                        keyValueSeparatorState = ConditionTokenSearchState.Value;
                                    }
                                    break;
                                case ConditionTokenSearchState.SpaceBeforeSeparator:
                                case ConditionTokenSearchState.Separator:
                                    {
                                        keyValueSeparatorState = ConditionTokenSearchState.End;
                                    }
                                    break;
                                case ConditionTokenSearchState.SpaceAfterSeparator:
                                    {
                                        furtherValue = true;
                                        keyValueSeparatorState = ConditionTokenSearchState.End;
                                    }
                                    break;
                                default:
                                    {
                                        keyValueSeparatorState = ConditionTokenSearchState.End;
                                    }
                                    break;
                            }

                            break;
                        }
                    // Whitespace ends the walk once keys have started. Otherwise it moves the
                    // state to the whitespace state that matches what was seen before.
                    case TokenType.Whitespace:
                        {
                            if (keyLoadingStarted)
                            {
                                i = -1;
                            }

                            switch (keyValueSeparatorState)
                            {
                                case ConditionTokenSearchState.Value:
                                case ConditionTokenSearchState.Initial:
                                    {
                                        keyValueSeparatorState = ConditionTokenSearchState.SpaceAfterSeparator;
                                        break;
                                    }
                                case ConditionTokenSearchState.Separator:
                                    {
                                        keyValueSeparatorState = ConditionTokenSearchState.SpaceBeforeSeparator;
                                        break;
                                    }
                                default:
                                    {
                                        keyValueSeparatorState = ConditionTokenSearchState.End;
                                        break;
                                    }
                            }
                            break;
                        }
                    case TokenType.NameSeparator:
                        {
                            keyValueSeparatorState = ConditionTokenSearchState.End;
                            break;
                        }
                    case TokenType.ValueSeparator:
                        {
                            // Relies on the enum order Initial < Value < SpaceAfterSeparator; a
                            // value separator seen later than those states ends the search
                            // instead.
                            if (keyValueSeparatorState <= ConditionTokenSearchState.SpaceAfterSeparator)
                            {
                                keyValueSeparatorState = ConditionTokenSearchState.Separator;
                            }
                            else
                            {
                                keyValueSeparatorState = ConditionTokenSearchState.End;
                            }
                            break;
                        }

                    default:
                        {
                            // Every token type must be handled here and in the four suffix/prefix
                            // helpers, or this method throws.
                            throw new NotImplementedException();
                        }
                }
            }

            if (keyLoadingStarted)
            {
                try
                {
                    // The collected keys are resolved with defaultCondition as a fallback; a
                    // conversion failure leaves conditionRef null instead of throwing.
                    conditionRef = QueryTextConverter.GetComposedConditionByKey(list, itemType, defaultCondition);
                }
                catch (QueryTextConverter.TextConversionException)
                {
                    conditionRef = null;
                }
            }

            // A caret on a name yields exactly one result: a name slot restricted to the resolved
            // condition's value type, or to None when nothing resolved.
            if (condType == TokenType.Name)
            {
                if (conditionRef != null)
                {
                    conditionValueRestriction = conditionRef.ValueType;
                }
                else
                {
                    conditionValueRestriction = ConditionValueType.None;
                }

                yield return new SearchPositionInfo(currentToken, prefix, TokenType.Name, null, conditionValueRestriction, SuggestPrefixName(bestSuggestPosition, tokens), SuggestSuffixName(bestSuggestPosition, tokens));
                yield break;
            }

            // Otherwise a value slot for the resolved condition always comes first.
            yield return new SearchPositionInfo(currentToken, prefix, TokenType.Value, conditionRef, ConditionValueType.None, SuggestPrefixValue(bestSuggestPosition, tokens), SuggestSuffixValue(bestSuggestPosition, tokens));

            // A name slot follows too when the text might start a new term: free text with no key
            // before it, or a value that continues a list or holds whitespace.
            if (furtherValue || !keyLoadingStarted)
            {
                yield return new SearchPositionInfo(currentToken, prefix, TokenType.Name, null, conditionValueRestriction, SuggestPrefixName(bestSuggestPosition, tokens), SuggestSuffixName(bestSuggestPosition, tokens));
            }

            // For an unquoted value, the word after the last whitespace before the caret is also
            // offered as a possible name. For "foo ba" at position 10 with the caret at its end,
            // lastW is 4, before and after are both "ba", and the new token starts at 14.
            if (currentToken.Type == TokenType.Value)
            {
                int lastW = LastWhitespace(prefix) + 1;
                if (lastW > 0)
                {
                    string after = currentToken.Value.Substring(lastW);
                    string before = prefix.Substring(lastW);

                    int removeCount = lastW;
                    // Converts the Value offset lastW into a raw offset by advancing until
                    // TextIndex reaches it; the loop relies on TextIndex getting there before its
                    // end.
                    while (currentToken.TextIndex[removeCount] < lastW)
                    {
                        removeCount++;
                    }

                    // The remaining index entries are shifted so the new token's map starts at
                    // zero, matching its new position.
                    var textIndex = new List<int>(currentToken.TextIndex.Count - removeCount);
                    for (int j = removeCount; j < currentToken.TextIndex.Count; j++)
                    {
                        textIndex.Add(currentToken.TextIndex[j] - removeCount);
                    }

                    var newToken = new Token(TokenType.Name, after, removeCount + currentToken.Position, textIndex);
                    yield return new SearchPositionInfo(newToken, before, TokenType.Name, null, conditionValueRestriction, string.Empty, ':'.ToString());
                }
            }
        }

        /// <summary>
        /// Returns the index of the last whitespace character, or -1 when there is none or the text
        /// is empty.
        /// </summary>
        private static int LastWhitespace(string text)
        {
            int i = text.Length - 1;
            while (i >= 0 && !char.IsWhiteSpace(text[i]))
            {
                i--;
            }

            return i;
        }

        /// <summary>
        /// Looks left for the text to insert before a suggested name: ',' after another name, a
        /// space after a value or a name-value separator, and nothing after other separators,
        /// negation, brackets or non-empty whitespace. Empty whitespace tokens are skipped. Token 0
        /// is never examined, so reaching the start gives an empty string.
        /// </summary>
        private static string SuggestPrefixName(int position, List<Token> tokens)
        {
            position--;
            while (position > 0)
            {
                var current = tokens[position];
                switch (current.Type)
                {
                    case TokenType.Name:
                        {
                            return ','.ToString();
                        }
                    case TokenType.ValueSeparator:
                    case TokenType.NameSeparator:
                    case TokenType.Negation:
                    case TokenType.OrStart:
                    case TokenType.OrEnd:
                        {
                            return string.Empty;
                        }
                    case TokenType.Value:
                    case TokenType.QuotedValue:
                    case TokenType.NameValueSeparator:
                        {
                            return ' '.ToString();
                        }
                    case TokenType.Whitespace:
                        {
                            if (current.Length > 0)
                            {
                                return string.Empty;
                            }
                            break;
                        }
                    default:
                        {
                            throw new NotImplementedException();
                        }
                }

                position--;
            }

            return string.Empty;
        }

        /// <summary>
        /// Looks left for the text to insert before a suggested value: ':' directly after a name,
        /// ',' after another value, and nothing after any separator. Whitespace of any length is
        /// skipped, and token 0 is never examined.
        /// </summary>
        private static string SuggestPrefixValue(int position, List<Token> tokens)
        {
            position--;
            while (position > 0)
            {
                var current = tokens[position];
                switch (current.Type)
                {
                    case TokenType.Whitespace:
                        {
                            break;
                        }
                    case TokenType.Name:
                        {
                            return ':'.ToString();
                        }
                    case TokenType.NameValueSeparator:
                    case TokenType.NameSeparator:
                    case TokenType.Negation:
                    case TokenType.OrStart:
                    case TokenType.OrEnd:
                    case TokenType.ValueSeparator:
                        {
                            return string.Empty;
                        }
                    case TokenType.QuotedValue:
                    case TokenType.Value:
                        {
                            return ','.ToString();
                        }
                    default:
                        {
                            throw new NotImplementedException();
                        }
                }

                position--;
            }

            return string.Empty;
        }

        /// <summary>
        /// Looks right for the text to append after a suggested name: ':' before a value or at the
        /// end of the text, ',' before another name, and nothing before separators. Whitespace is
        /// skipped.
        /// </summary>
        private static string SuggestSuffixName(int position, List<Token> tokens)
        {
            position++;
            while (position < tokens.Count)
            {
                var current = tokens[position];
                switch (current.Type)
                {
                    case TokenType.Whitespace:
                        {
                            break;
                        }
                    case TokenType.Name:
                        {
                            return ','.ToString();
                        }
                    case TokenType.NameValueSeparator:
                    case TokenType.NameSeparator:
                    case TokenType.Negation:
                    case TokenType.OrStart:
                    case TokenType.OrEnd:
                    case TokenType.ValueSeparator:
                        {
                            return string.Empty;
                        }
                    case TokenType.QuotedValue:
                    case TokenType.Value:
                        {
                            return ':'.ToString();
                        }
                    default:
                        {
                            throw new NotImplementedException();
                        }
                }

                position++;
            }

            return ':'.ToString();
        }

        /// <summary>
        /// Looks right for the text to append after a suggested value: a space before a name or at
        /// the end, ',' before another value, and nothing before separators or non-empty
        /// whitespace.
        /// </summary>
        private static string SuggestSuffixValue(int position, List<Token> tokens)
        {
            position++;
            while (position < tokens.Count)
            {
                var current = tokens[position];
                switch (current.Type)
                {
                    case TokenType.Name:
                        {
                            return ' '.ToString();
                        }
                    case TokenType.NameValueSeparator:
                    case TokenType.NameSeparator:
                    case TokenType.Negation:
                    case TokenType.OrStart:
                    case TokenType.OrEnd:
                    case TokenType.ValueSeparator:
                        {
                            return string.Empty;
                        }
                    case TokenType.Value:
                    case TokenType.QuotedValue:
                        {
                            return ','.ToString();
                        }
                    case TokenType.Whitespace:
                        {
                            if (current.Length > 0)
                            {
                                return string.Empty;
                            }
                            break;
                        }
                    default:
                        {
                            throw new NotImplementedException();
                        }
                }

                position++;
            }

            return ' '.ToString();
        }

        /// <summary>
        /// A class which holds search ItemType history.
        /// </summary>
        public class ItemTypeHistory
        {
            /// <summary>
            /// A maximum count of records per history.
            /// </summary>
            private readonly int maxCount;

            /// <summary>
            /// A list of all histories per individual item type.
            /// </summary>
            private readonly Dictionary<ItemType, TextHistory> histories;

            /// <summary>
            /// A sync root.
            /// </summary>
            private readonly object syncRoot = new object();

            /// <summary>
            /// Initializes a new instance of the <see cref="ItemTypeHistory"/> class.
            /// </summary>
            /// <param name="maxCount">The maximum count.</param>
            public ItemTypeHistory(int maxCount)
            {
                // The same cap is passed to every per-type TextHistory that this object creates.
                this.maxCount = maxCount;
                this.histories = new Dictionary<ItemType, TextHistory>();
            }

            /// <summary>
            /// Gets the <see cref="TextHistory"/> with the specified key.
            /// When key is not found, a new <see cref="TextHistory"/> is created and returned.
            /// </summary>
            /// <value>
            /// The value.
            /// </value>
            /// <param name="key">The key.</param>
            /// <returns>The <see cref="TextHistory"/> with the specified key.</returns>
            public TextHistory this[ItemType key]
            {
                get
                {
                    TextHistory list;
                    lock (syncRoot)
                    {
                        // Reading creates missing entries under the lock, so merely querying a
                        // type adds an empty history, which Serialize then writes as "Type[]".
                        if (!histories.TryGetValue(key, out list))
                        {
                            list = new TextHistory(maxCount);
                            histories.Add(key, list);
                        }
                    }

                    return list;
                }
            }

            /// <summary>
            /// Serializes the history.
            /// </summary>
            /// <param name="maxCount">The maximum count.</param>
            /// <returns>The serialized history.</returns>
            public string Serialize(int maxCount)
            {
                // Writes each item type's name followed by its escaped records in square brackets;
                // maxCount caps the records per type.
                var rb = StringBuilderCache.Acquire(16);
                bool first = true;
                lock (syncRoot)
                {
                    foreach (var item in histories.Keys)
                    {
                        if (!first)
                        {
                            rb.Append(";");
                        }

                        rb.Append(item.ToString());
                        rb.Append("[");
                        histories[item].Serialize(rb, maxCount);
                        rb.Append("]");
                    }
                }

                return rb.ToString();
            }

            /// <summary>
            /// Deserializes the history.
            /// </summary>
            /// <param name="val">The value.</param>
            public void Deserialize(string val)
            {
                // Parses the format that Serialize writes: a type name up to the first unescaped
                // '[', then records up to the first unescaped ']', then the next type. Parsing
                // stops at the first malformed part, and the types before it are kept.
                var span = val.AsSpan();
                int startIndex = 0;
                while (startIndex < val.Length)
                {
                    var curSpan = span.Slice(startIndex);
                    int beginScopeIndex = BaseTextHelpers.FindUnescaped(curSpan, '[');
                    // An index of zero means an empty type name; -1 means no bracket is left.
                    // Either ends parsing.
                    if (beginScopeIndex <= 0)
                    {
                        break;
                    }

                    // Enum.TryParse also accepts numeric text, so a type written as a number still
                    // resolves.
                    if (!Enum.TryParse(curSpan.Slice(0, beginScopeIndex).ToString(), out ItemType itemTypeRaw) || !(itemTypeRaw is ItemType itemType))
                    {
                        break;
                    }

                    int endScopeIndex = BaseTextHelpers.FindUnescaped(curSpan, ']');
                    if (endScopeIndex == -1)
                    {
                        break;
                    }

                    // The records are appended to any history this type already holds, through the
                    // indexer, which creates it when missing.
                    this[itemType].Deserialize(curSpan.Slice(beginScopeIndex + 1, endScopeIndex - beginScopeIndex - 1));

                    startIndex += endScopeIndex + 1;
                }
            }
        }

        /// <summary>
        /// A class which holds search history.
        /// </summary>
        public class TextHistory
        {
            /// <summary>
            /// A maximum count of records.
            /// </summary>
            private readonly int maxCount;

            /// <summary>
            /// A list of history records.
            /// </summary>
            private readonly List<(string, DateTime)> history = new List<(string, DateTime)>();

            /// <summary>
            /// A sync root.
            /// </summary>
            private readonly object syncRoot = new object();

            /// <summary>
            /// Initializes a new instance of the <see cref="TextHistory"/> class.
            /// </summary>
            /// <param name="maxCount">The maximum count.</param>
            public TextHistory(int maxCount)
            {
                // The history list is ordered newest first; AddRecords enforces maxCount, but
                // Deserialize does not.
                this.maxCount = maxCount;
            }

            /// <summary>
            /// Gets the history records that starts with specified text.
            /// </summary>
            /// <param name="text">The text.</param>
            /// <returns>The history records.</returns>
            public IEnumerable<(string, DateTime)> GetRecords(string text)
            {
                (string, DateTime)[] copy;
                lock (syncRoot)
                {
                    // Filters into a snapshot while holding the lock, then yields outside it, so
                    // callbacks may remove records during enumeration. StartsWith(string) is
                    // case-sensitive under the current culture.
                    copy = history.Where(@record => @record.Item1.StartsWith(text)).ToArray();
                }

                foreach (var record in copy)
                {
                    yield return record;
                }
            }

            /// <summary>
            /// Adds the records.
            /// </summary>
            /// <param name="records">The records.</param>
            public void AddRecords(IEnumerable<string> records)
            {
                // Each record is trimmed. An older copy of the same text is removed, and repeats
                // within the batch are kept once. The batch is inserted at the front in its given
                // order, and the oldest records beyond maxCount are dropped. For example, history
                // [b, a] plus [a, c] becomes [a, c, b].
                lock (syncRoot)
                {
                    var toAdd = new List<(string, DateTime)>();
                    foreach (var raw in records)
                    {
                        string record = raw.Trim();
                        RemoveRecordByKeyCore(record);
                        if (!toAdd.Any(i => i.Item1 == record))
                        {
                            toAdd.Add((record, DateTime.Now));
                        }
                    }

                    history.InsertRange(0, toAdd);
                    if (history.Count > maxCount)
                    {
                        history.RemoveRange(maxCount, history.Count - maxCount);
                    }
                }
            }

            /// <summary>
            /// Removes the specified record.
            /// </summary>
            /// <param name="record">The record.</param>
            public void RemoveRecord((string, DateTime) record)
            {
                lock (syncRoot)
                {
                    // Tuple equality needs both the text and the timestamp to match.
                    history.Remove(record);
                }
            }

            /// <summary>
            /// Removes the specified record key.
            /// </summary>
            /// <param name="record">The record.</param>
            public void RemoveRecordByKey(string record)
            {
                lock (syncRoot)
                {
                    RemoveRecordByKeyCore(record);
                }
            }

            /// <summary>
            /// Removes the specified record key.
            /// </summary>
            /// <param name="record">The record.</param>
            private void RemoveRecordByKeyCore(string record)
            {
                // A default tuple has a null Item1, which marks that no match was found; only the
                // first match is removed.
                var item = history.FirstOrDefault(i => i.Item1 == record);
                if (item.Item1 != null)
                {
                    history.Remove(item);
                }
            }

            /// <summary>
            /// Serializes history to <paramref name="builder"/>.
            /// </summary>
            /// <param name="builder">The builder.</param>
            /// <param name="maxCount">The maximum count.</param>
            public void Serialize(StringBuilder builder, int maxCount)
            {
                lock (syncRoot)
                {
                    // Writes up to maxCount of the newest records as "text:binarytime", separated
                    // by ';'.
                    for (int i = 0; i < Math.Min(history.Count, maxCount); i++)
                    {
                        if (i > 0)
                        {
                            builder.Append(";");
                        }

                        // Backslash is escaped first so the escapes added afterwards are not
                        // doubled; for example, "a;b" becomes "a\;b". Escaping ':' keeps the text
                        // separate from the time.
                        builder.Append(history[i].Item1
                            .Replace("\\", "\\\\")
                            .Replace(";", "\\;")
                            .Replace("[", "\\[")
                            .Replace("]", "\\]")
                            .Replace(":", "\\:"));

                        builder.Append(":");
                        // DateTime.ToBinary keeps the DateTime kind, and Deserialize reads the
                        // value back with FromBinary.
                        builder.Append(history[i].Item2.ToBinary());
                    }
                }
            }

            /// <summary>
            /// Deserializes history from <paramref name="val"/>.
            /// </summary>
            /// <param name="val">The value.</param>
            public void Deserialize(ReadOnlySpan<char> val)
            {
                int startIndex = 0;
                while (startIndex < val.Length)
                {
                    var curSpan = val.Slice(startIndex);
                    // Each record runs up to the next unescaped ';', and its text ends at the
                    // first unescaped ':'.
                    var keyValueSeparatorIndex = BaseTextHelpers.FindUnescaped(curSpan, ':');
                    var endScopeIndex = BaseTextHelpers.FindUnescaped(curSpan, ';');
                    if (keyValueSeparatorIndex > 0)
                    {
                        // The replacements reverse Serialize's escaping, with the backslash
                        // handled last.
                        var key = curSpan.Slice(0, keyValueSeparatorIndex).ToString()
                            .Replace("\\;", ";")
                            .Replace("\\[", "[")
                            .Replace("\\]", "]")
                            .Replace("\\:", ":")
                            .Replace("\\\\", "\\");

                        // A record with no text before ':' or with an unparsable time is skipped
                        // silently. Records are appended in stored order with no trimming or
                        // duplicate check.
                        if (long.TryParse(endScopeIndex == -1 ? curSpan.Slice(keyValueSeparatorIndex + 1) : curSpan.Slice(keyValueSeparatorIndex + 1, endScopeIndex - keyValueSeparatorIndex - 1), out long ticks))
                        {
                            lock (syncRoot)
                            {
                                history.Add((key, DateTime.FromBinary(ticks)));
                            }
                        }
                    }

                    // No further ';' means this was the last record.
                    if (endScopeIndex == -1)
                    {
                        break;
                    }

                    startIndex += endScopeIndex + 1;
                }
            }
        }

        /// <summary>
        /// When searching for suggestions about specific token, also information about its status is needed,
        /// because this affects what kind of suggestions are relevant and needed.
        /// </summary>
        private enum ConditionTokenSearchState
        {
            /// <summary>
            /// Initial state.
            /// </summary>
            Initial,

            /// <summary>
            /// A value token has been reached.
            /// </summary>
            Value,

            /// <summary>
            /// Whitespace was reached after the initial or <see cref="Value"/> state.
            /// </summary>
            SpaceAfterSeparator,

            /// <summary>
            /// A separator char was reached.
            /// </summary>
            Separator,

            /// <summary>
            /// Whitespace was reached after the <see cref="Separator"/> state.
            /// </summary>
            SpaceBeforeSeparator,

            /// <summary>
            /// The search of the token is done.
            /// </summary>
            End
        }
    }
}
