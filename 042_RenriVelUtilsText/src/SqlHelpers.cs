using System.Text;
using System.Text.RegularExpressions;


namespace RenriVel.Utils.Text;


public static class SqlHelpers
{
	
	/// <summary>
	/// Returns true only when at least one name is found; SELECT *, any "t.*", or no "SELECT ...
	/// FROM" fails. Names come from the first SELECT clause only, using the lazy match up to the
	/// first FROM.
	/// </summary>
	public static bool TryExtractColumnNamesFromSelectQuery(string sqlQuery, out List<string> columnNames)
	{
		columnNames = new List<string>();

		if (string.IsNullOrWhiteSpace(sqlQuery))
			return false;

		var trimmedQuery = sqlQuery.Trim();

		// Check if it's a SELECT query
		if (!trimmedQuery.StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
			return false;

		// Check for SELECT * (including SELECT t.* or table.*)
		if (Regex.IsMatch(trimmedQuery, @"\bSELECT\s+\*(?:\s|,|$)|\.\s*\*", RegexOptions.IgnoreCase))
			return false;

		// Extract the SELECT clause (between SELECT and FROM)
		var selectMatch = Regex.Match(trimmedQuery, @"SELECT\s+(.*?)\s+FROM", RegexOptions.Singleline | RegexOptions.IgnoreCase);

		if (!selectMatch.Success)
			return false;

		var selectClause = selectMatch.Groups[1].Value;

		// Split by comma, but respect parentheses (for functions like COUNT(*), UPPER(field), etc.)
		var columns = SplitSelectClause(selectClause);

		foreach (var column in columns)
		{
			var trimmedColumn = column.Trim();

			// Skip empty entries
			if (string.IsNullOrWhiteSpace(trimmedColumn))
				continue;

			// Extract the actual column name/alias
			var columnName = ExtractColumnName(trimmedColumn);

			if (!string.IsNullOrWhiteSpace(columnName))
				columnNames.Add(columnName);
		}

		return columnNames.Count > 0;
	}


	public static string[] SplitStatements(string sql, bool removeComments = true)
	{
		if (string.IsNullOrWhiteSpace(sql))
			return Array.Empty<string>();

		var statements = new List<string>();
		var current = new StringBuilder();

		var inString = false;
		var stringChar = '\0';
		var lastWasSpace = false;


		for (var i = 0; i < sql.Length; i++)
		{
			var c = sql[i];

			// Handle string literals (single/double/backtick quoted)
			if (!inString && (c == '\'' || c == '"' || c == '`'))
			{
				inString = true;
				stringChar = c;
				current.Append(c);
				lastWasSpace = false;
				continue;
			}

			if (inString)
			{
				current.Append(c);

				// Handle escaped quotes (doubled quotes)
				if (c == stringChar && i + 1 < sql.Length && sql[i + 1] == stringChar)
				{
					current.Append(sql[i + 1]);
					i++; // Skip next quote
					continue;
				}

				if (c == stringChar)
					inString = false;

				continue;
			}

			// Check for single-line comment (--)
			if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
			{
				// Skip to end of line
				i += 2;
				// The newline is left unconsumed, so the whitespace branch on the next pass turns
				// it into one space.
				while (i < sql.Length && sql[i] != '\n' && sql[i] != '\r')
				{
					if (!removeComments)
						current.Append(sql[i]);

					i++;
				}

				// Add a space if we have content and last char wasn't already a space
				if (current.Length > 0 && !lastWasSpace)
				{
					current.Append(' ');
					lastWasSpace = true;
				}
				else
				{
					lastWasSpace = true;
				}

				continue;
			}

			// Check for multi-line comment (/* */)
			if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
			{
				// Skip to end of block comment
				i += 2;
				// An unterminated block comment runs to the end of input; its final character is
				// never visited.
				while (i + 1 < sql.Length)
				{
					if (sql[i] == '*' && sql[i + 1] == '/')
					{
						if (!removeComments)
							current.Append("*/");

						// Advancing onto '*' here lets the for-loop increment land past '/'.
						i++; // Skip '*', the loop skips '/'
						break;
					}

					if (!removeComments)
						current.Append(sql[i]);

					i++;
				}

				// Add a space if we have content and last char wasn't already a space
				if (current.Length > 0 && !lastWasSpace)
				{
					current.Append(' ');
					lastWasSpace = true;
				}
				else
				{
					lastWasSpace = true;
				}

				continue;
			}

			// Semicolon outside string/comment = statement boundary
			if (c == ';')
			{
				// Trimming removes the space left by a comment or line break just before the
				// semicolon.
				var stmt = current.ToString().Trim();
				current.Clear();
				lastWasSpace = false;

				if (!string.IsNullOrWhiteSpace(stmt))
					statements.Add(stmt);

				continue;
			}

			// Normalize whitespace (replace multiple spaces/tabs/newlines with single space)
			if (char.IsWhiteSpace(c))
			{
				// Only add space if last char wasn't already a space
				if (!lastWasSpace && current.Length > 0)
				{
					current.Append(' ');
					lastWasSpace = true;
				}
				else
				{
					lastWasSpace = true;
				}

				continue;
			}

			// Regular character
			current.Append(c);
			lastWasSpace = false;
		}

		// Add remaining statement
		var last = current.ToString().Trim();
		if (!string.IsNullOrWhiteSpace(last))
			statements.Add(last);

		return statements.ToArray();
	}


	private static List<string> SplitSelectClause(string selectClause)
	{
		var columns = new List<string>();
		var current = new StringBuilder();

		var parenDepth = 0; // Track nested parentheses
		var inString = false;
		var stringChar = '\0';

		foreach (var c in selectClause)
		{
			// Track string literals
			if ((c == '\'' || c == '"' || c == '`') && (current.Length == 0 || current[^1] != '\\'))
			{
				if (!inString)
				{
					inString = true;
					stringChar = c;
				}
				else if (c == stringChar)
				{
					inString = false;
				}
			}

			if (!inString)
			{
				// Track parentheses depth
				if (c == '(')
				{
					parenDepth++;
				}
				else if (c == ')')
				{
					// Unbalanced ')' can drive the depth negative, after which no later comma
					// splits a column.
					parenDepth--;
				}
				// Split on comma if not inside parentheses and not in string
				else if (c == ',' && parenDepth == 0)
				{
					columns.Add(current.ToString());
					current.Clear();
					continue;
				}
			}

			current.Append(c);
		}

		// Add the last column
		if (current.Length > 0)
			columns.Add(current.ToString());

		return columns;
	}


	/// <summary>
	/// Order matters: "t.col AS x" keeps only the text after the last dot before the alias is
	/// found, so dots inside function arguments also cut the expression.
	/// </summary>
	private static string ExtractColumnName(string columnExpression)
	{
		columnExpression = columnExpression.Trim();

		// Handle table.column format
		if (columnExpression.Contains("."))
		{
			var parts = columnExpression.Split('.');
			columnExpression = parts[^1].Trim(); // Get the last part
		}

		// Handle AS alias (explicitly with AS keyword)
		var asMatch = Regex.Match(columnExpression, @"\s+AS\s+([^\s]+)", RegexOptions.IgnoreCase);

		if (asMatch.Success)
			return asMatch.Groups[1].Value.Trim('`', '"', '\'');

		// Handle implicit alias (SELECT field alias) - without AS keyword
		// Pattern: column space identifier at end (e.g., "created d")
		var implicitAliasMatch = Regex.Match(columnExpression, @"^[a-zA-Z0-9_*]+\s+([a-zA-Z_][a-zA-Z0-9_]*)\s*$", RegexOptions.IgnoreCase);

		if (implicitAliasMatch.Success)
			return implicitAliasMatch.Groups[1].Value;

		// Handle functions or complex expressions with nested parentheses (e.g., UPPER(name))
		if (columnExpression.Contains("(") && columnExpression.Contains(")"))
		{
			// Extract the innermost column name from nested functions
			// For "COUNT(DISTINCT(category))", we should return "category"
			var innerColumn = ExtractInnerColumnFromFunction(columnExpression);

			if (!string.IsNullOrWhiteSpace(innerColumn))
				return innerColumn;

			// If no inner column found, try to extract function name as fallback
			var fallbackMatch = Regex.Match(columnExpression, @"(\w+)\s*\(");

			if (fallbackMatch.Success)
				return fallbackMatch.Groups[1].Value;

			return string.Empty;
		}

		// Return the clean column name
		return columnExpression.Trim('`', '"', '\'');
	}


	/// <summary>
	/// Walks into the first parenthesised argument, e.g. "strftime(date(received), 'x')" gives
	/// "received". Returns empty when parentheses do not balance or enclose nothing, as in
	/// "COUNT()".
	/// </summary>
	private static string ExtractInnerColumnFromFunction(string functionExpression)
	{
		var trimmed = functionExpression.Trim();

		// Find the first opening parenthesis
		var firstParenIndex = trimmed.IndexOf('(');

		if (firstParenIndex < 0)
			return string.Empty;

		// Track nested parenthesis depth to find the matching closing parenthesis
		var depth = 0;
		var innerStartIndex = -1;
		var innerEndIndex = -1;
		
		for (var i = firstParenIndex; i < trimmed.Length; i++)
		{
			if (trimmed[i] == '(')
			{
				if (depth == 0)
					innerStartIndex = i + 1;

				depth++;
			}
			else if (trimmed[i] == ')')
			{
				depth--;

				if (depth == 0)
				{
					innerEndIndex = i;
					break;
				}
			}
		}

		// If we couldn't find matching parentheses, return empty
		if (innerStartIndex < 0 || innerEndIndex < 0 || innerStartIndex >= innerEndIndex)
			return string.Empty;

		// Extract the content inside the parentheses (preserving nested structure)
		var innerContent = trimmed.Substring(innerStartIndex, innerEndIndex - innerStartIndex).Trim();

		// Check if the inner content itself is another function call (e.g., COUNT(DISTINCT(category)))
		if (innerContent.Contains("(") && innerContent.Contains(")"))
		{
			// Recursively extract from nested function
			var nestedResult = ExtractInnerColumnFromFunction(innerContent);

			if (!string.IsNullOrWhiteSpace(nestedResult))
				return nestedResult;
		}

		// Check for comma-separated parameters (e.g., "received, 'localtime'")
		var commaIndex = innerContent.IndexOf(',');

		// Only commas at index above zero count; a leading comma falls through to the
		// whole-content return.
		if (commaIndex > 0)
		{
			// Extract the part before the comma as the column name
			var firstPart = innerContent.Substring(0, commaIndex).Trim();

			// If first part is also a function, recursively extract
			if (firstPart.Contains("(") && firstPart.Contains(")"))
			{
				var nestedResult = ExtractInnerColumnFromFunction(firstPart);

				if (!string.IsNullOrWhiteSpace(nestedResult))
					return nestedResult;
			}

			return firstPart.Trim('`', '"', '\'');
		}

		// Check if inner content is a simple identifier
		var simpleMatch = Regex.Match(innerContent, @"^[`""]?([a-zA-Z_][a-zA-Z0-9_]*)[`""]?$");

		if (simpleMatch.Success)
			return simpleMatch.Groups[1].Value;

		// For complex expressions, return trimmed inner content
		return innerContent.Trim('`', '"', '\'');
	}
	
	
	
	/// <summary>
	/// Analyzes SQL query text to determine if it performs WRITE operations.
	/// Automatically strips all comments, handles multiple statements, comments before/after,
	/// and WITH clauses but ignores SELECT and WITH...SELECT queries and read-only PRAGMA statements.
	/// </summary>
	/// <param name="sql">SQL query text (may contain comments, any whitespace, multiple statements).</param>
	/// <returns>True if query performs write operations (INSERT, UPDATE, DELETE, DROP, CREATE, ALTER, REPLACE, etc.), otherwise False.</returns>
	public static bool PerformsWriteOperation(string sql)
	{
		if (string.IsNullOrWhiteSpace(sql))
			return false;

		// First, remove comments using regex (simpler and more reliable for this case)
		var cleanedSql = Regex.Replace(sql, @"/\*.*?\*/", string.Empty, RegexOptions.Singleline); // Remove /* */ comments
		cleanedSql = Regex.Replace(cleanedSql, @"--.*?$", string.Empty, RegexOptions.Multiline); // Remove -- comments

		// Split by semicolon to handle multiple statements
		var statements = cleanedSql.Split(';');

		foreach (var statement in statements)
		{
			var trimmed = statement.Trim();
			if (trimmed.Length == 0)
				continue;

			var idx = 0;
			SkipWhitespace(trimmed, ref idx);

			// Handle WITH clauses - skip to the actual SQL after the WITH clause
			if (MatchesKeyword(trimmed, idx, "WITH"))
			{
				// MatchesKeyword already proved all four letters are present.
				idx += 4; // Skip "WITH"
				SkipWhitespace(trimmed, ref idx);

				// Skip all CTE definitions until we find the main SQL statement
				// CTE syntax: name AS (subquery), name2 AS (subquery2), main_query
				if (!ParseCteList(trimmed, ref idx))
					continue; // Invalid WITH clause, skip this statement

				SkipWhitespace(trimmed, ref idx); // Skip any trailing whitespace after WITH clause extraction
			}

			var firstWord = ReadWord(trimmed, ref idx);

			if (string.IsNullOrEmpty(firstWord))
				continue;

			// Check first keyword for write operations
			switch (firstWord.ToUpperInvariant())
			{
				// Always write operations
				case "INSERT":
				case "UPDATE":
				case "DELETE":
				case "CREATE":
				case "ATTACH":
				case "DETACH":
				case "VACUUM":
				case "COMMIT":
				case "REPLACE":
				case "REINDEX":
				case "ANALYZE":
				case "ALTER":
				// Transaction control counts as a write as well.
				case "BEGIN":
				case "DROP":
				case "ROLLBACK":
					return true;

				// PRAGMA may be write if modifying with =
				case "PRAGMA":
					if (trimmed.IndexOf('=') >= 0)
						return true;
					break;
			}
		}

		return false;
	}


	// === Raw char-level helpers ===

	internal static void SkipWhitespace(string s, ref int idx)
	{
		while (idx < s.Length && char.IsWhiteSpace(s[idx]))
			idx++;
	}

	/// <summary>
	/// Expects keyword in upper case; it matches only as a whole word, so "WITHIN" does not match
	/// "WITH".
	/// </summary>
	internal static bool MatchesKeyword(string s, int idx, string keyword)
	{
		if (idx + keyword.Length > s.Length)
			return false;

		for (var i = 0; i < keyword.Length; i++)
		{
			if (char.ToUpperInvariant(s[idx + i]) != keyword[i])
				return false;
		}

		var end = idx + keyword.Length;
		return end >= s.Length || (!char.IsLetterOrDigit(s[end]) && s[end] != '_');
	}

	internal static string ReadWord(string s, ref int idx)
	{
		SkipWhitespace(s, ref idx);
		if (idx >= s.Length)
			return string.Empty;

		var start = idx;
		while (idx < s.Length && (char.IsLetterOrDigit(s[idx]) || s[idx] == '_'))
			idx++;

		return s.Substring(start, idx - start);
	}


	/// <summary>
	/// Leaves idx at the main statement after the last "name [(cols)] AS (...)" entry; false on any
	/// deviation.
	/// </summary>
	internal static bool ParseCteList(string s, ref int idx)
	{
		// Skip CTE definitions until we hit the main SQL statement
		// This handles single CTEs like: identifier [(columns)] AS (subquery) and multiple CTEs separated by commas
		while (idx < s.Length)
		{
			SkipWhitespace(s, ref idx);
			
			// Skip CTE name (identifier)
			if (idx >= s.Length || (!char.IsLetterOrDigit(s[idx]) && s[idx] != '_'))
				return false; // Invalid CTE syntax

			while (idx < s.Length && (char.IsLetterOrDigit(s[idx]) || s[idx] == '_'))
				idx++;

			SkipWhitespace(s, ref idx);

			// Skip optional column list
			if (idx < s.Length && s[idx] == '(')
			{
				if (!SkipParenthesized(s, ref idx))
					return false;

				SkipWhitespace(s, ref idx);
			}

			// Standard: CTE_NAME AS (subquery)
			if (!MatchesKeyword(s, idx, "AS"))
				return false; // Invalid CTE syntax

			idx += 2; // Skip "AS"
			SkipWhitespace(s, ref idx);

			if (idx >= s.Length || s[idx] != '(')
				return false; // Invalid CTE syntax

			// Skip balanced parentheses
			if (!SkipParenthesized(s, ref idx))
				return false;

			SkipWhitespace(s, ref idx);

			// No more CTEs - we've finished the WITH clause
			if (idx >= s.Length || s[idx] != ',')
				break;

			idx++; // Skip comma
		}

		return true;
	}

	/// <summary>
	/// Returns with idx just past the matching ')'; literals are skipped so parentheses inside
	/// quotes do not count.
	/// </summary>
	internal static bool SkipParenthesized(string s, ref int idx)
	{
		if (idx >= s.Length || s[idx] != '(')
			return false;

		var depth = 0;
		while (idx < s.Length)
		{
			if (s[idx] == '(')
			{
				depth++;
			}
			else if (s[idx] == ')')
			{
				depth--;
				if (depth == 0)
				{
					idx++; // Skip closing parenthesis
					return true;
				}
			}
			else if (s[idx] == '\'' || s[idx] == '"')
			{
				// Skip string literals
				var quote = s[idx];
				idx++;
				while (idx < s.Length)
				{
					if (s[idx] == quote)
					{
						if (idx + 1 < s.Length && s[idx + 1] == quote)
						{
							idx += 2; // Skip escaped quote
							continue;
						}

						idx++;
						break;
					}

					idx++;
				}

				// Backs up one so the shared increment below does not skip the character after the
				// literal.
				idx--; // Will be incremented by outer loop
			}

			idx++;
		}

		return false; // Unterminated parentheses
	}
}
