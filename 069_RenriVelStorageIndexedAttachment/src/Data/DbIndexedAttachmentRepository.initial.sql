-- Schema of the indexed attachment repository (RenriVel.Storage.IndexedAttachment.Data.DbIndexedAttachmentRepository), at its current version.
-- The items, thumbnails and queue live in indexed_attachment_index, the full-text indexes in indexed_attachment_fti.
CREATE TABLE indexed_attachment_index.IndexedAttachmentItems (id INTEGER PRIMARY KEY, flags INTEGER NOT NULL DEFAULT 0, name TEXT NOT NULL DEFAULT '', size INTEGER NOT NULL DEFAULT 0, outgoing INTEGER, contentType TEXT NOT NULL DEFAULT '', originalAttachmentId TEXT NOT NULL DEFAULT '', senderReceiverDisplayName TEXT, senderReceiverEmailAddress TEXT, parentItemType INTEGER NOT NULL DEFAULT 0, parentItemId INTEGER NOT NULL DEFAULT 0, parentItemSubject TEXT, parentItemDate INTEGER NOT NULL DEFAULT 0, parentItemFolderId INTEGER NOT NULL DEFAULT 0);
CREATE INDEX indexed_attachment_index.idx_IndexedAttachmentItemsParent ON IndexedAttachmentItems (parentItemId, parentItemType);
CREATE TABLE indexed_attachment_index.Thumbnails (id INTEGER PRIMARY KEY, thumbnail BLOB);
CREATE TABLE indexed_attachment_index.IndexingQueue (itemType INTEGER NOT NULL, itemId INTEGER NOT NULL, action INTEGER NOT NULL, timestamp INTEGER NOT NULL);
CREATE VIRTUAL TABLE indexed_attachment_fti.IndexedAttachmentIndex USING fts5(content);
CREATE VIRTUAL TABLE indexed_attachment_fti.FieldIndex USING fts5(displayName, address, subject, filename);
PRAGMA indexed_attachment_index.user_version=6;
