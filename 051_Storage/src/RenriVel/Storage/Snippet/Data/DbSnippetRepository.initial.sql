-- Schema of the snippet repository (RenriVel.Storage.Snippet.Data.DbSnippetRepository), at its current version.
CREATE TABLE snippets.Snippets (id INTEGER PRIMARY KEY, uniqueId TEXT, type INTEGER NOT NULL DEFAULT 0, name TEXT NOT NULL DEFAULT '', priority INTEGER NOT NULL DEFAULT 0, allowEdit INTEGER NOT NULL DEFAULT 0, body TEXT, styles TEXT, account TEXT, alias TEXT, serverId TEXT, version, emSyncPayloadFormatVersion INTEGER, isModifiedOnClient INTEGER, dataSource INTEGER);
PRAGMA snippets.user_version=6;
