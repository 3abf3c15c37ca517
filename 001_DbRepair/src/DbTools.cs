using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
namespace DbRepair
{
    /// <summary>
    /// Stateless helpers; every method works only on the connections, paths or names passed in.
    /// </summary>
    public static class DbTools
    {
        /// <summary>
        /// Copy connections contents to destination connection. Destination connection must be open.
        /// </summary>
        public static void CopyDatabase(IDbConnection source, IDbConnection destination, bool forceAutoVacuum)
        {
            // Names of the tables whose rows are copied later; virtual tables are left out because
            // they are only registered in the destination schema, not filled.
            List<string> dataTables = new List<string>();
            int auto_vacuum;
            using (IDbCommand cmd = source.CreateCommand())
            {
                cmd.CommandText = "pragma auto_vacuum;";
                auto_vacuum = Convert.ToInt32(cmd.ExecuteScalar());
                if (forceAutoVacuum && auto_vacuum == 0)
                {
                    auto_vacuum = 1;
                }
                using (IDbCommand cmd2 = destination.CreateCommand())
                {
                    cmd2.CommandText = "pragma auto_vacuum=" + auto_vacuum;
                    cmd2.ExecuteNonQuery();
                }
            }
            using (IDbCommand cmd = source.CreateCommand())
            {
                cmd.CommandText = "pragma user_version;";
                using (IDbCommand cmd2 = destination.CreateCommand())
                {
                    cmd2.CommandText = "pragma user_version=" + cmd.ExecuteScalar();
                    cmd2.ExecuteNonQuery();
                }
            }
            using (IDbTransaction trans = destination.BeginTransaction())
            {
                using (IDbCommand cmd = source.CreateCommand())
                {
                    // sqlite_sequence is skipped because SQLite creates it itself when the first
                    // AUTOINCREMENT table is created, and the sqlite_ prefix is reserved for such
                    // internal tables.
                    cmd.CommandText = "SELECT name, type, sql FROM sqlite_master WHERE sql NOT NULL AND type=='table' AND name!='sqlite_sequence'";
                    using (IDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string tableName = reader.GetString(0);
                            string sql = reader.GetString(2);
                            CopyTable(source, destination, reader.GetString(0), reader.GetString(1), reader.GetString(2));
                            if (!sql.StartsWith("CREATE VIRTUAL TABLE ", StringComparison.OrdinalIgnoreCase))
                            {
                                dataTables.Add(tableName);
                            }
                        }
                    }
                }
                trans.Commit();
            }
            // Closing and reopening makes the destination read its schema again from
            // sqlite_master, including the virtual-table rows that CopyTable wrote there directly.
            destination.Close();
            destination.Open();
            using (IDbTransaction trans = destination.BeginTransaction())
            {
                using (IDbCommand cmd = source.CreateCommand())
                {
                    // Indexes and views are created before any rows are inserted, so unique
                    // indexes already reject duplicate rows during the copy. Those rows surface as
                    // Constraint errors, which CopyContents ignores.
                    cmd.CommandText = "SELECT sql FROM sqlite_master WHERE sql NOT NULL AND type IN ('index','view') AND name NOT LIKE 'sqlite_%'";
                    using (IDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            using (IDbCommand cmd2 = destination.CreateCommand())
                            {
                                cmd2.CommandText = reader.GetString(0);
                                cmd2.ExecuteNonQuery();
                            }
                        }
                    }
                }
                foreach (string name in dataTables)
                {
                    try
                    {
                        // Embedded double quotes are doubled so the table name stays one quoted
                        // identifier; for example a"b becomes "a""b".
                        CopyContents(source, destination, name, "SELECT * FROM \"" + name.Replace("\"", "\"\"") + "\"");
                    }
                    catch (SQLiteException ex)
                    {
                        // On corruption the table is read again from the other end of the rowid
                        // range, to reach rows past the damaged point. Rows from the first attempt
                        // stay in place. A second Corrupt error ends this table quietly with
                        // whatever rows were copied.
                        if (ex.ResultCode == SQLiteErrorCode.Corrupt)
                        {
                            try
                            {
                                CopyContents(source, destination, name, "SELECT * FROM \"" + name.Replace("\"", "\"\"") + "\" ORDER BY rowid DESC");
                            }
                            catch (SQLiteException ex2)
                            {
                                if (ex2.ResultCode != SQLiteErrorCode.Corrupt)
                                {
                                    // Any other error leaves the using block without Commit, so
                                    // the second transaction is rolled back on dispose.
                                    throw;
                                }
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                // Triggers are created only after all rows are in, so they do not fire on the
                // copied rows.
                using (IDbCommand cmd = source.CreateCommand())
                {
                    cmd.CommandText = "SELECT sql FROM sqlite_master WHERE sql NOT NULL AND type IN ('trigger') AND name NOT LIKE 'sqlite_%'";
                    using (IDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            using (IDbCommand cmd2 = destination.CreateCommand())
                            {
                                cmd2.CommandText = reader.GetString(0);
                                cmd2.ExecuteNonQuery();
                            }
                        }
                    }
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// Creates one table in the destination by running its CREATE statement from the source. A
        /// virtual table is instead written as a row straight into sqlite_master with rootpage 0,
        /// so its CREATE VIRTUAL TABLE statement is never run on the destination. The table name
        /// fills both name and tbl_name.
        /// </summary>
        private static void CopyTable(IDbConnection source, IDbConnection destination, string tableName, string type, string sql)
        {
            using (IDbCommand cmd = destination.CreateCommand())
            {
                if (sql.StartsWith("CREATE VIRTUAL TABLE ", StringComparison.OrdinalIgnoreCase))
                {
                    cmd.CommandText = "PRAGMA writable_schema=ON;" +
                                      "INSERT INTO sqlite_master(type,name,tbl_name,rootpage,sql)" +
                                      " VALUES('table',@name,@name,0,@sql);" +
                                      "PRAGMA writable_schema=OFF;";
                    IDbDataParameter p = cmd.CreateParameter();
                    p.ParameterName = "name";
                    p.Value = tableName;
                    cmd.Parameters.Add(p);

                    p = cmd.CreateParameter();
                    p.ParameterName = "sql";
                    p.Value = sql;
                    cmd.Parameters.Add(p);
                }
                else
                {
                    cmd.CommandText = sql;
                }
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Streams every row of the query into an INSERT with one positional parameter per result
        /// column. The command is built once and reused for every row, with only the parameter
        /// values changing.
        /// </summary>
        private static void CopyContents(IDbConnection source, IDbConnection destination, string tableName, string query)
        {
            using (IDbCommand cmd = source.CreateCommand())
            {
                cmd.CommandText = query;
                using (IDataReader reader = cmd.ExecuteReader())
                {
                    using (IDbCommand cmd2 = destination.CreateCommand())
                    {
                        bool first = true;
                        int fieldCount = reader.FieldCount;
                        IDataParameter[] prm = new IDataParameter[fieldCount];
                        StringBuilder sb = new StringBuilder("INSERT INTO \"" + tableName.Replace("\"", "\"\"") + "\" VALUES(");
                        // Parameters are created from the last column down and each is inserted at
                        // index 0, so the collection ends up in column order. With 3 columns,
                        // prm[2] is added first, then prm[1] goes before it, then prm[0], giving
                        // "VALUES(?,?,?)" bound as prm[0], prm[1], prm[2].
                        while (--fieldCount >= 0)
                        {
                            if (!first) sb.Append(',');
                            sb.Append('?');
                            first = false;
                            prm[fieldCount] = cmd2.CreateParameter();
                            cmd2.Parameters.Insert(0, prm[fieldCount]);
                        }
                        sb.Append(')');
                        cmd2.CommandText = sb.ToString();
                        while (reader.Read())
                        {
                            fieldCount = reader.FieldCount;
                            while (--fieldCount >= 0)
                            {
                                ((DbParameter)prm[fieldCount]).ResetDbType();
                                // The ResetDbType call above clears the type set by the previous
                                // row's value, so the type is taken again from this value; one
                                // SQLite column can hold a different storage class in each row.
                                prm[fieldCount].Value = reader.GetValue(fieldCount);
                            }
                            try
                            {
                                // A row that breaks a unique, not-null or other constraint is
                                // dropped and the copy goes on; every other SQLite error ends the
                                // copy of this table.
                                cmd2.ExecuteNonQuery();
                            }
                            catch (SQLiteException ex)
                            {
                                // Ignore Constraint errors (unique key, not null, etc)
                                if (ex.ResultCode != SQLiteErrorCode.Constraint)
                                {
                                    throw;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attaches a database file under an alias made from its file name without extension. For
        /// example, a path ending in backup.db is attached as "backup", and the path itself is
        /// bound as a parameter.
        /// </summary>
        public static void AttachDatabase(IDbConnection sourceConnection, string database)
        {
            using (IDbCommand cmd = sourceConnection.CreateCommand())
            {
                cmd.CommandText = string.Format("ATTACH DATABASE @file AS \"{0}\";", Path.GetFileNameWithoutExtension(database).Replace("\"", "\"\""));
                IDbDataParameter prm = cmd.CreateParameter();
                prm.ParameterName = "file";
                prm.Value = database;
                cmd.Parameters.Add(prm);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the user_version field of an SQLite file without opening a connection. It
        /// returns 0 when the file is missing or shorter than the 100-byte header. Casting to int
        /// gives back the signed value SQLite stores in those 4 bytes.
        /// </summary>
        public static int GetSchemaVersion(string fileName)
        {
            uint version = 0;
            if (File.Exists(fileName))
            {
                using (FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (stream.Length >= 100)
                    {
                        BinaryReader reader = new BinaryReader(stream);
                        // see www.sqlite.org/fileformat.html#database_header
                        stream.Seek(60, SeekOrigin.Begin);
                        version = reader.ReadUInt32();
                        // The header field is big-endian. Bytes 00 00 00 05 read little-endian
                        // give 0x05000000, and the swap turns that into 5.
                        if (BitConverter.IsLittleEndian)
                        {
                            version = (((version & 0x000000FF) << 24) + 
                                        ((version & 0x0000FF00) << 8) +
                                        ((version & 0x00FF0000) >> 8) +
                                        ((version & 0xFF000000) >> 24));
                        }
                    }
                }
            }
            return (int)version;
        }

        /// <summary>
        /// True for any auto_vacuum mode other than 0, so both full (1) and incremental (2) count.
        /// </summary>
        public static bool IsAutoVacuum(IDbConnection connection)
        {
            using (IDbCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = "pragma auto_vacuum;";
                return !cmd.ExecuteScalar().ToString().Equals("0");
            }
        }
        /// <summary>
        /// Reverses the byte order, turning big-endian header fields read by the little-endian
        /// BinaryReader into their values; for example 0x01000000 becomes 1.
        /// </summary>
        private static uint Swap(uint n)
        {
            return ((n >> 24) & 0xff) |
                   (((n >> 16) & 0xff) << 8) |
                   (((n >> 8) & 0xff) << 16) |
                   ((n & 0xff) << 24);
        }
        /// <summary>
        /// Check Database integrity
        /// </summary>
        /// <param name="path">Path to sqlite info file.</param>
        /// <param name="checkMode">CorruptionCheckMode.Normal is slow but thorough, while Quick is fast but checks less.</param>
        /// <returns>True if integrity check fails</returns>
        public static bool IsCorrupted(string path, IDbConnection connection, CorruptionCheckMode checkMode)
        {
            if (checkMode == CorruptionCheckMode.Normal || checkMode == CorruptionCheckMode.Quick)
            {
                using (IDbCommand cmd = connection.CreateCommand())
                {
                    try
                    {
                        cmd.CommandText = checkMode == CorruptionCheckMode.Quick ? "pragma quick_check(1);" : "pragma integrity_check(1);";
                        return !cmd.ExecuteScalar().ToString().Equals("ok");
                    }
                    catch (DbException)
                    {
                        return true;
                    }
                }
            }
            // FileShare.ReadWrite lets the file be read while a connection still holds it open.
            using (BinaryReader stream = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                long stream_length = stream.BaseStream.Length;
                if (stream_length < 100)
                {
                    return true;
                }
                // Every SQLite 3 file starts with this 16-byte string, including its trailing NUL;
                // any other start means the file is not usable.
                if (Encoding.ASCII.GetString(stream.ReadBytes(16)) != "SQLite format 3\0")
                {
                    return true;
                }
                // find page size.
                // see www.sqlite.org/fileformat.html#database_header
                stream.BaseStream.Seek(16, SeekOrigin.Begin); // 16 = 0x10
                // The big-endian size is read little-endian. For the valid sizes 512 to 32768 the
                // low byte is zero, so multiplying by 256 restores the size: 4096 is stored as 10
                // 00, read as 16, and 16 times 256 gives 4096. The marker for 65536 is stored as
                // 00 01 and read as 256, and 256 times 256 is also 65536.
                uint page_size = stream.ReadUInt16();
                if (page_size == 1) page_size = UInt16.MaxValue + 1;
                else page_size = page_size * 256;
                // Find root page of freelist trunk pages
                // see www.sqlite.org/fileformat.html#database_header
                stream.BaseStream.Seek(32, SeekOrigin.Begin); // 32 = 0x20
                // Offset 32 holds the first freelist trunk page number, or 0 when there are no
                // free pages. The first 4 bytes of each trunk page give the next trunk page
                // number.
                uint current = Swap(stream.ReadUInt32());
                // traverse through linked list until nextTrunk is zero
                while (current != 0)
                {
                    // Page numbers start at 1, so page 3 with 4096-byte pages begins at offset
                    // 8192. A trunk page that lies past the end of the file means the chain is
                    // broken.
                    long offset = (current - 1L) * page_size;
                    // bounds check; only 4 bytes required (to read next trunk page number)
                    if (offset > stream_length - 4)
                    {
                        // Corrupt
                        return true;
                    }
                    stream.BaseStream.Seek(offset, SeekOrigin.Begin);
                    current = Swap(stream.ReadUInt32());
                }
                return false;
            }
        }
        /// <summary>
        /// A name of the form "db.table" is looked up in that database's sqlite_master, and any
        /// other form is looked up in main; "backup.items" queries "backup".sqlite_master for
        /// items. A name with more than one dot uses only its first part. Index, view and trigger
        /// names also match, because only the name column is compared.
        /// </summary>
        public static bool TableExists(IDbConnection connection, string name)
        {
            using (IDbCommand cmd = connection.CreateCommand())
            {
                string dbname, tablename;
                string[] parts = name.Split('.');
                if (parts.Length == 2)
                {
                    dbname = parts[0];
                    tablename = parts[1];
                }
                else
                {
                    dbname = "main";
                    tablename = parts[0];
                }
                cmd.CommandText = "SELECT name FROM \"" + dbname.Replace("\"", "\"\"") + "\".sqlite_master WHERE name=@name";
                IDbDataParameter prm = cmd.CreateParameter();
                prm.ParameterName = "name";
                prm.Value = tablename;
                cmd.Parameters.Add(prm);
                using (IDataReader reader = cmd.ExecuteReader())
                {
                    return reader.Read();
                }
            }
        }
    }
}
