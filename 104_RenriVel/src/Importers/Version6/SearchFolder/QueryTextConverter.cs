/*
 * Turns stored search-folder query trees into a search string plus a set of folders, by splitting
 * each query into a non-folder part and a folder part. The non-folder part is a BooleanQuery of
 * terms. Each term's child queries are reduced to a database key and tag, looked up in a static
 * ConditionItem table, and merged into composed conditions; the term's key and escaped values are
 * then written out. The folder part becomes no restriction, a fixed non-archive restriction, or a
 * list of folder ids resolved through a caller-supplied delegate. The condition table and the
 * composed groups are static, built once under their own locks and shared by all instances.
 */
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System;
using System.Globalization;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail;
using RenriVel.Resources.Storage.Query;

namespace RenriVel.Importers.Version6.SearchFolder
{
	/// <summary>
	/// Instance state is limited to the two lookup delegates and the English value lists. All table
	/// lookups and composition are static, so they can be used without an instance.
	/// </summary>
	public class QueryTextConverter
	{
		/// <summary>
		/// Maps a stored category id to its display name. A null result makes the category writer
		/// skip that id.
		/// </summary>
		Func<ulong, string> categoryIdToCategoryName;
		/// <summary>
		/// Maps a stored folder id to a Folder. A null result drops that id from
		/// FoldersInFolderQuery.
		/// </summary>
		Func<ulong, Folder> folderIdToFolder;

		/// <summary>
		/// Each list comes from one resource string split at ';'. Only element 0 is ever written,
		/// so it is the one spelling that output uses.
		/// </summary>
		string[] valuesYes;
		string[] valuesNo;
		/// <summary>
		/// Indexed by the stored importance number: 0 low, 1 medium, 2 high. Index 0 of each inner
		/// array is the spelling written out.
		/// </summary>
		string[][] valuesImportance;

		public QueryTextConverter(Func<ulong, string> categoryIdToCategoryName,
			Func<ulong, Folder> folderIdToFolder)
		{
			this.categoryIdToCategoryName = categoryIdToCategoryName;
			this.folderIdToFolder = folderIdToFolder;

			// The resources are read with a fixed "en" culture, so the generated text uses the
			// same words whatever the current UI culture is.
			var culture = CultureInfo.CreateSpecificCulture("en");
			valuesYes = TextConversion_base.ResourceManager.GetString("ValueList_SuggestionYes", culture).Split(';');
			valuesNo = TextConversion_base.ResourceManager.GetString("ValueList_SuggestionNo", culture).Split(';');
			valuesImportance = new string[][] {
				TextConversion_base.ResourceManager.GetString("ValueList_ImportanceLow", culture).Split(';'),
				TextConversion_base.ResourceManager.GetString("ValueList_ImportanceMedium", culture).Split(';'),
				TextConversion_base.ResourceManager.GetString("ValueList_ImportanceHigh", culture).Split(';')
			};
		}

		/// <summary>
		/// Base of the conversion exceptions, so a caller can catch every conversion failure with
		/// one handler. GetConditionByKeyDB throws KeyNotFoundException instead, so that failure
		/// falls outside this hierarchy.
		/// </summary>
		public class QueryConversionException : Exception
		{
			public QueryConversionException(string message) : base(message) { }
		}
		public class TextConversionException : QueryConversionException
		{
			public TextConversionException(string message) : base(message) { }
		}
		/// <summary>
		/// Thrown by GetConditionByKey for an unknown key, and by composeComposedCondition when
		/// merged conditions do not fit the requested item type.
		/// </summary>
		public class TextConversionKeyException : TextConversionException
		{
			public TextConversionKeyException(string message) : base(message) { }
		}

		/// <summary>
		/// Separates a term's key from its values. It is escaped in unquoted values unless textOnly
		/// is set.
		/// </summary>
		public const char C_KEY_VALUE_SEPARATOR = ':';
		/// <summary>
		/// Joins several keys of one composed condition and several values of one term. It is
		/// escaped in unquoted values.
		/// </summary>
		public const char C_SEPARATOR = ',';
		public const char C_WHITESPACE = ' ';
		/// <summary>
		/// Wraps Equal, Contains and WildcardContains text and every date value. Inside those
		/// quotes only this character is escaped.
		/// </summary>
		public const char C_QUOTE = '"';
		/// <summary>
		/// Prefix placed before a quote, separator or key-value separator that belongs to a value.
		/// </summary>
		public const char C_ESCAPE = '\\';

