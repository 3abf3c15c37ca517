/*
 * Maps one row of a Lightning recurrence query onto a plain object whose property names follow the
 * column names. The constructor reads every column once from the reader's current row and replaces
 * database nulls with fixed defaults, so callers test for empty strings, -1 or DateTime.MinValue
 * rather than DBNull.
 */
using System;
using System.Data.SQLite;

namespace RenriVel.Importers.Thunderbird.Lightning
{
    class LiteRecurrence
    {
        public string recur_type { get; set; }
        public long recur_index { get; set; }
        public bool is_negative { get; set; }
        public string dates { get; set; }
        public DateTime end_date { get; set; }
        public long count { get; set; }
        public long interval { get; set; }
        public string second { get; set; }
        public string minute { get; set; }
        public string hour { get; set; }
        public string day { get; set; }
        public string monthday { get; set; }
        public string yearday { get; set; }
        public string weekno { get; set; }
        public string month { get; set; }
        public string setpos { get; set; }
        public LiteRecurrence(SQLiteDataReader reader)
        {
            recur_type = reader["recur_type"] is DBNull ? string.Empty : (string)reader["recur_type"];
            // Unlike the other columns, recur_index and is_negative have no null check, so a NULL
            // value here makes the cast throw.
            recur_index = (long)reader["recur_index"];
            is_negative = (bool)reader["is_negative"];
            dates = reader["dates"] is DBNull ? string.Empty : (string)reader["dates"];
            // A NULL end date becomes DateTime.MinValue; otherwise the stored Unix time goes
            // through LightningHelper.GetUnixTime with DateTime.MaxValue as its second argument.
            end_date = reader["end_date"] is DBNull ? DateTime.MinValue : LightningHelper.GetUnixTime(reader["end_date"] is DBNull ? -1 : (long)reader["end_date"], DateTime.MaxValue);
            // -1 marks a missing count, keeping it apart from a stored zero; interval follows the
            // same rule.
            count = reader["count"] is DBNull ? -1 : (long)reader["count"];
            interval = reader["interval"] is DBNull ? -1 : (long)reader["interval"];
            second = reader["second"] is DBNull ? string.Empty : (string)reader["second"];
            minute = reader["minute"] is DBNull ? string.Empty : (string)reader["minute"];
            hour = reader["hour"] is DBNull ? string.Empty : (string)reader["hour"];
            day = reader["day"] is DBNull ? string.Empty : (string)reader["day"];
            monthday = reader["monthday"] is DBNull ? string.Empty : (string)reader["monthday"];
            yearday = reader["yearday"] is DBNull ? string.Empty : (string)reader["yearday"];
            weekno = reader["weekno"] is DBNull ? string.Empty : (string)reader["weekno"];
            month = reader["month"] is DBNull ? string.Empty : (string)reader["month"];
            setpos = reader["setpos"] is DBNull ? string.Empty : (string)reader["setpos"];
        }
    }
}
