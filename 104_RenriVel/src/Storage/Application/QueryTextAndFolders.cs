using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Storage.Application
{
	/// <summary>
	/// The definition of a search folder: the search text and the folders searched, with whether
	/// archive, trash/spam and internal folders are included. Compared by value.
	/// </summary>
	public class QueryTextAndFolders : IEquatable<QueryTextAndFolders>
	{
		public QueryTextAndFolders(string text, IEnumerable<Folder> folders, bool includeArchive, bool includeTrashAndSpam = false, bool includeInternal = false)
		{
			Text = text;
			Folders = folders?.ToList().AsReadOnly();
			IncludeArchive = includeArchive;
			IncludeTrashAndSpam = includeTrashAndSpam;
			IncludeInternal = includeInternal;
		}

		/// <summary>The search text, null or empty for every item of the folders.</summary>
		public string Text { get; }

		/// <summary>The folders searched, null for every folder.</summary>
		public IReadOnlyList<Folder> Folders { get; }

		public bool IncludeArchive { get; }

		public bool IncludeTrashAndSpam { get; }

		public bool IncludeInternal { get; }

		/// <summary>The configuration id of the account searched as "current account", null when the folders are the scope.</summary>
		public string CurrentAccountConfigurationId { get; set; }

		public bool IsCurrentAccountScope => CurrentAccountConfigurationId != null;

		public bool Equals(QueryTextAndFolders other)
		{
			if (other is null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return string.Equals(Text ?? string.Empty, other.Text ?? string.Empty, StringComparison.Ordinal)
				&& IncludeArchive == other.IncludeArchive
				&& IncludeTrashAndSpam == other.IncludeTrashAndSpam
				&& IncludeInternal == other.IncludeInternal
				&& (Folders == null ? other.Folders == null : other.Folders != null && Folders.SequenceEqual(other.Folders));
		}

		public override bool Equals(object obj) => Equals(obj as QueryTextAndFolders);

		public override int GetHashCode()
		{
			int hash = (Text ?? string.Empty).GetHashCode();
			hash = hash * 31 + (IncludeArchive ? 1 : 0);
			hash = hash * 31 + (IncludeTrashAndSpam ? 1 : 0);
			hash = hash * 31 + (IncludeInternal ? 1 : 0);
			if (Folders != null)
				foreach (var folder in Folders)
					hash = hash * 31 + (folder?.GetHashCode() ?? 0);
			return hash;
		}
	}
}
