-- Schema of the mail repository (RenriVel.Storage.Mail.Data.DbMailRepository), at its current version.
CREATE TABLE mail.Mails (id INTEGER PRIMARY KEY, folder INTEGER NOT NULL DEFAULT 0, uniqueId, versionId, syncFlags INTEGER NOT NULL DEFAULT 0, syncFolder INTEGER NOT NULL DEFAULT 0, flags INTEGER NOT NULL DEFAULT 0, size INTEGER NOT NULL DEFAULT 0, operationsPerformed INTEGER NOT NULL DEFAULT 0, editTime INTEGER NOT NULL DEFAULT 0, account TEXT, date INTEGER NOT NULL DEFAULT 0, receivedDate INTEGER NOT NULL DEFAULT 0, replyDate INTEGER NOT NULL DEFAULT 0, forwardDate INTEGER NOT NULL DEFAULT 0, downloadState INTEGER NOT NULL DEFAULT 0, conversationId TEXT, sendAfter INTEGER NOT NULL DEFAULT 0, showAfterDate INTEGER NOT NULL DEFAULT 0, classification INTEGER NOT NULL DEFAULT 0, subject TEXT NOT NULL DEFAULT '', "from" TEXT, sender TEXT, replyTo TEXT, "to" TEXT, cc TEXT, bcc TEXT, inReplyTo TEXT, "references" TEXT, messageId TEXT, importance INTEGER NOT NULL DEFAULT 0, lastMarkAsRead INTEGER NOT NULL DEFAULT 0, notes TEXT, hasServerTags INTEGER NOT NULL DEFAULT 0);
CREATE INDEX mail.idx_MailsFolder ON Mails (folder);
CREATE INDEX mail.idx_MailsConversationId ON Mails (conversationId);
CREATE INDEX mail.idx_MailsMessageId ON Mails (messageId);
CREATE TABLE mail.MimeParts (id INTEGER PRIMARY KEY, messageId INTEGER NOT NULL, partName TEXT NOT NULL, contentType TEXT, contentId TEXT, contentDescription TEXT, contentTransferEncoding INTEGER NOT NULL DEFAULT 0, contentMD5 TEXT, contentDisposition TEXT, contentLanguage TEXT, contentLocation TEXT, synchronizationKey TEXT, contentIsEncoded INTEGER NOT NULL DEFAULT 0, contentLength INTEGER NOT NULL DEFAULT 0, isHeaderDownloaded INTEGER NOT NULL DEFAULT 0, isContentDownloaded INTEGER NOT NULL DEFAULT 0, header BLOB, content BLOB);
CREATE INDEX mail.idx_MimePartsMessageId ON MimeParts (messageId, partName);
CREATE TABLE mail.MailCategoryNames (id INTEGER NOT NULL, categoryName TEXT NOT NULL);
CREATE INDEX mail.idx_MailCategoryNamesId ON MailCategoryNames (id);
CREATE TABLE mail.ReplyNotifications (messageId TEXT PRIMARY KEY, notifyWhenReplied INTEGER, notifyWhenNotReplied INTEGER);
PRAGMA mail.user_version=1;
