/*
 * Holds shared separator and escape characters, and arrays of them for IndexOfAny-style searches;
 * (char)0x5C is the backslash.
 */
#region Using Directives

#endregion
namespace RenriVel.VObject;
internal static class Consts
{
	#region Public Fields
	public const char COMMA_CHAR=',';
	public const char SEMI_COLON_CHAR=';';
	public const char BACK_SLASH_CHAR='\\';
	public static readonly char[] SPECIAL_CHARS_BACKSLASH={(char)0x5C};
	public static readonly char[] SPECIAL_CHARS_BACKSLASH_COMMA=
	{
		(char)0x5C,
		','
	};
	public static readonly char[] SPECIAL_CHARS_BACKSLASH_SEMICOLON=
	{
		(char)0x5C,
		';'
	};
	#endregion
}
