-- Schema of the privacy list repository (RenriVel.Storage.IM.Data.DbPrivacyListRepository), at its current version.
CREATE TABLE privacylists.privacyLists ("id" INTEGER PRIMARY KEY, "name" TEXT, "flags" INTEGER NOT NULL DEFAULT 0);
CREATE TABLE privacylists.privacyItems ("id" INTEGER PRIMARY KEY, "privacyListId" INTEGER NOT NULL, "type" INTEGER NOT NULL DEFAULT 0, "resourceIdentifier" TEXT, "flags" INTEGER NOT NULL DEFAULT 0);
CREATE INDEX privacylists.idx_privacyItemsPrivacyListId ON privacyItems ("privacyListId");
PRAGMA privacylists.user_version=1;
