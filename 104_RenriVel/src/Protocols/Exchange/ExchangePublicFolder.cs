using System.Xml;
using System.Xml.Serialization;

namespace RenriVel.Protocols.Exchange {
	/// <summary>
	/// Class for encapsulating an Exchange public folder representation.
	/// </summary>
	internal class ExchangePublicFolder {
		/// <summary>
		/// HasChildren is nullable, with null meaning the child state is unknown, as distinct from
		/// true or false.
		/// </summary>
		public ExchangePublicFolder(string uniqueId, string displayName, bool? hasChildren) {
			this.UniqueId = uniqueId;
			this.DisplayName = displayName;
			this.HasChildren = hasChildren;
		}

		/// <summary>
		/// Gets the public folder unique Id.
		/// </summary>
		public string UniqueId { get; private set; }

		/// <summary>
		/// Gets the public folder name.
		/// </summary>
		public string DisplayName { get; private set; }

		/// <summary>
		/// Gets a boolean value indicating whether the public folder has children.
		/// </summary>
		public bool? HasChildren { get; private set; }
	}
}
