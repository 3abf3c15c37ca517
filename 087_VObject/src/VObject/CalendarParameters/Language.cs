/*
 * Parameter named LANGUAGE carrying an unchecked string value, with implicit string conversions in
 * both directions that map null to null.
 */
namespace VObject.CalendarParameters
{
	public class Language : Parameter
	{
		private string value;

		public Language(string value) : base("LANGUAGE")
		{
			this.value = value;
		}

		public static implicit operator Language(string value)
		{
			return value != null ? new Language(value) : null;
		}

		public static implicit operator string(Language language)
		{
			return language != null ? language.Value : null;
		}

		public override string Value
		{
			get { return value; }
		}
	}
}
