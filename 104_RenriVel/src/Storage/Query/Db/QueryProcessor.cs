namespace RenriVel.Storage.Query.Db
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Provides methods for converting <see cref="QueryDefinition"/> and <see cref="QueryCondition"/> objects to SQLite queries.
    /// Callers can also pass a <see cref="QueryProcessor.ProcessFieldCallback"/>
    /// to convert conditions with a custom logic.
    /// </summary>
    public static class QueryProcessor
    {
        /// <summary>
        /// Describes delegate for methods that will process field queries queries.
        /// </summary>
        /// <param name="query">The condition that will be processed.</param>
        /// <param name="context">The context in which the condition is processed.</param>
        /// <param name="processedQuery">The string result of the processing.</param>
        /// <returns>If <c>false</c> the default behavior will run, otherwise the returned <paramref name="processedQuery"/> is used.</returns>
        public delegate bool ProcessFieldCallback(QueryCondition query, QueryContext context, out string processedQuery);

        /// <summary>
        /// Gets the most suitable <see cref="QueryContext"/> for the given <paramref name="query"/>.
        /// You can use this information to naively optimize query response times by running multiple queries in different contexts.
        /// </summary>
        /// <param name="query">The query to get the optimal context for.</param>
        /// <returns>The optimal <see cref="QueryContext"/> for the given <paramref name="query"/>.</returns>
        public static QueryContext GetQueryContext(QueryDefinition query)
        {
            if (query == null)
            {
                return QueryContext.Default;
            }

            return QueryProcessor.GetQueryContext(query.Condition);
        }

        /// <inheritdoc cref="QueryProcessor.GetQueryContext(RenriVel.Storage.Query.QueryDefinition)"/>
        public static QueryContext GetQueryContext(QueryCondition condition)
        {
            return QueryProcessor.IdsInCondition(condition) ? QueryContext.IdentifierFiltering : QueryContext.Default;
        }

        /// <summary>
        /// Converts a query definition into the corresponding representation in SQLite.
        /// </summary>
        /// <param name="query">The query that will be converted.</param>
        /// <returns>The query in SQLite format.</returns>
        public static string ConvertQuery(QueryDefinition query)
        {
            return QueryProcessor.ConvertQuery(query, null);
        }

        /// <inheritdoc cref="QueryProcessor.ConvertQuery(RenriVel.Storage.Query.QueryDefinition)"/>
        /// <param name="fieldCallback">Custom callback that will translate field queries.</param>
        public static string ConvertQuery(QueryDefinition query, QueryProcessor.ProcessFieldCallback fieldCallback)
        {
            if (query == null)
            {
                return null;
            }
            else
            {
                return QueryProcessor.ConvertQuery(query, fieldCallback, QueryProcessor.GetQueryContext(query));
            }
        }

        /// <inheritdoc cref="QueryProcessor.ConvertQuery(RenriVel.Storage.Query.QueryDefinition)"/>
        /// <param name="fieldCallback">Custom callback that will translate field queries.</param>
        /// <param name="context">The context in which to generate the query.</param>
        public static string ConvertQuery(QueryDefinition query, QueryProcessor.ProcessFieldCallback fieldCallback, QueryContext context)
        {
            if (query == null)
            {
                return null;
            }

            // A null or unconvertible condition yields an empty builder, so ORDER BY or LIMIT
            // below is prefixed with "1=1" to keep the text a valid WHERE clause.
            StringBuilder queryText = new StringBuilder(QueryProcessor.ConvertQuery(query.Condition, fieldCallback, context));

            if (query.Order != null && query.Order.Fields.Length > 0)
            {
                if (queryText.Length == 0)
                {
                    queryText.Append("1=1");
                }

                queryText.Append(" ORDER BY ");
                foreach (SortField sort in query.Order.Fields)
                {
                    // Each field is followed by a comma, and the trailing comma is removed after
                    // the loop; with two fields the result is "a ASC,b DESC".
                    queryText.AppendFormat("{0} {1},", sort.Expression, sort.Sort == SortType.Ascending ? "ASC" : "DESC");
                }

                queryText.Remove(queryText.Length - 1, 1);
            }

            if (query.Limit != null)
            {
                if (queryText.Length == 0)
                {
                    queryText.Append("1=1");
                }

                queryText.AppendFormat(" LIMIT {0}", query.Limit.Limit);

                // An offset of -1 means no OFFSET clause, so the LIMIT applies from the first row.
                if (query.Limit.Offset != -1)
                {
                    queryText.AppendFormat(" OFFSET {0}", query.Limit.Offset);
                }
            }

            // Null rather than an empty string is returned when there is neither a condition nor
            // ordering nor a limit, so callers can tell "no filter" apart from a real clause.
            return queryText.Length > 0 ? queryText.ToString() : null;
        }

        /// <summary>
        /// Converts a query condition into the corresponding representation in SQLite.
        /// </summary>
        /// <param name="condition">The condition that will be converted.</param>
        /// <returns>The condition in SQLite format.</returns>
        public static string ConvertQuery(QueryCondition condition)
        {
            return QueryProcessor.ConvertQuery(condition, null);
        }

        /// <inheritdoc cref="QueryProcessor.ConvertQuery(RenriVel.Storage.Query.QueryCondition)"/>
        /// <param name="fieldCallback">Custom callback that will translate field queries.</param>
        public static string ConvertQuery(QueryCondition condition, QueryProcessor.ProcessFieldCallback fieldCallback)
        {
            return QueryProcessor.ConvertQuery(condition, fieldCallback, QueryProcessor.GetQueryContext(condition));
        }

        /// <inheritdoc cref="QueryProcessor.ConvertQuery(RenriVel.Storage.Query.QueryCondition)"/>
        /// <param name="fieldCallback">Custom callback that will translate field queries.</param>
        /// <param name="context">The context in which to generate the query.</param>
        public static string ConvertQuery(QueryCondition condition, QueryProcessor.ProcessFieldCallback fieldCallback, QueryContext context)
        {
            if (condition == null)
            {
                return null;
            }

            string transformed;
            // The callback runs before any built-in handling and sees every condition, nested ones
            // included, because BooleanQuery and NotQuery recurse through this same method.
            if (fieldCallback != null && fieldCallback(condition, context, out transformed))
            {
                return transformed;
            }

            if (condition is FieldQuery field)
            {
                // Only an Equal match against null becomes IS NULL; any other match type with a
                // null value falls through to the comparison branch.
                if (field.Value == null && field.Match == FieldQuery.QueryMatchType.Equal)
                {
                    return string.Format("(\"{0}\" IS NULL)", field.Name);
                }
                else
                {
                    // The IS NOT NULL guard keeps rows with a null column out of LIKE and range
                    // comparisons, and so out of a NOT wrapped around them.
                    return string.Format("((\"{0}\" IS NOT NULL) AND (\"{0}\"{1}{2}))",
                        field.Name,
                        QueryProcessor.GetQueryOperator(field),
                        field.Value is uint || field.Value is ulong ? field.Value.ToString() : GetQueryOperand(field));
                }
            }

            if (condition is FlagsQuery flags)
            {
                // The result is nonzero when any of the given bits is set, so the test is "any
                // flag", not "all flags".
                return string.Format("(\"{0}\" & {1})",
                    flags.Name,
                    flags.Value);
            }

            if (condition is BooleanQuery boolean)
            {
                // Convert all nested queries and filter out null queries
                List<string> queries = new List<string>();
                foreach (QueryCondition query in boolean.Queries)
                {
                    string converted = QueryProcessor.ConvertQuery(query, fieldCallback, context);
                    if (converted != null)
                    {
                        queries.Add(converted);
                    }
                }

                // Check fail and success conditions for and query
                if (boolean.MatchBoth)
                {
                    // If fewer than the needed query conditions then fail
                    if (queries.Count < boolean.Queries.Count)
                    {
                        return null;
                    }

                    StringBuilder andQuery = new StringBuilder("(");
                    foreach (string query in queries)
                    {
                        andQuery.AppendFormat("{0} AND ", query);
                    }

                    // Removing the trailing "AND " leaves a space at the end, which is then
                    // overwritten with the closing parenthesis; "(a AND b AND " becomes "(a AND
                    // b)". The OR branch below does the same with "OR ".
                    andQuery.Remove(andQuery.Length - 4, 4);
                    andQuery[andQuery.Length - 1] = ')';

                    return andQuery.ToString();
                }
                else // Handle or query
                {
                    // If there are no conditions then return false
                    if (queries.Count == 0)
                    {
                        // With no convertible children the OR matches nothing, unlike an empty
                        // AND, which returns "()".
                        return "'1' = '0'";
                    }

                    // Check if we have only one item, in that case return it without extra parenthesis
                    if (queries.Count == 1)
                    {
                        return queries[0];
                    }

                    StringBuilder orQuery = new StringBuilder("(");
                    foreach (string query in queries)
                    {
                        orQuery.AppendFormat("{0} OR ", query);
                    }

                    orQuery.Remove(orQuery.Length - 3, 3);
                    orQuery[orQuery.Length - 1] = ')';

                    return orQuery.ToString();
                }
            }

            if (condition is NotQuery not)
            {
                // Handle case of a not list condition
                if (not.BaseQuery is ListQuery list)
                {
                    StringBuilder result = new StringBuilder();
                    bool more = false;

                    // A negated list is emitted directly as "not in" rather than "NOT (... in
                    // ...)". Each value is escaped and quoted, and with no values the text is "not
                    // in ()".
                    result.Append("\"" + list.Name + "\" not in (");
                    foreach (string queryValue in list.Values)
                    {
                        more = true;
                        result.Append("'" + RenriVel.Db.Database.Instance.EscapeString(queryValue) + "',");
                    }

                    if (more)
                    {
                        result.Remove(result.Length - 1, 1);
                    }

                    result.Append(")");
                    return result.ToString();
                }

                // Handle case of a not list condition (integers)
                if (not.BaseQuery is IntegerListQuery integerList)
                {
                    StringBuilder result = new StringBuilder();
                    bool more = false;

                    result.Append("\"" + integerList.Name + "\" not in (");
                    foreach (ulong queryValue in integerList.Values)
                    {
                        // Each value is cast to uint, so a value above uint.MaxValue keeps only
                        // its low 32 bits; 4294967297 is written as 1.
                        uint number = (uint)queryValue;
                        more = true;
                        result.Append(number + ",");
                    }

                    if (more)
                    {
                        result.Remove(result.Length - 1, 1);
                    }

                    result.Append(")");
                    return result.ToString();
                }

                // Process the rest of the conditions normally
                string baseQuery = QueryProcessor.ConvertQuery(not.BaseQuery, fieldCallback, context);

                if (baseQuery == null)
                {
                    // A negated condition that could not be converted matches everything, the
                    // reverse of the null-means-fail rule for AND.
                    return "'1' = '1'";
                }

                // "id" and "folder" lists are rewritten as "not in" so the result keeps the list
                // form; "\"id\" in" is 7 characters and "\"folder\" in" is 11, which sets the
                // Substring offsets.
                if (baseQuery.StartsWith("\"id\" in", StringComparison.InvariantCultureIgnoreCase))
                {
                    return "\"id\" not in" + baseQuery.Substring(7);
                }

                if (baseQuery.StartsWith("\"folder\" in", StringComparison.InvariantCultureIgnoreCase))
                {
                    return "\"folder\" not in" + baseQuery.Substring(11);
                }

                return "NOT " + baseQuery;
            }

            if (condition is DateQuery date)
            {
                // The names are swapped: inclusiveMin holds the operator that bounds the field by
                // Max from above, and inclusiveMax the one that bounds it by Min from below.
                string inclusiveMin = date.Inclusive ? "<=" : "<";
                string inclusiveMax = date.Inclusive ? ">=" : ">";

                // MinValue and MaxValue mean an open end, so only one bound is written. Values are
                // compared as tick counts in invariant format, so the column holds ticks.
                if (date.Min != DateTime.MinValue && date.Max == DateTime.MaxValue)
                {
                    return "\"" + date.FieldName + "\"" + inclusiveMax + date.Min.Ticks.ToString(CultureInfo.InvariantCulture);
                }
                else if (date.Min == DateTime.MinValue && date.Max != DateTime.MaxValue)
                {
                    return "\"" + date.FieldName + "\"" + inclusiveMin + date.Max.Ticks.ToString(CultureInfo.InvariantCulture);
                }
                else if (date.Min == date.Max && date.Inclusive)
                {
                    return "\"" + date.FieldName + "\" = " + date.Max.Ticks.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    return "(\"" + date.FieldName + "\"" + inclusiveMax + date.Min.Ticks.ToString(CultureInfo.InvariantCulture) +
                        " and \"" + date.FieldName + "\"" + inclusiveMin + date.Max.Ticks.ToString(CultureInfo.InvariantCulture) + ")";
                }
            }

            if (condition is DayOfTheYearQuery dayOfTheYear)
            {
                string inclusiveMin = dayOfTheYear.Inclusive ? "<=" : "<";
                string inclusiveMax = dayOfTheYear.Inclusive ? ">=" : ">";

                // -1 marks an open end; with both ends open the condition matches every row.
                if (dayOfTheYear.Start == -1)
                {
                    if (dayOfTheYear.End == -1)
                    {
                        return "1=1";
                    }

                    return string.Format("DayOfYear(\"{0}\") {1} {2}",
                        dayOfTheYear.FieldName,
                        inclusiveMin,
                        dayOfTheYear.End);
                }
                else if (dayOfTheYear.End == -1)
                {
                    return string.Format("DayOfYear(\"{0}\") {1} {2}",
                        dayOfTheYear.FieldName,
                        inclusiveMax,
                        dayOfTheYear.Start);
                }
                else
                {
                    // When End is before Start the range wraps the year end, so the two tests are
                    // joined with OR; Start 350, End 10 matches days >= 350 OR <= 10.
                    string andOr = dayOfTheYear.End >= dayOfTheYear.Start ? "AND" : "OR";
                    return string.Format("(DayOfYear(\"{0}\") {2} {3} {1} DayOfYear(\"{0}\") {4} {5})",
                        dayOfTheYear.FieldName,
                        andOr,
                        inclusiveMin,
                        dayOfTheYear.End,
                        inclusiveMax,
                        dayOfTheYear.Start);
                }
            }

            if (condition is ListQuery list2)
            {
                StringBuilder result = new StringBuilder();
                bool more = false;

                result.Append("\"" + list2.Name + "\" in (");
                foreach (string queryValue in list2.Values)
                {
                    more = true;
                    result.Append("'" + RenriVel.Db.Database.Instance.EscapeString(queryValue) + "',");
                }

                if (more)
                {
                    result.Remove(result.Length - 1, 1);
                }

                result.Append(")");
                return result.ToString();
            }

            if (condition is IntegerListQuery integerList2)
            {
                StringBuilder result = new StringBuilder();
                bool more = false;

                result.Append("\"" + integerList2.Name + "\" in (");
                foreach (ulong queryValue in integerList2.Values)
                {
                    // As with the negated form, values are cast to uint and keep only their low 32
                    // bits.
                    uint number = (uint)queryValue;
                    more = true;
                    result.Append(number + ",");
                }

                if (more)
                {
                    result.Remove(result.Length - 1, 1);
                }

                result.Append(")");
                return result.ToString();
            }

            if (condition is TrueQuery)
            {
                return "1=1";
            }

            // Unknown condition types yield null, which fails an enclosing AND and is skipped in
            // an OR.
            return null;
        }

        /// <summary>
        /// Returns true when any "id" condition appears anywhere in the tree, including under NOT
        /// and on either side of an OR, and so picks QueryContext.IdentifierFiltering.
        /// </summary>
        private static bool IdsInCondition(QueryCondition condition)
        {
            if (condition is FieldQuery field && field.Name.Equals("id"))
            {
                return true;
            }

            if (condition is ListQuery list && list.Name.Equals("id"))
            {
                return true;
            }

            if (condition is IntegerListQuery ilist && ilist.Name.Equals("id"))
            {
                return true;
            }

            if (condition is NotQuery not && IdsInCondition(not.BaseQuery))
            {
                return true;
            }

            if (condition is BooleanQuery boolean)
            {
                foreach (QueryCondition sub in boolean.Queries)
                {
                    if (IdsInCondition(sub))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the SQLite operator to use for the specified <see cref="FieldQuery"/>.
        /// </summary>
        /// <param name="query">The field query to use.</param>
        /// <returns>The SQLite operator.</returns>
        public static string GetQueryOperator(FieldQuery query)
        {
            switch (query.Match)
            {
                case FieldQuery.QueryMatchType.Equal:
                    return " = ";
                case FieldQuery.QueryMatchType.EqualsIgnoreCase:
                    return " = ";
                case FieldQuery.QueryMatchType.Contains:
                    return " like ";
                case FieldQuery.QueryMatchType.ContainsWords:
                    return " like ";
                case FieldQuery.QueryMatchType.StartsWith:
                    return " like ";
                case FieldQuery.QueryMatchType.GreaterOrEqual:
                    return " >= ";
                case FieldQuery.QueryMatchType.SmallerOrEqual:
                    return " <= ";
                case FieldQuery.QueryMatchType.WildcardContains:
                    return " like ";
                case FieldQuery.QueryMatchType.WildcardContainsWords:
                    return " like ";
                case FieldQuery.QueryMatchType.WildcardStartsWith:
                    return " like ";
            }

            return "";
        }

        /// <summary>
        /// Gets the SQLite operand to use for the specified <see cref="FieldQuery"/>.
        /// </summary>
        /// <param name="query">The field query to use.</param>
        /// <returns>The SQLite operand.</returns>
        public static string GetQueryOperand(FieldQuery query)
        {
            string queryString = query.Value as string;
            switch (query.Match)
            {
                case FieldQuery.QueryMatchType.Contains:
                case FieldQuery.QueryMatchType.ContainsWords:
                    // Backslash is doubled first so the escapes added for %, _ and the backslashes
                    // themselves are not escaped again; quotes are doubled last for the SQL
                    // literal.
                    return ProcessEscapedLikeValue("'%" + queryString
                        .Replace("\\", "\\\\")
                        .Replace("%", "\\%")
                        .Replace("_", "\\_")
                        .Replace("'", "''") + "%'");

                case FieldQuery.QueryMatchType.StartsWith:
                    return ProcessEscapedLikeValue("'" + queryString
                        .Replace("\\", "\\\\")
                        .Replace("%", "\\%")
                        .Replace("_", "\\_")
                        .Replace("'", "''") + "%'");

                case FieldQuery.QueryMatchType.EqualsIgnoreCase:
                    // A NUL character cannot sit in a quoted literal, so it is split out as a
                    // concatenated blob X'00'.
                    return "'" + queryString.Replace("'", "''").Replace("\0", "' || X'00' || '") + "' COLLATE NOCASE";

                case FieldQuery.QueryMatchType.WildcardContains:
                case FieldQuery.QueryMatchType.WildcardContainsWords:
                    return ProcessEscapedLikeValue("'%" + ProcessWildcardSearch(queryString) + "%'");

                case FieldQuery.QueryMatchType.WildcardStartsWith:
                    return ProcessEscapedLikeValue("'" + ProcessWildcardSearch(queryString) + "%'");
            }

            // Equal, GreaterOrEqual and SmallerOrEqual use a plain quoted literal. A non-string
            // value makes queryString null, and Replace then throws.
            return "'" + queryString.Replace("'", "''").Replace("\0", "' || X'00' || '") + "'";
        }

        /// <summary>
        /// Checks if the given operand contains a backslash, and if so then wraps it with the "escape" SQL expression.
        /// </summary>
        /// <remarks>
        /// SQLite does not enable escape-by-backslash by default on LIKE pattern matching. However, even with the
        /// "escape" keyword added to LIKE predicates, SQLite does not allow escaping the escape character. We have
        /// the additional processing to recognize escaped escape characters and use that value directly.
        /// </remarks>
        internal static string ProcessEscapedLikeValue(string operand)
        {
            if (operand.Contains("\\"))
            {
                // The pattern matches when every backslash belongs to a doubled pair; then nothing
                // else is escaped, and the pairs are collapsed to single backslashes with no
                // ESCAPE clause.
                Regex unescapedRegex = new Regex(@"^((([^\\])|(\\\\))*)$");
                if (unescapedRegex.IsMatch(operand))
                {
                    return operand.Replace("\\\\", "\\");
                }

                // Otherwise backslash is declared as the LIKE escape character so that \% and \_
                // match literally.
                return string.Format("{0} ESCAPE '\\'", operand);
            }

            return operand;
        }

        /// <summary>
        /// Process an outlook like wildcard expression to convert it into an SQLite LIKE format.
        /// </summary>
        /// <param name="value">The wildcard expression to process.</param>
        /// <returns>The expression in LIKE SQL format.</returns>
        public static string ProcessWildcardSearch(string value)
        {
            StringBuilder result = new StringBuilder();
            bool unescapeNext = false;

            for (int i = 0; i < value.Length; i++)
            {
                char next = value[i];
                switch (next)
                {
                    case '\'':
                        // SQL escape apostrophes
                        if (unescapeNext)
                        {
                            result.Append('\\');
                            unescapeNext = false;
                        }
                        result.Append("''");
                        break;
                    case '\\':
                        // Backslash either indicates an escaped character or an escaped backslash
                        result.Append('\\');
                        // A backslash is always copied; the flag toggles so "\\\\" (two
                        // backslashes) cancels out, leaving the next character unescaped.
                        unescapeNext = !unescapeNext;
                        break;
                    case '*':
                        // If the asterisk is escaped then use it directly
                        // Otherwise, use it as a match-multiple indicator
                        if (unescapeNext)
                        {
                            // The backslash already in the output escapes the literal '*', which
                            // is not a LIKE wildcard, so the escape later makes
                            // ProcessEscapedLikeValue add an ESCAPE clause.
                            result.Append(next);
                            unescapeNext = false;
                        }
                        else
                        {
                            result.Append('%');
                        }
                        break;
                    case '?':
                        // If the question mark is escaped then use it directly
                        // Otherwise, use it as a match-single indicator
                        if (unescapeNext)
                        {
                            result.Append(next);
                            unescapeNext = false;
                        }
                        else
                        {
                            result.Append('_');
                        }
                        break;
                    case '%':
                    case '_':
                        // SQL escape these regardless of wildcard status
                        // If the SQL escapes an actual wildcard in the expression, it will not indicate a match
                        if (unescapeNext)
                        {
                            result.Append('\\');
                            unescapeNext = false;
                        }
                        // % and _ are LIKE wildcards, so they are always escaped to match
                        // literally; an escape still pending before them is doubled first.
                        result.AppendFormat("\\{0}", next);
                        break;
                    default:
                        // All other characters are used directly
                        if (unescapeNext)
                        {
                            result.Append('\\');
                            unescapeNext = false;
                        }
                        result.Append(next);
                        break;
                }
            }

            // A trailing lone backslash is doubled so it cannot escape the closing '%' or quote
            // added by the caller.
            if (unescapeNext)
            {
                result.Append('\\');
                unescapeNext = false;
            }

            return result.ToString();
        }

        /// <summary>
        /// Process a subject or body search for better fulltext searching.
        /// </summary>
        /// <param name="text">The text to search for.</param>
        /// <param name="phrase">Indicates whether the text should be a phrase or not.</param>
        /// <returns>The FTS friendly version of the text.</returns>
        public static string ProcessFulltext(string text, bool phrase)
        {
            if (!string.IsNullOrEmpty(text))
            {
                // Double quotes are removed because each term is wrapped in double quotes, and
                // apostrophes are doubled for the SQL literal; every term becomes a prefix match
                // with '*'.
                text = text.Replace("\"", "").Replace("'", "''");
                if (phrase)
                {
                    text = string.Format("\"{0}*\"", text);
                }
                else
                {
                    // Splits only on spaces; a bare "-" is skipped and the terms are
                    // space-separated, so "a - b" becomes "\"a*\" \"b*\"".
                    string[] split = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    StringBuilder builder = new StringBuilder();
                    foreach (string splitText in split)
                    {
                        if (splitText != "-")
                        {
                            builder.AppendFormat("\"{0}*\" ", splitText);
                        }
                    }

                    if (builder.Length > 0)
                    {
                        // Drops the trailing space; when every token is skipped the result is an
                        // empty string.
                        builder.Length--;
                    }

                    text = builder.ToString();
                }
            }

            return text;
        }

        /// <summary>
        /// Determines if a condition string contains any unescaped wildcard characters.
        /// </summary>
        /// <remarks>
        /// This method is useful for optimizing queries. Adding unnecessary LIKE operators causes
        /// the query to be executed as a rapidly-changing table scan instead of using indices and
        /// joins to return results faster.
        /// </remarks>
        /// <param name="text">The text to check.</param>
        /// <returns><c>true</c> if the condition includes wildcards, <c>false</c> otherwise.</returns>
        public static bool IsWildCardExpression(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            bool escaped = false;
            for (int i = 0; i < text.Length; i++)
            {
                char next = text[i];
                switch (next)
                {
                    case '*':
                    // Only * and %, not ? or _, count as wildcards here.
                    case '%':
                        // An escaped asterisk or % is not a wildcard
                        if (escaped)
                        {
                            escaped = false;
                            break;
                        }

                        return true;
                    case '\\':
                        // A backslash escapes the next character, unless it is itself escaped
                        escaped = !escaped;
                        break;
                    default:
                        // This character is not escaped
                        escaped = false;
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines if a condition uses a wildcard.
        /// </summary>
        /// <remarks>
        /// This method is useful for optimizing queries. Adding unnecessary LIKE operators causes
        /// the query to be executed as a rapidly-changing table scan instead of using indices and
        /// joins to return results faster.
        /// </remarks>
        /// <param name="fieldQuery">The <see cref="FieldQuery"/> to check.</param>
        /// <returns><c>true</c> if the condition includes wildcards, <c>false</c> otherwise.</returns>
        public static bool IsWildCardCondition(FieldQuery fieldQuery)
        {
            return (fieldQuery.Match == FieldQuery.QueryMatchType.WildcardContains ||
                fieldQuery.Match == FieldQuery.QueryMatchType.WildcardContainsWords ||
                fieldQuery.Match == FieldQuery.QueryMatchType.WildcardStartsWith) && IsWildCardExpression(fieldQuery.Value as string);
        }
    }
}
