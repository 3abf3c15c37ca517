-- Schema of the rule repository (RenriVel.Storage.Rule.Data.DbRuleRepository), at its current version.
CREATE TABLE rules.Rules (id INTEGER PRIMARY KEY, name TEXT NOT NULL DEFAULT '', "order" INTEGER NOT NULL DEFAULT 0, active INTEGER NOT NULL DEFAULT 0, invocation INTEGER NOT NULL DEFAULT 0, scope INTEGER NOT NULL DEFAULT 0, type INTEGER NOT NULL DEFAULT 0, boundAccount TEXT, code TEXT NOT NULL DEFAULT '', composeRuleXml TEXT, sieveCodeVersion INTEGER);
PRAGMA rules.user_version=3;
