namespace RenriVel.Import
{
	/// <summary>
	/// An importer that can also import the mail rules of its source.
	/// </summary>
	public interface IImportRules
	{
		/// <summary>Whether rules are imported too.</summary>
		bool ImportRules { get; set; }

		/// <summary>Whether the source holds any rules.</summary>
		bool HasRules();
	}
}
