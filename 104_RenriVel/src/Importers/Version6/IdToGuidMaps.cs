/*
 * Gives each legacy numeric identifier a stable GUID string per entity kind, generating one the
 * first time an identifier is seen.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Importers.Version6
{
	/// <summary>
	/// Maps previous database identifiers to guids
	/// </summary>
	class IdToGuidMap
	{
		Dictionary<UInt64, string> map = new Dictionary<UInt64,string>();

		public string GetGuid(UInt64 id)
		{
			string guid;
			if(!map.TryGetValue(id, out guid))
			{
				// A random GUID is made only once per id; later lookups of that id in this map
				// return the stored string.
				guid = Guid.NewGuid().ToString();
				map[id] = guid;
			}
			return guid;
		}
	}
    /// <summary>
    /// Each kind has its own map, so the same numeric id under accounts and templates receives
    /// different GUIDs.
    /// </summary>
    class IdToGuidMaps
    {
		IdToGuidMap accounts = new IdToGuidMap();
		IdToGuidMap signatures = new IdToGuidMap();
		IdToGuidMap templates = new IdToGuidMap();
		IdToGuidMap securityProfiles = new IdToGuidMap();

		public IdToGuidMap Accounts
		{
			get
			{
				return accounts;
			}
		}

		public IdToGuidMap Signatures
		{
			get
			{
				return signatures;
			}
		}

		public IdToGuidMap Templates
		{
			get
			{
				return templates;
			}
		}

		public IdToGuidMap SecurityProfiles
		{
			get
			{
				return securityProfiles;
			}
		}
    }
}
