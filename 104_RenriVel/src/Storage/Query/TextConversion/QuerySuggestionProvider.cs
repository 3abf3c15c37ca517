/*
 * Produces autocomplete suggestions for typed search queries: condition keys, candidate values
 * chosen by value type, and earlier whole queries. StringPositionInfo tokenizes the query with
 * QueryTextConverter, picks the token at the caret and walks left to decide whether a name or a
 * value is being typed, which condition it belongs to, and which separators should surround an
 * inserted suggestion. AddToHistory fills two static per-item-type histories, one of whole queries
 * and one of text-condition words. SuggestQueries and SuggestValues read those histories, and the
 * suggestions they return carry delegates that delete their own record. Each history guards its
 * list with its own lock.
 */
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Resources.Storage.Application;
using RenriVel.Resources.Storage.Query;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Folder.EmailFolder;
using RenriVel.UI.Contacts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace RenriVel.Storage.Query.TextConversion
{
	/// <summary>
	/// Every member is static, so callers share the two histories below.
	/// </summary>
	public class QuerySuggestionProvider
	{
		/// <summary>
		/// Yields condition keys for an item type, optionally restricted to one value type and to
		/// keys starting with start.
		/// </summary>
		public static IEnumerable<QuerySuggestion> SuggestConditions(ItemType itemType, ConditionValueType valueType, string start, int limit)
		{
			// A limit of 0 means no limit; negative values are left as they are.
			if (limit == 0) limit = int.MaxValue;
			foreach (var condition in QueryTextConverter.GetApplicableConditions(itemType))
			{
				// ConditionValueType.None acts as a wildcard that lets conditions of every value
				// type through.
				if (valueType != ConditionValueType.None && condition.ValueType != valueType) continue;
				var conditionKey = QueryTextConverter.BuildConditionKey(condition);
				// A null or empty start keeps every key; otherwise matching ignores case using the
				// invariant culture, while FilterSuggestions uses the current culture.
				if (!string.IsNullOrEmpty(start) && !conditionKey.StartsWith(start, StringComparison.InvariantCultureIgnoreCase))
				{
					continue;
				}
				yield return new QuerySuggestion(conditionKey, condition.Description, condition, null);
				if (limit-- <= 0) break;
			}
		}

		/// <summary>
		/// Iterator, so the whole body, including reading the clock for dates, runs only when the
		/// result is first enumerated.
		/// </summary>
		public static IEnumerable<QuerySuggestion> SuggestValues(ItemType itemType, ConditionValueType valueType, ulong flag, string start, int limit)
		{
			if (limit == 0) limit = int.MaxValue;
			var suggestions = new List<QuerySuggestion>();
			switch (valueType)
			{
				case ConditionValueType.Category:
					// Each category suggestion carries the category object as its data, so the
					// caller can tell it apart from the NoTag entry added next, which carries
					// null.
					foreach (var category in Program.CategoryManager[itemType])
					{
						suggestions.Add(new QuerySuggestion(category.DisplayName, string.Empty, category, null));
					}
					suggestions.Add(new QuerySuggestion(Categories_base.NoTag, string.Empty, null, null));
					break;
				case ConditionValueType.Flag:
					// Only the first accepted spelling of yes and no is offered.
					suggestions.Add(new QuerySuggestion(QueryTextConverter.ValuesYes[0], string.Empty));
					suggestions.Add(new QuerySuggestion(QueryTextConverter.ValuesNo[0], string.Empty));
					break;
				case ConditionValueType.Importance:
					// Each importance entry is an array of spellings; only the first one of each
					// is shown.
					foreach (var importance in QueryTextConverter.ValuesImportance)
					{
						suggestions.Add(new QuerySuggestion(importance[0], string.Empty));
					}
					break;
				case ConditionValueType.Size:
					string[] sizes = { "10kB", "25kB", "100kB", "500kB", "1MB", "10MB" };
					foreach (var size in sizes)
					{
						suggestions.Add(new QuerySuggestion(size, string.Empty));
					}
					break;
				case ConditionValueType.Date:
					var now = DateTime.Now;
					suggestions.Add(new QuerySuggestion(DateTimeUtils.ToShortDateString(now), TextConversion_base.DateToday));
					suggestions.Add(new QuerySuggestion(DateTimeUtils.ToShortDateString(now.AddDays(-1)), TextConversion_base.DateYesterday));
					suggestions.Add(new QuerySuggestion(DateTimeUtils.ToShortDateString(now.AddDays(-7)), TextConversion_base.DateBeforeWeek));
					// AddMonths and AddYears clamp the day to the target month's length instead of
					// overflowing into the next month.
					suggestions.Add(new QuerySuggestion(DateTimeUtils.ToShortDateString(now.AddMonths(-1)), TextConversion_base.DateBeforeMonth));
					suggestions.Add(new QuerySuggestion(DateTimeUtils.ToShortDateString(now.AddYears(-1)), TextConversion_base.DateBeforeYear));
					break;
				case ConditionValueType.Text:
					// Bit 1 of the flag enables the word history; AddToHistory tests the same bit
					// before recording words.
					if ((flag & 1ul) > 0)
					{
						// GetRecords already filters by start, case-sensitively, and throws if
						// start is null.
						foreach (var word in textValueHistory[itemType].GetRecords(start))
						{
							// The removal delegate captures this copy and runs later, when the
							// user deletes the entry.
							var suggestionCopy = word;
							suggestions.Add(new QuerySuggestion(word, TextConversion_base.HistoryTextValue, null, () => { textValueHistory[itemType].RemoveRecord(suggestionCopy); }));
						}
					}
					// Address suggestions come from EmailSuggestionProvider, which receives start
					// and limit itself.
					if ((flag & 382ul) > 0)
					{
						foreach (var suggestion in EmailSuggestionProvider.GetSuggestions(start, limit, true))
						{
							var suggestionCopy = suggestion;
							// Only entries backed by a recipients-history item get a removal
							// delegate; the others cannot be deleted.
							suggestions.Add(new QuerySuggestion(suggestion.MailAddress.Address, suggestion.MailAddress.Name, suggestion, suggestion.HistoryItem != null ? new QuerySuggestion.RemoveSuggestionDelegate(() => Program.AccountManager.RecipientsHistoryFolder.ContactItems.Remove(suggestionCopy.HistoryItem)) : null));
						}
					}
					// Both text sources have already matched start, so clearing it leaves
					// FilterSuggestions to apply only the limit.
					start = null;
					break;
			}

			foreach (var suggestion in FilterSuggestions(suggestions, start, limit))
			{
				yield return suggestion;
			}
		}

		/// <summary>
		/// Unlike the public suggest methods, this does not turn a limit of 0 into no limit;
		/// SuggestValues does that before calling.
		/// </summary>
		public static IEnumerable<QuerySuggestion> FilterSuggestions(IEnumerable<QuerySuggestion> suggestions, string start, int limit)
		{
			foreach (var suggestion in suggestions)
			{
				if (string.IsNullOrEmpty(start) || suggestion.Caption.StartsWith(start, StringComparison.CurrentCultureIgnoreCase))
				{
					yield return suggestion;
					if (limit-- <= 0) break;
				}
			}
		}

		/// <summary>
		/// Cap on the number of records kept per item type in each history.
		/// </summary>
		private static readonly int maxHistoryCount = 200;

		/// <summary>
		/// Holds complete query strings, recorded only when every part of the query parsed.
		/// </summary>
		private static ItemTypeHistory queryHistory = new ItemTypeHistory(maxHistoryCount);

		/// <summary>
		/// Maps each item type to its own TextHistory, all sharing one size cap.
		/// </summary>
		private class ItemTypeHistory
		{
			private int maxCount;

			private object instanceLock;

			private Dictionary<ItemType, TextHistory> histories;

			public ItemTypeHistory(int maxCount)
			{
				this.maxCount = maxCount;
				instanceLock = new object();
				histories = new Dictionary<ItemType, TextHistory>();
			}

			/// <summary>
			/// Creates the history for an item type on first access and returns that same instance
			/// afterwards; the lock keeps concurrent first accesses from adding two entries.
			/// </summary>
			public TextHistory this[ItemType key]
			{
				get
				{
					lock (instanceLock)
					{
						TextHistory history;
						if (!histories.TryGetValue(key, out history))
						{
							history = new TextHistory(maxCount);
							histories.Add(key, history);
						}

						return history;
					}
				}
			}
		}

		/// <summary>
		/// Holds single words typed for text conditions whose flag has bit 1 set.
		/// </summary>
		private static ItemTypeHistory textValueHistory = new ItemTypeHistory(maxHistoryCount);

		/// <summary>
		/// Records are kept newest first, without duplicates, and never more than maxCount;
		/// AddRecords maintains all three.
		/// </summary>
		private class TextHistory
		{
			private List<string> history;

			private int maxCount;

			private object instanceLock;

			public TextHistory(int maxCount)
			{
				this.maxCount = maxCount;
				history = new List<string>();
				instanceLock = new object();
			}

			/// <summary>
			/// Copies matches into a new list under the lock, so callers can enumerate it while
			/// others change the history. StartsWith is case-sensitive; an empty text matches every
			/// record.
			/// </summary>
			public IEnumerable<string> GetRecords(string text)
			{
				var returnValue = new List<string>();
				lock (instanceLock)
				{
					foreach (var record in history)
					{
						if (record.StartsWith(text))
						{
							returnValue.Add(record);
						}
					}
				}

				return returnValue;
			}

			/// <summary>
			/// Trims each record and moves it to the front. Example: history [b, a] plus records
			/// ["a ", "c", "a"] removes "a", collects [a, c] and gives [a, c, b].
			/// </summary>
			public void AddRecords(IEnumerable<string> records)
			{
				var newRecords = new List<string>();
				lock (instanceLock)
				{
					foreach (var recordSource in records)
					{
						var record = recordSource.Trim();
						history.Remove(record);
						// Keeps only the first occurrence of a word repeated in one batch.
						if (!newRecords.Contains(record)) newRecords.Add(record);
					}

					history.InsertRange(0, newRecords);
					// Dropping the tail removes the oldest records once the cap is exceeded.
					if (history.Count > maxCount) history.RemoveRange(maxCount, history.Count - maxCount);
				}
			}

			public void RemoveRecord(string record)
			{
				lock (instanceLock)
				{
					history.Remove(record);
				}
			}
		}

		/// <summary>
		/// Unlike the other suggest methods, a limit of 0 or less yields nothing. The pre-decrement
		/// stops after exactly limit items: with limit 2, the second yield brings it to 0.
		/// </summary>
		public static IEnumerable<QuerySuggestion> SuggestQueries(RenriVel.Storage.Application.ItemType itemType, string start, int limit)
		{
			if (limit > 0)
			{
				foreach (var query in queryHistory[itemType].GetRecords(start))
				{
					var suggestionCopy = query;
					// The query text is both the caption and the data, so choosing it can restore
					// the whole query.
					yield return new QuerySuggestion(query, TextConversion_base.HistoryQuery, query, () => { queryHistory[itemType].RemoveRecord(suggestionCopy); });
					if (--limit <= 0) break;
				}
			}
		}

		/// <summary>
		/// Parses the text again to decide what to remember; null or empty text changes nothing.
		/// </summary>
		public static void AddToHistory(ItemType itemType, string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return;
			}

			var keysValuesPairs = new List<QueryTextConverter.ConditionKeysValuesPair>(QueryTextConverter.TokensToKeysValuesPairs(QueryTextConverter.TokenizeSearch(text)));
			var history = textValueHistory[itemType];
			var parsingFailed = false;
			foreach (var keysValuesPair in keysValuesPairs)
			{
				try
				{
					var condition = QueryTextConverter.GetComposedConditionByKey(keysValuesPair.Keys, itemType);
					// Only conditions containing a text item with flag bit 1 contribute their
					// words to the value history.
					var isTextFlaggedValue = false;
					foreach (var item in condition)
					{
						if (item.ValueType == ConditionValueType.Text)
						{
							if ((item.Flag & 1ul) > 0)
							{
								isTextFlaggedValue = true;
								break;
							}
						}
					}

					// The result is discarded; the call throws TextConversionException on bad
					// values before any words are recorded.
					QueryTextConverter.TokensToSubQuery(condition, keysValuesPair.Values);
					if (isTextFlaggedValue)
					{
						var words = new List<string>();
						foreach (var value in keysValuesPair.Values)
						{
							if (!string.IsNullOrEmpty(value.Value))
							{
								words.Add(value.Value);
							}
						}

						if (words.Count > 0)
						{
							history.AddRecords(words);
						}
					}
				}
				catch (QueryTextConverter.TextConversionException)
				{
					// A failing pair only skips itself; words from other pairs are still recorded,
					// but the whole query is not.
					parsingFailed = true;
				}
			}

			if (!parsingFailed)
			{
				queryHistory[itemType].AddRecords(new[] { text });
			}
		}

		/// <summary>
		/// Describes what can be inserted at the caret: each result gives the token, the text
		/// before the caret, whether a name or a value is expected, the condition, and the
		/// separators to put before and after.
		/// </summary>
		public static IEnumerable<SearchPositionInfo> StringPositionInfo(string text, int position, ItemType itemType, string defaultCondition)
		{
			// Empty text offers a name slot followed by ":" and a value slot for the default
			// condition, "text" unless given, where a comma-separated list names several keys.
			if (string.IsNullOrEmpty(text))
			{
				yield return new SearchPositionInfo(new Token(TokenType.Name, string.Empty, 0, new List<int> { 0 }), string.Empty, TokenType.Name, null, ConditionValueType.None, string.Empty, ':'.ToString());
				yield return new SearchPositionInfo(new Token(TokenType.Value, string.Empty, 0, new List<int> { 0 }), string.Empty, TokenType.Value, QueryTextConverter.GetComposedConditionByKey((defaultCondition ?? "text").Split(','), itemType), ConditionValueType.None, string.Empty, ' '.ToString());
			}
			else
			{
				var keys = new List<string>();
				var tokens = QueryTextConverter.TokenizeSearch(text);
				int foundPosition = -1;
				int priority = 0;
				for (int i = 0; i < tokens.Count; i++)
				{
					// Both ends are inclusive, so a caret between two tokens matches both and the
					// priority below decides.
					if (tokens[i].Position <= position && tokens[i].Position + tokens[i].Length >= position)
					{
						int currentPriority = 1;
						switch (tokens[i].Type)
						{
							case TokenType.Name:
							case TokenType.Value:
								currentPriority = 4;
								break;
							case TokenType.QuotedValue:
								currentPriority = 3;
								break;
							case TokenType.Whitespace:
								currentPriority = 2;
								break;
						}

						// Strict comparison keeps the leftmost token among equal priorities; Name
						// and Value beat QuotedValue, which beats Whitespace.
						if (currentPriority > priority)
						{
							priority = currentPriority;
							foundPosition = i;
						}
					}
				}

				// The caret must lie within or at the edge of some token, since no match leaves
				// index -1.
				var currentToken = tokens[foundPosition];
				// TextIndex turns an offset in the token's source text into an index into Value,
				// so prefix is the value text before the caret.
				string prefix = currentToken.Value.Substring(0, currentToken.TextIndex[position - currentToken.Position]);
				IComposedConditionItem condition = null;
				var conditionValueRestriction = ConditionValueType.None;
				var lastCurrentType = TokenType.None;
				var keyLoadingStarted = false;
				var furtherValue = false;

				// The state tracks the layout left of the caret value (value, whitespace, value
				// separator) only to set furtherValue; reaching End does not stop the loop.
				var state = ConditionTokenSearchState.Initial;
				// Walks left from the caret token; setting i to 0 ends the walk after the current
				// step.
				for (int i = foundPosition; i >= 0; i--)
				{
					var currentSearchedItem = tokens[i];

					switch (currentSearchedItem.Type)
					{
						case TokenType.Name:
							if (lastCurrentType == TokenType.None)
							{
								lastCurrentType = TokenType.Name;
							}
							// Keys are collected right to left, so "from,to:x" gives [to, from].
							keys.Add(currentSearchedItem.Value);
							keyLoadingStarted = true;
							state = ConditionTokenSearchState.End;
							break;

						case TokenType.NameValueSeparator:
							if (keyLoadingStarted)
							{
								i = 0;
							}
							else
							{
								if (lastCurrentType == TokenType.None)
								{
									// A caret on the separator itself is treated as editing the
									// name; a separator further left means a value is being typed.
									if (i == foundPosition)
									{
										lastCurrentType = TokenType.Name;
									}
									else
									{
										lastCurrentType = TokenType.Value;
									}
								}
								keyLoadingStarted = true;
								state = ConditionTokenSearchState.End;
							}
							break;

						case TokenType.Value:
						case TokenType.QuotedValue:
							if (keyLoadingStarted)
							{
								i = 0;
							}
							else
							{
								if (lastCurrentType == TokenType.None)
								{
									lastCurrentType = TokenType.Value;
								}
								else if (lastCurrentType == TokenType.Value)
								{
									// Two values met before any key mean the caret value follows
									// another value.
									furtherValue = true;
								}
							}

							switch (state)
							{
								case ConditionTokenSearchState.Initial:
									if (currentSearchedItem.Type == TokenType.Value && LastWhitespace(currentSearchedItem.Value) >= 0)
									{
										// value value search => | value
										furtherValue = true;
									}
									state = ConditionTokenSearchState.Value;
									break;
								case ConditionTokenSearchState.Separator:
								case ConditionTokenSearchState.SpaceBeforeSeparator:
									state = ConditionTokenSearchState.End;
									break;
								// Value, whitespace, caret value, read leftward, means the caret
								// word may start a new condition.
								case ConditionTokenSearchState.SpaceAfterSeparator:
									furtherValue = true;
									state = ConditionTokenSearchState.End;
									break;
								default:
									state = ConditionTokenSearchState.End;
									break;
							}
							break;

						case TokenType.Whitespace:
							if (keyLoadingStarted)
							{
								i = 0;
							}
							else
							{
								switch (state)
								{
									case ConditionTokenSearchState.Separator:
										state = ConditionTokenSearchState.SpaceBeforeSeparator;
										break;
									case ConditionTokenSearchState.Initial:
									case ConditionTokenSearchState.Value:
										state = ConditionTokenSearchState.SpaceAfterSeparator;
										break;
									default:
										state = ConditionTokenSearchState.End;
										break;
								}
							}
							break;

						case TokenType.NameSeparator:
							state = ConditionTokenSearchState.End;
							break;

						case TokenType.ValueSeparator:
							// A value separator directly before the caret value, with or without
							// whitespace, continues a value list.
							if (state == ConditionTokenSearchState.Initial || state == ConditionTokenSearchState.Value || state == ConditionTokenSearchState.SpaceAfterSeparator)
							{
								state = ConditionTokenSearchState.Separator;
							}
							else
							{
								state = ConditionTokenSearchState.End;
							}
							break;

						default:
							throw new NotImplementedException();
					}
				}

				// An unknown key does not stop suggestions: the condition becomes null and value
				// suggestions lose their condition.
				if (keyLoadingStarted)
				{
					try
					{
						condition = QueryTextConverter.GetComposedConditionByKey(keys, itemType, defaultCondition);
					}
					catch (QueryTextConverter.TextConversionException)
					{
						condition = null;
					}
				}

				if (lastCurrentType == TokenType.Name)
				{
					if (condition != null) conditionValueRestriction = condition.ValueType;
					else conditionValueRestriction = ConditionValueType.None;
					yield return new SearchPositionInfo(currentToken, prefix, TokenType.Name, null, conditionValueRestriction, SuggestPrefixName(foundPosition, tokens), SuggestSuffixName(foundPosition, tokens));
				}
				else
				{
					yield return new SearchPositionInfo(currentToken, prefix, TokenType.Value, condition, ConditionValueType.None, SuggestPrefixValue(foundPosition, tokens), SuggestSuffixValue(foundPosition, tokens));

					// Names are offered too when no key precedes the caret or the caret word may
					// begin a new condition.
					if (furtherValue || !keyLoadingStarted)
					{
						// suggeti nazvy
						yield return new SearchPositionInfo(currentToken, prefix, TokenType.Name, null, conditionValueRestriction, SuggestPrefixName(foundPosition, tokens), SuggestSuffixName(foundPosition, tokens));
					}

					// A plain value with whitespace before the caret also offers its last word as
					// a name: for "foo ba" the sub-token is "ba", starting four characters later.
					if (currentToken.Type == TokenType.Value)
					{
						int lastIndex = LastWhitespace(prefix) + 1;
						if (lastIndex > 0)
						{
							var subvalue = currentToken.Value.Substring(lastIndex);
							var prefixSubvalue = prefix.Substring(lastIndex);
							int positionInCurrent = lastIndex;
							// Finds the first source offset whose mapped value index reaches the
							// word start, then rebases the index map to begin there.
							while (currentToken.TextIndex[positionInCurrent] < lastIndex)
							{
								positionInCurrent++;
							}

							var textIndex = new List<int>(currentToken.TextIndex.Count - positionInCurrent);
							for (int i = positionInCurrent; i < currentToken.TextIndex.Count; i++)
							{
								textIndex.Add(currentToken.TextIndex[i] - positionInCurrent);
							}

							var token = new Token(TokenType.Name, subvalue, positionInCurrent + currentToken.Position, textIndex);
							yield return new SearchPositionInfo(token, prefixSubvalue, TokenType.Name, null, conditionValueRestriction, string.Empty, ':'.ToString());
						}
					}
				}
			}
		}

		private enum ConditionTokenSearchState
		{
			Initial,
			Value,
			SpaceAfterSeparator,
			Separator,
			SpaceBeforeSeparator,
			End,
		}

		/// <summary>
		/// Returns the index of the last whitespace character, or -1 if none: "a b" gives 1, "ab"
		/// gives -1.
		/// </summary>
		private static int LastWhitespace(string text)
		{
			int result = text.Length - 1;
			while (result >= 0 && !char.IsWhiteSpace(text[result]))
			{
				result--;
			}

			return result;
		}

		/// <summary>
		/// Picks the string to place before an inserted name by looking at the nearest token to the
		/// left.
		/// </summary>
		private static string SuggestPrefixName(int position, List<Token> tokens)
		{
			position--;
			while (position > 0)
			{
				switch (tokens[position].Type)
				{
					case TokenType.Name:
						return ','.ToString();
					case TokenType.NameSeparator:
					case TokenType.ValueSeparator:
						return string.Empty;
					case TokenType.Value:
					case TokenType.QuotedValue:
					case TokenType.NameValueSeparator:
						return ' '.ToString();
					case TokenType.Whitespace:
						// A zero-length whitespace token is skipped as if absent; any real
						// whitespace means nothing needs inserting.
						if (tokens[position].Length > 0)
						{
							return string.Empty;
						}
						break;
					default:
						throw new NotImplementedException();
				}

				position--;
			}
			return string.Empty;
		}

		/// <summary>
		/// Picks the string to place before an inserted value; unlike names, every whitespace token
		/// is skipped here.
		/// </summary>
		private static string SuggestPrefixValue(int position, List<Token> tokens)
		{
			position--;
			while (position > 0)
			{
				switch (tokens[position].Type)
				{
					case TokenType.Name:
						return ':'.ToString();
					case TokenType.NameSeparator:
					case TokenType.ValueSeparator:
					case TokenType.NameValueSeparator:
						return string.Empty;
					case TokenType.Value:
					case TokenType.QuotedValue:
						return ','.ToString();
					case TokenType.Whitespace:
						break;
					default:
						throw new NotImplementedException();
				}
				position--;
			}
			return string.Empty;
		}

		/// <summary>
		/// Picks the string after an inserted name, skipping whitespace; with nothing to the right
		/// it returns ":" to start the value.
		/// </summary>
		private static string SuggestSuffixName(int position, List<Token> tokens)
		{
			position++;
			while (position < tokens.Count)
			{
				switch (tokens[position].Type)
				{
					case TokenType.Name:
						return ','.ToString();
					case TokenType.NameSeparator:
					case TokenType.ValueSeparator:
					case TokenType.NameValueSeparator:
						return string.Empty;
					case TokenType.Value:
					case TokenType.QuotedValue:
						return ':'.ToString();
					case TokenType.Whitespace:
						break;
					default:
						throw new NotImplementedException();
				}
				position++;
			}
			return ':'.ToString();
		}

		/// <summary>
		/// Picks the string after an inserted value; at the end of the text it returns a space,
		/// ready for the next condition.
		/// </summary>
		private static string SuggestSuffixValue(int position, List<Token> tokens)
		{
			position++;
			while (position < tokens.Count)
			{
				switch (tokens[position].Type)
				{
					case TokenType.Name:
						return ' '.ToString();
					case TokenType.NameSeparator:
					case TokenType.ValueSeparator:
					case TokenType.NameValueSeparator:
						return string.Empty;
					case TokenType.Value:
					case TokenType.QuotedValue:
						return ','.ToString();
					case TokenType.Whitespace:
						if (tokens[position].Length > 0)
						{
							return string.Empty;
						}
						break;
					default:
						throw new NotImplementedException();
				}
				position++;
			}
			return ' '.ToString();
		}
	}
}
