-- Schema of the widget repository (RenriVel.Storage.Widget.Data.DbWidgetRepository), at its current version.
CREATE TABLE widgets.Widgets (id INTEGER PRIMARY KEY, name TEXT, type INTEGER NOT NULL DEFAULT 0, title TEXT, properties TEXT, "column" INTEGER NOT NULL DEFAULT 0, "order" INTEGER NOT NULL DEFAULT 0, height INTEGER NOT NULL DEFAULT 0);
PRAGMA widgets.user_version=1;
