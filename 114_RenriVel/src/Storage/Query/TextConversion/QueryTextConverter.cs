/*
 * Turns search text such as subject,body:"two words" to:x into query conditions, and turns
 * conditions back into text. LowlevelTokenize splits the characters into runs. Tokenize then reads
 * those runs right to left, so the word just before a colon becomes a name.
 * TokensToKeysValuesPairs groups names with the values after them, and each group is looked up in
 * the condition table and built into a subquery. StringToQuery joins clauses with
 * BooleanQuery.MatchAll and the values of one clause with MatchAny. The condition table, the
 * composition table and the importance rows are built lazily under locks and shared by every
 * caller, and CultureSource must be set before any keyword list is read.
 */
#nullable enable
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using RenriVel.Categories;
using RenriVel.Mail;
using RenriVel.Resources.Storage.Application;
using RenriVel.Resources.Storage.Query;
using RenriVel.Storage.Application;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.IndexedAttachment.Query;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Note;
using RenriVel.Storage.Note.Query;
using RenriVel.Storage.Schedule.Query;
using RenriVel.Utils;

namespace RenriVel.Storage.Query.TextConversion;

/// <summary>
/// Holds no instance state; the condition table, the composition table and the importance rows are
/// static fields shared by all callers, each built under its own lock object.
/// </summary>
public static class QueryTextConverter
{
	/// <summary>
	/// One clause of a search: the keys written before a colon and the value tokens after it, as
	/// produced by TokensToKeysValuesPairs. Keys is empty when values appear before any name, and
	/// the clause then resolves through the default condition.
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

