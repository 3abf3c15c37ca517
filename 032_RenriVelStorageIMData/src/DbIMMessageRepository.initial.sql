-- Schema of the chat message repository (RenriVel.Storage.IM.Data.DbIMMessageRepository), at its current version.
CREATE TABLE im_data.IMMessages (id INTEGER PRIMARY KEY, accountId TEXT, contactId INTEGER, iMType INTEGER, userUin TEXT, flags INTEGER, type INTEGER, time DATETIME, thread TEXT, subject TEXT, message TEXT, uniqueId TEXT, folder INTEGER, threadInfo TEXT);
CREATE INDEX im_data.idx_IMMessagesContact ON IMMessages (iMType, contactId);
CREATE INDEX im_data.idx_IMMessagesUserUin ON IMMessages (iMType, userUin);
CREATE INDEX im_data.idx_IMMessagesThread ON IMMessages (thread);
CREATE INDEX im_data.idx_IMMessagesUniqueId ON IMMessages (uniqueId);
PRAGMA im_data.user_version=1;
