/*
 * Maps account IDs to display names found on disk: each *.acn file gives the name of its folder as
 * the ID and its own file name as the display name. The map is rebuilt from disk at construction
 * and after a lookup miss.
 */
namespace RenriVel.Indexer.Server;

public class AccountNames
{
	private readonly IDictionary<string, string> names = new Dictionary<string, string>();
	private readonly string dbLocation;

	#region Lifetime

	public AccountNames(string dbLocation)
	{
		this.dbLocation = dbLocation;
		Rescan();
	}

	#endregion Lifetime

	#region Methods

	/// <summary>
	/// A miss triggers one full rescan, so an account added since the last scan is still found. An
	/// ID that stays unknown gets an empty string and causes another rescan on every later call.
	/// </summary>
	public string GetName(string id)
	{
		if (names.TryGetValue(id, out string? value))
			return value;
		Rescan();
		return names.TryGetValue(id, out value) ? value : string.Empty;
	}

	private void Rescan()
	{
		names.Clear();
		foreach ((string id, string name) in Scan())
			names.Add(id, name);
	}

	private IEnumerable<(string Id, string Name)> Scan() => Scan(dbLocation, true);

	/// <summary>
	/// Example: dbLocation/abc/Work.acn yields ("abc", "Work"). The options limit each search to
	/// dir and its direct subfolders.
	/// </summary>
	private static IEnumerable<(string Id, string Name)> Scan(string dir, bool nestDown)
	{
		List<(string Id, string Name)> results = [];
		var opts = new EnumerationOptions
		{
			RecurseSubdirectories = true,
			MaxRecursionDepth = 1,
		};
		foreach (string mailCollectionPath in Directory.GetFiles(dir, "*.acn", opts))
		{
			string? parentPath = Path.GetDirectoryName(mailCollectionPath);
			string name = Path.GetFileNameWithoutExtension(mailCollectionPath);
			if (parentPath is not null)
			{
				string id = Path.GetFileName(parentPath);
				results.Add((id, name));

				if (nestDown)
				{
					foreach (string collectionDirPath in Directory.GetDirectories(parentPath))
						results.AddRange(Scan(collectionDirPath, false));
				}
			}
		}
		return results;
	}

	#endregion Methods
}
