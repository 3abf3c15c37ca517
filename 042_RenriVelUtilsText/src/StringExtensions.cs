using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using RenriVel.Utils.Text;

namespace RenriVel
{
	/// <summary>Called for each part of a split span with its index and the number of parts.</summary>
	public delegate void SpanSplitAction(ReadOnlySpan<char> value, int index, int count);

	/// <summary>Called for each part of a split span with a caller state, its index and the number of parts.</summary>
	public delegate void SpanSplitAction<TState>(TState state, ReadOnlySpan<char> value, int index, int count);

	/// <summary>Converts each part of a split span, given its index and the number of parts.</summary>
	public delegate T SpanSplitFunc<T>(ReadOnlySpan<char> value, int index, int count);

	/// <summary>
	/// String helpers used across the client: null/empty tests, splitting a span without allocating
	/// substrings, joining a range of a list and command-line style tokenizing.
	/// </summary>
	public static class StringExtensions
	{
		public static bool IsNullOrEmpty([NotNullWhen(false)] this string? value) => string.IsNullOrEmpty(value);

		public static bool NotNullOrEmpty([NotNullWhen(true)] this string? value) => !string.IsNullOrEmpty(value);

		/// <summary>
		/// The text without the characters that show nothing: format characters (zero-width spaces,
		/// direction marks, soft hyphens; the zero-width joiner of emoji sequences stays) and control
		/// characters other than whitespace.
		/// </summary>
		public static string StripInvisibleCharacters(this string value)
		{
			var builder = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				var category = char.GetUnicodeCategory(c);
				if ((category == System.Globalization.UnicodeCategory.Format && c != '\u200D')
					|| (category == System.Globalization.UnicodeCategory.Control && !char.IsWhiteSpace(c)))
					continue;
				builder.Append(c);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Returns the start and length of each part of value between separators; empty parts are
		/// dropped with RemoveEmptyEntries, and TrimEntries trims each part first.
		/// </summary>
		private static List<(int Start, int Length)> GetParts(ReadOnlySpan<char> value, char separator, StringSplitOptions options)
		{
			var parts = new List<(int, int)>();
			int start = 0;
			while (true)
			{
				int index = value.Slice(start).IndexOf(separator);
				int end = index == -1 ? value.Length : start + index;
				int partStart = start, partEnd = end;
				if ((options & (StringSplitOptions)2) != 0) // TrimEntries
				{
					while (partStart < partEnd && char.IsWhiteSpace(value[partStart])) partStart++;
					while (partEnd > partStart && char.IsWhiteSpace(value[partEnd - 1])) partEnd--;
				}
				if (partEnd > partStart || (options & StringSplitOptions.RemoveEmptyEntries) == 0)
					parts.Add((partStart, partEnd - partStart));
				if (index == -1)
					break;
				start = end + 1;
			}
			return parts;
		}

		public static void SplitVoid(this ReadOnlySpan<char> value, char separator, StringSplitOptions options, SpanSplitAction action)
		{
			var parts = GetParts(value, separator, options);
			for (int i = 0; i < parts.Count; i++)
				action(value.Slice(parts[i].Start, parts[i].Length), i, parts.Count);
		}

		public static void SplitVoid<TState>(this ReadOnlySpan<char> value, char separator, StringSplitOptions options, TState state, SpanSplitAction<TState> action)
		{
			var parts = GetParts(value, separator, options);
			for (int i = 0; i < parts.Count; i++)
				action(state, value.Slice(parts[i].Start, parts[i].Length), i, parts.Count);
		}

		public static T[] Split<T>(this ReadOnlySpan<char> value, char separator, StringSplitOptions options, SpanSplitFunc<T> selector)
		{
			var parts = GetParts(value, separator, options);
			var result = new T[parts.Count];
			for (int i = 0; i < parts.Count; i++)
				result[i] = selector(value.Slice(parts[i].Start, parts[i].Length), i, parts.Count);
			return result;
		}

		public static T[] Split<T>(this ReadOnlySpan<char> value, char separator, SpanSplitFunc<T> selector)
			=> Split(value, separator, StringSplitOptions.None, selector);

		/// <summary>Joins count items of list from startIndex; a negative count joins to the end.</summary>
		public static string JoinFast(this IReadOnlyList<string> list, string separator, int startIndex = 0, int count = -1)
		{
			if (count < 0)
				count = list.Count - startIndex;
			if (count <= 0)
				return string.Empty;
			if (count == 1)
				return list[startIndex] ?? string.Empty;
			var sb = StringBuilderCache.Acquire(256);
			for (int i = startIndex; i < startIndex + count; i++)
			{
				if (i > startIndex)
					sb.Append(separator);
				sb.Append(list[i]);
			}
			return StringBuilderCache.GetStringAndRelease(sb);
		}

		/// <summary>
		/// Splits text into tokens the way a command line is split: whitespace separates tokens,
		/// double quotes group text with spaces into one token, and a backslash before a quote
		/// makes it literal.
		/// </summary>
		public static List<string> SplitAsCommandLineArgs(this string text)
		{
			var result = new List<string>();
			var current = new StringBuilder();
			bool inQuotes = false, hasToken = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\\' && i + 1 < text.Length && text[i + 1] == '"')
				{
					current.Append('"');
					hasToken = true;
					i++;
				}
				else if (c == '"')
				{
					inQuotes = !inQuotes;
					hasToken = true;
				}
				else if (char.IsWhiteSpace(c) && !inQuotes)
				{
					if (hasToken)
					{
						result.Add(current.ToString());
						current.Clear();
						hasToken = false;
					}
				}
				else
				{
					current.Append(c);
					hasToken = true;
				}
			}
			if (hasToken)
				result.Add(current.ToString());
			return result;
		}
	}
}
