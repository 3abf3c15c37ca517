/*
 * Turns partly typed text into emoji suggestions by searching shortcode dictionaries for the
 * culture, then its two-letter language, then English, all appending to one list until the limit
 * is reached. The constructor indexes each emoji the platform supports by hex code and by
 * sequence, so codes read from a dictionary can be turned back into full Emoji values. Within a
 * dictionary, an exact emoticon hit comes first, then priority sequences, then names starting with
 * the text, then names containing it. Emojis already listed are skipped by comparing code points.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Globalization;

using RenriVel.Utils.Text;

namespace RenriVel.Emoji
{
	public class EmojiSuggestionProvider : IEmojiSuggestionProvider<Emoji>
	{
		protected readonly EmojiSupportedPlatform platform;

		/// <summary>
		/// If true the minimum length of the text to give suggestions is 2 letters.
		/// </summary>
		public bool AtLeastTwoCharacters { get; set; }

		/// <summary>
		/// If set, these emoji sequences are checked first (before dictionary lookup),
		/// in order, and added to the suggestion list when one of their names matches the text.
		/// </summary>
		public Func<string[]>? GetPrioritySequences { get; set; }

		// Code -> full Emoji (with codepoints), to resolve codes streamed from the dictionary
		private readonly Dictionary<string, Emoji> validEmojisByCode = new Dictionary<string, Emoji>(StringComparer.OrdinalIgnoreCase);

		// Sequence -> Emoji (same entries, keyed for priority-sequence lookup)
		private readonly Dictionary<string, Emoji> validEmojisBySequence = new Dictionary<string, Emoji>();

		public EmojiSuggestionProvider(EmojiSupportedPlatform platform)
		{
			this.platform = platform;
			foreach (var emoji in Emojis.All.Where(e => (e.SupportedPlatform & platform) != 0 && e.Charcodes.Length > 0))
			{
				// Uppercase hex of at least four digits joined by hyphens, so code points 0x23,
				// 0xFE0F and 0x20E3 give "0023-FE0F-20E3". A later emoji with the same key
				// overwrites an earlier one.
				string code = string.Join("-", emoji.Charcodes.Select(c => c.ToString("X4")));
				validEmojisByCode[code] = emoji;
				validEmojisBySequence[emoji.Sequence] = emoji;
			}
		}

		/// <summary>
		/// Keys are compared with the whole input, and values are codes in the constructor's key
		/// form.
		/// </summary>
		private static readonly Dictionary<string, string> SimpleTextEmojis = new Dictionary<string, string> {
			{ ")", "1F642" }, { "(", "1F641" }, { "-)", "1F642" }, { "-(", "1F641" },
			{ "/", "1F615" }, { "-/", "1F615" }, { "b", "1F61B" }, { "p", "1F61B" }, { "P", "1F61B" },
			{ "o", "1F62E" }, { "O", "1F62E" }, { "D", "1F604" }, { "@", "1F620" }, { "_(", "1F622" }
		};

		public virtual IEnumerable<Emoji> GetSuggestions(string text, int limit, CultureInfo culture)
		{
			if (string.IsNullOrWhiteSpace(text))
				return Array.Empty<Emoji>();
			string originalText = text;
			// Hyphens and space separators both become underscores, so "thumbs up" and "thumbs-up"
			// both search as "thumbs_up".
			text = text.Replace('-', '_').ReplaceAllSpaceSeparators('_');
			// A leading underscore that was not typed as '-' or '_' came from a space, and such
			// input gives nothing.
			if (!(originalText[0] == '-' || originalText[0] == '_'))
			{
				if (text[0] == '_')
					return Array.Empty<Emoji>();
			}
			if (text.All(ch => ch == '_'))
				return Array.Empty<Emoji>();
			// True only when the last character was a space separator; a typed trailing '-' or '_'
			// does not count.
			bool endsWithSpace = !(originalText[originalText.Length - 1] == '-' || originalText[originalText.Length - 1] == '_')
				&& text[text.Length - 1] == '_';
			if (endsWithSpace)
			{
				// "a " is rejected here by length, and "ab  " by the double-space check below.
				if (text.Length <= 2)
					return Array.Empty<Emoji>();
				if (!(originalText[originalText.Length - 2] == '-' || originalText[originalText.Length - 2] == '_'))
				{
					if (text[text.Length - 2] == '_')
						return Array.Empty<Emoji>();
				}
			}
			// Counts text elements, so a surrogate pair or a base letter with combining marks
			// counts as one.
			bool atLeastTwoCharacters = new System.Globalization.StringInfo(text).LengthInTextElements > 1;

			var suggestions = new List<Emoji>(limit);

			// Runs once per dictionary, and every run appends to the same list, so earlier
			// dictionaries' results stay ahead.
			void AddSuggestionsFrom(BinaryEncodedShortcodesDictionary source, CultureInfo cultureInfo)
			{
				if (suggestions.Count >= limit)
					return;

				foreach (var (t, c) in SimpleTextEmojis)
				{
					// One-character keys match even under the two-character minimum; the loop
					// stops at the first equal key whether or not anything was added.
					if (t == originalText && !(AtLeastTwoCharacters && !atLeastTwoCharacters && t.Length != 1))
					{
						if (validEmojisByCode.TryGetValue(c, out var equalEmoji)
							&& !suggestions.Any(e => e.Charcodes.SequenceEqual(equalEmoji.Charcodes)))
						{
							string foundName = equalEmoji.Name;
							// Uses the first name the dictionary holds for the code, or the
							// emoji's own name if there is none.
							source.EnumerateEntriesByCode(c, (_, nameBytes, __) =>
							{
								foundName = Encoding.UTF8.GetString(nameBytes);
								return false;
							});
							suggestions.Add(equalEmoji with { Name = foundName, Priority = 10000 });
						}
						break;
					}
				}

				// Comes after the emoticon step so that short emoticon input still gets its match.
				if (AtLeastTwoCharacters && !atLeastTwoCharacters)
					return;

				var compareInfo = cultureInfo.CompareInfo;
				var fullyNormalizedText = text;

				if (GetPrioritySequences is not null)
				{
					var priorityList = GetPrioritySequences();
					if (priorityList is not null && priorityList.Length > 0)
					{
						// Counts down in the order emojis are added, so with three sequences the
						// first added gets 3. The counter carries across both passes, and
						// GetPrioritySequences is called again for each dictionary.
						int priority = priorityList.Length;

						foreach (var seq in priorityList)
						{
							if (suggestions.Count >= limit)
								break;
							if (!validEmojisBySequence.TryGetValue(seq, out var e)
								|| suggestions.Any(x => x.Charcodes.SequenceEqual(e.Charcodes)))
								continue;

							string code = string.Join("-", e.Charcodes.Select(c => c.ToString("X4")));
							source.EnumerateEntriesByCode(code, (normalizedName, nameBytes, _) =>
							{
								if (compareInfo.IsPrefix(normalizedName, text.AsSpan(), CompareOptions.IgnoreCase))
								{
									string name = Encoding.UTF8.GetString(nameBytes);
									e = e with { Name = name, Priority = priority-- };
									suggestions.Add(e);
									return false;
								}
								return true;
							});
						}

						if (suggestions.Count < limit)
						{
							// With a trailing space the text also gains a leading underscore:
							// "up_" searches for "_up_", which needs up as a whole inner word, so
							// "cup_" does not match.
							string substringText = endsWithSpace ? "_" + text : text;
							foreach (var seq in priorityList)
							{
								if (suggestions.Count >= limit)
									break;
								if (!validEmojisBySequence.TryGetValue(seq, out var e)
									|| suggestions.Any(x => x.Charcodes.SequenceEqual(e.Charcodes)))
									continue;

								string code = string.Join("-", e.Charcodes.Select(c => c.ToString("X4")));
								source.EnumerateEntriesByCode(code, (normalizedName, nameBytes, _) =>
								{
									if (compareInfo.IndexOf(normalizedName, substringText.AsSpan(), CompareOptions.IgnoreCase) >= 0)
									{
										string name = Encoding.UTF8.GetString(nameBytes);
										e = e with { Name = name, Priority = priority-- };
										suggestions.Add(e);
										return false;
									}
									return true;
								});
							}
						}
					}
				}

				// A callback returns false to stop the scan once the limit is reached; codes
				// missing from the platform index are skipped.
				source.EnumerateEntries((normalizedName, nameBytes, codeBytes) =>
				{
					if (suggestions.Count >= limit)
						return false;

					if (compareInfo.IsPrefix(normalizedName, fullyNormalizedText.AsSpan(), CompareOptions.IgnoreCase))
					{
						string code = Encoding.UTF8.GetString(codeBytes);
						if (validEmojisByCode.TryGetValue(code, out var e)
							&& !suggestions.Any(x => x.Charcodes.SequenceEqual(e.Charcodes)))
						{
							string name = Encoding.UTF8.GetString(nameBytes);
							suggestions.Add(e with { Name = name });
						}
					}
					return true;
				});

				if (suggestions.Count < limit)
				{
					string substringText = endsWithSpace ? "_" + fullyNormalizedText : fullyNormalizedText;
					source.EnumerateEntries((normalizedName, nameBytes, codeBytes) =>
					{
						if (suggestions.Count >= limit)
							return false;

						if (compareInfo.IndexOf(normalizedName, substringText.AsSpan(), CompareOptions.IgnoreCase) >= 0)
						{
							string code = Encoding.UTF8.GetString(codeBytes);
							if (validEmojisByCode.TryGetValue(code, out var e)
								&& !suggestions.Any(x => x.Charcodes.SequenceEqual(e.Charcodes)))
							{
								string name = Encoding.UTF8.GetString(nameBytes);
								suggestions.Add(e with { Name = name });
							}
						}
						return true;
					});
				}
			}

			// Order: exact culture name, then its two-letter language if different, then English
			// unless the language already is English.
			if (ShortCodes.LangToNameToCode.TryGetValue(culture.Name, out var cultureSource))
			{
				AddSuggestionsFrom(cultureSource, culture);
			}

			if (suggestions.Count < limit && !culture.TwoLetterISOLanguageName.Equals(culture.Name, StringComparison.OrdinalIgnoreCase) && ShortCodes.LangToNameToCode.TryGetValue(culture.TwoLetterISOLanguageName, out var twoLetterCultureSource))
			{
				// If no culture exists for the two-letter name, that dictionary is skipped and the
				// English step still runs.
				try
				{
					AddSuggestionsFrom(twoLetterCultureSource, CultureInfo.GetCultureInfo(culture.TwoLetterISOLanguageName));
				}
				catch (CultureNotFoundException)
				{
				}
			}
			if (suggestions.Count < limit && !culture.TwoLetterISOLanguageName.Equals("en", StringComparison.OrdinalIgnoreCase) && ShortCodes.LangToNameToCode.TryGetValue("en", out var enCultureSource))
			{
				AddSuggestionsFrom(enCultureSource, CultureInfo.GetCultureInfo("en"));
			}
			return suggestions;
		}
	}
}
