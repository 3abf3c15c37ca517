-- Schema of the contact repository (RenriVel.Storage.Contact.Data.DbContactRepository), at its current version.
-- Contacts, their child rows, category names and the full-text indexes live in contact_index, stored properties in contact_data.
-- A child row's "id" is its rowid, which the full-text index rows of that child share (kept in step by the triggers below).
CREATE TABLE contact_index.ContactItems ("id" INTEGER PRIMARY KEY, "uniqueId", "versionId", "syncFlags" INTEGER NOT NULL DEFAULT 0, "folder" INTEGER NOT NULL DEFAULT 0, "syncFolder" INTEGER NOT NULL DEFAULT 0, "type" INTEGER NOT NULL DEFAULT 0, "flags" INTEGER NOT NULL DEFAULT 0, "gender" INTEGER NOT NULL DEFAULT 0, "birthday" INTEGER, "salutation" TEXT, "firstName" TEXT, "middleName" TEXT, "lastName" TEXT, "suffix" TEXT, "displayName" TEXT, "nickName" TEXT, "initials" TEXT, "fileAs" TEXT, "listSubscribe" TEXT, "listUnsubscribe" TEXT, "listHelp" TEXT, "comment" TEXT, "description" TEXT, "organization" TEXT, "title" TEXT, "prefix" TEXT, "assistantsName" TEXT, "assistantsPhone" TEXT, "managersName" TEXT, "managersPhone" TEXT, "referredBy" TEXT, "spouse" TEXT, "children" TEXT, "anniversary" INTEGER, "hobbies" TEXT, "department" TEXT, "created" INTEGER, "updated" INTEGER, "profession" TEXT, "office" TEXT, "bankAccount" TEXT, "userPreferenceMessage" TEXT, "userPreferenceCall" TEXT, "userPreferenceVideo" TEXT, "userPreferenceMail" TEXT, "class" TEXT, "componentUid" TEXT, "avatarHash" TEXT, "birthdayDay" INTEGER, "anniversaryDay" INTEGER, "lastSend" INTEGER, "sendCount" INTEGER NOT NULL DEFAULT 0);
CREATE INDEX contact_index.idx_ContactItemsFolder ON ContactItems ("folder");
CREATE INDEX contact_index.idx_ContactItemsComponentUid ON ContactItems ("componentUid");
CREATE TABLE contact_index.ContactCategoryNames ("id" INTEGER NOT NULL, "categoryName" TEXT NOT NULL);
CREATE INDEX contact_index.idx_ContactCategoryNamesId ON ContactCategoryNames ("id");
CREATE TABLE contact_index.ContactEmails ("id" INTEGER PRIMARY KEY, "parentId" INTEGER NOT NULL, "email" TEXT, "displayName" TEXT, "purpose" TEXT, "description" TEXT, "isPrimary" INTEGER NOT NULL DEFAULT 0);
CREATE INDEX contact_index.idx_ContactEmailsParentId ON ContactEmails ("parentId");
CREATE TABLE contact_index.ContactHomepages ("id" INTEGER PRIMARY KEY, "parentId" INTEGER NOT NULL, "url" TEXT, "purpose" TEXT, "description" TEXT);
CREATE INDEX contact_index.idx_ContactHomepagesParentId ON ContactHomepages ("parentId");
CREATE TABLE contact_index.ContactTelephones ("id" INTEGER PRIMARY KEY, "parentId" INTEGER NOT NULL, "prefix" TEXT, "telephone" TEXT, "suffix" TEXT, "purpose" TEXT, "description" TEXT, "isPrimary" INTEGER NOT NULL DEFAULT 0);
CREATE INDEX contact_index.idx_ContactTelephonesParentId ON ContactTelephones ("parentId");
CREATE TABLE contact_index.ContactAddresses ("id" INTEGER PRIMARY KEY, "parentId" INTEGER NOT NULL, "mailingName" TEXT, "street" TEXT, "city" TEXT, "county" TEXT, "country" TEXT, "zip" TEXT, "purpose" TEXT, "description" TEXT, "geo" TEXT, "isPrimary" INTEGER NOT NULL DEFAULT 0);
CREATE INDEX contact_index.idx_ContactAddressesParentId ON ContactAddresses ("parentId");
CREATE TABLE contact_index.ContactIM ("id" INTEGER PRIMARY KEY, "parentId" INTEGER NOT NULL, "displayName" TEXT, "imType" INTEGER NOT NULL DEFAULT 0, "uin" TEXT, "uri" TEXT, "specificUin" TEXT, "purpose" TEXT, "description" TEXT, "group" TEXT, "contactType" INTEGER NOT NULL DEFAULT 0, "lastMessage" TEXT, "lastRead" TEXT, "subscription" INTEGER NOT NULL DEFAULT 0, "unreadCount" INTEGER NOT NULL DEFAULT 0, "timeZone" TEXT, "creator" TEXT, "visibility" INTEGER NOT NULL DEFAULT 0, "flags" INTEGER NOT NULL DEFAULT 0, "permissions" INTEGER NOT NULL DEFAULT 0);
CREATE INDEX contact_index.idx_ContactIMParentId ON ContactIM ("parentId");
CREATE TABLE contact_index.ContactLanguages ("id" INTEGER PRIMARY KEY, "parentId" INTEGER NOT NULL, "languageName" TEXT);
CREATE INDEX contact_index.idx_ContactLanguagesParentId ON ContactLanguages ("parentId");
CREATE TABLE contact_index.ContactKeys ("id" INTEGER PRIMARY KEY, "parentId" INTEGER NOT NULL, "purpose" TEXT, "preference" INTEGER NOT NULL DEFAULT 0, "mediaType" TEXT, "address" TEXT, "content" BLOB);
CREATE INDEX contact_index.idx_ContactKeysParentId ON ContactKeys ("parentId");
CREATE VIRTUAL TABLE contact_index.NameIndex USING fts5(firstName, middleName, lastName, displayName, nickName, prefix, fileAs, organization, title);
CREATE VIRTUAL TABLE contact_index.CommentIndex USING fts5(plainTextComment);
CREATE VIRTUAL TABLE contact_index.ContactEmailIndex USING fts5(email, displayName);
CREATE VIRTUAL TABLE contact_index.ContactAddressIndex USING fts5(mailingName, street, city, county, country, zip);
CREATE VIRTUAL TABLE contact_index.ContactIMIndex USING fts5(displayName, uin, specificUin);
CREATE TRIGGER contact_index.trg_ContactEmailsInsert AFTER INSERT ON ContactEmails BEGIN INSERT INTO ContactEmailIndex (rowid, email, displayName) VALUES (new.id, new.email, new.displayName); END;
CREATE TRIGGER contact_index.trg_ContactEmailsDelete AFTER DELETE ON ContactEmails BEGIN DELETE FROM ContactEmailIndex WHERE rowid = old.id; END;
CREATE TRIGGER contact_index.trg_ContactAddressesInsert AFTER INSERT ON ContactAddresses BEGIN INSERT INTO ContactAddressIndex (rowid, mailingName, street, city, county, country, zip) VALUES (new.id, new.mailingName, new.street, new.city, new.county, new.country, new.zip); END;
CREATE TRIGGER contact_index.trg_ContactAddressesDelete AFTER DELETE ON ContactAddresses BEGIN DELETE FROM ContactAddressIndex WHERE rowid = old.id; END;
CREATE TRIGGER contact_index.trg_ContactIMInsert AFTER INSERT ON ContactIM BEGIN INSERT INTO ContactIMIndex (rowid, displayName, uin, specificUin) VALUES (new.id, new.displayName, new.uin, new.specificUin); END;
CREATE TRIGGER contact_index.trg_ContactIMDelete AFTER DELETE ON ContactIM BEGIN DELETE FROM ContactIMIndex WHERE rowid = old.id; END;
-- Contacts never uploaded (no unique id) and marked as deleted (ItemFlags.Deleted, 0x10000).
CREATE VIEW contact_index.NonUploadedAndMarkedForDeleteContactItems AS SELECT "id" FROM ContactItems WHERE "uniqueId" IS NULL AND ("flags" & 65536) <> 0;
CREATE TABLE contact_data.ContactItemContents ("id" INTEGER NOT NULL, "propertyName" TEXT NOT NULL, "propertyId" TEXT NOT NULL, "properties" BLOB);
CREATE INDEX contact_data.idx_ContactItemContentsId ON ContactItemContents ("id");
PRAGMA contact_index.user_version=18;
