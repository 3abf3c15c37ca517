/*
 * Turns one calendar task row from a SQLiteDataReader into an object whose members carry the
 * column names. It follows the same steps as LiteEvent, with entry, due, stamp and completion
 * times in place of start and end. Null text columns become empty strings, and integer columns are
 * read through LightningHelper with -1 as the fallback. The open connection is then used to gather
 * attachments and properties, and a recurrence when flag bit 16 is set. The reader must sit on a
 * row, and the connection must stay open until the constructor returns.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace RenriVel.Importers.Thunderbird.Lightning
{
    class LiteTask
    {
        public string cal_id { get; set; }

        public string id { get; set; }

        public string title { get; set; }
        
        public string privacy { get; set; }
        
        public string ical_status { get; set; }

        public string todo_entry_tz { get; set; }

        public string todo_due_tz { get; set; }

        public string recurrence_id_tz { get; set; }

        public string todo_completed_tz { get; set; }

        public DateTime time_created { get; set; }

        public DateTime last_modified { get; set; }

        public DateTime todo_stamp { get; set; }

        public DateTime todo_completed { get; set; }

        public DateTime todo_complete { get; set; }

        public DateTime todo_entry { get; set; }

        public DateTime todo_due { get; set; }

        public long priority { get; set; }

        public long flags { get; set; }

        public long recurrence_id { get; set; }

        /// <summary>
        /// Kept as the raw integer read from the row, whereas LiteEvent converts this column to a
        /// DateTime.
        /// </summary>
        public long alarm_last_ack { get; set; }

        public List<LiteAttachment> attachments = new List<LiteAttachment>();

        public Dictionary<string, string> properties = new Dictionary<string, string>();
        /// <summary>
        /// Stays null unless bit 16 of flags passes the test at the end of the constructor.
        /// </summary>
        public string recurrence;

        public LiteTask(SQLiteConnection connection, SQLiteDataReader reader)
        {
            // Neither cal_id nor id is checked for DBNull, so a null in either column throws
            // InvalidCastException.
            this.cal_id = (string)reader["cal_id"];
            this.id = (string)reader["id"];
            this.title = reader["title"] is DBNull ? string.Empty : (string)reader["title"];
            this.privacy = reader["privacy"] is DBNull ? string.Empty : (string)reader["privacy"];
            this.ical_status = reader["ical_status"] is DBNull ? string.Empty : (string)reader["ical_status"];

            // The four time zone columns follow the same rule: a database null becomes
            // string.Empty, and any other value must already be a string.
            this.todo_entry_tz = reader["todo_entry_tz"] is DBNull ? string.Empty : (string)reader["todo_entry_tz"];
            this.todo_due_tz = reader["todo_due_tz"] is DBNull ? string.Empty : (string)reader["todo_due_tz"];
            this.recurrence_id_tz = reader["recurrence_id_tz"] is DBNull ? string.Empty : (string)reader["recurrence_id_tz"];
            this.todo_completed_tz = reader["todo_completed_tz"] is DBNull ? string.Empty : (string)reader["todo_completed_tz"];

            // Each time column is read as an integer with -1 as the fallback and converted by
            // GetUnixTime, which receives DateTime.MinValue as its fallback.
            this.time_created = LightningHelper.GetUnixTime(LightningHelper.GetInt64(reader, "time_created", -1), DateTime.MinValue);
            this.last_modified = LightningHelper.GetUnixTime(LightningHelper.GetInt64(reader, "last_modified", -1), DateTime.MinValue);

            this.todo_stamp = LightningHelper.GetUnixTime(LightningHelper.GetInt64(reader, "todo_stamp", -1), DateTime.MinValue);
            this.todo_completed = LightningHelper.GetUnixTime(LightningHelper.GetInt64(reader, "todo_completed", -1), DateTime.MinValue);
            this.todo_complete = LightningHelper.GetUnixTime(LightningHelper.GetInt64(reader, "todo_complete", -1), DateTime.MinValue);
            this.todo_entry = LightningHelper.GetUnixTime(LightningHelper.GetInt64(reader, "todo_entry", -1), DateTime.MinValue);
            this.todo_due = LightningHelper.GetUnixTime(LightningHelper.GetInt64(reader, "todo_due", -1), DateTime.MinValue);

            this.priority = LightningHelper.GetInt64(reader, "priority", -1);
            // The fallback here is -1, unlike 0 in LiteEvent; -1 has every bit set, so a returned
            // fallback also passes the bit-16 test below.
            this.flags = LightningHelper.GetInt64(reader, "flags", -1);
            this.recurrence_id = LightningHelper.GetInt64(reader, "recurrence_id", -1);
            // Stored as read, with -1 when the helper returns its fallback.
            this.alarm_last_ack = LightningHelper.GetInt64(reader, "alarm_last_ack", -1);

            // Receives the already created attachments and properties collections along with id,
            // recurrence_id and cal_id.
            LightningHelper.BuildEntities(connection, this.id, this.recurrence_id, this.cal_id, this.attachments, this.properties);

            // Tests only bit 16: flags 20 (16 + 4) passes, and flags 4 does not.
            if ((this.flags & 16) != 0)
            {
                this.recurrence = LightningHelper.GetRecurrenceType(connection, this.id, this.cal_id);
            }
        }
    }
}
