using System.Collections.Generic;
using System.IO.Pipelines;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Imap.Base
{
	/// <summary>
	/// The ACL response (RFC 4314, 3.6): "* ACL mailbox identifier rights [identifier rights ...]".
	/// </summary>
	public sealed class AclNotification : Notification
	{
		private AclNotification(string name, IReadOnlyDictionary<string, string> rightsMap) : base("ACL")
		{
			Name = name;
			RightsMap = rightsMap;
		}

		/// <summary>
		/// The folder name stored in the notification.
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// The rights held in the notification, by identifier.
		/// </summary>
		public IReadOnlyDictionary<string, string> RightsMap { get; }

		internal static async ValueTask<AclNotification> ParseFromInputAsync(LineSequence line, PipeReader reader, CancellationToken cancellationToken)
		{
			var rightsMap = new Dictionary<string, string>();
			(string name, line) = await FolderNameParameter.ParseInputAsync(reader, line, cancellationToken).ConfigureAwait(false);
			line = line.TrimStart();
			while (!line.IsEmpty)
			{
				(string identifier, line) = await FolderNameParameter.ParseInputAsync(reader, line, cancellationToken).ConfigureAwait(false);
				line = line.TrimStart();
				if (line.IsEmpty)
					break;
				(string rights, line) = await FolderNameParameter.ParseInputAsync(reader, line, cancellationToken).ConfigureAwait(false);
				line = line.TrimStart();
				// A repeated identifier keeps its last rights.
				rightsMap[identifier] = rights;
			}

			return new AclNotification(name, rightsMap);
		}
	}
}
