-- Schema of the attachment repository (RenriVel.Storage.Attachment.Data.DbAttachmentRepository), at its current version.
CREATE TABLE attachments.Attachments (id INTEGER PRIMARY KEY, attachmentsItemId INTEGER NOT NULL, type INTEGER NOT NULL, attachmentType INTEGER, filename TEXT, size INTEGER NOT NULL DEFAULT 0, description TEXT, referenceUri TEXT, content BLOB, contentType TEXT);
CREATE INDEX attachments.idx_AttachmentsItemId ON Attachments (attachmentsItemId, type);
PRAGMA attachments.user_version=2;
