/*
 * Splits a string into word spans, as (start index, length) pairs, for a given culture. On Windows
 * 10 build 15063 or later and on macOS it walks ICU's word break iterator through P/Invoke, and it
 * falls back to a regex over runs of word characters elsewhere or when ICU cannot open an
 * iterator. The ICU path pins the string so the native iterator reads the managed UTF-16 buffer in
 * place, and it yields only segments whose rule status is nonzero. Word spans are produced lazily,
 * and on macOS a resolver maps the ICU library name onto the system ICU library.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace RenriVel.Utils.Text;

[System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1707:Identifiers should not contain underscores")]
[System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1712:Do not prefix enum values with type names")]

public static partial class WordBreak
{
    /// <summary>
    /// The platform check runs when this method is called, not when the result is enumerated, so
    /// the ICU or regex path is fixed per call.
    /// </summary>
    public static IEnumerable<(int startIndex, int maxLength)> EnumerateWords(CultureInfo cultureInfo, string text)
    {
        // The four arguments are major, minor, build and revision, so any Windows 10 build from
        // 15063 onward takes the ICU path.
        if (OperatingSystem.IsWindowsVersionAtLeast(10, 0, 15063, 0)
            || OperatingSystem.IsMacOS())
        {
            return EnumerateWordsIcu(cultureInfo, text);
        }
        return EnumerateWordsRegex(text);
    }

    private static IEnumerable<(int startIndex, int maxLength)> EnumerateWordsIcu(CultureInfo cultureInfo, string text)
    {
        // This check runs eagerly because this method is not an iterator; an empty string returns
        // an empty sequence without pinning anything or loading ICU.
        if (text.Length == 0)
            return [];

        return EnumerateWordsIcuCore(cultureInfo, text);
    }

    private static IEnumerable<(int startIndex, int maxLength)> EnumerateWordsIcuCore(CultureInfo cultureInfo, string text)
    {
        // The native iterator keeps a raw pointer into the string, so the string must stay pinned
        // for as long as boundaries are read, including across every yield below.
        var pinnedTextHandle = GCHandle.Alloc(text, GCHandleType.Pinned);
        Interop.UBreakIteratorSafeHandle? breakHandle = null;

        try
        {
            // The length is passed in UTF-16 code units, so every boundary ICU returns is directly
            // a C# string index.
            breakHandle = Interop.ubrk_open(
                Interop.UBreakIteratorType.UBRK_WORD,
                cultureInfo.Name,
                pinnedTextHandle.AddrOfPinnedObject(),
                text.Length,
                out var status);

            // A positive status is an error and a negative one is only a warning, such as a locale
            // fallback, which is accepted. On failure the regex results are yielded within the
            // same enumeration, and the finally block still runs.
            if (breakHandle is null || breakHandle.IsInvalid || status > Interop.UErrorCode.U_ZERO_ERROR)
            {
                foreach (var word in EnumerateWordsRegex(text))
                    yield return word;
                yield break;
            }

            // Each segment runs from the previous boundary to the next one, starting at index 0.
            // For "Hi, you" the boundaries are 2, 3, 4 and 7, so "Hi" gives (0, 2), the comma and
            // space give status 0 and are skipped, and "you" gives (4, 3).
            var start = 0;
            int next;
            while ((next = Interop.ubrk_next(breakHandle)) != Interop.UBRK_DONE)
            {
                // The rule status belongs to the boundary just returned, so it describes the
                // segment ending at next.
                if (Interop.ubrk_getRuleStatus(breakHandle) != (int)Interop.UWordBreak.UBRK_WORD_NONE)
                    yield return (start, next - start);
                start = next;
            }
        }
        finally
        {
            // The iterator is closed before the string is unpinned because it still references the
            // buffer. Both steps run when enumeration finishes or the enumerator is disposed, as
            // foreach does.
            breakHandle?.Dispose();
            pinnedTextHandle.Free();
        }
    }

    /// <summary>
    /// The culture is not used here. For "Hi, you_2" this yields (0, 2) and (4, 5), because
    /// underscores and digits count as word characters and join into one match.
    /// </summary>
    private static IEnumerable<(int startIndex, int maxLength)> EnumerateWordsRegex(string text)
    {
        var wordMatch = WordRegex().Match(text);
        while (wordMatch.Success)
        {
            yield return (wordMatch.Index, wordMatch.Length);
            wordMatch = wordMatch.NextMatch();
        }
    }

    /// <summary>
    /// Built once and reused by every call that takes the regex path.
    /// </summary>
    private static readonly Regex wordRegex = new Regex(@"\b(\w+)\b");
    private static Regex WordRegex() => wordRegex;

    /// <summary>
    /// Declarations for the part of ICU's C break iterator API that the enumeration uses.
    /// </summary>
    internal class Interop
    {
        private const string IcuLibrary = "icuuc.dll";

        /// <summary>
        /// Because this class has an explicit static constructor, it runs before the first call to
        /// any of its extern methods, so the resolver is in place before ubrk_open is resolved.
        /// Only one resolver can be registered per assembly; a second registration throws.
        /// </summary>
        static Interop()
        {
            if (OperatingSystem.IsMacOS())
            {
                NativeLibrary.SetDllImportResolver(typeof(Interop).Assembly, static (libraryName, assembly, searchPath) =>
                {
                    // Returning zero for other names lets the runtime's default probing handle
                    // them.
                    if (libraryName != IcuLibrary)
                        return IntPtr.Zero;
                    return NativeLibrary.Load("/usr/lib/libicucore.dylib");
                });
            }
        }

        /// <summary>
        /// Value ubrk_next returns once no boundaries remain.
        /// </summary>
        public const int UBRK_DONE = -1;

        /// <summary>
        /// The locale is marshalled as a null-terminated ANSI string, and text is a pointer to
        /// UTF-16 data. A null result arrives as an invalid handle rather than a null reference.
        /// </summary>
        [DllImport(IcuLibrary, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern UBreakIteratorSafeHandle ubrk_open(
            UBreakIteratorType type,
            [MarshalAs(UnmanagedType.LPStr)] string locale,
            nint text,
            int length,
            out UErrorCode status);

        [DllImport(IcuLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ubrk_next(UBreakIteratorSafeHandle handle);

        /// <summary>
        /// Reports the status of the rule that produced the most recent boundary; the enumeration
        /// compares it only against UBRK_WORD_NONE.
        /// </summary>
        [DllImport(IcuLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ubrk_getRuleStatus(UBreakIteratorSafeHandle handle);

        /// <summary>
        /// Takes the raw pointer because it is called from ReleaseHandle, where only the raw handle
        /// field is available.
        /// </summary>
        [DllImport(IcuLibrary, CallingConvention = CallingConvention.Cdecl)]
        public static extern void ubrk_close(nint handle);

        /// <summary>
        /// Negative values are warnings, zero is success, and positive values are errors. Several
        /// names share a value as range markers or aliases, so the enumeration relies only on
        /// comparing against U_ZERO_ERROR.
        /// </summary>
        public enum UErrorCode
        {
            U_USING_FALLBACK_WARNING = -128,
            U_ERROR_WARNING_START = -128,
            U_USING_DEFAULT_WARNING = -127,
            U_SAFECLONE_ALLOCATED_WARNING = -126,
            U_STATE_OLD_WARNING = -125,
            U_STRING_NOT_TERMINATED_WARNING = -124,
            U_SORT_KEY_TOO_SHORT_WARNING = -123,
            U_AMBIGUOUS_ALIAS_WARNING = -122,
            U_DIFFERENT_UCA_VERSION = -121,
            U_PLUGIN_CHANGED_LEVEL_WARNING = -120,
            U_ERROR_WARNING_LIMIT = -119,
            U_ZERO_ERROR = 0,
            U_ILLEGAL_ARGUMENT_ERROR = 1,
            U_MISSING_RESOURCE_ERROR = 2,
            U_INVALID_FORMAT_ERROR = 3,
            U_FILE_ACCESS_ERROR = 4,
            U_INTERNAL_PROGRAM_ERROR = 5,
            U_MESSAGE_PARSE_ERROR = 6,
            U_MEMORY_ALLOCATION_ERROR = 7,
            U_INDEX_OUTOFBOUNDS_ERROR = 8,
            U_PARSE_ERROR = 9,
            U_INVALID_CHAR_FOUND = 10,
            U_TRUNCATED_CHAR_FOUND = 11,
            U_ILLEGAL_CHAR_FOUND = 12,
            U_INVALID_TABLE_FORMAT = 13,
            U_INVALID_TABLE_FILE = 14,
            U_BUFFER_OVERFLOW_ERROR = 15,
            U_UNSUPPORTED_ERROR = 16,
            U_RESOURCE_TYPE_MISMATCH = 17,
            U_ILLEGAL_ESCAPE_SEQUENCE = 18,
            U_UNSUPPORTED_ESCAPE_SEQUENCE = 19,
            U_NO_SPACE_AVAILABLE = 20,
            U_CE_NOT_FOUND_ERROR = 21,
            U_PRIMARY_TOO_LONG_ERROR = 22,
            U_STATE_TOO_OLD_ERROR = 23,
            U_TOO_MANY_ALIASES_ERROR = 24,
            U_ENUM_OUT_OF_SYNC_ERROR = 25,
            U_INVARIANT_CONVERSION_ERROR = 26,
            U_INVALID_STATE_ERROR = 27,
            U_COLLATOR_VERSION_MISMATCH = 28,
            U_USELESS_COLLATOR_ERROR = 29,
            U_NO_WRITE_PERMISSION = 30,
            U_STANDARD_ERROR_LIMIT = 31,
            U_BAD_VARIABLE_DEFINITION = 0x10000,
            U_PARSE_ERROR_START = 0x10000,
            U_MALFORMED_RULE = 0x10001,
            U_MALFORMED_SET = 0x10002,
            U_MALFORMED_SYMBOL_REFERENCE = 0x10003,
            U_MALFORMED_UNICODE_ESCAPE = 0x10004,
            U_MALFORMED_VARIABLE_DEFINITION = 0x10005,
            U_MALFORMED_VARIABLE_REFERENCE = 0x10006,
            U_MISMATCHED_SEGMENT_DELIMITERS = 0x10007,
            U_MISPLACED_ANCHOR_START = 0x10008,
            U_MISPLACED_CURSOR_OFFSET = 0x10009,
            U_MISPLACED_QUANTIFIER = 0x1000a,
            U_MISSING_OPERATOR = 0x1000b,
            U_MISSING_SEGMENT_CLOSE = 0x1000c,
            U_MULTIPLE_ANTE_CONTEXTS = 0x1000d,
            U_MULTIPLE_CURSORS = 0x1000e,
            U_MULTIPLE_POST_CONTEXTS = 0x1000f,
            U_TRAILING_BACKSLASH = 0x10010,
            U_UNDEFINED_SEGMENT_REFERENCE = 0x10011,
            U_UNDEFINED_VARIABLE = 0x10012,
            U_UNQUOTED_SPECIAL = 0x10013,
            U_UNTERMINATED_QUOTE = 0x10014,
            U_RULE_MASK_ERROR = 0x10015,
            U_MISPLACED_COMPOUND_FILTER = 0x10016,
            U_MULTIPLE_COMPOUND_FILTERS = 0x10017,
            U_INVALID_RBT_SYNTAX = 0x10018,
            U_INVALID_PROPERTY_PATTERN = 0x10019,
            U_MALFORMED_PRAGMA = 0x1001a,
            U_UNCLOSED_SEGMENT = 0x1001b,
            U_ILLEGAL_CHAR_IN_SEGMENT = 0x1001c,
            U_VARIABLE_RANGE_EXHAUSTED = 0x1001d,
            U_VARIABLE_RANGE_OVERLAP = 0x1001e,
            U_ILLEGAL_CHARACTER = 0x1001f,
            U_INTERNAL_TRANSLITERATOR_ERROR = 0x10020,
            U_INVALID_ID = 0x10021,
            U_INVALID_FUNCTION = 0x10022,
            U_PARSE_ERROR_LIMIT = 0x10023,
            U_UNEXPECTED_TOKEN = 0x10100,
            U_FMT_PARSE_ERROR_START = 0x10100,
            U_MULTIPLE_DECIMAL_SEPARATORS = 0x10101,
            U_MULTIPLE_DECIMAL_SEPERATORS = 0x10101,
            U_MULTIPLE_EXPONENTIAL_SYMBOLS = 0x10102,
            U_MALFORMED_EXPONENTIAL_PATTERN = 0x10103,
            U_MULTIPLE_PERCENT_SYMBOLS = 0x10104,
            U_MULTIPLE_PERMILL_SYMBOLS = 0x10105,
            U_MULTIPLE_PAD_SPECIFIERS = 0x10106,
            U_PATTERN_SYNTAX_ERROR = 0x10107,
            U_ILLEGAL_PAD_POSITION = 0x10108,
            U_UNMATCHED_BRACES = 0x10109,
            U_UNSUPPORTED_PROPERTY = 0x1010a,
            U_UNSUPPORTED_ATTRIBUTE = 0x1010b,
            U_ARGUMENT_TYPE_MISMATCH = 0x1010c,
            U_DUPLICATE_KEYWORD = 0x1010d,
            U_UNDEFINED_KEYWORD = 0x1010e,
            U_DEFAULT_KEYWORD_MISSING = 0x1010f,
            U_FMT_PARSE_ERROR_LIMIT = 0x10110,
            U_BRK_INTERNAL_ERROR = 0x10200,
            U_BRK_ERROR_START = 0x10200,
            U_BRK_HEX_DIGITS_EXPECTED = 0x10201,
            U_BRK_SEMICOLON_EXPECTED = 0x10202,
            U_BRK_RULE_SYNTAX = 0x10203,
            U_BRK_UNCLOSED_SET = 0x10204,
            U_BRK_ASSIGN_ERROR = 0x10205,
            U_BRK_VARIABLE_REDFINITION = 0x10206,
            U_BRK_MISMATCHED_PAREN = 0x10207,
            U_BRK_NEW_LINE_IN_QUOTED_STRING = 0x10208,
            U_BRK_UNDEFINED_VARIABLE = 0x10209,
            U_BRK_INIT_ERROR = 0x1020a,
            U_BRK_RULE_EMPTY_SET = 0x1020b,
            U_BRK_UNRECOGNIZED_OPTION = 0x1020c,
            U_BRK_MALFORMED_RULE_TAG = 0x1020d,
            U_BRK_ERROR_LIMIT = 0x1020e,
            U_REGEX_INTERNAL_ERROR = 0x10300,
            U_REGEX_ERROR_START = 0x10300,
            U_REGEX_RULE_SYNTAX = 0x10301,
            U_REGEX_INVALID_STATE = 0x10302,
            U_REGEX_BAD_ESCAPE_SEQUENCE = 0x10303,
            U_REGEX_PROPERTY_SYNTAX = 0x10304,
            U_REGEX_UNIMPLEMENTED = 0x10305,
            U_REGEX_MISMATCHED_PAREN = 0x10306,
            U_REGEX_NUMBER_TOO_BIG = 0x10307,
            U_REGEX_BAD_INTERVAL = 0x10308,
            U_REGEX_MAX_LT_MIN = 0x10309,
            U_REGEX_INVALID_BACK_REF = 0x1030a,
            U_REGEX_INVALID_FLAG = 0x1030b,
            U_REGEX_LOOK_BEHIND_LIMIT = 0x1030c,
            U_REGEX_SET_CONTAINS_STRING = 0x1030d,
            U_REGEX_OCTAL_TOO_BIG = 0x1030e,
            U_REGEX_MISSING_CLOSE_BRACKET = 0x1030f,
            U_REGEX_INVALID_RANGE = 0x10310,
            U_REGEX_STACK_OVERFLOW = 0x10311,
            U_REGEX_TIME_OUT = 0x10312,
            U_REGEX_STOPPED_BY_CALLER = 0x10313,
            U_REGEX_ERROR_LIMIT = 0x10314,
            U_IDNA_PROHIBITED_ERROR = 0x10400,
            U_IDNA_ERROR_START = 0x10400,
            U_IDNA_UNASSIGNED_ERROR = 0x10401,
            U_IDNA_CHECK_BIDI_ERROR = 0x10402,
            U_IDNA_STD3_ASCII_RULES_ERROR = 0x10403,
            U_IDNA_ACE_PREFIX_ERROR = 0x10404,
            U_IDNA_VERIFICATION_ERROR = 0x10405,
            U_IDNA_LABEL_TOO_LONG_ERROR = 0x10406,
            U_IDNA_ZERO_LENGTH_LABEL_ERROR = 0x10407,
            U_IDNA_DOMAIN_NAME_TOO_LONG_ERROR = 0x10408,
            U_IDNA_ERROR_LIMIT = 0x10409,
            U_STRINGPREP_PROHIBITED_ERROR = U_IDNA_PROHIBITED_ERROR,
            U_STRINGPREP_UNASSIGNED_ERROR = 0x10401,
            U_STRINGPREP_CHECK_BIDI_ERROR = 0x10402,
            U_PLUGIN_ERROR_START = 0x10500,
            U_PLUGIN_TOO_HIGH = 0x10500,
            U_PLUGIN_DIDNT_SET_LEVEL = 0x10501,
            U_PLUGIN_ERROR_LIMIT = 0x10502,
            U_ERROR_LIMIT = U_PLUGIN_ERROR_LIMIT
        }

        /// <summary>
        /// Only UBRK_WORD is used, to get word boundaries.
        /// </summary>
        public enum UBreakIteratorType
        {
            UBRK_CHARACTER = 0,
            UBRK_WORD = 1,
            UBRK_LINE = 2,
            UBRK_SENTENCE = 3,
            UBRK_TITLE = 4,
            UBRK_COUNT = 5
        }

        /// <summary>
        /// Each category covers the range from its value up to its LIMIT member, for example
        /// letters from 200 to 299.
        /// </summary>
        public enum UWordBreak
        {
            UBRK_WORD_NONE = 0,
            UBRK_WORD_NONE_LIMIT = 100,
            UBRK_WORD_NUMBER = 100,
            UBRK_WORD_NUMBER_LIMIT = 200,
            UBRK_WORD_LETTER = 200,
            UBRK_WORD_LETTER_LIMIT = 300,
            UBRK_WORD_KANA = 300,
            UBRK_WORD_KANA_LIMIT = 400,
            UBRK_WORD_IDEO = 400,
            UBRK_WORD_IDEO_LIMIT = 500,
        }

        /// <summary>
        /// Owns one open iterator; passing true as ownsHandle makes Dispose or finalization close
        /// it exactly once through ReleaseHandle.
        /// </summary>
        public class UBreakIteratorSafeHandle : SafeHandle
        {
            /// <summary>
            /// A zero pointer means ubrk_open failed, and SafeHandle does not call ReleaseHandle on
            /// an invalid handle.
            /// </summary>
            public override bool IsInvalid => handle == IntPtr.Zero;
            /// <summary>
            /// The P/Invoke marshaller needs this constructor to create the returned handle before
            /// it stores the native pointer in it.
            /// </summary>
            public UBreakIteratorSafeHandle() : base(IntPtr.Zero, true) { }

            public UBreakIteratorSafeHandle(nint handle) : base(handle, true)
            {
            }

            protected override bool ReleaseHandle()
            {
                // ubrk_close reports no status, so the release is always reported as successful.
                ubrk_close(handle);
                return true;
            }
        }
    }
}
