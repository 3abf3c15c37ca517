/*
 * Holds the vCard property names as string constants, each written in upper case, so parsers and
 * writers can compare a name against them once it has been upper-cased. The class is internal and
 * has no behaviour. Each value is a compile-time constant, so code that uses it embeds the text
 * directly.
 */
namespace RenriVel.VObject.CardProperties
{
	/// <summary>
	/// vCard property names (RFC 6350, RFC 2426 and the X- names the library reads).
	/// </summary>
	internal static class _Property
	{
		public const string Source = "SOURCE";
		public const string Kind = "KIND";
		public const string Xml = "XML";
		public const string Fn = "FN";
		public const string N = "N";
		public const string Nickname = "NICKNAME";
		public const string Photo = "PHOTO";
		public const string Bday = "BDAY";
		public const string Anniversary = "ANNIVERSARY";
		public const string Gender = "GENDER";
		public const string Adr = "ADR";
		public const string Tel = "TEL";
		public const string Email = "EMAIL";
		public const string Impp = "IMPP";
		public const string Lang = "LANG";
		public const string Tz = "TZ";
		public const string Geo = "GEO";
		public const string Title = "TITLE";
		public const string Role = "ROLE";
		public const string Logo = "LOGO";
		public const string Org = "ORG";
		public const string Member = "MEMBER";
		public const string Related = "RELATED";
		public const string Categories = "CATEGORIES";
		public const string Note = "NOTE";
		/// <summary>
		/// The only name here with an X- prefix; it sits alongside NOTE.
		/// </summary>
		public const string XAltNote = "X-ALT-NOTE";
		public const string ProdId = "PRODID";
		public const string Rev = "REV";
		public const string Sound = "SOUND";
		public const string Uid = "UID";
		public const string ClientPidMap = "CLIENTPIDMAP";
		public const string Url = "URL";
		public const string Version = "VERSION";
		public const string Key = "KEY";
		public const string FbUrl = "FBURL";
		public const string CalAdrUri = "CALADRURI";
		public const string CalUri = "CALURI";
		/// <summary>
		/// SORT-STRING comes from vCard 3.0. For vCard 4.0, the N property's SortAs parameter
		/// carries the sort key instead.
		/// </summary>
		public const string SortString = "SORT-STRING";
		public const string Attach = "ATTACH";
	}
}
