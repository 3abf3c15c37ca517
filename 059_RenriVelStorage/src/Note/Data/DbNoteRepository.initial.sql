-- Schema of the note repository (RenriVel.Storage.Note.Data.DbNoteRepository), at its current version.
-- Items, category names and the full-text index live in note_index, note bodies and raw vNote content in note_data.
CREATE TABLE note_index.NoteItems ("id" INTEGER PRIMARY KEY, "uniqueId", "versionId", "syncFlags" INTEGER NOT NULL DEFAULT 0, "folder" INTEGER NOT NULL DEFAULT 0, "syncFolder" INTEGER NOT NULL DEFAULT 0, "flags" INTEGER NOT NULL DEFAULT 0, "itemUid" TEXT, "title" TEXT, "class" TEXT, "created" INTEGER, "lastModified" INTEGER);
CREATE INDEX note_index.idx_NoteItemsFolder ON NoteItems ("folder");
CREATE TABLE note_index.NoteCategoryNames ("id" INTEGER NOT NULL, "categoryName" TEXT NOT NULL);
CREATE INDEX note_index.idx_NoteCategoryNamesId ON NoteCategoryNames ("id");
CREATE VIRTUAL TABLE note_index.NoteIndex USING fts5(title, body);
-- Notes never uploaded (no unique id) and marked as deleted (ItemFlags.Deleted, 0x10000).
CREATE VIEW note_index.NonUploadedAndMarkedForDeleteItems AS SELECT "id" FROM NoteItems WHERE "uniqueId" IS NULL AND ("flags" & 65536) <> 0;
CREATE TABLE note_data.NoteBody ("id" INTEGER PRIMARY KEY, "body" TEXT);
CREATE TABLE note_data.NoteContent ("id" INTEGER PRIMARY KEY, "content" BLOB);
PRAGMA note_index.user_version=4;
