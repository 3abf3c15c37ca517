-- Schema of the folder repository (RenriVel.Storage.Data.DbFolderRepository), at its current version.
CREATE TABLE folders.Folders (id INTEGER PRIMARY KEY, parentFolderId INTEGER NOT NULL DEFAULT 0, name TEXT NOT NULL DEFAULT '', delimiter TEXT, path TEXT NOT NULL DEFAULT '', folderFlags INTEGER NOT NULL DEFAULT 0, uniqueId, versionId, syncFlags INTEGER NOT NULL DEFAULT 0, syncFolder INTEGER NOT NULL DEFAULT 0, contentVersionId, displayName TEXT, color INTEGER);
CREATE INDEX folders.idx_FoldersParentFolderId ON Folders (parentFolderId);
CREATE TABLE folders.FolderAttributes (parentId INTEGER NOT NULL, name TEXT NOT NULL, value);
CREATE INDEX folders.idx_FolderAttributesParentId ON FolderAttributes (parentId);
PRAGMA folders.user_version=13;
