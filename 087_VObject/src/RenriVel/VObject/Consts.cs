#region Using Directives

#endregion
namespace RenriVel.VObject;
internal static class Consts
{
	#region Public Fields
	/// <summary>
	/// Characters that need a backslash escape in different value contexts, used as sets for
	/// IndexOfAny.
	/// </summary>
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