		public string NonFolderQueryToString(QueryDefinition query, ItemType itemType)
		{
			return NonFolderQueryToString(query, itemType, null);
		}
		/// <summary>
		/// Writes one term per subquery, separated by spaces, as "key:values". The key is left out
		/// only for the first term, and only when that term's condition equals defaultCondition, or
		/// is marked IsDefault when no default is given. Null input or a null condition yields an
		/// empty string.
		/// </summary>
		public string NonFolderQueryToString(QueryDefinition query, ItemType itemType,
			IComposedConditionItem defaultCondition)
		{
			if (query == null)
				return string.Empty;
			if (query.Condition == null)
				return string.Empty;

			BooleanQuery condition = query.Condition as BooleanQuery;

			StringBuilder builder = new StringBuilder();
			// Each top-level subquery is expected to be a BooleanQuery whose children are the
			// individual field conditions of one term.
			foreach (BooleanQuery subquery in condition.Queries)
			{
				IComposedConditionItem item = GetComposedConditionItemByQuery(subquery, itemType);

				bool appendKey;
				// The space is appended before the key decision, so the builder is non-empty for
				// every term after the first, and those terms always get their key.
				if (builder.Length > 0)
				{
					builder.Append(' ');
					appendKey = true;
				}
				else
				{
					if (defaultCondition != null)
						appendKey = !item.EqualsConditions(defaultCondition);
					else
						appendKey = !item.IsDefault;
				}

				if (appendKey)
				{
					appendConditionToStringBuilder(builder, item);
					builder.Append(C_KEY_VALUE_SEPARATOR);
				}

				// Only the first child supplies the values. The other children of a composed term
				// are used only to identify the condition.
				string valuesText = conditionValueToText(item.ValueType, subquery.Queries[0]);
				if (!string.IsNullOrEmpty(valuesText))
				{
					builder.Append(valuesText);
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Returns the key text of a condition as written before the ':'. A composed condition
		/// gives its keys joined by commas.
		/// </summary>
		public static string BuildConditionKey(IComposedConditionItem condition)
		{
			StringBuilder builder = new StringBuilder();
			appendConditionToStringBuilder(builder, condition);
			return builder.ToString();
		}
		private static void appendConditionToStringBuilder(StringBuilder builder,
			IComposedConditionItem condition)
		{
			int count = 0;
			foreach (string key in condition.Keys)
			{
				if (count++ > 0)
					builder.Append(C_SEPARATOR);
				builder.Append(key);
			}
		}

		/// <summary>
		/// Formats the values of one field condition according to the table's value type. Several
		/// values are joined with the separator. Any unlisted value type throws
		/// NotImplementedException with a resource message.
		/// </summary>
		private string conditionValueToText(ConditionValueType valueType, QueryCondition condition)
		{
			switch (valueType)
			{
				case ConditionValueType.Text:
					return ComposeStringFromTextMailSubquery(condition, false);
				// A NotQuery around the flag means "no", and anything else means "yes". Each is
				// written as the first English word from the resource list.
				case ConditionValueType.Flag:
					if (condition is NotQuery)
						return escapeText(valuesNo[0], false);
					else
						return escapeText(valuesYes[0], false);
				case ConditionValueType.Category:
					ListQuery catlistquery = (ListQuery)condition;
					StringBuilder catbuilder = new StringBuilder();
					int catcount = 0;
					// List values are stored as decimal strings and parsed base 10 before the
					// delegate is called. Ids with no name are skipped, and no separator is added
					// for them.
					foreach (ulong catid in catlistquery.Values.Select(i => Convert.ToUInt64(i, 10)))
					{
						string category = categoryIdToCategoryName(catid);
						if (category != null)
						{
							if (catcount++ > 0)
								catbuilder.Append(C_SEPARATOR);
							catbuilder.Append(escapeText(category, false));
						}
					}
					return catbuilder.ToString();
				case ConditionValueType.Importance:
					ListQuery implistquery = (ListQuery)condition;
					StringBuilder impbuilder = new StringBuilder();
					int impcount = 0;
					foreach (string importance in implistquery.Values)
					{
						if (impcount++ > 0)
							impbuilder.Append(C_SEPARATOR);
						// The stored value is parsed as an index into valuesImportance. For
						// example, "2" writes the first spelling from the high list. A value
						// outside 0 to 2 throws IndexOutOfRangeException.
						impbuilder.Append(escapeText(valuesImportance[int.Parse(importance)][0], false));
					}
					return impbuilder.ToString();
				case ConditionValueType.Size:
					return escapeText(ComposeStringFromSizeSubquery(condition), false);
				case ConditionValueType.Date:
					// Each date child may be wrapped in nested BooleanQuery levels. The loop
					// follows the first child down until it reaches a DateQuery or a
					// DayOfTheYearQuery.
					StringBuilder datebuilder = new StringBuilder();
					int datecount = 0;
					foreach (QueryCondition sq in ((BooleanQuery)condition).Queries)
					{
						DateTime? datetime = null;
						for (QueryCondition subquery = sq;
							subquery != null;
							subquery = ((BooleanQuery)subquery).Queries[0])
						{
							DateQuery datequery;
							if ((datequery = subquery as DateQuery) != null)
							{
								// A Max of DateTime.MaxValue marks an open upper bound (an "after"
								// condition), so Min is the meaningful date. Otherwise Max is
								// used.
								datetime = datequery.Max != DateTime.MaxValue ? datequery.Max : datequery.Min;
								break;
							}
							DayOfTheYearQuery dayofthequery;
							if ((dayofthequery = subquery as DayOfTheYearQuery) != null)
							{
								// End of -1 marks an open end, so Start is used. The day number is
								// turned back into a DateTime before formatting.
								datetime = DayOfTheYearQuery.DayOfYearToDateTime(dayofthequery.End != -1 ? dayofthequery.End : dayofthequery.Start);
								break;
							}
						}
						// Neither kind of date query was found, so the term cannot be written.
						if (datetime == null)
							throw new ArgumentException();
						if (datecount++ > 0)
							datebuilder.Append(C_SEPARATOR);
						// The date is converted to local time and formatted with the current
						// culture's default pattern. It is always quoted, because that format can
						// contain characters such as ':' and ','.
						datebuilder.AppendFormat("\"{0}\"", escapeText(datetime.Value.ToLocalTime().ToString(), true));
					}
					return datebuilder.ToString();
				default:
					throw new NotImplementedException(
						string.Format(TextConversion_base.ExceptionControlToQueryValueNotImplemented,
						valueType.ToString()));
			}
		}

		/// <summary>
		/// Writes a byte count with the largest binary unit that divides it exactly. For example,
		/// 3145728 has its low 20 bits clear but not its low 30, so it shifts by 20 and becomes
		/// "3MB". 1536 keeps a low bit below 1024, so it stays "1536B". Zero gives an empty string.
		/// </summary>
		private static string UlongToSize(ulong size)
		{
			if (size == 0)
				return string.Empty;

			int shiftWidth = 0;
			string character = string.Empty;
			// Each nested mask tests whether the next 10 low bits are also zero. A unit is only
			// chosen when every smaller unit also divides the size evenly.
			if ((size & 0x3FF) == 0)
			{
				shiftWidth = 10;
				character = "k";
				if ((size & 0xFFFFF) == 0)
				{
					shiftWidth = 20;
					character = "M";
					if ((size & 0x3FFFFFFF) == 0)
					{
						shiftWidth = 30;
						character = "G";
						if ((size & 0xFFFFFFFFFF) == 0)
						{
							shiftWidth = 40;
							character = "T";
						}
					}
				}
			}
			return string.Format("{0}{1}B", (size >> shiftWidth).ToString(), character);
		}

		/// <summary>
		/// Writes the values of a text term. Whole-value and contains matches are quoted; prefix
		/// and word matches are written bare, with the separator escaped. A nested BooleanQuery is
		/// read as a mail-address condition, and its display name is written bare. Any other child
		/// or match type throws NotImplementedException.
		/// </summary>
		public static string ComposeStringFromTextMailSubquery(QueryCondition condition, bool textOnly)
		{
			StringBuilder builder = new StringBuilder();
			int count = 0;
			foreach (QueryCondition subquery in ((BooleanQuery)condition).Queries)
			{
				if (count++ > 0)
					builder.Append(C_SEPARATOR);
				if (subquery is FieldQuery)
				{
					FieldQuery fq = (FieldQuery)subquery;
					switch (fq.Match)
					{
						case FieldQuery.QueryMatchType.Equal:
						case FieldQuery.QueryMatchType.Contains:
						case FieldQuery.QueryMatchType.WildcardContains:
							builder.AppendFormat("\"{0}\"",
								escapeText(fq.Value as string, true, textOnly));
							break;
						case FieldQuery.QueryMatchType.StartsWith:
						case FieldQuery.QueryMatchType.ContainsWords:
						case FieldQuery.QueryMatchType.WildcardStartsWith:
						case FieldQuery.QueryMatchType.WildcardContainsWords:
							// textOnly keeps ':' unescaped here, while ',' is still escaped
							// because it would split the value.
							builder.Append(escapeText(fq.Value as string, false, textOnly));
							break;
						default:
							throw new NotImplementedException();
					}
				}
				else if (subquery is BooleanQuery)
				{
					// For address conditions, the first child is cast to MailAddressQuery, and
					// only its DisplayName goes into the text. Other fields of that query are not
					// written.
					MailAddressQuery maq = ((MailAddressQuery)(((BooleanQuery)subquery).Queries[0]));
					builder.Append(escapeText(maq.DisplayName, false));
				}
				else
				{
					throw new NotImplementedException();
				}
			}
			return builder.ToString();
		}
		private static string escapeText(string text, bool quoted)
		{
			return escapeText(text, quoted, false);
		}
		/// <summary>
		/// Applies the escape prefix in a fixed order: quotes always; separators when unquoted;
		/// key-value separators when unquoted and not textOnly. For example, a,b:c unquoted becomes
		/// a\,b\:c, and say "hi" quoted becomes say \"hi\". The backslash itself is not escaped.
		/// </summary>
		private static string escapeText(string text, bool quoted, bool textOnly)
		{
			text = text.Replace(C_QUOTE.ToString(), C_ESCAPE.ToString() + C_QUOTE);
			if (!quoted)
			{
				text = text.Replace(C_SEPARATOR.ToString(), C_ESCAPE.ToString() + C_SEPARATOR);
				if (!textOnly)
				{
					text = text.Replace(C_KEY_VALUE_SEPARATOR.ToString(), C_ESCAPE.ToString() +
						C_KEY_VALUE_SEPARATOR);
				}
			}
			return text;
		}

		/// <summary>
		/// Writes each bound of a size term through UlongToSize. Only SmallerOrEqual and
		/// GreaterOrEqual field queries are accepted; anything else throws NotImplementedException.
		/// The field value must be a string that parses as ulong.
		/// </summary>
		public static string ComposeStringFromSizeSubquery(QueryCondition condition)
		{
			StringBuilder builder = new StringBuilder();
			int count = 0;
			foreach (QueryCondition subquery in ((BooleanQuery)condition).Queries)
			{
				if (count++ > 0)
					builder.Append(C_SEPARATOR);
				if (subquery is FieldQuery)
				{
					FieldQuery fq = (FieldQuery)subquery;
					switch (fq.Match)
					{
						case FieldQuery.QueryMatchType.SmallerOrEqual:
						case FieldQuery.QueryMatchType.GreaterOrEqual:
							builder.Append(UlongToSize(ulong.Parse((string)fq.Value)));
							break;
						default:
							throw new NotImplementedException();
					}
				}
				else
				{
					throw new NotImplementedException();
				}
			}
			return builder.ToString();
		}



		/// <summary>
		/// The folder subquery pattern meaning "all folders except archives".
		/// GetRestrictionTypeFromFolderSubquery compares incoming folder subqueries with it using
		/// Equals.
		/// </summary>
		static QueryDefinition nonArchiveFolderQuery = new QueryDefinition(new NotQuery(
			new FlagsQuery("folderFlags", 2048ul)));
		/// <summary>
		/// Lazy iterator that runs only when enumerated, and calls folderIdToFolder again on every
		/// enumeration. It yields folders only for an IntegerListQuery whose name is exactly
		/// "folder". Any other condition, or a null definition or condition, yields nothing.
		/// </summary>
		public IEnumerable<Folder> FoldersInFolderQuery(QueryDefinition definition)
		{
			if (definition != null)
			{
				QueryCondition condition = definition.Condition;
				if (condition != null)
				{
					IntegerListQuery folderList = condition as IntegerListQuery;
					if (folderList != null && folderList.Name.Equals("folder"))
					{
						foreach (ulong folderId in folderList.Values)
						{
							Folder folder = folderIdToFolder(folderId);
							if (folder != null)
								yield return folder;
						}
					}
				}
			}
		}

		/// <summary>
		/// Expects the query condition to be a BooleanQuery with exactly two children: index 0 is
		/// the non-folder part and index 1 is the folder part. A TrueQuery child becomes a null
		/// condition. Limit and Order are kept only on the non-folder half. A null query gives an
		/// array of two nulls.
		/// </summary>
		public static QueryDefinition[] SplitFolderAndNonFolderQuery(QueryDefinition query)
		{
			if (query == null)
				return new QueryDefinition[2];

			List<QueryCondition> subQueries = ((BooleanQuery)query.Condition).Queries;
			return new QueryDefinition[] {
				new QueryDefinition((subQueries[0] is TrueQuery) ? null : subQueries[0],
					query.Limit, query.Order),
				new QueryDefinition((subQueries[1] is TrueQuery) ? null : subQueries[1])
			};
		}

		public QueryTextAndFolders QueryToStringAndFolders(QueryDefinition query,
			ItemType itemType)
		{
			return QueryToStringAndFolders(query, itemType, null);
		}
		/// <summary>
		/// Splits the query, reads the folder restriction from the second half, and writes the
		/// first half as text. The text, the lazy folder sequence and the archive flag are packed
		/// into the result.
		/// </summary>
		public QueryTextAndFolders QueryToStringAndFolders(QueryDefinition query,
			ItemType itemType, IComposedConditionItem defaultCondition)
		{
			QueryDefinition[] queries = SplitFolderAndNonFolderQuery(query);

			FolderRestrictionType restrictionType;
			bool includeArchive;
			IEnumerable<Folder> folders;
			GetRestrictionTypeFromFolderSubquery(queries[1], out restrictionType,
				out includeArchive, out folders);

			return new QueryTextAndFolders(NonFolderQueryToString(queries[0], itemType,
				defaultCondition), folders, includeArchive, false);
		}

		/// <summary>
		/// Returns true when the restriction is usable. With no folder condition, all folders
		/// including archives are allowed. With the non-archive pattern, all folders except
		/// archives are allowed. Otherwise the restriction is Custom, and the result is true only
		/// if at least one listed folder resolves. The folders out value stays lazy, so later
		/// enumeration resolves the ids again.
		/// </summary>
		public bool GetRestrictionTypeFromFolderSubquery(QueryDefinition foldersSubQuery,
			out FolderRestrictionType folderRestriction, out bool includeArchive,
			out IEnumerable<Folder> folders)
		{
			if (foldersSubQuery == null || foldersSubQuery.Condition == null)
			{
				folders = null;
				includeArchive = true;
				folderRestriction = FolderRestrictionType.AllFolders;
				return true;
			}

			if (foldersSubQuery.Equals(nonArchiveFolderQuery))
			{
				folders = null;
				includeArchive = false;
				folderRestriction = FolderRestrictionType.AllFolders;
				return true;
			}

			folders = FoldersInFolderQuery(foldersSubQuery);
			includeArchive = false;
			folderRestriction = FolderRestrictionType.Custom;
			// Returning inside the loop checks only for a first element, without resolving the
			// rest of the ids.
			foreach (var folder in folders) //exit after first element
				return true;
			return false;
		}

		/// <summary>
		/// Reduces each child query to a database key and tag, then resolves the whole list as one
		/// composed condition for the item type.
		/// </summary>
		public static IComposedConditionItem GetComposedConditionItemByQuery(
			BooleanQuery booleanQuery, ItemType type)
		{
			List<KeyValuePair<string, ulong>> keys = new List<KeyValuePair<string, ulong>>(booleanQuery.Queries.Count);
			foreach (QueryCondition q in booleanQuery.Queries)
				keys.Add(getKeyDbFromQueryCondition(q));
			return GetComposedConditionByKeyDB(keys, type);
		}

		/// <summary>
		/// Maps a query node to the (KeyDB, tag) pair that identifies its row in Conditions.
		/// BooleanQuery descends into its first child, and NotQuery into its base query. Node types
		/// not handled below throw NotImplementedException.
		/// </summary>
		private static KeyValuePair<string, ulong> getKeyDbFromQueryCondition(QueryCondition condition)
		{
			BooleanQuery plainQuery = condition as BooleanQuery;
			if (plainQuery != null)
				return getKeyDbFromQueryCondition(plainQuery.Queries[0]);

			FieldQuery fieldQuery = condition as FieldQuery;
			if (fieldQuery != null)
			{
				switch (fieldQuery.Match)
				{
					case FieldQuery.QueryMatchType.GreaterOrEqual:
					case FieldQuery.QueryMatchType.SmallerOrEqual:
						// The tag is the numeric value of the match type, so the size rows' tags
						// must equal those enum values for the lookup to succeed.
						return new KeyValuePair<string, ulong>(fieldQuery.Name,
							(ulong)fieldQuery.Match);
					default:
						// All other field matches use tag 1, which is the tag given to plain text
						// fields such as subject and body.
						return new KeyValuePair<string, ulong>(fieldQuery.Name, 1);
				}
			}

			FlagsQuery flagQuery = condition as FlagsQuery;
			if (flagQuery != null)
			{
				return new KeyValuePair<string, ulong>(flagQuery.Name, flagQuery.Value);
			}

			ListQuery listQuery = condition as ListQuery;
			if (listQuery != null)
			{
				// List conditions (category, importance) use tag 0 and are told apart by name
				// alone.
				return new KeyValuePair<string, ulong>(listQuery.Name, 0);
			}

			NotQuery notQuery = condition as NotQuery;
			if (notQuery != null)
			{
				return getKeyDbFromQueryCondition(notQuery.BaseQuery);
			}

			MailAddressQuery mailAddressQuery = condition as MailAddressQuery;
			if (mailAddressQuery != null)
			{
				// Address conditions have no field name. The tag is 256 OR'd with the address
				// type, which the from, to, cc and similar rows must match exactly.
				return new KeyValuePair<string, ulong>(string.Empty,
					(ulong)(256 | (int)mailAddressQuery.Type));
			}

			DateQuery dateQuery = condition as DateQuery;
			if (dateQuery != null)
			{
				// Tags 0 and 2 match the "after" and "before" date rows. Day-of-year rows below
				// use 1 and 3, so each of the four variants resolves to its own row.
				if (dateQuery.Max == DateTime.MaxValue)
					return new KeyValuePair<string, ulong>(dateQuery.FieldName, 0); // greater than
				else
					return new KeyValuePair<string, ulong>(dateQuery.FieldName, 2); // smaller than
			}

			DayOfTheYearQuery dayOfTheYearQuery = condition as DayOfTheYearQuery;
			if (dayOfTheYearQuery != null)
			{
				if (dayOfTheYearQuery.End == -1)
					return new KeyValuePair<string, ulong>(dayOfTheYearQuery.FieldName, 1); // greater than
				else
					return new KeyValuePair<string, ulong>(dayOfTheYearQuery.FieldName, 3); // smaller than
			}

			throw new NotImplementedException();
		}

		/// <summary>
		/// Looks up each key and tag pair in the condition table, then hands the ordered list to
		/// composeComposedCondition. A missing pair throws KeyNotFoundException from
		/// GetConditionByKeyDB.
		/// </summary>
		public static IComposedConditionItem GetComposedConditionByKeyDB(
			IEnumerable<KeyValuePair<string, ulong>> keys, ItemType type)
		{
			List<ConditionItem> list = new List<ConditionItem>();
			foreach (KeyValuePair<string, ulong> k in keys)
			{
				list.Add(GetConditionByKeyDB(k.Key, type, k.Value));
			}
			return composeComposedCondition(list, type);
		}

		/// <summary>
		/// Walks the list from left to right. At each position it takes the longest cached composed
		/// condition whose items appear there in the same order; positions with no match keep their
		/// single item. For example, subject, body and email for Mail match the three-item "text"
		/// group rather than the two-item "content" group. An empty list throws, and one item is
		/// returned unchanged.
		/// </summary>
		private static IComposedConditionItem composeComposedCondition(
			List<ConditionItem> list, ItemType type)
		{
			if (list.Count == 0)
				throw new ArgumentException(TextConversion_base.ExceptionAtLeastOneCondition);
			if (list.Count == 1)
				return list[0];


			List<IComposedConditionItem> subcomposed = new List<IComposedConditionItem>();
			for (int listpos = 0; listpos < list.Count;)
			{
				// Starting at 1 means a match needs at least two items. On equal length the first
				// group enumerated is kept, because the replacement test uses a strict
				// greater-than.
				int matchcount = 1;
				IComposedConditionItem match = null;
				foreach (IComposedConditionItem item in GetCachedComposedConditions(type))
				{
					int itemcount = 0;
					bool matches = true;
					foreach (ConditionItem citem in item)
					{
						// A group longer than the remaining items, or with any item out of order,
						// fails to match.
						if (listpos + itemcount < list.Count)
						{
							if (list[listpos + itemcount++].Equals(citem))
								continue;
						}
						matches = false;
						break;
					}
					if (matches && itemcount > matchcount)
					{
						matchcount = itemcount;
						match = item;
					}
				}

				if (match != null)
				{
					subcomposed.Add(match);
					listpos += matchcount;
				}
				else
				{
					subcomposed.Add(list[listpos++]);
				}

			}

			// When the whole list collapsed into one group or one item, it is returned without a
			// wrapper.
			if (subcomposed.Count == 1)
				return subcomposed[0];

			// The parts are wrapped in a new non-default composed condition. Its item type must
			// share at least one bit with the requested type, or TextConversionKeyException is
			// thrown listing its keys.
			ComposedConditionItem composed = new ComposedConditionItem(subcomposed, false, null, null);
			if ((composed.ItemType & type) > 0)
			{
				return composed;
			}
			else
			{
				var listkeys = new List<string>(composed.Keys);
				throw new TextConversionKeyException(
				string.Format(TextConversion_base.ExceptionCannotCreateComposedConditionWithType,
					string.Join(",", listkeys.ToArray()), type));
			}
		}





		/// <summary>
		/// Looks up a row by its user-facing key, case-insensitively, among rows that share any bit
		/// with type. The first such row in table order wins. No match throws
		/// TextConversionKeyException.
		/// </summary>
		public static ConditionItem GetConditionByKey(string key, ItemType type)
		{
			foreach (ConditionItem condition in Conditions)
			{
				if ((condition.ItemType & type) > 0 && string.Compare(condition.Key, key, true) == 0)
				{
					return condition;
				}
			}
			throw new TextConversionKeyException(string.Format(TextConversion_base.ExceptionUnknownConditionKey, key));
		}
		/// <summary>
		/// Looks up a row by KeyDB and tag, case-insensitively. The row must cover every bit of
		/// type, and type must be non-zero. The first match in table order wins. This is how rows
		/// sharing a KeyDB and tag, such as the flag rows for mail and for events, are told apart.
		/// </summary>
		public static ConditionItem GetConditionByKeyDB(string keyDB, ItemType type, ulong tag)
		{
			foreach (ConditionItem condition in Conditions)
			{
				if (condition.Flag == tag && ((condition.ItemType & type) == type) &&
					((int)type > 0) && string.Compare(condition.KeyDB, keyDB, true) == 0) //condition needs to be able to be of all provided types
				{
					return condition;
				}
			}
			throw new KeyNotFoundException(string.Format(TextConversion_base.ExceptionUnknownConditionDatabaseKey, keyDB));
		}

		/// <summary>
		/// Lazily built and then returned as the same read-only list for every caller.
		/// </summary>
		static IList<ConditionItem> conditionsCache = null;
		static object conditionsLock = new object();
		/// <summary>
		/// Built on first access under conditionsLock. Each row gives the KeyDB, the key, resource
		/// texts, the item types, the value type and the tag that getKeyDbFromQueryCondition must
		/// reproduce. Address rows have an empty KeyDB, and several keys such as "flag",
		/// "attachment", "before" and "after" repeat for different item types.
		/// </summary>
		public static IList<ConditionItem> Conditions
		{
			get
			{
				lock (conditionsLock)
				{
					if (conditionsCache == null)
					{
						conditionsCache = (new List<ConditionItem>()
						{
							new ConditionItem(true, "subject", "subject", TextConversion_base.NameSubject, TextConversion_base.DescriptionSubject,
								ItemType.Mail, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "body", "body", TextConversion_base.NameBody, TextConversion_base.DescriptionBody,
								ItemType.Mail, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "summary", "summary", TextConversion_base.NameSummary, TextConversion_base.DescriptionSummary,
								ItemType.Event | ItemType.Task, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "description", "description", TextConversion_base.NameDescriptionEventTask, TextConversion_base.DescriptionDescriptionEventTask,
								ItemType.Event | ItemType.Task, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, string.Empty,"from",TextConversion_base.NameFrom,TextConversion_base.DescriptionFrom,
								ItemType.Mail, ConditionValueType.Text, 258ul),
							new ConditionItem(false, string.Empty,"sender",TextConversion_base.NameSender,TextConversion_base.DescriptionSender,
								ItemType.Mail, ConditionValueType.Text, 260ul),
							new ConditionItem(true, string.Empty,"reply",TextConversion_base.NameReplyTo,TextConversion_base.DescriptionReplyTo,
								ItemType.Mail, ConditionValueType.Text, 264ul),
							new ConditionItem(true, string.Empty,"to",TextConversion_base.NameTo,TextConversion_base.DescriptionTo,
								ItemType.Mail, ConditionValueType.Text, 272ul),
							new ConditionItem(true, string.Empty,"cc",TextConversion_base.NameCc,TextConversion_base.DescriptionCc,
								ItemType.Mail, ConditionValueType.Text, 288ul),
							new ConditionItem(true, string.Empty,"bcc",TextConversion_base.NameBcc,TextConversion_base.DescriptionBcc,
								ItemType.Mail, ConditionValueType.Text, 320ul),
							new ConditionItem(true, string.Empty,"email",TextConversion_base.NameComposedEmailMail,"",
								ItemType.Mail, ConditionValueType.Text, 382ul),
							new ConditionItem(true, string.Empty,"recipient",TextConversion_base.NameComposedRecipient,"",
								ItemType.Mail, ConditionValueType.Text, 368ul),
							new ConditionItem(true, "firstName", "firstName", TextConversion_base.NameFirstName, TextConversion_base.DescriptionFirstName,
								ItemType.Contact, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "middleName", "middleName", TextConversion_base.NameMiddleName, TextConversion_base.DescriptionMiddleName,
								ItemType.Contact, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "lastName", "lastName", TextConversion_base.NameLastName, TextConversion_base.DescriptionLastName,
								ItemType.Contact, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "fileAs", "fileAs", TextConversion_base.NameFileAs, TextConversion_base.DescriptionFileAs,
								ItemType.Contact, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "displayName", "displayName", TextConversion_base.NameDisplayName, TextConversion_base.DescriptionDisplayName,
								ItemType.Contact, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "nickName", "nickName", TextConversion_base.NameNickName, TextConversion_base.DescriptionNickName,
								ItemType.Contact, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "prefix", "prefix", TextConversion_base.NamePrefix, TextConversion_base.DescriptionPrefix,
								ItemType.Contact, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "title", "title", TextConversion_base.NameTitle, TextConversion_base.DescriptionTitle,
								ItemType.Contact, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "name", "name", TextConversion_base.NameComposedName, "",
								ItemType.Contact, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "address", "emailAddress", TextConversion_base.NameEmailAddress, TextConversion_base.DescriptionEmailAddress,
								ItemType.Contact, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "addressDisplayName", "emailName", TextConversion_base.NameEmailName, TextConversion_base.DescriptionEmailName,
								ItemType.Contact, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "imUin", "imUin", TextConversion_base.NameIMUin, TextConversion_base.DescriptionIMUin,
								ItemType.Contact, ConditionValueType.Text, 1),
							new ConditionItem(true, "imDisplayName", "imName", TextConversion_base.NameIMName, TextConversion_base.DescriptionIMName,
								ItemType.Contact, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "telephoneNumber", "phone", TextConversion_base.NamePhone, TextConversion_base.DescriptionPhone,
								ItemType.Contact, ConditionValueType.Text, 1),
							new ConditionItem(true, "organization", "organization", TextConversion_base.NameOrganization, TextConversion_base.DescriptionOrganization,
								ItemType.Contact, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "office", "office", TextConversion_base.NameOffice, TextConversion_base.DescriptionOffice,
								ItemType.Contact, ConditionValueType.Text, 1),
							new ConditionItem(true, "profession", "profession", TextConversion_base.NameProfession, TextConversion_base.DescriptionProffesion,
								ItemType.Contact, ConditionValueType.Text, 1),
							new ConditionItem(true, "department", "department", TextConversion_base.NameDepartment, TextConversion_base.DescriptionDepartment,
								ItemType.Contact, ConditionValueType.Text, 1),
							new ConditionItem(true, "hobbies", "hobbies", TextConversion_base.NameHobbies, TextConversion_base.DescriptionHobbies,
								ItemType.Contact, ConditionValueType.Text, 1),
							new ConditionItem(true, "postAddressStreet", "street", TextConversion_base.NameStreet, TextConversion_base.DescriptionStreet,
								ItemType.Contact, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "postAddressCounty", "county", TextConversion_base.NameCounty, TextConversion_base.DescriptionCounty,
								ItemType.Contact, ConditionValueType.Text, 1),
							new ConditionItem(true, "postAddressCountry", "country", TextConversion_base.NameCountry, TextConversion_base.DescriptionCountry,
								ItemType.Contact, ConditionValueType.Text, 1),
							new ConditionItem(true, "postAddressZip", "zip", TextConversion_base.NameZIP, TextConversion_base.DescriptionZIP,
								ItemType.Contact, ConditionValueType.Text, 1),
							new ConditionItem(true, "postAddressCity", "city", TextConversion_base.NameCity, TextConversion_base.DescriptionCity,
								ItemType.Contact, ConditionValueType.Text, 1),
							new ConditionItem(false, "description", "description", TextConversion_base.NameDescriptionContact, TextConversion_base.DescriptionDescriptionContact,
								ItemType.Contact, ConditionValueType.Text, 1, 1),
							new ConditionItem(true, "comment", "comment", TextConversion_base.NameComment, TextConversion_base.DescriptionComment,
								ItemType.Contact, ConditionValueType.Text, 1, 1),

							new ConditionItem(true, "birthday", "birthday-before", TextConversion_base.NameBirthdayBefore, TextConversion_base.DescriptionBirthday,
								ItemType.Contact, ConditionValueType.Date, 2ul, 3),
							new ConditionItem(true, "birthday", "birthday-after", TextConversion_base.NameBirthdayAfter, TextConversion_base.DescriptionBirthday,
								ItemType.Contact, ConditionValueType.Date, 0ul, 3),
							new ConditionItem(true, "anniversary", "anniversary-before", TextConversion_base.NameAnniversaryBefore, TextConversion_base.DescriptionAnniversary,
								ItemType.Contact, ConditionValueType.Date, 2ul, 3),
							new ConditionItem(true, "anniversary", "anniversary-after", TextConversion_base.NameAnniversaryAfter, TextConversion_base.DescriptionAnniversary,
								ItemType.Contact, ConditionValueType.Date, 0ul, 3),
							new ConditionItem(true, "birthday", "birthday-before-day", TextConversion_base.NameBirthdayBeforeDay, TextConversion_base.DescriptionBirthdayDay,
								ItemType.Contact, ConditionValueType.Date, 3ul, 3),
							new ConditionItem(true, "birthday", "birthday-after-day", TextConversion_base.NameBirthdayAfterDay, TextConversion_base.DescriptionBirthdayDay,
								ItemType.Contact, ConditionValueType.Date, 1ul, 3),
							new ConditionItem(true, "anniversary", "anniversary-before-day", TextConversion_base.NameAnniversaryBeforeDay, TextConversion_base.DescriptionAnniversaryDay,
								ItemType.Contact, ConditionValueType.Date, 3ul, 3),
							new ConditionItem(true, "anniversary", "anniversary-after-day", TextConversion_base.NameAnniversaryAfterDay, TextConversion_base.DescriptionAnniversaryDay,
								ItemType.Contact, ConditionValueType.Date, 1ul, 3),
				
							new ConditionItem(true, "flags", "flag", TextConversion_base.NameFlagMail, TextConversion_base.DescriptionFlagMail,
								ItemType.Mail, ConditionValueType.Flag, 4ul),
							new ConditionItem(true, "flags", "read", TextConversion_base.NameMarkedAsRead, TextConversion_base.DescriptionRead,
								ItemType.Mail, ConditionValueType.Flag, 2ul),
							new ConditionItem(true, "flags", "flag", TextConversion_base.NameFlagEventTaskContact,TextConversion_base.DescriptionFlagEventTaskContact,
								ItemType.Event | ItemType.Task, ConditionValueType.Flag, 4ul),
							new ConditionItem(true, "flags", "attachment", TextConversion_base.NameAttachmentMail, TextConversion_base.DescriptionAttachmentMail,
								ItemType.Mail, ConditionValueType.Flag, 131072ul),
							new ConditionItem(true, "flags", "attachment", TextConversion_base.NameAttachmentEventTask, TextConversion_base.DescriptionAttachmentEventTask,
								ItemType.Event | ItemType.Task, ConditionValueType.Flag, 131072ul),
							new ConditionItem(true, "flags", "attachment", TextConversion_base.NameAttachmentContact, TextConversion_base.DescriptionAttachmentContact,
								ItemType.Contact, ConditionValueType.Flag, 131072ul),

							new ConditionItem(true,"importance","importance", TextConversion_base.NameImportance, TextConversion_base.DescriptionImportance,
								ItemType.Mail, ConditionValueType.Importance),

							new ConditionItem(true, "date","before", TextConversion_base.NameBefore, TextConversion_base.DescriptionBefore,
								ItemType.Mail, ConditionValueType.Date, 2ul, 2),
							new ConditionItem(true, "date","after", TextConversion_base.NameAfter, TextConversion_base.DescriptionAfter,
								ItemType.Mail, ConditionValueType.Date, 0ul, 2),
							new ConditionItem(true, "startUtc","before", TextConversion_base.NameBeforeSchedule, TextConversion_base.DescriptionBeforeSchedule,
								ItemType.Event | ItemType.Task, ConditionValueType.Date, 2ul, 2),
							new ConditionItem(true, "endUtc","after", TextConversion_base.NameAfterSchedule, TextConversion_base.DescriptionAfterSchedule,
								ItemType.Event | ItemType.Task, ConditionValueType.Date, 0ul, 2),
							new ConditionItem(true, "receivedDate", "received-before", TextConversion_base.NameReceivedBefore, TextConversion_base.DescriptionReceivedBefore,
								ItemType.Mail, ConditionValueType.Date, 2ul, 2),
							new ConditionItem(true, "receivedDate", "received-after", TextConversion_base.NameReceivedAfter, TextConversion_base.DescriptionReceivedAfter,
								ItemType.Mail, ConditionValueType.Date, 0ul, 2),
							new ConditionItem(true, "size","larger", TextConversion_base.NameLarger, TextConversion_base.DescriptionLarger,
								ItemType.Mail, ConditionValueType.Size, 4ul),
							new ConditionItem(true, "size","smaller", TextConversion_base.NameSmaller, TextConversion_base.DescriptionSmaller,
								ItemType.Mail, ConditionValueType.Size, 5ul),
							new ConditionItem(true, "categoryId", "category", TextConversion_base.NameCategory, TextConversion_base.DescriptionCategory,
								ItemType.Mail | ItemType.Contact | ItemType.Event | ItemType.Task, ConditionValueType.Category)
						}).AsReadOnly();
					}
					// The list is returned from inside the lock, but because it is read-only and
					// never replaced, callers can read it freely afterwards.
					return conditionsCache;
				}
			}
		}

		/// <summary>
		/// Lazily yields every cached composed condition whose item type covers all bits of type,
		/// going through the dictionary's groups in enumeration order.
		/// </summary>
		public static IEnumerable<IComposedConditionItem> GetCachedComposedConditions(ItemType type)
		{
			foreach (var v in initCachedComposedCondition().Values)
				foreach (var i in v)
					if ((i.ItemType & type) == type)
						yield return i;
		}

		/// <summary>
		/// Composed groups keyed by their name. The "text" entry holds one group per item type.
		/// </summary>
		static Dictionary<string, List<ComposedConditionItem>> composedConditionCache = null;
		static object composedConditionLock = new object();
		/// <summary>
		/// Builds the composed groups once under composedConditionLock and returns the shared
		/// dictionary. Each member is resolved with GetConditionByKey, so a key missing from
		/// Conditions makes the build throw TextConversionKeyException. The same groups are then
		/// used by GetCachedComposedConditions during composition.
		/// </summary>
		private static Dictionary<string, List<ComposedConditionItem>> initCachedComposedCondition()
		{
			lock (composedConditionLock)
			{
				if (composedConditionCache == null)
				{
					composedConditionCache = new Dictionary<string, List<ComposedConditionItem>>();
					// The "text" group for mail includes the composed "email" address row, and the
					// contact group includes the composed "name" row, so a search over all text
					// fields covers those fields as well.
					composedConditionCache["text"] = new List<ComposedConditionItem>(new ComposedConditionItem[] {
						new ComposedConditionItem(new ConditionItem[] {
							QueryTextConverter.GetConditionByKey("subject", ItemType.Mail),
							QueryTextConverter.GetConditionByKey("body", ItemType.Mail),
							QueryTextConverter.GetConditionByKey("email", ItemType.Mail)}, true, TextConversion_base.NameComposedAllTextFieldsMail, "text"),
						new ComposedConditionItem(new ConditionItem[] {
							QueryTextConverter.GetConditionByKey("summary", ItemType.Event | ItemType.Task),
							QueryTextConverter.GetConditionByKey("description", ItemType.Event | ItemType.Task)}, true, TextConversion_base.NameComposedAllTextFieldsEventTask, "text"),
						new ComposedConditionItem(new ConditionItem[] {
							QueryTextConverter.GetConditionByKey("comment", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("name", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("street", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("county", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("country", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("zip", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("city", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("emailAddress", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("emailName", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("organization", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("office", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("profession", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("department", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("hobbies", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("imUin", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("imName", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("phone", ItemType.Contact)}, true, TextConversion_base.NameComposedAllTextFieldsContact, "text")});

					// The remaining groups combine a few related fields each: instant-message
					// identifiers, mail subject and body, contact e-mail address and name, and the
					// postal address parts.
					composedConditionCache["im"] = new List<ComposedConditionItem>(new ComposedConditionItem[] {
						new ComposedConditionItem(new ConditionItem[] {
							QueryTextConverter.GetConditionByKey("imUin", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("imName", ItemType.Contact)}, false, TextConversion_base.NameComposedIM , "im")});

					composedConditionCache["content"] = new List<ComposedConditionItem>(new ComposedConditionItem[] {
					new ComposedConditionItem(new ConditionItem[] {
						QueryTextConverter.GetConditionByKey("subject", ItemType.Mail),
						QueryTextConverter.GetConditionByKey("body", ItemType.Mail)}, false, TextConversion_base.NameComposedContentMail , "content")});

					composedConditionCache["email"] = new List<ComposedConditionItem>(new ComposedConditionItem[] {
					new ComposedConditionItem(new ConditionItem[] {
						QueryTextConverter.GetConditionByKey("emailAddress", ItemType.Contact),
						QueryTextConverter.GetConditionByKey("emailName", ItemType.Contact)}, false, TextConversion_base.NameComposedEmailContact, "email")});

					composedConditionCache["address"] = new List<ComposedConditionItem>(new ComposedConditionItem[] {
						new ComposedConditionItem(new ConditionItem[] {
							QueryTextConverter.GetConditionByKey("street", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("county", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("country", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("zip", ItemType.Contact),
							QueryTextConverter.GetConditionByKey("city", ItemType.Contact)}, false, TextConversion_base.NameComposedAddress, "address")});
				}
				// Returned from inside the lock. Callers only enumerate it, so the dictionary is
				// never changed after it is built.
				return composedConditionCache;
			}
		}

	}
}
