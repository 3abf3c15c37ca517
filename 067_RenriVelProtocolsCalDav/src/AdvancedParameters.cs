using System;
using System.Collections.Generic;

namespace RenriVel.Protocols.CalDav
{
	/// <summary>
	/// Per-account advanced CalDAV settings, read from "--option value" pairs in the controller and
	/// account advanced parameter lists. Unknown entries are skipped.
	/// </summary>
	internal class AdvancedParameters
	{
		public string? ClientId { get; private set; }

		public string? ClientIdType { get; private set; }

		public AdvancedParameters(IReadOnlyList<string> parameters)
		{
			for (int i = 0; i < parameters.Count; i++)
			{
				string p = parameters[i];

				if (string.IsNullOrWhiteSpace(p))
					continue;

				if (TryGetArgument("--force-client-id", out string clientId) && !string.IsNullOrWhiteSpace(clientId))
				{
					ClientId = clientId;
					i++;
				}
				else if (TryGetArgument("--force-client-id-type", out string clientIdType) && !string.IsNullOrWhiteSpace(clientIdType))
				{
					ClientIdType = clientIdType;
					i++;
				}

				bool TryGetArgument(string name, out string arg)
				{
					// The value is the next list entry, so an option in last position is ignored.
					if (p.Equals(name, StringComparison.OrdinalIgnoreCase) && i < parameters.Count - 1)
					{
						arg = parameters[i + 1];
						return true;
					}

					arg = string.Empty;
					return false;
				}
			}
		}
	}
}
