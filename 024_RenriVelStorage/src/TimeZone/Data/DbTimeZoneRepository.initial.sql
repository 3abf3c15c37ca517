-- Schema of the time zone repository (RenriVel.Storage.TimeZone.Data.DbTimeZoneRepository), at its current version.
CREATE TABLE timezones.TimeZones (id INTEGER PRIMARY KEY, timeZoneHash BLOB, timeZone BLOB);
CREATE INDEX timezones.idx_TimeZonesHash ON TimeZones (timeZoneHash);
PRAGMA timezones.user_version=2;