		/// <summary>
		/// Lets StringToQuery and CanonicalSearch write foreach (var (keys, values) in ...); the
		/// same array references are handed out.
		/// </summary>
		public void Deconstruct(out string[] keys, out Token[] tokens)
		{
			keys = Keys;
			tokens = Values;
		}
	}

	/// <summary>
	/// These characters are both recognized by LowlevelTokenize and escaped by escapeText, so
	/// changing one changes the parser and the text written back alike.
	/// </summary>
	public const char C_KEY_VALUE_SEPARATOR = ':';
	public const char C_SEPARATOR = ',';
	public const char C_WHITESPACE = ' ';
	public const char C_QUOTE = '"';
	public const char C_ESCAPE = '\\';

	/// <summary>
	/// Supplies the culture whose resource strings GetResourceWithFallback reads first; an
	/// unassigned static property is null, so it must be set before ValuesYes, ValuesNo or
	/// ValuesImportance are read.
	/// </summary>
	public static ICurrentCultureSource CultureSource { [return: NotNull] get; set; }

	/// <summary>
	/// Example: a condition whose Keys are subject and body yields subject,body, the same form the
	/// parser accepts before a colon.
	/// </summary>
	public static string BuildConditionKey(IComposedConditionItem condition)
	{
		var sb = new StringBuilder();
		AppendConditionKey(sb, condition);
		return sb.ToString();
	}

	/// <summary>
	/// The count test puts a comma before every key except the first, so there is no trailing
	/// separator; an empty Keys sequence appends nothing.
	/// </summary>
	public static void AppendConditionKey(StringBuilder builder, IComposedConditionItem condition)
	{
		var count = 0;
		foreach (var key in condition.Keys)
		{
			if (count++ > 0)
				builder.Append(C_SEPARATOR);
			builder.Append(key);
		}
	}

	/// <summary>
	/// Passes no default condition, so values written without a key resolve through the composed
	/// text condition for itemType.
	/// </summary>
	public static QueryDefinition? StringToQuery(string? text, ItemType itemType)
	{
		return StringToQuery(text, itemType, defaultCondition: null);
	}

	/// <summary>
	/// As StringToQuery; hasRelativeTime tells whether a clause holds a relative date, whose bounds
	/// move with the current time.
	/// </summary>
	public static QueryDefinition? StringToQuery(string? text, ItemType itemType, out bool hasRelativeTime)
	{
		var query = StringToQuery(text, itemType);
		// Tokenizes the same text a second time and checks each clause's resolved condition for
		// RelativeDate. text! is reached only when query is non-null, which needs non-empty text.
		// The lookup passes no default, as the call above does, so keyless clauses resolve to the
		// text condition here too.
		hasRelativeTime = query != null && TokensToKeysValuesPairs(TokenizeSearch(text!)).Any(p => GetComposedConditionByKey(p.Keys, itemType, null).ValueType == ConditionValueType.RelativeDate);
		return query;
	}

	/// <summary>
	/// Walks the left-to-right tokens, gathering names into keys until a value arrives; the first
	/// name after values closes the running clause. Example: subject,body:foo bar:baz gives
	/// ({subject, body}, {foo}) and ({bar}, {baz}), because the word just before a colon is a name.
	/// Keys with no values after them produce no clause, so in a: b:x the key a is dropped. Results
	/// are produced lazily by yield.
	/// </summary>
	public static IEnumerable<ConditionKeysValuesPair> TokensToKeysValuesPairs(IEnumerable<Token> tokens)
	{
		var clearKeys = false;
		var keys = new List<string>();
		var values = new List<Token>();

		foreach (var token in tokens)
		{
			switch (token.Type)
			{
				case TokenType.Name:
					if (values.Count > 0)
					{
						// ToArray copies both lists because they are cleared and reused for the
						// next clause.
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

				// The first colon only arms clearKeys, so the names already read stay attached to
				// the values that follow and the next name starts a fresh key list. A colon that
				// arrives while still armed, as in a::b, empties the keys and leaves b as a
				// keyless value.
				case TokenType.NameValueSeparator:
					if (clearKeys)
						keys.Clear();
					else
						clearKeys = true;
					break;

				case TokenType.Value:
				case TokenType.QuotedValue:
					values.Add(token);
					break;

				// Separator and whitespace tokens carry only text positions; the tokenizer has
				// already split names and values, so grouping ignores them.
				case TokenType.NameSeparator:
				case TokenType.ValueSeparator:
				case TokenType.Whitespace:
					break;

				default:
					// Any TokenType without a case above is rejected rather than dropped, and the
					// offending token is passed to WithData.
					throw new NotImplementedException().WithData(("token", token.ToString()));
			}
		}

		if (values.Count > 0)
		{
			yield return new ConditionKeysValuesPair(keys.ToArray(), values.ToArray());
		}

	}

	/// <summary>
	/// Returns null for null or empty text and for text that yields no clause, such as whitespace
	/// alone. Unknown keys throw TextConversionKeyException during lookup, and bad values throw
	/// from the subquery builders, so a text that is only partly valid produces no query at all.
	/// </summary>
	public static QueryDefinition? StringToQuery(string? text, ItemType itemType, string? defaultCondition)
	{
		if (string.IsNullOrEmpty(text))
			return null;

		// The limit applies to the raw length, escapes and quotes included; the message reports
		// both the actual length and the limit.
		int queryLimit = 10000;
		if (text.Length > queryLimit)
			throw new TextConversionInvalidValueException(
					string.Format(TextConversion_base.QueryTooLong,
					text.Length,
					queryLimit));

		var queryConditions = new List<QueryCondition>();
		var tokens = TokenizeSearch(text);
		foreach (var (keys, values) in TokensToKeysValuesPairs(tokens))
		{
			// Each clause resolves its keys to one condition, composed or single, for itemType and
			// then becomes one subquery; keyless clauses use defaultCondition, or text when that
			// is null.
			queryConditions.Add(TokensToSubQuery(GetComposedConditionByKey(keys, itemType, defaultCondition), values));
		}

		if (queryConditions.Count > 0)
		{
			// A text with a single clause still gets a MatchAll wrapper around its one subquery.
			var query = BooleanQuery.MatchAll(queryConditions.ToArray());
			return new QueryDefinition(query);
		}

		return null;
	}

	/// <summary>
	/// Builds one subquery per ConditionItem inside the composed condition and combines them with
	/// MatchAny, so a value can hit any of the composed fields. The branch is chosen by
	/// composedCondition.ValueType rather than by the item, and every item receives the same token
	/// list. Each builder in turn combines the clause's several values, so a keyless clause with
	/// two values over a five-item composition yields five subqueries of two alternatives each.
	/// </summary>
	public static QueryCondition TokensToSubQuery(IComposedConditionItem composedCondition, IEnumerable<Token> tokens)
	{
		var queryConditions = new List<QueryCondition>();
		foreach (var conditionItem in composedCondition)
		{
			if (composedCondition.ValueType == ConditionValueType.Text)
			{
				// Text items are routed by Flag: 1 sends a field search by KeyDB to
				// BuildStringSubquery, while items with an empty KeyDB carry an address-type value
				// offset by 0x100 and go to BuildMailSubquery. Any other text item throws.
				if (conditionItem.Flag == 1)
					queryConditions.Add(BuildStringSubquery(conditionItem.KeyDB, tokens, conditionItem.ItemType));
				else if (string.IsNullOrEmpty(conditionItem.KeyDB))
					queryConditions.Add(BuildMailSubquery(conditionItem.Flag, tokens));
				else
					throw new NotImplementedException().WithData(("conditionItem", conditionItem.ToString()), ("composedCondition", composedCondition.ToString()));
			}
			else if (composedCondition.ValueType == ConditionValueType.Flag)
			{
				// The builder returns null only when tokens is empty, and that item then
				// contributes nothing to the MatchAny.
				var subQuery = buildFlagSubquery(conditionItem, tokens);
				if (subQuery != null)
					queryConditions.Add(subQuery);
			}
			else if (composedCondition.ValueType == ConditionValueType.Category)
			{
				queryConditions.Add(buildCategorySubquery(conditionItem, tokens));
			}
			else if (composedCondition.ValueType == ConditionValueType.Importance)
			{
				queryConditions.Add(buildImportanceSubquery(conditionItem, tokens));
			}
			else if (composedCondition.ValueType == ConditionValueType.Size)
			{
				queryConditions.Add(BuildSizeSubquery(conditionItem.Flag, tokens));
			}
			else if (composedCondition.ValueType == ConditionValueType.Date)
			{
				// Date and RelativeDate items share one builder; within this class RelativeDate is
				// otherwise read only by the hasRelativeTime check in StringToQuery.
				queryConditions.Add(BuildDateSubquery(conditionItem.KeyDB, conditionItem.Flag, tokens, conditionItem.ParameterTag));
			}
			else if (composedCondition.ValueType == ConditionValueType.RelativeDate)
			{
				queryConditions.Add(BuildDateSubquery(conditionItem.KeyDB, conditionItem.Flag, tokens, conditionItem.ParameterTag));
			}
			else
			{
				throw new NotImplementedException(string.Format(TextConversion_base.ExceptionControlToQueryValueNotImplemented, composedCondition.ValueType))
					.WithData(("conditionItem", conditionItem.ToString()), ("composedCondition", composedCondition.ToString()));
			}
		}

		return BooleanQuery.MatchAny(queryConditions.ToArray());
	}

	/// <summary>
	/// Compares each value case-sensitively with the localized no-category and no-tag words and the
	/// literal none. A match returns NoCategoryQuery at once and discards every other value of the
	/// clause, so tag:work,none yields only NoCategoryQuery. Otherwise all values are passed as
	/// names to one CategoryNameQuery.
	/// </summary>
	private static QueryCondition buildCategorySubquery(ConditionItem conditionItem, IEnumerable<Token> tokens)
	{
		var categories = new List<string>();
		foreach (var token in tokens)
		{
			if (token.Value == Categories_base.NoCategory || // third word to call none: no tags
				token.Value == Categories_base.NoTag ||
				token.Value == "none" // absolute shortest word for no category
				)
				return new NoCategoryQuery();
			categories.Add(token.Value);
		}
		return new CategoryNameQuery(categories);
	}

	/// <summary>
	/// Looks each value up in the rows of ValuesImportance and casts the row index straight to
	/// MailImportance, so the rows must stay in the order of the enum's numeric values. The first
	/// row holding the word wins. A word found in no row throws TextConversionInvalidValueException
	/// naming it, so one bad value rejects the whole clause.
	/// </summary>
	private static QueryCondition buildImportanceSubquery(ConditionItem conditionItem, IEnumerable<Token> tokens)
	{
		var importance = new List<RenriVel.Mail.MailImportance>();
		foreach (var token in tokens)
		{
			// Normal is only a starting value; it never reaches the result, because a value that
			// matches no row throws below.
			var imp = RenriVel.Mail.MailImportance.Normal;
			var found = false;
			for (int i = 0; i < ValuesImportance.Length; i++)
			{
				for (int j = 0; j < ValuesImportance[i].Length; j++)
				{
					// case-insensitive comparison must happen here
					if (token.Value.Equals(ValuesImportance[i][j], StringComparison.InvariantCultureIgnoreCase))
					{
						imp = (RenriVel.Mail.MailImportance)i;
						found = true;
						break;
					}
				}
				if (found)
					break;
			}
			if (!found)
				throw new TextConversionInvalidValueException(
					string.Format(TextConversion_base.ExceptionInvalidImportanceValue,
					token.Value));
			importance.Add(imp);
		}
		return new ImportanceQuery(importance.ToArray());
	}

	// flag means search for a (yes) or no (no) value
	private static QueryCondition? buildFlagSubquery(ConditionItem conditionItem, IEnumerable<Token> tokens)
	{
		QueryCondition? result = null;
		foreach (var token in tokens)
		{
			if (result != null)
				throw new TextConversionException(
					string.Format(TextConversion_base.ExceptionOnlyOneValueExpectedAsParameter, conditionItem.Key));
			// enum flag is cast to ulong so it can be expressed consistently
			if (arrayContainsInvariant(ValuesYes, token.Value))
				result = new ItemFlagsQuery((ItemFlags)conditionItem.Flag);
			else if (arrayContainsInvariant(ValuesNo, token.Value))
				result = new NotQuery(new ItemFlagsQuery((ItemFlags)conditionItem.Flag));
			else
				throw new TextConversionInvalidValueException(
					string.Format(TextConversion_base.ExceptionUnexpectedValueUseInstead,
					token.Value, ValuesYes[0], ValuesNo[0]));
		}
		return result;
	}

	/// <summary>
	/// Case-insensitive, culture-invariant membership test used by the flag builder and by
	/// CanonicalSearch.
	/// </summary>
	private static bool arrayContainsInvariant(string[] values, string text)
	{
		foreach (var value in values)
		{
			if (string.Equals(text, value, StringComparison.InvariantCultureIgnoreCase))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Turns each value of a field search into the query class named by keyDB and combines them
	/// with MatchAny. keyDB is the KeyDB column of Conditions, not the key users type: keyDB
	/// address belongs to the user key emailAddress and builds the contact mail address query,
	/// while the user key address has keyDB postalAddress. Quoted values pass true as the second
	/// constructor argument. itemType chooses between same-named fields of different item types,
	/// and an unknown keyDB throws.
	/// </summary>
	public static QueryCondition BuildStringSubquery(string keyDB, IEnumerable<Token> tokens, ItemType itemType)
	{
		var queryConditions = new List<QueryCondition>();
		foreach (var token in tokens)
		{
			// Only value tokens become conditions; separator and whitespace tokens in the list are
			// skipped.
			var tokenIsTextual = (token.Type & (TokenType.Value | TokenType.QuotedValue)) != 0;
			if (tokenIsTextual)
			{
				var tokenIsQuotedValue = token.Type == TokenType.QuotedValue;
				QueryCondition condition;
				switch (keyDB)
				{
					case "subject":
						condition = new SubjectQuery(token.Value, tokenIsQuotedValue);
						break;
					case "body":
						// body exists for mail and notes with different query classes; any other
						// item type throws.
						if (itemType == ItemType.Mail)
							condition = new RenriVel.Storage.Mail.Query.BodyQuery(token.Value, tokenIsQuotedValue);
						else if (itemType == ItemType.Note)
							condition = new RenriVel.Storage.Note.Query.BodyQuery(token.Value, tokenIsQuotedValue);
						else
							throw new NotImplementedException().WithData(("token", token.ToString()), ("keyDB", keyDB));
						break;
					case "summary":
						condition = new SummaryQuery(token.Value, tokenIsQuotedValue);
						break;
					case "description":
						// Every item type other than contact gets the schedule description query.
						if (itemType == ItemType.Contact)
							condition = new RenriVel.Storage.Contact.Query.DescriptionQuery(token.Value, tokenIsQuotedValue);
						else
							condition = new RenriVel.Storage.Schedule.Query.DescriptionQuery(token.Value, tokenIsQuotedValue);
						break;
					case "location":
						condition = new LocationQuery(token.Value, tokenIsQuotedValue);
						break;
					case "firstName":
						condition = new FirstNameQuery(token.Value, tokenIsQuotedValue);
						break;
					case "middleName":
						condition = new MiddleNameQuery(token.Value, tokenIsQuotedValue);
						break;
					case "lastName":
						condition = new LastNameQuery(token.Value, tokenIsQuotedValue);
						break;
					case "fileAs":
						condition = new FileAsQuery(token.Value, tokenIsQuotedValue);
						break;
					case "displayName":
						condition = new DisplayNameQuery(token.Value, tokenIsQuotedValue);
						break;
					case "nickName":
						condition = new NickNameQuery(token.Value, tokenIsQuotedValue);
						break;
					case "prefix":
						condition = new PrefixQuery(token.Value, tokenIsQuotedValue);
						break;
					case "title":
						if (itemType == ItemType.Contact)
							condition = new RenriVel.Storage.Contact.Query.TitleQuery(token.Value, tokenIsQuotedValue);
						else if (itemType == ItemType.Note)
							condition = new RenriVel.Storage.Note.Query.TitleQuery(token.Value, tokenIsQuotedValue);
						else
							throw new NotImplementedException().WithData(("token", token.ToString()), ("keyDB", keyDB));
						break;
					case "name":
						condition = new NameQuery(token.Value, tokenIsQuotedValue);
						break;
					case "address":
						condition = new RenriVel.Storage.Contact.Query.MailAddressQuery(token.Value, tokenIsQuotedValue);
						break;
					case "addressDisplayName":
						condition = new MailNameQuery(token.Value, tokenIsQuotedValue);
						break;
					case "imUin":
						condition = new ImUinQuery(token.Value, tokenIsQuotedValue);
						break;
					case "imDisplayName":
						condition = new ImNameQuery(token.Value, tokenIsQuotedValue);
						break;
					case "telephoneNumber":
						condition = new PhoneQuery(token.Value, tokenIsQuotedValue);
						break;
					case "organization":
						condition = new OrganizationQuery(token.Value, tokenIsQuotedValue);
						break;
					case "office":
						condition = new OfficeQuery(token.Value, tokenIsQuotedValue);
						break;
					case "profession":
						condition = new ProfessionQuery(token.Value, tokenIsQuotedValue);
						break;
					case "department":
						condition = new DepartmentQuery(token.Value, tokenIsQuotedValue);
						break;
					case "hobbies":
						condition = new HobbiesQuery(token.Value, tokenIsQuotedValue);
						break;
					case "street":
						condition = new AddressStreetQuery(token.Value, tokenIsQuotedValue);
						break;
					case "county":
						condition = new AddressCountyQuery(token.Value, tokenIsQuotedValue);
						break;
					case "country":
						condition = new AddressCountryQuery(token.Value, tokenIsQuotedValue);
						break;
					case "zip":
						condition = new AddressZipQuery(token.Value, tokenIsQuotedValue);
						break;
					case "city":
						condition = new AddressCityQuery(token.Value, tokenIsQuotedValue);
						break;
					case "postalAddress":
						condition = new AddressQuery(token.Value, tokenIsQuotedValue);
						break;
					case "comment":
						condition = new CommentQuery(token.Value, tokenIsQuotedValue);
						break;
					case "filename":
						condition = new RenriVel.Storage.IndexedAttachment.Query.FilenameQuery(token.Value, tokenIsQuotedValue);
						break;
					case "itemSubject":
						condition = new ItemSubjectQuery(token.Value, tokenIsQuotedValue);
						break;
					case "content":
						condition = new RenriVel.Storage.IndexedAttachment.Query.ContentQuery(token.Value, tokenIsQuotedValue);
						break;
					case "senderReceiverNameOrEmail":
						{
							// One value is searched both as the e-mail address and as the display
							// name of senders and receivers.
							condition = BooleanQuery.MatchAny(
								new SenderReceiverEmailAddressQuery(token.Value, tokenIsQuotedValue),
								new SenderReceiverDisplayNameQuery(token.Value, tokenIsQuotedValue));
						}
						break;
					case "attachmentContent":
						condition = new RenriVel.Storage.Mail.Query.AttachmentContentQuery(token.Value, tokenIsQuotedValue);
						break;
					case "attachmentName":
						condition = new RenriVel.Storage.Mail.Query.AttachmentNameQuery(token.Value, tokenIsQuotedValue);
						break;
					case "webpage":
						condition = new HomepageQuery("URL", token.Value, tokenIsQuotedValue);
						break;
					default:
						throw new NotImplementedException().WithData(("token", token.ToString()), ("keyDB", keyDB));
				}
				queryConditions.Add(condition);
			}
		}
		return BooleanQuery.MatchAny(queryConditions.ToArray());
	}

	/// <summary>
	/// Builds mail address searches. The tag is the table's Flag with 0x100 removed, cast to
	/// MailAddressType; for email and recipient that Flag is the sum of several address types. A
	/// value for which QueryCondition.IsWildCardExpression holds becomes an OR of an address match
	/// and a name match. Any other value becomes one FuzzyMailAddressQuery, marked when quoted.
	/// Example: to:bob builds FuzzyMailAddressQuery(To, bob, false).
	/// </summary>
	public static QueryCondition BuildMailSubquery(ulong tag, IEnumerable<Token> tokens)
	{
		var queryConditions = new List<QueryCondition>();
		var type = (RenriVel.Storage.Mail.MailAddressType)(int)(tag & ~(ulong)0x100);
		foreach (var token in tokens)
		{
			var tokenIsTextual = ((int)token.Type & 6) > 0;
			if (tokenIsTextual)
			{
				if (QueryCondition.IsWildCardExpression(token.Value))
				{
					queryConditions.Add(BooleanQuery.MatchAny(
						new RenriVel.Storage.Mail.Query.MailAddressQuery(type, token.Value, null, true),
						new RenriVel.Storage.Mail.Query.MailAddressQuery(type, null, token.Value, true)));
				}
				else
				{
					queryConditions.Add(new FuzzyMailAddressQuery(type, token.Value, token.Type == TokenType.QuotedValue));
				}
			}
		}
		return BooleanQuery.MatchAny(queryConditions.ToArray());
	}

	// translates a text-based condition to QueryCondition
	public static QueryCondition BuildSizeSubquery(ulong tag, IEnumerable<Token> tokens)
	{
		// Each value becomes one SizeQuery: for the Larger subtype the parsed size is the lower
		// bound up to ulong.MaxValue, otherwise it is the upper bound from 0. Example: larger:5MB
		// builds SizeQuery(5242880, ulong.MaxValue). Several values are combined with MatchAny.
		var queryConditions = new List<QueryCondition>();
		foreach (var token in tokens)
		{
			var tokenIsTextual = ((int)token.Type & 6) > 0;
			if (tokenIsTextual)
			{
				if (tag == (ulong)SizeConditionValueSubType.Larger)
					queryConditions.Add(new SizeQuery(SizeToUlong(token.Value), ulong.MaxValue));
				else
					queryConditions.Add(new SizeQuery(0, SizeToUlong(token.Value)));
			}
		}
		return BooleanQuery.MatchAny(queryConditions.ToArray());
	}

	/// <summary>
	/// Parses each value with DateTime.TryParse under the current culture and throws on the first
	/// that fails. Every value is converted before the count check, so a clause with two valid
	/// dates is still rejected, but only after both parsed. An empty token list yields a MatchAny
	/// over no conditions.
	/// </summary>
	public static QueryCondition BuildDateSubquery(string keyDB, ulong flag, IEnumerable<Token> tokens, ulong parameterTag)
	{
		var queryConditions = new List<QueryCondition>();
		var subTypeTag = (DateConditionValueSubType)(int)flag;
		var parameterType = (DateConditionValueTag)(int)parameterTag;
		foreach (var token in tokens)
		{
			// An unquoted colon splits key from value in search text, so a time such as 10:30 must
			// be quoted or written with a backslash before the colon to reach this parse whole.
			if (DateTime.TryParse(token.Value, out var dateTime))
			{
				// Ticks are kept, so the wall-clock time as typed is read as local time rather
				// than shifted.
				if (dateTime.Kind == DateTimeKind.Unspecified)
					dateTime = new DateTime(dateTime.Ticks, DateTimeKind.Local);
				queryConditions.Add(BuildDateSubquery(keyDB, subTypeTag, dateTime, parameterType));
			}
			else
			{
				throw new TextConversionException(
					string.Format(TextConversion_base.ExceptionNotAValidDateTimeValue, token.Value));
			}
		}
		if (queryConditions.Count > 1)
			throw new TextConversionException(TextConversion_base.ExceptionOnlyOneValueAllowedDate);
		return BooleanQuery.MatchAny(queryConditions.ToArray()); // should only be one in here
	}

	/// <summary>
	/// matchType sets two switches: ignoreYear for the day-of-year subtypes and greater for the
	/// after direction. isInclusive comes from the Inclusive bit of parameterTag. Day-of-year
	/// searches exist only for birthday and anniversary and use -1 for the open end. Full-date
	/// searches cover startUtc, endUtc, receivedDate, date, birthday and anniversary; any other
	/// keyDB throws NotImplementedException.
	/// </summary>
	public static QueryCondition BuildDateSubquery(string keyDB, DateConditionValueSubType matchType, DateTime dateTime, DateConditionValueTag parameterTag)
	{
		var isInclusive = (parameterTag & DateConditionValueTag.Inclusive) != 0;
		bool ignoreYear, greater;
		switch (matchType)
		{
			case DateConditionValueSubType.Greater:
				ignoreYear = false;
				greater = true;
				break;
			case DateConditionValueSubType.GreaterDayOfYear:
				ignoreYear = true;
				greater = true;
				break;
			case DateConditionValueSubType.Smaller:
				ignoreYear = false;
				greater = false;
				break;
			case DateConditionValueSubType.SmallerDayOfYear:
				ignoreYear = true;
				greater = false;
				break;
			default:
				// Only the four subtypes above are handled; any other Flag value from the table
				// throws ArgumentException.
				throw new ArgumentException();
		}

		QueryCondition query;
		if (ignoreYear)
		{
			// Example: birthday-after-day with a date d builds BirthdayQuery(day of year of d, -1,
			// true), so the year of d plays no part.
			if (keyDB == "birthday")
			{
				if (greater)
					query = new BirthdayQuery(DayOfTheYearQuery.DateTimeToDayOfTheYear(dateTime), -1, isInclusive);
				else
					query = new BirthdayQuery(-1, DayOfTheYearQuery.DateTimeToDayOfTheYear(dateTime), isInclusive);
			}
			else if (keyDB == "anniversary")
			{
				if (greater)
					query = new AnniversaryQuery(DayOfTheYearQuery.DateTimeToDayOfTheYear(dateTime), -1, isInclusive);
				else
					query = new AnniversaryQuery(-1, DayOfTheYearQuery.DateTimeToDayOfTheYear(dateTime), isInclusive);
			}
			else
			{
				throw new NotImplementedException().WithData(("ignoreYear", "true"), ("keyDB", keyDB));
			}
		}
		else
		{
			if (keyDB == "startUtc")
			{
				// For schedule items the direction comes from keyDB alone: before maps to startUtc
				// with MinValue to dateTime, after maps to endUtc with dateTime to MaxValue.
				// greater and isInclusive are not read here, and dateTime keeps its Kind.
				query = new TimeRangeQuery(DateTime.MinValue, dateTime);
			}
			else if (keyDB == "endUtc")
			{
				query = new TimeRangeQuery(dateTime, DateTime.MaxValue);
			}
			else if (keyDB == "receivedDate")
			{
				// Mail dates are converted to UTC first, so a Local Kind set by the caller above
				// shifts by the local offset.
				if (greater)
					query = new ReceivedDateQuery(dateTime.ToUniversalTime(), DateTime.MaxValue, isInclusive);
				else
					query = new ReceivedDateQuery(DateTime.MinValue, dateTime.ToUniversalTime(), isInclusive);
			}
			else if (keyDB == "date")
			{
				if (greater)
					query = new SentDateQuery(dateTime.ToUniversalTime(), DateTime.MaxValue, isInclusive);
				else
					query = new SentDateQuery(DateTime.MinValue, dateTime.ToUniversalTime(), isInclusive);
			}
			else if (keyDB == "birthday")
			{
				if (greater)
					query = new BirthdayQuery(dateTime, DateTime.MaxValue, isInclusive);
				else
					query = new BirthdayQuery(DateTime.MinValue.AddTicks(1), dateTime, isInclusive);
			}
			else if (keyDB == "anniversary")
			{
				if (greater)
					query = new AnniversaryQuery(dateTime, DateTime.MaxValue, isInclusive);
				else
					query = new AnniversaryQuery(DateTime.MinValue.AddTicks(1), dateTime, isInclusive);
			}
			else throw new NotImplementedException().WithData(("ignoreYear", "false"), ("keyDB", keyDB));
		}
		return query;
	}

	#region SizeToUlong/UlongToSize
	/// <summary>
	/// Parses sizes such as 5MB, 16kb or 300 into bytes. A trailing lowercase b means bits and
	/// starts the shift at -3; an uppercase B or no suffix means bytes. An optional K, M, G or T in
	/// either case then adds 10, 20, 30 or 40 to the shift. Examples: 5MB is 5 &lt;&lt; 20 =
	/// 5242880, and 16kb is 16 &lt;&lt; 7 = 2048. Spaces between number and units are trimmed, and
	/// empty or whitespace-only text gives 0.
	/// </summary>
	private static ulong SizeToUlong(string? text)
	{
		var original = text;
		text = text?.Trim();
		if (string.IsNullOrEmpty(text))
			return 0;

		int i;
		switch (text[text.Length - 1])
		{
			case 'b':
				i = -3;
				text = text[..^1].Trim();
				break;
			case 'B':
				i = 0;
				text = text[..^1].Trim();
				break;
			default:
				i = 0;
				break;
		}

		if (!string.IsNullOrEmpty(text))
		{
			switch (text[text.Length - 1])
			{
				case 'K':
				case 'k':
					i = i + 10;
					text = text[..^1].Trim();
					break;
				case 'M':
				case 'm':
					i = i + 20;
					text = text[..^1].Trim();
					break;
				case 'G':
				case 'g':
					i = i + 30;
					text = text[..^1].Trim();
					break;
				case 'T':
				case 't':
					i = i + 40;
					text = text[..^1].Trim();
					break;
			}
		}

		// The initial 1 is overwritten by TryParse, which sets l to 0 on failure. That 0 is what a
		// unit with no number returns, so kB gives 0. Any other text that fails to parse, such as
		// one with a sign or decimal point, throws with the untrimmed original in the message.
		ulong l = 1;
		// it is possible only size without unit is given.
		if (ulong.TryParse(text, out l) || string.IsNullOrEmpty(text))
		{
			// A negative shift is the bit case: 100b is 100 >> 3 = 12, rounded down. Left shifts
			// drop bits beyond 64 without an error.
			return i >= 0 ? l << i : l >> -i;
		}
		else
			throw new TextConversionInvalidValueException(string.Format(TextConversion_base.ExceptionInvalidSizeValue, original));
	}

	/// <summary>
	/// Formats bytes with the largest unit that divides the size exactly, by testing in turn
	/// whether the low 10, 20, 30 and 40 bits are zero, and always ends with B. Examples: 3072
	/// gives 3kB, 5242880 gives 5MB, and 1536 gives 1536B because its low 10 bits are not zero.
	/// Zero gives an empty string. Every output reads back to the same number through SizeToUlong,
	/// which accepts the lowercase k.
	/// </summary>
	private static string UlongToSize(ulong size)
	{
		if (size == 0)
			return string.Empty;

		var i = 0;
		string sizeUnit = String.Empty;
		if ((size & 1023) == 0)
		{
			i = 10;
			sizeUnit = "k";
			if ((size & 1048575) == 0)
			{
				i = 20;
				sizeUnit = "M";
				// Together with the two tests above, this requires the low 30 bits to be zero; the
				// next test extends the requirement to 40 bits.
				if ((size & ((ulong)1023 * 1024 * 1024)) == 0)
				{
					i = 30;
					sizeUnit = "G";
					if ((size & ((ulong)1023 * 1024 * 1024 * 1024)) == 0)
					{
						i = 40;
						sizeUnit = "T";
					}
				}
			}
		}
		return $"{(size >> i).ToString()}{sizeUnit}B";
	}
	#endregion

	// converts tokens to an escaped string
	public static string TokensToString(IEnumerable<Token> tokens)
	{
		// Writes only value tokens, joined by commas with no spaces, and drops names, colons,
		// separators and whitespace. Quoted values are wrapped in quotes again with inner quotes
		// escaped. Plain values also get commas escaped but not colons, matching TokenizeText,
		// which reads colons as ordinary text. Example: a plain value a,b and a quoted value x y
		// give a\,b,"x y".
		var result = new StringBuilder();
		int count = 0;
		foreach (var token in tokens)
		{
			switch (token.Type)
			{
				case TokenType.Value:
				case TokenType.QuotedValue:
					if (count++ > 0)
						result.Append(',');

					if (token.Type == TokenType.QuotedValue)
						result.AppendFormat("\"{0}\"", escapeText(token.Value, true, true));
					else
						result.Append(escapeText(token.Value, false, true));
					break;
			}
		}
		return result.ToString();
	}

	/// <summary>
	/// Escapes text for use between quotes in a search text.
	/// </summary>
	public static string EscapeForQuotedValue(string text) => escapeText(text, true, true);

	// escapes text for storage in text format
	private static string escapeText(string text, bool quoted, bool textOnly)
	{
		// Quotes are escaped in every mode. Unquoted text also gets commas escaped, and colons too
		// unless textOnly is set. This matches the cases in which LowlevelTokenize drops a
		// backslash in each mode.
		text = text.Replace(C_QUOTE.ToString(), $"{C_ESCAPE}{C_QUOTE}");
		if (!quoted)
		{
			text = text.Replace(C_SEPARATOR.ToString(), $"{C_ESCAPE}{C_SEPARATOR}");
			if (!textOnly)
				text = text.Replace(C_KEY_VALUE_SEPARATOR.ToString(), $"{C_ESCAPE}{C_KEY_VALUE_SEPARATOR}");
		}
		return text;
	}

	/// <summary>
	/// Writes size conditions back as numbers. For each SizeQuery it writes the lower bound if that
	/// is non-zero, otherwise the upper bound, through UlongToSize, and a BooleanQuery's children
	/// are joined by commas. Only the number is written, so larger or smaller must be carried by
	/// the key around this text. A child other than SizeQuery throws, and a condition of any other
	/// type fails the cast to BooleanQuery.
	/// </summary>
	public static string ComposeStringFromSizeSubquery(QueryCondition condition)
	{
		var result = new StringBuilder();
		if (condition is SizeQuery sizeCondition)
		{
			if (sizeCondition.Min != 0)
				result.Append(UlongToSize(sizeCondition.Min));
			else
				result.Append(UlongToSize(sizeCondition.Max));
			return result.ToString();
		}

		var booleanQuery = (BooleanQuery)condition;
		int count = 0;
		foreach (var subQuery in booleanQuery.Conditions)
		{
			if (count++ > 0)
				result.Append(',');
			if (subQuery is SizeQuery scc)
			{
				if (scc.Min != 0)
					result.Append(UlongToSize(scc.Min));
				else
					result.Append(UlongToSize(scc.Max));
			}
			else
			{
				throw new NotImplementedException().WithData(("subQuery.Type", subQuery.GetType().Name));
			}
		}
		return result.ToString();
	}

	/// <summary>
	/// Delegates to the ItemType overload with the condition's own ItemType.
	/// </summary>
	public static bool IsApplicable(IComposedConditionItem composedConditionItem, ItemType itemType)
	{
		return IsApplicable(composedConditionItem.ItemType, itemType);
	}

	/// <summary>
	/// True only when every bit of itemType is also set in conditionItemType and itemType is
	/// non-zero. Example: the tag condition covers Mail, Schedule, Note and Contact, so it applies
	/// to Mail. A request for Mail together with IndexedAttachment does not apply, because the
	/// condition lacks the IndexedAttachment bit.
	/// </summary>
	public static bool IsApplicable(ItemType conditionItemType, ItemType itemType)
	{
		// Returns true if type supports the whole range of conditionItemType
		return (conditionItemType & itemType) == itemType && itemType > 0;
	}

	/// <summary>
	/// Resolves a folder restriction to a list. AllFolders returns null, as does Custom with an
	/// empty selection, and CurrentFolder copies activeFolders. CurrentFolderWithSubfolders walks
	/// each active folder's subtree into a set, so each folder appears once. After 1000 folders it
	/// sets maxReached and returns what it has gathered. The list takes the set's enumeration
	/// order.
	/// </summary>
	public static List<Folder>? GetFoldersFromRestrictionType(FolderRestrictionType type, IEnumerable<Folder> activeFolders, IEnumerable<Folder> customFolderSelection, ItemType itemType, out bool maxReached)
	{
		maxReached = false;
		List<Folder>? folders;
		switch (type)
		{
			case FolderRestrictionType.AllFolders:
				folders = null;
				break;

			case FolderRestrictionType.CurrentFolder:
				folders = new List<Folder>();
				folders.AddRange(activeFolders);
				break;

			case FolderRestrictionType.CurrentFolderWithSubfolders:
				var dict = new HashSet<Folder>();
				foreach (var folder in activeFolders)
				{
					// Once the cap is hit, the remaining active folders are not visited at all.
					if (!addSubfolders(dict, folder, 1000))
					{
						maxReached = true;
						break;
					}
				}
				folders = new List<Folder>(dict.Count);
				folders.AddRange(dict);
				break;

			case FolderRestrictionType.Custom:
				// Copying first enumerates customFolderSelection exactly once before the count
				// test.
				var selectedFolders = new List<Folder>(customFolderSelection);
				if (selectedFolders is { Count: > 0 })
				{
					folders = new List<Folder>();
					folders.AddRange(selectedFolders);
				}
				else
				{
					folders = null;
				}
				break;

			default:
				throw new NotImplementedException().WithData(("type", type.ToString()));
		}
		return folders;
	}

	/// <summary>
	/// Depth-first walk that adds root and then each of its subfolders. A folder already in the set
	/// is neither added again nor descended into, so shared subtrees and cycles are not walked
	/// twice. A false result propagates up through every level, ending the whole walk.
	/// </summary>
	private static bool addSubfolders(HashSet<Folder> folders, Folder root, int max)
	{
		if (!folders.Contains(root))
		{
			// The cap is checked before adding, so the set never holds more than max folders; a
			// folder already present does not count against it.
			if (folders.Count == max)
				return false;

			folders.Add(root);

			foreach (var folder in root.Subfolders)
			{
				if (!addSubfolders(folders, folder, max))
					return false;
			}
		}
		return true;
	}

	private static readonly object staticLock = new();

	/// <summary>
	/// Words accepted as yes for flag conditions, rebuilt on every read: the current culture's list
	/// first, then English and a fixed list, skipping words already present. Entry 0 is the current
	/// culture's first word, and it is the one offered in flag error messages. Because nothing is
	/// cached, a change of culture applies on the next read.
	/// </summary>
	public static string[] ValuesYes
	{
		get
		{
			lock (valuesLock)
			{
				return GetResourceWithFallback("ValueList_SuggestionYes", "ja;si;да;evet");
			}
		}
	}

	/// <summary>
	/// Same merge as ValuesYes, for the words read as no.
	/// </summary>
	public static string[] ValuesNo
	{
		get
		{
			lock (valuesLock)
			{
				return GetResourceWithFallback("ValueList_SuggestionNo", "nein;neen;nei;нет;nej;hayır");
			}
		}
	}
	private static readonly object valuesLock = new();

	/// <summary>
	/// Builds a keyword list from the named resource. Every entry of the current culture's string,
	/// split on semicolons, comes first. The English entries and backwardsCompatibility follow,
	/// merged by Union and each added only if not already present, compared case-sensitively. The
	/// current culture's first entry therefore stays at index 0.
	/// </summary>
	private static string[] GetResourceWithFallback(string name, string backwardsCompatibility)
	{
		List<string> r = new();
		r.AddRange(TextConversion_base.ResourceManager.GetString(name, CultureSource.CurrentCulture).Split(';'));
		foreach (var item in TextConversion_base.ResourceManager.GetString(name, System.Globalization.CultureInfo.CreateSpecificCulture("en")).Split(';').Union(backwardsCompatibility.Split(';')))
		{
			if (!r.Contains(item))
				r.Add(item);
		}
		return r.ToArray();
	}

	/// <summary>
	/// Rows 0, 1 and 2 hold the words CanonicalSearch writes back as low, medium and high. The rows
	/// are built on the first read and then kept, so unlike ValuesYes and ValuesNo they stay in the
	/// culture that was current then. ClearCachedValues does not reset them.
	/// </summary>
	public static string[][] ValuesImportance
	{
		get
		{
			lock (valuesLock)
			{
				// The ??= runs inside the lock, so the rows are built at most once even under
				// concurrent first reads.
				return valuesImportanceCache ??= new[]
				{
					GetResourceWithFallback("ValueList_ImportanceLow", "niedrig;alacsony;bassa;laag;lav;низкая;låg;düşük"),
					GetResourceWithFallback("ValueList_ImportanceMedium", "mittel;közepes;media;midden;средняя;mellan;orta"),
					GetResourceWithFallback("ValueList_ImportanceHigh", "hoch;magas;alta;hoog;høy;высокая;hög;yüksek")
				};
			}
		}
	}
	private static string[][]? valuesImportanceCache = null;

	/// <summary>
	/// Status keywords with the schedule status each stands for; entry 0 of each list is the one
	/// suggested and written back.
	/// </summary>
	public static Tuple<string[], RenriVel.Schedule.ScheduleStatus>[] ValuesStatus { get; } = new[]
	{
		Tuple.Create(new[] { "nostatus", "none" }, RenriVel.Schedule.ScheduleStatus.NoStatus),
		Tuple.Create(new[] { "inprocess", "inprogress" }, RenriVel.Schedule.ScheduleStatus.InProcess),
		Tuple.Create(new[] { "completed", "done" }, RenriVel.Schedule.ScheduleStatus.Completed),
		Tuple.Create(new[] { "deferred" }, RenriVel.Schedule.ScheduleStatus.Deferred),
		Tuple.Create(new[] { "waitingonothers", "waiting" }, RenriVel.Schedule.ScheduleStatus.WaitingOnOthers),
	};

	#region SearchToTokenText
	/// <summary>
	/// Splits text into runs of one kind in source order and ends with an EOT token. Each run
	/// records its text with escapes resolved and quotes dropped, and the source index where it
	/// starts. Its posIndex entry k is the text length after k source characters, so a dropped
	/// backslash or quote adds an entry without growing the text. Every unquoted whitespace, comma
	/// and colon character is a run of its own. Example: a\,b:"c d" gives Text a,b,
	/// KeyValueSeparator, QuotedText c d, EOT.
	/// </summary>
	private static IEnumerable<LowlevelToken> LowlevelTokenize(string text, bool textOnly)
	{
		int position = 0;
		int start = 0;
		var quoted = false;
		var escaped = false;
		var buffer = new StringBuilder();
		var posIndex = new List<int>();
		posIndex.Add(0);
		LowlevelTokenType tokenType = LowlevelTokenType.None;

		while (position <= text.Length)
		{
			var lastTokenType = tokenType;

			var append = true;
			var output = false;

			if (position < text.Length)
			{
				var c = text[position];
				switch (c)
				{
					// output forces out the pending run even when it was also a separator, so two
					// commas in a row become two separator runs.
					case C_SEPARATOR:
						if (quoted)
							tokenType = LowlevelTokenType.QuotedText;
						else
						{
							tokenType = LowlevelTokenType.Separator;
							output = true;
						}
						break;

					// In text mode an unquoted colon is ordinary text, which is why TokenizeText
					// never yields names.
					case C_KEY_VALUE_SEPARATOR:
						if (quoted)
							tokenType = LowlevelTokenType.QuotedText;
						else if (textOnly)
							tokenType = LowlevelTokenType.Text;
						else
						{
							tokenType = LowlevelTokenType.KeyValueSeparator;
							output = true;
						}
						break;

					// A backslash is dropped before a quote, before a comma outside quotes, and
					// before a colon outside quotes and text mode. For that, an extra posIndex
					// entry records the skipped character and position moves on, so the escaped
					// character is appended below as plain text. A doubled backslash keeps both
					// characters, and escaped stops the second one from escaping what follows.
					// Before any other character, or at the end of text, the backslash is kept.
					case C_ESCAPE:
						if (!escaped)
						{
							if (position + 1 < text.Length)
							{
								var nextChar = text[position + 1];
								switch (nextChar)
								{
									case C_SEPARATOR:
										if (!quoted)
										{
											posIndex.Add(buffer.Length);
											position++;
										}
										break;

									case C_QUOTE:
										posIndex.Add(buffer.Length);
										position++;
										break;

									case C_KEY_VALUE_SEPARATOR:
										if (!textOnly && !quoted)
										{
											posIndex.Add(buffer.Length);
											position++;
										}
										break;

									case C_ESCAPE:
										escaped = true;
										break;
								}
							}
						}
						else
						{
							escaped = false;
						}

						tokenType = quoted ? LowlevelTokenType.QuotedText : LowlevelTokenType.Text;
						break;

					// Quote characters are never appended. The opening quote forces out the
					// pending run, so two adjacent quoted strings become two runs. The closing
					// quote only clears the flag, and the run ends when the next character is of
					// another kind; an empty pair of quotes still yields an empty quoted run.
					case C_QUOTE:
						append = false;
						tokenType = LowlevelTokenType.QuotedText;
						quoted = !quoted;
						output = quoted;
						break;

					default:
						// Whitespace, as char.IsWhiteSpace defines it, is a run per character
						// outside quotes; other characters extend the current text run.
						if (quoted)
						{
							tokenType = LowlevelTokenType.QuotedText;
						}
						else if (char.IsWhiteSpace(text[position]))
						{
							tokenType = LowlevelTokenType.Whitespace;
							output = true;
						}
						else
						{
							tokenType = LowlevelTokenType.Text;
						}
						break;
				}
			}
			else
			{
				tokenType = LowlevelTokenType.EOT;
			}

			// A run is emitted when its kind changes or the current character forces a break; None
			// only marks the first pass, when nothing is pending. After emitting, posIndex is cut
			// back to its leading 0 and start moves to the current position, the first source
			// index of the next run.
			if (lastTokenType != LowlevelTokenType.None && (output || tokenType != lastTokenType))
			{
				yield return new LowlevelToken(lastTokenType, buffer.ToString(), new List<int>(posIndex), start);
				posIndex.RemoveRange(1, posIndex.Count - 1);
				buffer.Length = 0;
				start = position;
			}

			// Tokenize discards this trailing EOT and appends its own at position 0.
			if (tokenType == LowlevelTokenType.EOT)
			{
				yield return new LowlevelToken(tokenType, buffer.ToString(), new List<int>(posIndex), start);
				yield break;
			}
			else if (append)
			{
				buffer.Append(text[position]);
			}

			// last element in posIndex always contains the position at which the next char needs to be appended
			posIndex.Add(buffer.Length);

			position++;
		}
	}

	/// <summary>
	/// Text mode: colons are plain text, so the result holds only values, separators and
	/// whitespace, the form TokensToString writes back.
	/// </summary>
	public static List<Token> TokenizeText(string text)
	{
		return Tokenize(text, true);
	}

	/// <summary>
	/// Search mode: colons separate names from values, as StringToQuery and CanonicalSearch need.
	/// </summary>
	public static List<Token> TokenizeSearch(string text)
	{
		return Tokenize(text, false);
	}

	/// <summary>
	/// Reads the low-level runs right to left, so at each colon a value has already been seen and
	/// the run just left of the colon can be taken as a name. queue holds runs not yet turned into
	/// a token, newest first, and BuildToken restores their source order. Each Token carries the
	/// source position where it starts and a posIndex that maps source characters to offsets in its
	/// text. The empty text yields a single empty Whitespace token.
	/// </summary>
	public static List<Token> Tokenize(string text, bool textOnly)
	{
		var lowlevelTokens = new List<LowlevelToken>(LowlevelTokenize(text, textOnly));
		var tokens = new List<Token>();
		var queue = new List<LowlevelToken>();
		var state = TokenizerStates.ExpectedValue;

		#region tokenizer automaton
		// The low-level EOT marks the end of text, which would come first once reversed, so it is
		// dropped. A new EOT at position 0 is appended to stand for the start of text, the last
		// thing the backward scan meets.
		lowlevelTokens.RemoveAt(lowlevelTokens.Count - 1);
		lowlevelTokens.Reverse();
		lowlevelTokens.Add(new LowlevelToken(LowlevelTokenType.EOT, string.Empty, new List<int> { 0 }, 0));

		foreach (var lowlevelToken in lowlevelTokens)
		{
			switch (state)
			{
				// ExpectedValue: between values or clauses, with only whitespace pending. Pending
				// whitespace is emitted as one Whitespace token ahead of whatever comes next, even
				// when the queue is empty, so zero-length Whitespace tokens are common. A colon
				// met here has no value to its right, as in a trailing subject:, and the scan
				// moves on to read names.
				case TokenizerStates.ExpectedValue:
					switch (lowlevelToken.LowType)
					{
						case LowlevelTokenType.KeyValueSeparator:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							tokens.Add(BuildToken(TokenType.NameValueSeparator, queue, lowlevelToken.Position));
							queue.Clear();
							state = TokenizerStates.ExpectedName;
							break;

						case LowlevelTokenType.QuotedText:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							state = TokenizerStates.QuotedTextValue;
							break;

						case LowlevelTokenType.Separator:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							tokens.Add(BuildToken(TokenType.ValueSeparator, queue, lowlevelToken.Position));
							queue.Clear();
							break;

						case LowlevelTokenType.Text:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							state = TokenizerStates.TextValue;
							break;

						case LowlevelTokenType.Whitespace:
							queue.Add(lowlevelToken);
							break;

						case LowlevelTokenType.EOT:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							break;

						default:
							throw new NotImplementedException().WithData(("state", state.ToString()), ("currentToken", lowlevelToken.ToString()));
					}
					break;

				// TextValue: one unquoted value is being collected. Text and whitespace both stay
				// in queue, so words separated only by spaces form one value until a comma, quote,
				// colon or the start of text. At that boundary, whitespace at the end of queue,
				// which lies on the value's left in the source, is split off as its own Whitespace
				// token. Example: foo bar, baz gives the values foo bar and baz.
				case TokenizerStates.TextValue:
					switch (lowlevelToken.LowType)
					{
						case LowlevelTokenType.KeyValueSeparator:
							{
								var index = queue.Count;
								while (index > 0 && queue[index - 1].LowType == LowlevelTokenType.Whitespace)
									index--;
								var slice = queue.GetRange(0, index);
								tokens.Add(BuildToken(TokenType.Value, slice, GetTokenPosition(slice, lowlevelToken)));
								slice = queue.Count > index ? queue.GetRange(index, queue.Count - index) : new List<LowlevelToken>();
								tokens.Add(BuildToken(TokenType.Whitespace, slice, GetTokenPosition(slice, lowlevelToken)));
								queue.Clear();
								queue.Add(lowlevelToken);
								tokens.Add(BuildToken(TokenType.NameValueSeparator, queue, lowlevelToken.Position));
								queue.Clear();
								state = TokenizerStates.ExpectedName;
							}
							break;

						case LowlevelTokenType.QuotedText:
							{
								var index = queue.Count;
								while (index > 0 && queue[index - 1].LowType == LowlevelTokenType.Whitespace)
									index--;
								var slice = queue.GetRange(0, index);
								tokens.Add(BuildToken(TokenType.Value, slice, GetTokenPosition(slice, lowlevelToken)));
								slice = queue.Count > index ? queue.GetRange(index, queue.Count - index) : new List<LowlevelToken>();
								tokens.Add(BuildToken(TokenType.Whitespace, slice, GetTokenPosition(slice, lowlevelToken)));
								queue.Clear();
								// A quoted run directly left of unquoted text starts a new value.
								// A zero-width ValueSeparator is synthesized at the end of the
								// quoted run, keeping the two apart in the token list. Example:
								// "a"b gives QuotedValue a, ValueSeparator at index 3, Value b.
								queue.Add(new LowlevelToken(LowlevelTokenType.Separator, string.Empty, new List<int>(), GetTokenPosition(null, lowlevelToken)));
								tokens.Add(BuildToken(TokenType.ValueSeparator, queue, queue[0].Position));
								queue.Clear();
								queue.Add(lowlevelToken);
								state = TokenizerStates.QuotedTextValue;
							}
							break;

						case LowlevelTokenType.Separator:
							{
								var index = queue.Count;
								while (index > 0 && queue[index - 1].LowType == LowlevelTokenType.Whitespace)
									index--;
								var slice = queue.GetRange(0, index);
								tokens.Add(BuildToken(TokenType.Value, slice, GetTokenPosition(slice, lowlevelToken)));
								slice = queue.Count > index ? queue.GetRange(index, queue.Count - index) : new List<LowlevelToken>();
								tokens.Add(BuildToken(TokenType.Whitespace, slice, GetTokenPosition(slice, lowlevelToken)));
								queue.Clear();
								queue.Add(lowlevelToken);
								tokens.Add(BuildToken(TokenType.ValueSeparator, queue, lowlevelToken.Position));
								queue.Clear();
								state = TokenizerStates.ExpectedValue;
							}
							break;

						case LowlevelTokenType.Text:
							queue.Add(lowlevelToken);
							break;

						case LowlevelTokenType.Whitespace:
							queue.Add(lowlevelToken);
							break;

						case LowlevelTokenType.EOT:
							{
								var index = queue.Count;
								while (index > 0 && queue[index - 1].LowType == LowlevelTokenType.Whitespace)
									index--;
								var slice = queue.GetRange(0, index);
								tokens.Add(BuildToken(TokenType.Value, slice, GetTokenPosition(slice, lowlevelToken)));
								slice = queue.Count > index ? queue.GetRange(index, queue.Count - index) : new List<LowlevelToken>();
								tokens.Add(BuildToken(TokenType.Whitespace, slice, GetTokenPosition(slice, lowlevelToken)));
								queue.Clear();
							}
							break;

						default:
							throw new NotImplementedException().WithData(("state", state.ToString()), ("currentToken", lowlevelToken.ToString()));
					}
					break;

				// QuotedTextValue: a quoted run is pending, and whatever lies to its left closes
				// it. Text touching it starts an unquoted value with no separator token between,
				// and whitespace returns to ExpectedValue. A second quoted run gets the same
				// synthesized separator as in TextValue.
				case TokenizerStates.QuotedTextValue:
					switch (lowlevelToken.LowType)
					{
						case LowlevelTokenType.KeyValueSeparator:
							tokens.Add(BuildToken(TokenType.QuotedValue, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							tokens.Add(BuildToken(TokenType.NameValueSeparator, queue, lowlevelToken.Position));
							queue.Clear();
							state = TokenizerStates.ExpectedName;
							break;

						case LowlevelTokenType.QuotedText:
							tokens.Add(BuildToken(TokenType.QuotedValue, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(new LowlevelToken(LowlevelTokenType.Separator, string.Empty, new List<int>(), GetTokenPosition(null, lowlevelToken)));
							tokens.Add(BuildToken(TokenType.ValueSeparator, queue, queue[0].Position));
							queue.Clear();
							queue.Add(lowlevelToken);
							state = TokenizerStates.QuotedTextValue;
							break;

						case LowlevelTokenType.Separator:
							tokens.Add(BuildToken(TokenType.QuotedValue, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							tokens.Add(BuildToken(TokenType.ValueSeparator, queue, lowlevelToken.Position));
							queue.Clear();
							state = TokenizerStates.ExpectedValue;
							break;

						case LowlevelTokenType.Text:
							tokens.Add(BuildToken(TokenType.QuotedValue, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							state = TokenizerStates.TextValue;
							break;

						case LowlevelTokenType.Whitespace:
							tokens.Add(BuildToken(TokenType.QuotedValue, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							state = TokenizerStates.ExpectedValue;
							break;

						case LowlevelTokenType.EOT:
							tokens.Add(BuildToken(TokenType.QuotedValue, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							break;

						default:
							throw new NotImplementedException().WithData(("state", state.ToString()), ("currentToken", lowlevelToken.ToString()));
					}
					break;

				// ExpectedName: a colon has just been passed. Text or a quoted run starts a name,
				// a comma emits NameSeparator and keeps reading names as in subject,body:x, and
				// one whitespace character may stand between name and colon.
				case TokenizerStates.ExpectedName:
					switch (lowlevelToken.LowType)
					{
						case LowlevelTokenType.KeyValueSeparator:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							tokens.Add(BuildToken(TokenType.NameValueSeparator, queue, lowlevelToken.Position));
							queue.Clear();
							break;

						case LowlevelTokenType.QuotedText:
							queue.Add(lowlevelToken);
							state = TokenizerStates.Name;
							break;

						case LowlevelTokenType.Separator:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							tokens.Add(BuildToken(TokenType.NameSeparator, queue, lowlevelToken.Position));
							queue.Clear();
							state = TokenizerStates.ExpectedName;
							break;

						case LowlevelTokenType.Text:
							queue.Add(lowlevelToken);
							state = TokenizerStates.Name;
							break;

						case LowlevelTokenType.Whitespace:
							queue.Add(lowlevelToken);
							state = TokenizerStates.AfterNameWhitespace;
							break;

						case LowlevelTokenType.EOT:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							break;

						default:
							throw new NotImplementedException().WithData(("state", state.ToString()), ("currentToken", lowlevelToken.ToString()));
					}
					break;

				// AfterNameWhitespace: one whitespace character lies between the colon and what is
				// on its left. Text still becomes a name, so subject :x works. A second whitespace
				// character returns to ExpectedValue, so with two spaces before the colon, subject
				// and x end up as values of one keyless clause.
				case TokenizerStates.AfterNameWhitespace:
					switch (lowlevelToken.LowType)
					{
						case LowlevelTokenType.KeyValueSeparator:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							tokens.Add(BuildToken(TokenType.NameValueSeparator, queue, lowlevelToken.Position));
							queue.Clear();
							state = TokenizerStates.ExpectedName;
							break;

						case LowlevelTokenType.QuotedText:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							state = TokenizerStates.Name;
							break;

						case LowlevelTokenType.Separator:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							tokens.Add(BuildToken(TokenType.NameSeparator, queue, lowlevelToken.Position));
							queue.Clear();
							state = TokenizerStates.ExpectedName;
							break;

						case LowlevelTokenType.Text:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							state = TokenizerStates.Name;
							break;

						case LowlevelTokenType.Whitespace:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							state = TokenizerStates.ExpectedValue;
							break;

						case LowlevelTokenType.EOT:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							break;

						default:
							throw new NotImplementedException().WithData(("state", state.ToString()), ("currentToken", lowlevelToken.ToString()));
					}
					break;

				// Name: one name is pending. A comma adds another name, a colon closes it with a
				// further NameValueSeparator, and whitespace moves to BeforeNameWhitespace. Text
				// or a quoted run touching the name on its left closes the name and starts a value
				// of the clause before, with an empty Whitespace token between them.
				case TokenizerStates.Name:
					switch (lowlevelToken.LowType)
					{
						case LowlevelTokenType.KeyValueSeparator:
							tokens.Add(BuildToken(TokenType.Name, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							tokens.Add(BuildToken(TokenType.NameValueSeparator, queue, lowlevelToken.Position));
							queue.Clear();
							state = TokenizerStates.ExpectedName;
							break;

						case LowlevelTokenType.QuotedText:
							tokens.Add(BuildToken(TokenType.Name, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							state = TokenizerStates.QuotedTextValue;
							break;

						case LowlevelTokenType.Separator:
							tokens.Add(BuildToken(TokenType.Name, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							tokens.Add(BuildToken(TokenType.NameSeparator, queue, lowlevelToken.Position));
							queue.Clear();
							state = TokenizerStates.ExpectedName;
							break;

						case LowlevelTokenType.Text:
							tokens.Add(BuildToken(TokenType.Name, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							state = TokenizerStates.TextValue;
							break;

						case LowlevelTokenType.Whitespace:
							tokens.Add(BuildToken(TokenType.Name, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							state = TokenizerStates.BeforeNameWhitespace;
							break;

						case LowlevelTokenType.EOT:
							tokens.Add(BuildToken(TokenType.Name, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							break;

						default:
							throw new NotImplementedException().WithData(("state", state.ToString()), ("currentToken", lowlevelToken.ToString()));
					}
					break;

				// BeforeNameWhitespace: whitespace separates a finished name from what lies to its
				// left. Text or a quoted run there is a value of the clause before, so in foo
				// bar:baz the word foo is a value and bar a name. A comma returns to reading names
				// without a separator token of its own, so a, b:x gives keys a and b. A second
				// whitespace character returns to ExpectedValue.
				case TokenizerStates.BeforeNameWhitespace:
					switch (lowlevelToken.LowType)
					{
						case LowlevelTokenType.KeyValueSeparator:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							tokens.Add(BuildToken(TokenType.NameValueSeparator, queue, lowlevelToken.Position));
							queue.Clear();
							state = TokenizerStates.ExpectedName;
							break;

						case LowlevelTokenType.QuotedText:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							state = TokenizerStates.QuotedTextValue;
							break;

						case LowlevelTokenType.Separator:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							state = TokenizerStates.ExpectedName;
							break;

						case LowlevelTokenType.Text:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							state = TokenizerStates.TextValue;
							break;

						case LowlevelTokenType.Whitespace:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							queue.Add(lowlevelToken);
							state = TokenizerStates.ExpectedValue;
							break;

						case LowlevelTokenType.EOT:
							tokens.Add(BuildToken(TokenType.Whitespace, queue, GetTokenPosition(queue, lowlevelToken)));
							queue.Clear();
							break;

						default:
							throw new NotImplementedException().WithData(("state", state.ToString()), ("currentToken", lowlevelToken.ToString()));
					}
					break;

				default:
					throw new NotImplementedException().WithData(("state", state.ToString()));
			}
		}
		#endregion

		// Every token was appended during the backward scan, so reversing restores source order
		// for callers.
		tokens.Reverse();
		return tokens;
	}

	/// <summary>
	/// Position of a token built from queue: the start of its leftmost run, which is the last entry
	/// because queue is reversed. For an empty queue the token is zero-width and sits right after
	/// currentToken, the run on its left: Position plus the source characters it covers. Example: a
	/// run starting at 4 that covers 3 characters gives 7. The appended EOT gives 0.
	/// </summary>
	private static int GetTokenPosition(List<LowlevelToken>? reverseTokenList, LowlevelToken currentToken)
	{
		// either reverseTokenList is null or empty, in which case currentToken is used, or reverseTokenList has at least one element
		if (reverseTokenList != null && reverseTokenList.Count > 0)
			return reverseTokenList[^1].Position;
		else if (currentToken != null)
			return currentToken.Position + currentToken.PosIndex.Count - 1;
		else
			return 0;
	}

	/// <summary>
	/// Joins queued runs into one token after reversing the list in place; callers clear it or pass
	/// a copied slice afterwards, so the flipped order goes unused. Whitespace runs at either end
	/// stay out of the text, but their source characters still get posIndex entries pinned to the
	/// nearest text edge. posIndex thus holds the leading 0 plus one entry per source character. An
	/// empty list gives an empty token with posIndex 0.
	/// </summary>
	private static Token BuildToken(TokenType type, List<LowlevelToken> reverseTokenList, int position)
	{
		// surrounding whitespace are to be removed
		reverseTokenList.Reverse();

		var text = new StringBuilder();
		var posIndex = new List<int>();
		posIndex.Add(0);

		var start = 0;
		while (start < reverseTokenList.Count && reverseTokenList[start].LowType == LowlevelTokenType.Whitespace)
			start++;

		var end = reverseTokenList.Count;
		while (end > start && reverseTokenList[end - 1].LowType == LowlevelTokenType.Whitespace)
			end--;

		for (int i = 0; i < reverseTokenList.Count; i++)
		{
			// Entry 0 of each run is skipped, since it coincides with the previous run's last
			// entry, and the other entries are shifted by the text length already built.
			var lowToken = reverseTokenList[i];
			if (i >= start && i < end)
			{
				// within slice
				for (int j = 1; j < lowToken.PosIndex.Count; j++)
					posIndex.Add(text.Length + lowToken.PosIndex[j]);
				text.Append(lowToken.Text);
			}
			else
			{
				// outside slice (part of surrounding whitespace)
				for (int j = 1; j < lowToken.PosIndex.Count; j++)
					posIndex.Add(text.Length);
			}
		}

		return new Token(type, text.ToString(), position, posIndex);
	}
	#endregion

	/// <summary>
	/// Rewrites a search text into a fixed form: clauses separated by one space, keys comma-joined
	/// before a colon in the spelling typed, and the values of a clause joined by commas without
	/// spaces. Keyless clauses get defaultCondition and a colon in front when one is given. Keys
	/// are still resolved, so an unknown key throws TextConversionKeyException. Example:
	/// Subject:foo, bar becomes Subject:foo,bar.
	/// </summary>
	public static string CanonicalSearch(string text, ItemType itemType, CategoryManager categoryManager, string? defaultCondition = null)
	{
		var tokens = Tokenize(text, false);
		var clauses = TokensToKeysValuesPairs(tokens).ToList();
		var result = new StringBuilder();
		foreach (var (keys, values) in clauses)
		{
			if (keys.Length != 0)
			{
				if (result.Length > 0)
					result.Append(C_WHITESPACE);
				result.Append(string.Join(C_SEPARATOR, keys) + C_KEY_VALUE_SEPARATOR);
			}
			else if (defaultCondition != null)
			{
				result.Append(defaultCondition + C_KEY_VALUE_SEPARATOR); // for ease of reading
			}

			var composedCondition = GetComposedConditionByKey(keys, itemType, defaultCondition);

			var first = true;

			if (composedCondition.ValueType == ConditionValueType.Flag)
			{
				foreach (var token in values)
				{
					// Any value that is not a yes word is written as no, including words
					// StringToQuery would reject.
					if (arrayContainsInvariant(ValuesYes, token.Value))
						result.Append("yes");
					else
						result.Append("no");
					// Only the first value of a flag clause is written; StringToQuery would reject
					// a clause holding more than one.
					break;
				}
			}
			else if (composedCondition.ValueType == ConditionValueType.Importance)
			{
				foreach (var token in values)
				{
					if (!first)
						result.Append(',');
					// Only rows 0 and 1 are tested; any other value, including one found in no
					// row, is written as high.
					if (arrayContainsInvariant(ValuesImportance[0], token.Value))
						result.Append("low");
					else if (arrayContainsInvariant(ValuesImportance[1], token.Value))
						result.Append("medium");
					else
						result.Append("high");

					first = false;
				}
			}
			else if (composedCondition.ValueType == ConditionValueType.Category)
			{
				foreach (var token in values)
				{
					if (!first)
						result.Append(',');

					// Unlike buildCategorySubquery, the literal none is not tested here. It goes
					// to the category lookup and, unless some category has that localized name, is
					// written back as none unchanged.
					if (token.Value == Categories_base.NoCategory || token.Value == Categories_base.NoTag)
						result.Append("none");
					else if (categoryManager.TryGetCategoryByLocalizedName(token.Value, out var category))
						result.Append(category.Name);
					else
						result.Append(token.Value);

					first = false;
				}
			}
			else
			{
				foreach (var token in values)
				{
					if (!first)
						result.Append(',');

					// Quoted values keep their quotes with inner quotes escaped. Plain values have
					// commas and colons escaped because the result is read back in search mode.
					if (token.Type == TokenType.QuotedValue)
						result.Append("\"" + escapeText(token.Value, true, false) + "\"");
					else
						result.Append(escapeText(token.Value, false, false));

					first = false;
				}
			}
		}

		return result.ToString();
	}

	/// <summary>
	/// Overload without a default condition, so a clause with no keys resolves as text.
	/// </summary>
	public static IComposedConditionItem GetComposedConditionByKey(IEnumerable<string> keys, ItemType type)
	{
		return GetComposedConditionByKey(keys, type, null);
	}

	/// <summary>
	/// Resolves the keys of one clause. Each key is tried first among the compositions that fully
	/// cover type, then in the single-condition table, which throws for an unknown key. A single
	/// key returns whatever it found unchanged. Several keys are flattened into their
	/// ConditionItems and recomposed. With no keys, defaultCondition, or text, is split on commas
	/// and resolved instead.
	/// </summary>
	public static IComposedConditionItem GetComposedConditionByKey(IEnumerable<string> keys, ItemType type, string? defaultCondition)
	{
		var list = new List<ConditionItem>();
		IComposedConditionItem? result = null;
		int i = 0;
		foreach (var key in keys)
		{
			i++;
			var cachedComposedCondition = GetCachedComposedCondition(key, type);
			if (cachedComposedCondition != null)
			{
				result = cachedComposedCondition;
				foreach (var ci in cachedComposedCondition)
					list.Add(ci);
			}
			else
			{
				var ci = GetConditionByKey(key, type);
				result = ci;
				list.Add(ci);
			}
		}

		if (list.Count == 0)
			return GetComposedConditionByKey((defaultCondition ?? "text").Split(','), type);
		else if (i == 1) // just one key should result in no composition
			return result;
		else
			return composeComposedCondition(list, type);
	}

	public static IComposedConditionItem GetComposedConditionByKeyDB(IEnumerable<KeyValuePair<string, ulong>> keys, ItemType type)
	{
		var list = new List<ConditionItem>();
		foreach (var kvp in keys)
			list.Add(GetConditionByKeyDB(kvp.Key, type, kvp.Value));
		return composeComposedCondition(list, type);
	}

	/// <summary>
	/// Recomposes a flat item list. Walking left to right, it takes at each position the cached
	/// composition covering type whose items match the longest run starting there, at least two
	/// items long. Otherwise it keeps the single item. On equal length the composition enumerated
	/// first wins, and five matching items beat two at the same start. One resulting part is
	/// returned as is; several are wrapped in a new ComposedConditionItem, which must share a bit
	/// with type or the keys are reported in a TextConversionKeyException.
	/// </summary>
	private static IComposedConditionItem composeComposedCondition(List<ConditionItem> list, ItemType type)
	{
		if (list.Count == 0)
			throw new ArgumentException(TextConversion_base.ExceptionAtLeastOneCondition);
		else if (list.Count == 1)
			return list[0];
		else
		{
			// decompose composed conditions
			var composedConditions = new List<IComposedConditionItem>();
			for (int i = 0; i < list.Count;)
			{
				var maxItems = 1;
				IComposedConditionItem maxCcc = null;
				foreach (var ccc in GetCachedComposedConditions(type))
				{
					var items = 0;
					var match = true;
					foreach (var ci in ccc)
					{
						// items advances only when a comparison is actually made, so on a full
						// match it equals the composition's length; a composition running past the
						// end of list does not match.
						if (i + items >= list.Count || !list[i + items++].Equals(ci))
						{
							match = false;
							break;
						}
					}
					if (match && items > maxItems)
					{
						maxItems = items;
						maxCcc = ccc;
					}
				}
				if (maxCcc != null)
				{
					composedConditions.Add(maxCcc);
					i += maxItems;
				}
				else
				{
					composedConditions.Add(list[i++]);
				}
			}
			if (composedConditions.Count == 1)
				return composedConditions[0];

			var ccSearch = new ComposedConditionItem(composedConditions, false, null, null);
			if ((ccSearch.ItemType & type) > 0)
			{
				return ccSearch;
			}
			var keys = new List<string>(ccSearch.Keys);
			throw new TextConversionKeyException(
				string.Format(TextConversion_base.ExceptionCannotCreateComposedConditionWithType,
				string.Join(',', keys), type));
		}
	}

	/// <summary>
	/// Searches in table order for the first entry whose ItemType shares any bit with type and
	/// whose Key equals key, ignoring case under the current culture. This test is looser than
	/// IsApplicable. Order matters where keys repeat: flag exists for mail and schedule, and a type
	/// covering both gets the mail entry. Unknown keys throw TextConversionKeyException.
	/// </summary>
	public static ConditionItem GetConditionByKey(string key, ItemType type)
	{
		foreach (var condition in Conditions)
		{
			if ((condition.ItemType & type) > 0 && string.Compare(condition.Key, key, true) == 0)
				return condition;
		}
		throw new TextConversionKeyException(
			string.Format(TextConversion_base.ExceptionUnknownConditionKey, key));
	}

	/// <summary>
	/// Lookup from the stored form: Flag must equal tag, ItemType must cover every bit of a
	/// non-zero type, and KeyDB is compared ignoring case. Flag separates entries that share a
	/// KeyDB, so birthday with the Smaller subtype finds birthday-before rather than
	/// birthday-before-day. Failure throws KeyNotFoundException, which lies outside the
	/// TextConversionException family.
	/// </summary>
	public static ConditionItem GetConditionByKeyDB(string keyDB, ItemType type, ulong tag)
	{
		foreach (var codition in Conditions)
		{
			if (codition.Flag == tag && (codition.ItemType & type) == type && type > 0 && string.Compare(codition.KeyDB, keyDB, true) == 0)
				return codition;
		}
		throw new KeyNotFoundException(
			string.Format(TextConversion_base.ExceptionUnknownConditionDatabaseKey, keyDB));
	}

	/// <summary>
	/// Lists the compositions covering type first, then the active single conditions that apply to
	/// type; items inside compositions can therefore appear a second time as singles.
	/// </summary>
	public static IEnumerable<IComposedConditionItem> GetApplicableConditions(ItemType type)
	{
		foreach (var item in GetCachedComposedConditions(type))
			yield return item;
		foreach (var item in Conditions)
		{
			if (IsApplicable(item, type) && item.IsActive)
			{
				yield return item;
			}
		}
	}

	#region language handling
	private static IList<ConditionItem>? conditionsCache = null;
	private static readonly object conditionsLock = new();

	/// <summary>
	/// The condition table, built on the first read under conditionsLock and returned read-only.
	/// Its display names and descriptions are read from TextConversion_base once, when the table is
	/// built.
	/// </summary>
	public static IList<ConditionItem> Conditions
	{
		get
		{
			lock (conditionsLock)
			{
				if (conditionsCache == null)
				{
					// Each entry gives, in order, a boolean, the KeyDB read by the query builders,
					// the Key users type, a name and a description, the item types, the value
					// type, a Flag and, for dates, a parameter tag. Text entries with Flag 1 are
					// field searches; those with an empty KeyDB hold address types plus 0x100.
					// Flag, size and date entries hold an ItemFlags value, size subtype or date
					// subtype. Keys such as before, after, title, body, flag, attachment and
					// description repeat across item types, and lookups take the first match in
					// this order.
					conditionsCache = new List<ConditionItem>
					{
						new ConditionItem(
							true,
							"subject",
							"subject",
							TextConversion_base.NameSubject,
							TextConversion_base.DescriptionSubject,
							ItemType.Mail,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"body",
							"body",
							TextConversion_base.NameBody,
							TextConversion_base.DescriptionBody,
							ItemType.Mail,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"summary",
							"summary",
							TextConversion_base.NameSummary,
							TextConversion_base.DescriptionSummary,
							ItemType.Schedule,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"description",
							"description",
							TextConversion_base.NameDescriptionEventTask,
							TextConversion_base.DescriptionDescriptionEventTask,
							ItemType.Schedule,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"location",
							"location",
							TextConversion_base.NameLocationEventTask,
							TextConversion_base.DescriptionLocationEventTask,
							ItemType.Schedule,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"attachmentContent",
							"attachmentContent",
							TextConversion_base.NameAttachmentContent,
							TextConversion_base.DescriptionAttachmentContent,
							ItemType.Mail,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"attachmentName",
							"attachmentName",
							TextConversion_base.NameAttachmentFilename,
							TextConversion_base.DescriptionFilename,
							ItemType.Mail,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							string.Empty,
							"from",
							TextConversion_base.NameFrom,
							TextConversion_base.DescriptionFrom,
							ItemType.Mail,
							ConditionValueType.Text,
							(ulong)MailAddressType.From + 0x100),
						new ConditionItem(
							false,
							string.Empty,
							"sender",
							TextConversion_base.NameSender,
							TextConversion_base.DescriptionSender,
							ItemType.Mail,
							ConditionValueType.Text,
							(ulong)MailAddressType.Sender + 0x100),
						new ConditionItem(
							true,
							string.Empty,
							"reply",
							TextConversion_base.NameReplyTo,
							TextConversion_base.DescriptionReplyTo,
							ItemType.Mail,
							ConditionValueType.Text,
							(ulong)MailAddressType.ReplyTo + 0x100),
						new ConditionItem(
							true,
							string.Empty,
							"to",
							TextConversion_base.NameTo,
							TextConversion_base.DescriptionTo,
							ItemType.Mail,
							ConditionValueType.Text,
							(ulong)MailAddressType.To + 0x100),
						new ConditionItem(
							true,
							string.Empty,
							"cc",
							TextConversion_base.NameCc,
							TextConversion_base.DescriptionCc,
							ItemType.Mail,
							ConditionValueType.Text,
							(ulong)MailAddressType.Cc + 0x100),
						new ConditionItem(
							true,
							string.Empty,
							"bcc",
							TextConversion_base.NameBcc,
							TextConversion_base.DescriptionBcc,
							ItemType.Mail,
							ConditionValueType.Text,
							(ulong)MailAddressType.Bcc + 0x100),
						new ConditionItem(
							true,
							string.Empty,
							"email",
							TextConversion_base.NameComposedEmailMail,
							TextConversion_base.DescriptionEmail,
							ItemType.Mail,
							ConditionValueType.Text,
							(ulong)MailAddressType.From + (ulong)MailAddressType.Sender + (ulong)MailAddressType.ReplyTo + (ulong)MailAddressType.To + (ulong)MailAddressType.Cc + (ulong)MailAddressType.Bcc + 0x100),
						new ConditionItem(
							true,
							string.Empty,
							"recipient",
							TextConversion_base.NameComposedRecipient,
							TextConversion_base.DescriptionRecipient,
							ItemType.Mail,
							ConditionValueType.Text,
							(ulong)MailAddressType.To + (ulong)MailAddressType.Cc + (ulong)MailAddressType.Bcc + 0x100),
						new ConditionItem(
							true,
							"firstName",
							"firstName",
							TextConversion_base.NameFirstName,
							TextConversion_base.DescriptionFirstName,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"middleName",
							"middleName",
							TextConversion_base.NameMiddleName,
							TextConversion_base.DescriptionMiddleName,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"lastName",
							"lastName",
							TextConversion_base.NameLastName,
							TextConversion_base.DescriptionLastName,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"fileAs",
							"fileAs",
							TextConversion_base.NameFileAs,
							TextConversion_base.DescriptionFileAs,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"displayName",
							"displayName",
							TextConversion_base.NameDisplayName,
							TextConversion_base.DescriptionDisplayName,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"nickName",
							"nickName",
							TextConversion_base.NameNickName,
							TextConversion_base.DescriptionNickName,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"prefix",
							"prefix",
							TextConversion_base.NamePrefix,
							TextConversion_base.DescriptionPrefix,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"title",
							"title",
							TextConversion_base.NameJobTitle,
							TextConversion_base.DescriptionTitle,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"name",
							"name",
							TextConversion_base.NameComposedName,
							"",
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"address",
							"emailAddress",
							TextConversion_base.NameEmailAddress,
							TextConversion_base.DescriptionEmailAddress,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"addressDisplayName",
							"emailName",
							TextConversion_base.NameEmailName,
							TextConversion_base.DescriptionEmailName,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"imUin",
							"imUin",
							TextConversion_base.NameIMUin,
							TextConversion_base.DescriptionIMUin,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"imDisplayName",
							"imName",
							TextConversion_base.NameIMName,
							TextConversion_base.DescriptionIMName,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"telephoneNumber",
							"phone",
							TextConversion_base.NamePhone,
							TextConversion_base.DescriptionPhone,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"organization",
							"organization",
							TextConversion_base.NameOrganization,
							TextConversion_base.DescriptionOrganization,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"office",
							"office",
							TextConversion_base.NameOffice,
							TextConversion_base.DescriptionOffice,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"profession",
							"profession",
							TextConversion_base.NameProfession,
							TextConversion_base.DescriptionProffesion,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"department",
							"department",
							TextConversion_base.NameDepartment,
							TextConversion_base.DescriptionDepartment,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"hobbies",
							"hobbies",
							TextConversion_base.NameHobbies,
							TextConversion_base.DescriptionHobbies,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"street",
							"street",
							TextConversion_base.NameStreet,
							TextConversion_base.DescriptionStreet,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"county",
							"county",
							TextConversion_base.NameCounty,
							TextConversion_base.DescriptionCounty,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"country",
							"country",
							TextConversion_base.NameCountry,
							TextConversion_base.DescriptionCountry,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"zip",
							"zip",
							TextConversion_base.NameZIP,
							TextConversion_base.DescriptionZIP,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"city",
							"city",
							TextConversion_base.NameCity,
							TextConversion_base.DescriptionCity,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"postalAddress",
							"address",
							TextConversion_base.NameComposedAddress,
							"",
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							false,
							"description",
							"description",
							TextConversion_base.NameDescriptionContact,
							TextConversion_base.DescriptionDescriptionContact,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"comment",
							"comment",
							TextConversion_base.NameComment,
							TextConversion_base.DescriptionComment,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"birthday",
							"birthday-before",
							TextConversion_base.NameBirthdayBefore,
							TextConversion_base.DescriptionBirthday,
							ItemType.Contact,
							ConditionValueType.Date,
							(ulong)DateConditionValueSubType.Smaller,
							(ulong)DateConditionValueTag.Inclusive),
						new ConditionItem(
							true,
							"birthday",
							"birthday-after",
							TextConversion_base.NameBirthdayAfter,
							TextConversion_base.DescriptionBirthday,
							ItemType.Contact,
							ConditionValueType.Date,
							(ulong)DateConditionValueSubType.Greater,
							(ulong)DateConditionValueTag.Inclusive),
						new ConditionItem(
							true,
							"anniversary",
							"anniversary-before",
							TextConversion_base.NameAnniversaryBefore,
							TextConversion_base.DescriptionAnniversary,
							ItemType.Contact,
							ConditionValueType.Date,
							(ulong)DateConditionValueSubType.Smaller,
							(ulong)DateConditionValueTag.Inclusive),
						new ConditionItem(
							true,
							"anniversary",
							"anniversary-after",
							TextConversion_base.NameAnniversaryAfter,
							TextConversion_base.DescriptionAnniversary,
							ItemType.Contact,
							ConditionValueType.Date,
							(ulong)DateConditionValueSubType.Greater,
							(ulong)DateConditionValueTag.Inclusive),
						new ConditionItem(
							true,
							"birthday",
							"birthday-before-day",
							TextConversion_base.NameBirthdayBeforeDay,
							TextConversion_base.DescriptionBirthdayDay,
							ItemType.Contact,
							ConditionValueType.Date,
							(ulong)DateConditionValueSubType.SmallerDayOfYear,
							(ulong)DateConditionValueTag.Inclusive),
						new ConditionItem(
							true,
							"birthday",
							"birthday-after-day",
							TextConversion_base.NameBirthdayAfterDay,
							TextConversion_base.DescriptionBirthdayDay,
							ItemType.Contact,
							ConditionValueType.Date,
							(ulong)DateConditionValueSubType.GreaterDayOfYear,
							(ulong)DateConditionValueTag.Inclusive),
						new ConditionItem(
							true,
							"anniversary",
							"anniversary-before-day",
							TextConversion_base.NameAnniversaryBeforeDay,
							TextConversion_base.DescriptionAnniversaryDay,
							ItemType.Contact,
							ConditionValueType.Date,
							(ulong)DateConditionValueSubType.SmallerDayOfYear,
							(ulong)DateConditionValueTag.Inclusive),
						new ConditionItem(
							true,
							"anniversary",
							"anniversary-after-day",
							TextConversion_base.NameAnniversaryAfterDay,
							TextConversion_base.DescriptionAnniversaryDay,
							ItemType.Contact,
							ConditionValueType.Date,
							(ulong)DateConditionValueSubType.GreaterDayOfYear,
							(ulong)DateConditionValueTag.Inclusive),
						new ConditionItem(
							true,
							"webpage",
							"webpage",
							TextConversion_base.Webpage,
							TextConversion_base.DescriptionWebpage,
							ItemType.Contact,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"flags",
							"flag",
							TextConversion_base.NameIsFlagged,
							TextConversion_base.DescriptionFlagMail,
							ItemType.Mail,
							ConditionValueType.Flag,
							(ulong)ItemFlags.Flagged),
						new ConditionItem(
							true,
							"flags",
							"read",
							TextConversion_base.NameMarkedAsRead,
							TextConversion_base.DescriptionRead,
							ItemType.Mail,
							ConditionValueType.Flag,
							(ulong)ItemFlags.Read),
						new ConditionItem(
							true,
							"flags",
							"flag",
							TextConversion_base.NameIsFlagged,
							TextConversion_base.DescriptionFlagEventTaskContact,
							ItemType.Schedule,
							ConditionValueType.Flag,
							(ulong)ItemFlags.Flagged),
						new ConditionItem(
							true,
							"flags",
							"signed",
							TextConversion_base.NameSigned,
							TextConversion_base.DescriptionSigned,
							ItemType.Mail,
							ConditionValueType.Flag,
							(ulong)ItemFlags.Signed),
						new ConditionItem(
							true,
							"flags",
							"encrypted",
							TextConversion_base.NameIsEncrypted,
							TextConversion_base.DescriptionEncrypted,
							ItemType.Mail,
							ConditionValueType.Flag,
							(ulong)ItemFlags.IsEncrypted),
						new ConditionItem(
							true,
							"flags",
							"attachment",
							TextConversion_base.NameHasAttachment,
							TextConversion_base.DescriptionAttachmentMail,
							ItemType.Mail,
							ConditionValueType.Flag,
							(ulong)ItemFlags.HasAttachments),
						new ConditionItem(
							true,
							"flags",
							"attachment",
							TextConversion_base.NameHasAttachment,
							TextConversion_base.DescriptionAttachmentEventTask,
							ItemType.Schedule,
							ConditionValueType.Flag,
							(ulong)ItemFlags.HasAttachments),
						new ConditionItem(
							true,
							"flags",
							"attachment",
							TextConversion_base.NameHasAttachment,
							TextConversion_base.DescriptionAttachmentContact,
							ItemType.Contact,
							ConditionValueType.Flag,
							(ulong)ItemFlags.HasAttachments),
						new ConditionItem(
							true,
							"importance",
							"importance",
							TextConversion_base.NameImportance,
							TextConversion_base.DescriptionImportance,
							ItemType.Mail,
							ConditionValueType.Importance),
						new ConditionItem(
							true,
							"date",
							"before",
							TextConversion_base.NameBefore,
							TextConversion_base.DescriptionBefore,
							ItemType.Mail,
							ConditionValueType.Date,
							(ulong)DateConditionValueSubType.Smaller,
							(ulong)DateConditionValueTag.Inclusive),
						new ConditionItem(
							true,
							"date",
							"after",
							TextConversion_base.NameAfter,
							TextConversion_base.DescriptionAfter,
							ItemType.Mail,
							ConditionValueType.Date,
							(ulong)DateConditionValueSubType.Greater,
							(ulong)DateConditionValueTag.Inclusive),
						new ConditionItem(
							true,
							"startUtc",
							"before",
							TextConversion_base.NameBeforeSchedule,
							TextConversion_base.DescriptionBeforeSchedule,
							ItemType.Schedule,
							ConditionValueType.Date,
							(ulong)DateConditionValueSubType.Smaller,
							(ulong)DateConditionValueTag.Inclusive),
						new ConditionItem(
							true,
							"endUtc",
							"after",
							TextConversion_base.NameAfterSchedule,
							TextConversion_base.DescriptionAfterSchedule,
							ItemType.Schedule,
							ConditionValueType.Date,
							(ulong)DateConditionValueSubType.Greater,
							(ulong)DateConditionValueTag.Inclusive),
						new ConditionItem(
							true,
							"receivedDate",
							"received-before",
							TextConversion_base.NameReceivedBefore,
							TextConversion_base.DescriptionReceivedBefore,
							ItemType.Mail,
							ConditionValueType.Date,
							(ulong)DateConditionValueSubType.Smaller,
							(ulong)DateConditionValueTag.Inclusive),
						new ConditionItem(
							true,
							"receivedDate",
							"received-after",
							TextConversion_base.NameReceivedAfter,
							TextConversion_base.DescriptionReceivedAfter,
							ItemType.Mail,
							ConditionValueType.Date,
							(ulong)DateConditionValueSubType.Greater,
							(ulong)DateConditionValueTag.Inclusive),
						new ConditionItem(
							true,
							"size",
							"larger",
							TextConversion_base.NameLarger,
							TextConversion_base.DescriptionLarger,
							ItemType.Mail,
							ConditionValueType.Size,
							(ulong)SizeConditionValueSubType.Larger),
						new ConditionItem(
							true,
							"size",
							"smaller",
							TextConversion_base.NameSmaller,
							TextConversion_base.DescriptionSmaller,
							ItemType.Mail,
							ConditionValueType.Size,
							(ulong)SizeConditionValueSubType.Smaller),
						new ConditionItem(
							true,
							"title",
							"title",
							TextConversion_base.NameTitle,
							TextConversion_base.DescriptionTitleNote,
							ItemType.Note,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"body",
							"body",
							TextConversion_base.NameBody,
							TextConversion_base.DescriptionBodyNote,
							ItemType.Note,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"filename",
							"filename",
							TextConversion_base.NameAttachmentFilename,
							TextConversion_base.DescriptionFilename,
							ItemType.IndexedAttachment,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"itemSubject",
							"itemSubject",
							TextConversion_base.NameAttachmentSourceSubjectOrTitle,
							TextConversion_base.DescriptionAttachmentSubjectOrTitle,
							ItemType.IndexedAttachment,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"content",
							"content",
							TextConversion_base.NameAttachmentContent,
							TextConversion_base.DescriptionAttachmentContent,
							ItemType.IndexedAttachment,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"senderReceiverNameOrEmail",
							"senderReceiver",
							TextConversion_base.NameSenderReceiver,
							TextConversion_base.DescriptionSenderReceiverIndexedAttachments,
							ItemType.IndexedAttachment,
							ConditionValueType.Text,
							1),
						new ConditionItem(
							true,
							"categoryName",
							"tag",
							TextConversion_base.NameCategory,
							TextConversion_base.DescriptionCategory,
							ItemType.Mail | ItemType.Schedule | ItemType.Note | ItemType.Contact,
							ConditionValueType.Category)
					}.AsReadOnly();
				}

				return conditionsCache;
			}
		}
	}

	#region composed conditions
	/// <summary>
	/// Compositions keyed by the word users type; a list holds one composition for each item type
	/// the word serves.
	/// </summary>
	private static Dictionary<string, List<ComposedConditionItem>>? composedConditionCache = null;

	/// <summary>
	/// Returns the first composition registered under name that applies to type in full, or null,
	/// which makes GetComposedConditionByKey fall back to the single-condition table.
	/// </summary>
	public static ComposedConditionItem? GetCachedComposedCondition(string name, ItemType type)
	{
		var cache = initCachedComposedCondition();
		if (cache.TryGetValue(name, out var list))
		{
			foreach (var item in list)
			{
				if (IsApplicable(item, type))
					return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Yields every composition whose ItemType covers all bits of type; unlike IsApplicable there
	/// is no non-zero test, so a type of 0 yields them all.
	/// </summary>
	public static IEnumerable<IComposedConditionItem> GetCachedComposedConditions(ItemType type)
	{
		var dict = initCachedComposedCondition();
		foreach (var items in dict.Values)
		{
			foreach (var item in items)
			{
				if ((item.ItemType & type) == type)
					yield return item;
			}
		}
	}

	/// <summary>
	/// Builds the composition table on first use. Its items are fetched with GetConditionByKey by
	/// user Key, for example emailAddress, imName, phone and senderReceiver, so renaming a Key in
	/// Conditions makes this build throw. Building reads Conditions and so takes conditionsLock
	/// while composedConditionLock is held; any code that nests the two must keep that order.
	/// </summary>
	private static Dictionary<string, List<ComposedConditionItem>> initCachedComposedCondition()
	{
		lock (composedConditionLock)
		{
			// The text list supplies the keyless search for each item type, while im, content and
			// email each compose two fields of one item type; the second constructor argument is
			// true only in the text entries.
			if (composedConditionCache == null)
			{
				// caches for composing the condition types back to a string value
				composedConditionCache = new Dictionary<string, List<ComposedConditionItem>>();

				// individually composed keys
				composedConditionCache["text"] = new List<ComposedConditionItem>(new[]
						{
						new ComposedConditionItem(
							new []
							{
								GetConditionByKey("subject", ItemType.Mail),
								GetConditionByKey("body", ItemType.Mail),
								GetConditionByKey("email", ItemType.Mail),
								GetConditionByKey("attachmentName", ItemType.Mail),
								GetConditionByKey("attachmentContent", ItemType.Mail),
							},
							true,
							TextConversion_base.NameKeywords,
							"text"),
						new ComposedConditionItem(
							new []
							{
								GetConditionByKey("summary", ItemType.Schedule),
								GetConditionByKey("description", ItemType.Schedule),
								GetConditionByKey("location", ItemType.Schedule),
							},
							true,
							TextConversion_base.NameKeywords,
							"text"),
						new ComposedConditionItem(
							new []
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
								GetConditionByKey("phone", ItemType.Contact),
								GetConditionByKey("webpage", ItemType.Contact),
							},
							true,
							TextConversion_base.NameKeywords,
							"text"),
						new ComposedConditionItem(
							new []
							{
								GetConditionByKey("title", ItemType.Note),
								GetConditionByKey("body", ItemType.Note),
							},
							true,
							TextConversion_base.NameKeywords,
							"text"),
						new ComposedConditionItem(
							new []
							{
								GetConditionByKey("filename", ItemType.IndexedAttachment),
								GetConditionByKey("itemSubject", ItemType.IndexedAttachment),
								GetConditionByKey("content", ItemType.IndexedAttachment),
								GetConditionByKey("senderReceiver", ItemType.IndexedAttachment),
							},
							true,
							TextConversion_base.NameKeywords,
							"text"),
					});

				// individually composed keys
				composedConditionCache["im"] = new List<ComposedConditionItem>(new[]
						{
							new ComposedConditionItem(
								new []
								{
									GetConditionByKey("imUin", ItemType.Contact),
									GetConditionByKey("imName", ItemType.Contact),
								},
								false,
								TextConversion_base.NameComposedIM,
								"im"),
							});

				// composed keys
				composedConditionCache["content"] = new List<ComposedConditionItem>(new[]
						{
					new ComposedConditionItem(
						new []
						{
							GetConditionByKey("subject", ItemType.Mail),
							GetConditionByKey("body", ItemType.Mail),
						},
						false,
						TextConversion_base.NameComposedContentMail,
						"content"),
					});

				// composed keys
				composedConditionCache["email"] = new List<ComposedConditionItem>(new[]
					{
					new ComposedConditionItem(
						new []
						{
							GetConditionByKey("emailAddress", ItemType.Contact),
							GetConditionByKey("emailName", ItemType.Contact),
						},
						false,
						TextConversion_base.NameComposedEmailContact,
						"email"),
					});
			}

			return composedConditionCache;
		}
	}
	#endregion
	#endregion

	/// <summary>
	/// Drops the condition and composition tables so the next read rebuilds them; the importance
	/// rows in valuesImportanceCache are kept. The two locks are taken one after the other, never
	/// nested.
	/// </summary>
	public static void ClearCachedValues()
	{
		lock(conditionsLock)
		{
			conditionsCache = null;
		}
		lock(composedConditionLock)
		{
			composedConditionCache = null;
		}
	}

	/// <summary>
	/// Static field initializers run before the class is first used, so declaring this lock after
	/// its users changes nothing.
	/// </summary>
	private static readonly object composedConditionLock = new();

	/// <summary>
	/// One run of characters from LowlevelTokenize. Text has escapes resolved and quotes removed,
	/// Position is the source index where the run starts, and PosIndex entry k is the offset in
	/// Text after k source characters. PosIndex.Count minus 1 is thus the number of source
	/// characters the run covers. Example: a\,b gives Text a,b and PosIndex 0,1,1,2,3.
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
		private readonly LowlevelTokenType lowType;
		private readonly string text;
		private readonly List<int> posIndex;
		private readonly int position;
		public LowlevelTokenType LowType { get => lowType; }
		public string Text { get => text; }
		public IList<int> PosIndex { get => posIndex.AsReadOnly(); }
		public int Position { get => position; }
		public override string ToString() => $"{nameof(LowType)} = {LowType}, {nameof(Text)} = {Text}";
	}

	/// <summary>
	/// None only marks that no run is pending yet, and EOT marks the end of input.
	/// </summary>
	private enum LowlevelTokenType
	{
		None,
		Text,
		QuotedText,
		Whitespace,
		Separator,
		KeyValueSeparator,
		EOT,
	}

	/// <summary>
	/// States of the right-to-left scan in Tokenize. AfterNameWhitespace covers whitespace between
	/// a name and its colon in the source, and BeforeNameWhitespace covers whitespace to the left
	/// of a finished name.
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
	/// Root of the conversion errors thrown here: TextConversionKeyException for unknown or
	/// unusable keys, TextConversionInvalidValueException for bad values, and
	/// TextConversionException for date and flag value errors. Some paths throw other types, such
	/// as NotImplementedException for unhandled cases and KeyNotFoundException from
	/// GetConditionByKeyDB, so catching this type does not catch every failure.
	/// </summary>
	public class QueryConversionException : Exception
	{
		public QueryConversionException(string message) : base(message) { }
	}

	public class TextConversionException : QueryConversionException
	{
		public TextConversionException(string message) : base(message) { }
	}

	public class TextConversionKeyException : TextConversionException
	{
		public TextConversionKeyException(string message) : base(message) { }
	}

	public class TextConversionInvalidValueException : TextConversionException
	{
		public TextConversionInvalidValueException(string message) : base(message) { }
	}
}
