using System.Collections.Generic;
using RenriVel.Utils;

namespace RenriVel.Imap.Base {
	/// <summary>
	/// Used for the notification of ACL.
	/// </summary>
	public sealed class AclNotification : Notification {
		private readonly string name;
		private readonly IDictionary<string, string> rightsMap;

		/// <summary>
		/// The folder name stored in the notification.
		/// </summary>
		public string Name {
			get { return name; }
		}

		/// <summary>
		/// The rights held in the notification.
		/// </summary>
		public IDictionary<string, string> RightsMap {
			get { return rightsMap; }
		}

		/// <summary>
		/// Creates a new ACL notification.
		/// </summary>
		/// <param name="line">The current line being read.</param>
		/// <param name="reader">The reader to use.</param>
		public AclNotification(string line, UnbufferedTextReader reader) : base("ACL") {
			// Reads the folder name, then identifier and rights pairs until the line ends. Each
			// index++ steps over the single separator between fields. A repeated identifier makes
			// Dictionary.Add throw ArgumentException.
			int index = 0;
			rightsMap = new Dictionary<string, string>();

			name = FolderNameParameter.FromStream(reader, ref line, ref index);
			while (index < line.Length) {
				index++;
				string identifier = FolderNameParameter.FromStream(reader, ref line, ref index);
				index++;
				string rights = FolderNameParameter.FromStream(reader, ref line, ref index);
				rightsMap.Add(identifier, rights);
			}
		}
	}
}
