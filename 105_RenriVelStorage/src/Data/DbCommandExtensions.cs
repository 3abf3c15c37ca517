using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.Sqlite;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// Provides extension methods for ADO.NET DB types.
    /// </summary>
    public static class DbCommandExtensions
    {
        /// <summary>
        /// Resets and removes all parameters from this command and detaches its transaction.
        /// Designed to be used with <see cref="CreatePreparedCommand(SqliteConnection,string)"/>.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>Returns the command object.</returns>
        public static IDbCommand ClearParams(this IDbCommand command)
        {
            // Nulls values first so stale references show up if parameter objects were shared with
            // another command.
            foreach (IDbDataParameter param in command.Parameters)
            {
                // This helps find parameter cloning issues quicker; the reference count can't otherwise be examined.
                param.Value = null;
            }
            command.Parameters.Clear();
            // Detaching the transaction lets a cached prepared command be reused after its
            // transaction ends.
            command.Transaction = null;
            return command;
        }

        /// <summary>
        /// Executes the specified callback and removes the specified array of parameters from this command.
        /// Designed to be used with <see cref="CreatePreparedCommand(SqliteConnection,string)"/>.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="prepare">The action that is invoked to bind parameters to the command.</param>
        /// <returns>Returns the number of rows affected by this statement.</returns>
        public static int ExecuteNonQueryClearParams(this IDbCommand command, Action<IDbCommand> prepare)
        {
            try
            {
                prepare(command);
                return command.ExecuteNonQuery();
            }
            finally
            {
                // Runs even when execution throws, so the cached command never keeps one call's
                // bindings for the next.
                command.ClearParams();
            }
        }

        /// <summary>
        /// Executes the specified callback and removes the specified array of parameters from this command.
        /// Designed to be used with <see cref="CreatePreparedCommand(SqliteConnection,string)"/>.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="prepare">The action that is invoked to bind parameters to the command.</param>
        /// <returns>Returns the first column of the first row of the query.</returns>
        public static object ExecuteScalarClearParams(this IDbCommand command, Action<IDbCommand> prepare)
        {
            try
            {
                prepare(command);
                return command.ExecuteScalar();
            }
            finally
            {
                command.ClearParams();
            }
        }

        /// <summary>
        /// Executes the specified callback and removes the specified array of parameters from this command.
        /// Designed to be used with <see cref="CreatePreparedCommand(SqliteConnection,string)"/>.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="prepare">The action that is invoked to bind parameters to the command.</param>
        /// <returns>Returns a <see cref="IDataReader"/> that can be used to read the records matching the query.</returns>
        public static IDataReader ExecuteReaderClearParams(this IDbCommand command, Action<IDbCommand> prepare)
        {
            try
            {
                prepare(command);
                // Parameters stay bound while the reader is open. The proxy takes over clearing
                // them, so the caller must dispose it.
                return new ParamsClearingDataReaderProxy(command.ExecuteReader(), command);
            }
            catch // Always rethrows.
            {
                // Clears only on failure, because on success the proxy clears when it closes.
                command.ClearParams();
                throw;
            }
        }

        public static void AddParameter(this SqliteCommand command, string name, object value)
        {
            var param = command.CreateParameter();
            param.ParameterName = name;
            // UniqueId and VersionId are unwrapped to their stored value, a TimeSpan or DateTime is
            // stored as its ticks (as the readers read it back), and null becomes DBNull, since the provider
            // rejects CLR null.
            param.Value = value switch
            {
                UniqueId uniqueId => uniqueId.Value,
                VersionId versionId => versionId.Value,
                TimeSpan timeSpan => timeSpan.Ticks,
                DateTime dateTime => dateTime.Ticks,
                null => DBNull.Value,
                _ => value
            };
            command.Parameters.Add(param);
        }

        public static void AddParameter(this IDbCommand command, string name, object value)
        {
            var param = command.CreateParameter();
            param.ParameterName = name;
            param.Value = value switch
            {
                UniqueId uniqueId => uniqueId.Value,
                VersionId versionId => versionId.Value,
                TimeSpan timeSpan => timeSpan.Ticks,
                DateTime dateTime => dateTime.Ticks,
                null => DBNull.Value,
                _ => value
            };
            command.Parameters.Add(param);
        }

        /// <summary>
        /// Gets the data of the specified column as a <see cref="UniqueId"/> instance.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>Returns the value of the specified column as a UniqueId instance.</returns>
        public static UniqueId GetUniqueId(this IDataReader reader, int ordinal)
        {
            // The column may hold either text or an integer. Any other storage type is treated as
            // a schema error rather than coerced.
            return reader.GetValue(ordinal) switch
            {
                null or DBNull => null,
                string s => new UniqueId(s),
                long n => new UniqueId(n),
                var obj => throw new InvalidOperationException("Unexpected UniqueId type: " + obj.GetType().Name),
            };
        }

        /// <summary>
        /// Gets the data of the specified column as a <see cref="UniqueId"/> instance.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="column">The name of the column from which to retrieve the value.</param>
        /// <returns>Returns the value of the specified column as a UniqueId instance.</returns>
        public static UniqueId GetUniqueId(this IDataReader reader, string column)
        {
            return reader[column] switch
            {
                null or DBNull => null,
                string s => new UniqueId(s),
                long n => new UniqueId(n),
                var obj => throw new InvalidOperationException("Unexpected UniqueId type: " + obj.GetType().Name),
            };
        }

        /// <summary>
        /// Gets the data of the specified column as a <see cref="VersionId"/> instance.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>Returns the value of the specified column as a VersionId instance.</returns>
        public static VersionId GetVersionId(this IDataReader reader, int ordinal)
        {
            return reader.GetValue(ordinal) switch
            {
                null or DBNull => null,
                string s => new VersionId(s),
                long n => new VersionId(n),
                var obj => throw new InvalidOperationException("Unexpected VersionId type: " + obj.GetType().Name),
            };
        }

        /// <summary>
        /// Gets the data of the specified column as a <see cref="VersionId"/> instance.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="column">The name of the column from which to retrieve the value.</param>
        /// <returns>Returns the value of the specified column as a VersionId instance.</returns>
        public static VersionId GetVersionId(this IDataReader reader, string column)
        {
            return reader[column] switch
            {
                null or DBNull => null,
                string s => new VersionId(s),
                long n => new VersionId(n),
                var obj => throw new InvalidOperationException("Unexpected VersionId type: " + obj.GetType().Name),
            };
        }

        public static SqliteCommand CreatePreparedCommand(this SqliteConnection connection, string text)
        {            
            var command = connection.CreateCommand();
            command.CommandText = text;
            // Prepare on a Microsoft.Data.Sqlite command only compiles the SQL early, so syntax
            // errors surface at creation.
            command.Prepare();
            return command;
        }

        /// <summary>
        /// Creates a prepared <see cref="IDbCommand"/>.
        /// </summary>
        /// <param name="connection">The connection to create the command from.</param>
        /// <param name="text">The text of the command to execute. Can contain embedded question marks.</param>
        /// <returns>An <see cref="IDbCommand"/> object that contains the corresponding prepared SQL statement.</returns>
        /// <remarks>The caller needs to dispose the returned command object to release the
        /// associated SQLite resources; furthermore, the command has to be disposed or closed before the inner connection object
        /// is used otherwise.
        /// </remarks>
        public static IDbCommand CreatePreparedCommand(this IDbConnection connection, string text)
        {
            var command = connection.CreateCommand();
            command.CommandText = text;
            command.Prepare();
            return command;
        }

        public delegate void RowCallback<TRow>(in TRow row)
            where TRow : struct;

        /// <summary>
        /// The reader is always disposed, even if the callback throws.
        /// </summary>
        public static void ForEachAndDispose<TRow>(this ITypedDataReader<TRow> reader, Action<TRow> callback)
        {
            using (reader)
            {
                while (reader.TryRead(out TRow row))
                {
                    callback(row);
                }
            }
        }

        public static void ForEachAndDispose<TRow>(this ITypedDataReader<TRow> reader, RowCallback<TRow> callback)
            where TRow : struct
        {
            using (reader)
            {
                while (reader.TryRead(out TRow row))
                {
                    callback(in row);
                }
            }
        }

        public static void ForEachAndDispose<TRow>(this ITypedDataReader<TRow> reader, Func<TRow, bool> callback)
        {
            using (reader)
            {
                // The loop stops as soon as the callback returns false. The row already read is
                // not passed on, and the rest are not read.
                while (reader.TryRead(out TRow row) && callback(row))
                {
                }
            }
        }

        public static List<TRow> ToListAndDispose<TRow>(this ITypedDataReader<TRow> reader)
        {
            var result = new List<TRow>();
            using (reader)
            {
                while (reader.TryRead(out TRow row))
                {
                    result.Add(row);
                }
                return result;
            }
        }

        public static List<TItem> ToListAndDispose<TRow, TItem>(this ITypedDataReader<TRow> reader, Func<TRow, TItem> convert)
        {
            var result = new List<TItem>();
            using (reader)
            {
                while (reader.TryRead(out TRow row))
                {
                    result.Add(convert(row));
                }
                return result;
            }
        }

        public static TRow FirstOrDefaultAndDispose<TRow>(this ITypedDataReader<TRow> reader)
        {
            using (reader)
            {
                if (reader.TryRead(out TRow row))
                {
                    return row;
                }
            }
            // Returns default(TRow) for an empty result, which for structs cannot be told apart
            // from a real zeroed row.
            return default;
        }

        public static TResult FirstOrDefaultAndDispose<TRow, TResult>(this ITypedDataReader<TRow> reader, Func<TRow, TResult> callback)
        {
            using (reader)
            {
                if (reader.TryRead(out TRow row))
                {
                    return callback(row);
                }
            }
            return default;            
        }

        public static void ForEachBatchedAndDispose<TRow>(this ITypedDataReader<TRow> reader, Action<TRow> callback)
        {
            using (reader)
            {
                // Reads at most one row from each result set, then moves to the next set. Result
                // sets that come back empty are skipped without a callback.
                do
                {
                    if (reader.TryRead(out TRow row))
                    {
                        callback(row);
                    }
                } while (reader.NextResult());
            }
        }
    }
}
