/*
 * Turns one calendar event row from a SQLiteDataReader into an object whose members carry the
 * column names. The constructor reads text columns, using an empty string for database nulls. It
 * reads numeric columns through LightningHelper with fallback values and turns the time columns
 * into DateTime values. It then reuses the same connection so LightningHelper can gather the
 * event's attachments and properties, and its recurrence when flag bit 16 is set. The reader must
 * sit on a row, and the connection must stay open until the constructor returns.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace RenriVel.Importers.Thunderbird.Lightning
{
    class LiteEvent
    {
        public string cal_id { get; set; }
        
        public string id { get; set; }
        
        public DateTime time_created { get; set; }
        
        public string title { get; set; }
        
        public long priority { get; set; }

        public string privacy { get; set; }
        
        public string ical_status { get; set; }
        
        public long flags { get; set; }

        public DateTime event_start { get; set; }

        public DateTime event_end { get; set; }

        public DateTime event_stamp { get; set; }

        public string event_start_tz { get; set; }

        public string event_end_tz { get; set; }

        public long recurrence_id { get; set; }

        public string recurrence_id_tz { get; set; }

        public DateTime alarm_last_ack { get; set; }

        /// <summary>
        /// Both collections are created by field initializers before the constructor body runs, so
        /// neither is null when passed to BuildEntities.
        /// </summary>
        public List<LiteAttachment> attachments = new List<LiteAttachment>();

        public Dictionary<string, string> properties = new Dictionary<string, string>();

        /// <summary>
        /// Stays null unless bit 16 of flags is set.
        /// </summary>
        public string recurrence;

        public LiteEvent(SQLiteConnection connection, SQLiteDataReader reader)
        {
            // cal_id and id are cast without a DBNull check, so a null in either column throws
            // InvalidCastException.
            this.cal_id = (string)reader["cal_id"];
            this.id = (string)reader["id"];
            this.event_end_tz = reader["event_end_tz"] is DBNull ? string.Empty : (string)reader["event_end_tz"];
            this.event_start_tz = reader["event_start_tz"] is DBNull ? string.Empty : (string)reader["event_start_tz"];
            this.title = reader["title"] is DBNull ? string.Empty : (string)reader["title"];
            this.privacy = reader["privacy"] is DBNull ? string.Empty : (string)reader["privacy"];
            this.ical_status = reader["ical_status"] is DBNull ? string.Empty : (string)reader["ical_status"];
            this.recurrence_id_tz = reader["recurrence_id_tz"] is DBNull ? string.Empty : (string)reader["recurrence_id_tz"];

            // The flags fallback is 0, which leaves bit 16 clear, so a returned fallback skips the
            // recurrence lookup.
            this.flags = LightningHelper.GetInt64(reader, "flags", 0);
            this.priority = LightningHelper.GetInt64(reader, "priority", -1);
            this.recurrence_id = LightningHelper.GetInt64(reader, "recurrence_id", -1);
            // Time columns are read as integers with -1 as the fallback, then passed to
            // GetUnixTime with DateTime.MinValue as its fallback.
            this.event_start = LightningHelper.GetUnixTime(LightningHelper.GetInt64(reader, "event_start", -1), DateTime.MinValue);
            this.event_end = LightningHelper.GetUnixTime(LightningHelper.GetInt64(reader, "event_end", -1), DateTime.MinValue);
            this.event_stamp = LightningHelper.GetUnixTime(LightningHelper.GetInt64(reader, "event_stamp", -1), DateTime.MinValue);
            this.time_created = LightningHelper.GetUnixTime(LightningHelper.GetInt64(reader, "time_created", -1), DateTime.MinValue);

            // DateTime.FromBinary reads the value as DateTime's own 64-bit serialization rather
            // than as a Unix time, and -1 maps to DateTime.MinValue; the column is read twice.
            this.alarm_last_ack = LightningHelper.GetInt64(reader, "alarm_last_ack", -1) == -1 ? DateTime.MinValue : DateTime.FromBinary(LightningHelper.GetInt64(reader, "alarm_last_ack", -1));

            // Passes id, recurrence_id and cal_id together with the two collections, so the
            // connection must still be open here.
            LightningHelper.BuildEntities(connection, this.id, this.recurrence_id, this.cal_id, this.attachments, this.properties);

            // 16 is a single bit: flags 18 (16 + 2) passes this test, and flags 2 does not.
            if((this.flags & 16) != 0)
            {
                this.recurrence = LightningHelper.GetRecurrenceType(connection, this.id, this.cal_id);
            }
        }
    }
}
