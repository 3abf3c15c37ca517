-- Schema of the event repository (RenriVel.Storage.Event.Data.DbEventRepository), at its current version.
-- Items, attendees, reminders, category names and the full-text index live in event_index, item properties in event_data.
CREATE TABLE event_index.EventItems ("id" INTEGER PRIMARY KEY, "flags" INTEGER NOT NULL DEFAULT 0, "type" INTEGER NOT NULL DEFAULT 0, "created" INTEGER, "start" INTEGER, "startUtc" INTEGER, "startTzId" INTEGER, "end" INTEGER, "endUtc" INTEGER, "endTzId" INTEGER, "completed" INTEGER, "summary" TEXT, "description" TEXT, "location" TEXT, "category" TEXT, "scheduleClass" TEXT, "transparency" INTEGER, "nextReminder" INTEGER, "percentComplete" INTEGER, "status" INTEGER, "folder" INTEGER NOT NULL DEFAULT 0, "parent" INTEGER NOT NULL DEFAULT 0, "recurrenceStart" INTEGER, "recurrenceDuration" INTEGER, "frequency" INTEGER, "until" INTEGER, "count" INTEGER, "interval" INTEGER, "bySecond" TEXT, "byMinute" TEXT, "byHour" TEXT, "byDay" TEXT, "byMonthDay" TEXT, "byYearDay" TEXT, "byWeekNo" TEXT, "byMonth" TEXT, "bySetPos" TEXT, "weekStart" INTEGER, "recurrenceId" INTEGER, "recurrenceIdUtc" INTEGER, "recurrenceIdTzId" INTEGER, "exceptionRecurrenceIds" TEXT, "overriddenRecurrenceIds" TEXT, "uniqueId", "versionId", "syncFlags" INTEGER NOT NULL DEFAULT 0, "syncFolder" INTEGER NOT NULL DEFAULT 0, "componentUid" TEXT, "componentSequence" INTEGER NOT NULL DEFAULT 0, "componentDtStamp" INTEGER, "organizerDisplayName" TEXT, "organizerAddress" TEXT, "organizerSentBy" TEXT, "method" TEXT, "lastModified" INTEGER, "onlineMeetingConfigurationUid" TEXT, "onlineMeetingId", "onlineMeetingUri" TEXT, "comment" TEXT);
CREATE INDEX event_index.idx_EventItemsFolder ON EventItems ("folder");
CREATE INDEX event_index.idx_EventItemsParent ON EventItems ("parent");
CREATE INDEX event_index.idx_EventItemsComponentUid ON EventItems ("componentUid");
CREATE TABLE event_data.EventItemContents ("id" INTEGER NOT NULL, "propertyName" TEXT NOT NULL, "properties" BLOB, PRIMARY KEY ("id", "propertyName"));
CREATE TABLE event_index.EventAttendees ("id" INTEGER PRIMARY KEY, "parentId" INTEGER NOT NULL, "flags" INTEGER NOT NULL DEFAULT 0, "attendeeAddress" TEXT, "displayName" TEXT, "type" TEXT, "role" TEXT, "partStatus" TEXT, "delegatedTo" TEXT, "delegatedFrom" TEXT, "sentBy" TEXT, "lastSequence" INTEGER, "lastDtStamp" INTEGER, "scheduleStatus" TEXT, "scheduleAgent" INTEGER NOT NULL DEFAULT 0);
CREATE INDEX event_index.idx_EventAttendeesParentId ON EventAttendees ("parentId");
CREATE TABLE event_index.EventReminders ("id" INTEGER PRIMARY KEY, "parentId" INTEGER NOT NULL, "type" TEXT, "reminderAdvance" INTEGER, "nextReminder" INTEGER, "action" TEXT, "description" TEXT, "acknowledged" INTEGER, "nextRemindedOccurrence" INTEGER);
CREATE INDEX event_index.idx_EventRemindersParentId ON EventReminders ("parentId");
CREATE TABLE event_index.EventCategoryNames ("id" INTEGER NOT NULL, "categoryName" TEXT NOT NULL);
CREATE INDEX event_index.idx_EventCategoryNamesId ON EventCategoryNames ("id");
CREATE VIRTUAL TABLE event_index.EventIndex USING fts5(summary, plainTextDescription);
-- Items never uploaded (no unique id) and marked as deleted (ItemFlags.Deleted, 0x10000).
CREATE VIEW event_index.NonUploadedAndMarkedForDeleteEventItems AS SELECT "id" FROM EventItems WHERE "uniqueId" IS NULL AND ("flags" & 65536) <> 0;
PRAGMA event_index.user_version=14;
