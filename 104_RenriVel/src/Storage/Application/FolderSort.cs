/*
 * Sorts folders by their Oid boxed as Int64; LocalizeFolder casts that key back to UInt64 to find
 * the folder's display path, or returns empty when no folder matches.
 */
using System;

namespace RenriVel.Storage.Application
{
	internal static class FolderSort
	{
		public static IComparable GetFolderSortKey(Folder folder)
		{
			return (Int64)folder.dataObject.Oid;
		}
		public static IComparable LocalizeFolder(IComparable id)
		{
			Folder folder = Folder.GetFolderObjectByOid((UInt64)(Int64)id);

			if (folder != null)
				return folder.DisplayPath;

			return String.Empty;
		}
	}
}
