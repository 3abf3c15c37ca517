using System.Collections.Generic;

namespace RenriVel.Import
{
	/// <summary>
	/// An importer that reads folders macOS guards with full disk access.
	/// </summary>
	public interface IImporterWithFullDiskAccess
	{
		/// <summary>The folders to try reading to learn whether access is granted.</summary>
		IEnumerable<string> GetDirectoryPathsForTestingAccessRights();
	}
}
