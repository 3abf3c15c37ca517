/*
 * Hands out one GUID string per numeric id, creating a random one the first time an id is
 * requested.
 */
using System.Collections.Generic;

namespace RenriVel.Import.Version6
{
	internal class IdToGuidMap
	{
		private readonly Dictionary<ulong, string> map = new Dictionary<ulong, string>();

		public string GetGuid(ulong id)
		{
			if (!this.map.TryGetValue(id, out string guid))
			{
				guid = System.Guid.NewGuid().ToString();
				this.map[id] = guid;
			}

			return guid;
		}

		public void AddIdGuidPair(ulong id, string guid)
		{
			// An id that already has a GUID keeps it, and the new pair is dropped.
			if (!this.map.ContainsKey(id))
			{
				this.map.Add(id, guid);
			}
		}
	}
}
