/*
 * Runs the repository's SQL through a cache of prepared commands, one per distinct command text,
 * each paired with its own lock. Each Execute method fetches or creates the cached command, takes
 * its lock, rebinds the transaction and parameter values through BindDbCommand, and runs it.
 * Non-query and scalar calls release the lock when they return. ExecuteDbReader instead hands the
 * held lock to a DbCommandTypedReader, so the command stays locked until that reader is disposed.
 * DisposeDbCommands disposes every cached command.
 */
namespace RenriVel.Storage.Data
{
   using System;
   using System.Collections.Concurrent;
   using System.Data;
   using System.Diagnostics.CodeAnalysis;
   using Microsoft.Data.Sqlite;

   /// <summary>
   /// What the bodies of the [ExecuteDbCommand] methods run: each command text is prepared once and
   /// afterwards only rebound with the call's values. Its lock keeps two threads from binding it at
   /// once; a typed reader holds the lock until it is disposed.
   /// </summary>
   public abstract partial class DbRepository<T>
   {
      /// <summary>
      /// Keyed by the exact command text, so two texts that differ only in spacing or case get
      /// separate commands and locks.
      /// </summary>
      private readonly ConcurrentDictionary<string, (SqliteCommand Command, System.Threading.Lock Lock)> dbCommands = new();

      protected int ExecuteDbCommand(IDbTransaction? transaction, string commandText, params (string Name, object? Value)[] parameters)
      {
         var (command, commandLock) = this.GetDbCommand(commandText);
         using (commandLock.EnterScope())
         {
            return BindDbCommand(command, transaction, parameters).ExecuteNonQuery();
         }
      }

      /// <summary>
      /// The first column of the first row; null when there is no row or the value is NULL.
      /// </summary>
      protected object? ExecuteDbScalar(IDbTransaction? transaction, string commandText, params (string Name, object? Value)[] parameters)
      {
         var (command, commandLock) = this.GetDbCommand(commandText);
         using (commandLock.EnterScope())
         {
            var value = BindDbCommand(command, transaction, parameters).ExecuteScalar();
            return value is DBNull ? null : value;
         }
      }

      protected ITypedDataReader<TRow> ExecuteDbReader<TRow>(IDbTransaction? transaction, string commandText, Func<IDataReader, TRow> read, params (string Name, object? Value)[] parameters)
      {
         var (command, commandLock) = this.GetDbCommand(commandText);
         // The lock is entered without a scope because it must outlive this method: the returned
         // reader releases it on Dispose. If binding or executing throws, no reader exists to
         // release it, so the catch exits it here.
         commandLock.Enter();
         try
         {
            return new DbCommandTypedReader<TRow>(BindDbCommand(command, transaction, parameters).ExecuteReader(), read, commandLock);
         }
         catch
         {
            commandLock.Exit();
            throw;
         }
      }

      private (SqliteCommand Command, System.Threading.Lock Lock) GetDbCommand(string commandText)
      {
         return this.dbCommands.GetOrAdd(commandText, text =>
         {
            var command = this.databaseConnection.CreateCommand();
            command.CommandText = text;
            return (command, new System.Threading.Lock());
         });
      }

      /// <summary>
      /// The stored form of a value: ids unwrapped, time spans and dates as ticks (as the readers
      /// read them back), null as DBNull.
      /// </summary>
      private static SqliteCommand BindDbCommand(SqliteCommand command, IDbTransaction? transaction, (string Name, object? Value)[] parameters)
      {
         // This is set on every call, so passing null replaces whatever transaction the previous
         // call bound to the shared command.
         command.Transaction = (SqliteTransaction?)transaction;
         for (int i = 0; i < parameters.Length; i++)
         {
            object value = parameters[i].Value switch
            {
               UniqueId uniqueId => uniqueId.Value,
               VersionId versionId => versionId.Value,
               TimeSpan timeSpan => timeSpan.Ticks,
               DateTime dateTime => dateTime.Ticks,
               null => DBNull.Value,
               var other => other
            };
            // Parameters are matched by position. The first call adds them under their names, and
            // later calls only overwrite values by index, so every caller of one command text must
            // pass the same parameters in the same order. For example, a first call with (@id, 5)
            // adds @id, and a later call with (@id, 7) sets Parameters[0] to 7.
            if (i < command.Parameters.Count)
               command.Parameters[i].Value = value;
            else
               command.Parameters.Add(new SqliteParameter(parameters[i].Name, value));
         }
         return command;
      }

      private void DisposeDbCommands()
      {
         foreach (var entry in this.dbCommands.Values)
         {
            entry.Command.Dispose();
         }
      }

      private sealed class DbCommandTypedReader<TRow> : ITypedDataReader<TRow>
      {
         private readonly IDataReader reader;
         private readonly Func<IDataReader, TRow> read;
         private readonly System.Threading.Lock commandLock;
         private bool disposed;

         public DbCommandTypedReader(IDataReader reader, Func<IDataReader, TRow> read, System.Threading.Lock commandLock)
         {
            this.reader = reader;
            this.read = read;
            this.commandLock = commandLock;
         }

         public bool TryRead([NotNullWhen(true)] out TRow? row)
         {
            if (this.reader.Read())
            {
               // The read delegate maps the reader's current row; the null-forgiving operator
               // relies on it returning a row whenever Read succeeded.
               row = this.read(this.reader)!;
               return true;
            }
            row = default;
            return false;
         }

         public bool NextResult() => this.reader.NextResult();

         ~DbCommandTypedReader()
         {
            this.Dispose();
         }

         public void Dispose()
         {
            this.reader.Dispose();
            // The flag makes the lock exit happen only once even if Dispose is called again, while
            // the underlying reader is disposed on each call.
            if (!this.disposed)
            {
               this.disposed = true;
               this.commandLock.Exit();
            }
            GC.SuppressFinalize(this);
         }
      }
   }
}
