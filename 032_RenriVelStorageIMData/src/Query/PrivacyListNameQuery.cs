namespace RenriVel.Storage.Query
{
	/// <summary>
	/// Matches the privacy lists of the given name.
	/// </summary>
	public class PrivacyListNameQuery : FieldQuery<string>
	{
		public PrivacyListNameQuery(string name) : base("name", name)
		{
		}
	}
}
