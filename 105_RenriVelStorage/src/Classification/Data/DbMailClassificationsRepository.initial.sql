-- Schema of the mail classification rule repository (RenriVel.Storage.Classification.Data.DbMailClassificationsRepository), at its current version.
CREATE TABLE classifications.ClassificationRules (id INTEGER PRIMARY KEY, pattern TEXT NOT NULL DEFAULT '', classification INTEGER NOT NULL DEFAULT 0, source INTEGER NOT NULL DEFAULT 0);
CREATE UNIQUE INDEX classifications.idx_ClassificationRulesPatternSource ON ClassificationRules (pattern, source);
PRAGMA classifications.user_version=1;
