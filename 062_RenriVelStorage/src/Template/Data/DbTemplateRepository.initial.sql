-- Schema of the template repository (RenriVel.Storage.Template.Data.DbTemplateRepository), at its current version:
-- the templates, their bodies (TemplateContent) and their attachments (TemplateAttachment, content read as a blob by rowid).
CREATE TABLE templates.Templates (id INTEGER PRIMARY KEY, uniqueId TEXT, name TEXT NOT NULL DEFAULT '', priority INTEGER NOT NULL DEFAULT 0, allowEdit INTEGER NOT NULL DEFAULT 0, subject TEXT, fontFamily TEXT, fontSize INTEGER NOT NULL DEFAULT 0, fontIsBold INTEGER NOT NULL DEFAULT 0, fontIsItalic INTEGER NOT NULL DEFAULT 0, textColor INTEGER, backgroundColor INTEGER, backgroundImage TEXT, addr_to TEXT, addr_cc TEXT, addr_bcc TEXT, version, emSyncPayloadFormatVersion INTEGER, isModifiedOnClient INTEGER, dataSource INTEGER);
CREATE TABLE templates.TemplateContent (parentId INTEGER PRIMARY KEY, body TEXT, styles TEXT);
CREATE TABLE templates.TemplateAttachment (id INTEGER PRIMARY KEY, parentId INTEGER NOT NULL, FileName TEXT, Size INTEGER NOT NULL DEFAULT 0, Content BLOB, contentId TEXT, contentType TEXT);
CREATE INDEX templates.TemplateAttachment_parentId ON TemplateAttachment (parentId);
PRAGMA templates.user_version=9;
