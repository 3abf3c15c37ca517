/*
 * Caches, under one lock, a two-way map between special folder types and folders, plus a set of
 * folders recorded as having no special type. The two Set overloads add or clear entries, and they
 * never store a folder that has a RestrictionQuery. Both TryGet lookups drop an entry whose folder
 * is flagged NonExistent and report a miss, so stale folders are purged only when read.
 */
using RenriVel.Storage.Application;
using FolderFlags = RenriVel.Storage.FolderFlags;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.Imap
{
    internal class SpecialFoldersCache
    {
        /// <summary>
        /// Returns the folder it was given, even when nothing was stored. An Undefined type moves
        /// the folder into the ordinary-folder set and drops its reverse entry. A null folder
        /// clears whatever folder the type mapped to, in both directions.
        /// </summary>
        public Folder Set(SpecialFolderType type, Folder folder)
        {
            using (_lock.EnterScope())
            {
                if (folder is not null)
                {
                    if (folder.RestrictionQuery is null)
                    {
                        if (type is not SpecialFolderType.Undefined)
                        {
                            specialTypeToFolder[type] = folder;
                            folderToSpecialType[folder] = type;
                        }
                        else
                        {
                            mundaneFolders.Add(folder);
                            folderToSpecialType.Remove(folder);
                        }
                    }

                    return folder;
                }

                // For a null folder, Undefined has no mapping to clear, so it is skipped.
                if (type is not SpecialFolderType.Undefined && specialTypeToFolder
                    .Remove(type, out Folder? removedFolder))
                {
                    folderToSpecialType.Remove(removedFolder);
                }
            }

            return folder;
        }

        /// <summary>
        /// Returns the type it was given. For a special type, it maps the type to the folder and
        /// removes the folder from the ordinary set; a null folder clears that type instead. For
        /// Undefined with a folder, it removes both map entries for the folder and records it as
        /// ordinary. For Undefined with a null folder, it does nothing.
        /// </summary>
        public SpecialFolderType Set(Folder folder, SpecialFolderType type)
        {
            if (type is not SpecialFolderType.Undefined)
            {
                using (_lock.EnterScope())
                {
                    if (folder is not null)
                    {
                        if (folder.RestrictionQuery is null)
                        {
                            specialTypeToFolder[type] = folder;
                            folderToSpecialType[folder] = type;
                            mundaneFolders.Remove(folder);
                        }
                    }
                    else if (specialTypeToFolder.Remove(type, out Folder? removedFolder))
                    {
                        folderToSpecialType.Remove(removedFolder);
                    }
                }
            }
            else if (folder is not null)
            {
                using (_lock.EnterScope())
                {
                    if (folder.RestrictionQuery is null)
                    {
                        // The removed type is needed to delete the matching forward entry, so the
                        // two maps stay in step.
                        if (folderToSpecialType.Remove(
                            folder,
                            out SpecialFolderType removedType))
                        {
                            specialTypeToFolder.Remove(removedType);
                        }

                        mundaneFolders.Add(folder);
                    }
                }
            }

            return type;
        }

        public bool TryGet(
            SpecialFolderType type,
            [NotNullWhen(true)]out Folder? folder)
        {
            using (_lock.EnterScope())
            {
                if (specialTypeToFolder.TryGetValue(type, out folder) &&
                    folder is not null)
                {
                    // A folder flagged NonExistent is removed from both maps and counts as a miss,
                    // so the next Set can store a live folder.
                    if ((folder.Flags & FolderFlags.NonExistent) != 0)
                    {
                        specialTypeToFolder.Remove(type);
                        folderToSpecialType.Remove(folder);

                        return false;
                    }

                    return true;
                }

                return false;
            }
        }

        public bool TryGet(Folder folder, out SpecialFolderType type)
        {
            // A filtered folder takes its special type from its root, found by following
            // FilterParent until it is null. This happens before the lock is taken.
            Folder? rootFolder = folder.FilterParent;
            if (rootFolder is not null)
            {
                return TryGet(rootFolder, out type);
            }

            using (_lock.EnterScope())
            {
                if (folderToSpecialType.TryGetValue(folder, out type))
                {
                    if ((folder.Flags & FolderFlags.NonExistent) != 0)
                    {
                        specialTypeToFolder.Remove(type);
                        folderToSpecialType.Remove(folder);

                        return false;
                    }

                    return true;
                }

                // A folder in the ordinary set is a hit with type Undefined, which differs from a
                // folder the cache has never seen.
                if (mundaneFolders.Contains(folder))
                {
                    if ((folder.Flags & FolderFlags.NonExistent) != 0)
                    {
                        mundaneFolders.Remove(folder);

                        return false;
                    }

                    type = SpecialFolderType.Undefined;
                    return true;
                }
            }

            // On a miss, the out value is -1 cast to the enum.
            type = (SpecialFolderType)(-1);
            return false;
        }

        private readonly System.Threading.Lock _lock = new();
        private readonly Dictionary<SpecialFolderType, Folder> specialTypeToFolder = [];
        private readonly Dictionary<Folder, SpecialFolderType> folderToSpecialType = [];
        /// <summary>
        /// Folders set explicitly with no special type, kept apart from the two maps.
        /// </summary>
        private readonly HashSet<Folder> mundaneFolders = [];
    }
}
