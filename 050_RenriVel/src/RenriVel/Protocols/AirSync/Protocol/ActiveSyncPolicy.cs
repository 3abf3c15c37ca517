using System.Xml;

namespace RenriVel.Protocols.AirSync.Protocol
{
	/// <summary>
	/// What a Provision response says, read one child of its Provision element at a time: the status, the policy key
	/// of the provisioning policy and whether the server asks for a remote wipe. A policy's own status follows the
	/// response's status, so it decides when both are present.
	/// </summary>
	internal sealed class ActiveSyncPolicy
	{
		private const string ProvisionNamespace = "Provision:";

		public int Status { get; private set; }

		public string PolicyKey { get; private set; }

		public bool RemoteWipeRequested { get; private set; }

		/// <summary>
		/// Reads the element the reader stands on (Status, Policies, RemoteWipe; any other is skipped) and leaves the
		/// reader after it.
		/// </summary>
		public void ReadFrom(XmlReader reader)
		{
			if (reader.IsStartElement("Status", ProvisionNamespace))
			{
				Status = reader.ReadElementContentAsInt();
			}
			else if (reader.IsStartElement("RemoteWipe", ProvisionNamespace))
			{
				RemoteWipeRequested = true;
				reader.Skip();
			}
			else if (reader.IsStartElement("Policies", ProvisionNamespace) && !reader.IsEmptyElement)
			{
				reader.ReadStartElement();
				while (reader.IsStartElement())
				{
					if (reader.IsStartElement("Policy", ProvisionNamespace) && !reader.IsEmptyElement)
					{
						reader.ReadStartElement();
						while (reader.IsStartElement())
						{
							if (reader.IsStartElement("Status", ProvisionNamespace))
								Status = reader.ReadElementContentAsInt();
							else if (reader.IsStartElement("PolicyKey", ProvisionNamespace))
								PolicyKey = reader.ReadElementContentAsString();
							else
								reader.Skip();
						}
						reader.ReadEndElement();
					}
					else
					{
						reader.Skip();
					}
				}
				reader.ReadEndElement();
			}
			else
			{
				reader.Skip();
			}
		}
	}
}
