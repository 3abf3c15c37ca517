-- Schema of the category repository (RenriVel.Storage.Category.Data.DbCategoryRepository), at its current version.
CREATE TABLE categories.Categories (id INTEGER PRIMARY KEY, uniqueId, name TEXT NOT NULL DEFAULT '', color INTEGER NOT NULL DEFAULT 0, flags INTEGER NOT NULL DEFAULT 0, priority INTEGER NOT NULL DEFAULT 0, shortcut INTEGER NOT NULL DEFAULT 0);
PRAGMA categories.user_version=8;
