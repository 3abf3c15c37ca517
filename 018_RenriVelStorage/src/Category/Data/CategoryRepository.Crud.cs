/*
 * Runs the single-row insert and the per-column updates of the Categories table through prepared
 * SqliteCommands. Each method builds its command on the first call, prepares it and keeps it in a
 * field. Later calls only assign new parameter values and the transaction, then execute. Each
 * command has its own Lock, held from binding through ExecuteNonQuery, so two threads never
 * interleave values on the shared command. The repository's OnDisposingGeneratedCode disposes
 * every cached command.
 */
namespace RenriVel.Storage.Category.Data;

using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Microsoft.Data.Sqlite;

partial class DbCategoryRepository
{
  /// <summary>
  /// Null until the first Add call builds and prepares it; reused on every later call.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  private SqliteCommand? __AddCommand0;
  [EditorBrowsable(EditorBrowsableState.Never)]
  private SqliteCommand? __UpdateCategoryNameCommand0;
  [EditorBrowsable(EditorBrowsableState.Never)]
  private SqliteCommand? __UpdateCategoryUniqueIdCommand0;
  [EditorBrowsable(EditorBrowsableState.Never)]
  private SqliteCommand? __UpdateCategoryColorCommand0;
  [EditorBrowsable(EditorBrowsableState.Never)]
  private SqliteCommand? __UpdateCategoryFlagsCommand0;
  [EditorBrowsable(EditorBrowsableState.Never)]
  private SqliteCommand? __UpdateCategoryPriorityCommand0;
  [EditorBrowsable(EditorBrowsableState.Never)]
  private SqliteCommand? __UpdateCategoryShortcutCommand0;

  /// <summary>
  /// One lock per cached command, so calls to different statements do not block each other.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  private Lock __AddCommand0Lock = new();
  [EditorBrowsable(EditorBrowsableState.Never)]
  private Lock __UpdateCategoryNameCommand0Lock = new();
  [EditorBrowsable(EditorBrowsableState.Never)]
  private Lock __UpdateCategoryUniqueIdCommand0Lock = new();
  [EditorBrowsable(EditorBrowsableState.Never)]
  private Lock __UpdateCategoryColorCommand0Lock = new();
  [EditorBrowsable(EditorBrowsableState.Never)]
  private Lock __UpdateCategoryFlagsCommand0Lock = new();
  [EditorBrowsable(EditorBrowsableState.Never)]
  private Lock __UpdateCategoryPriorityCommand0Lock = new();
  [EditorBrowsable(EditorBrowsableState.Never)]
  private Lock __UpdateCategoryShortcutCommand0Lock = new();

  /// <summary>
  /// Store calls this with an id from GetPrimaryKey and with the color already cut to its low 24
  /// bits.
  /// </summary>
  [ExecuteDbCommand(
      """INSERT INTO "Categories" ( "id", "uniqueId", "name", "color", "flags", "priority", "shortcut" ) VALUES (@id, @uniqueId, @name, @color, @flags, @priority, @shortcut)"""
  )]
  private void Add(ulong id, string? uniqueId, string name, ulong color,
      CategoryObjectFlags flags, int priority, int shortcut)
  {
    // The scope ends when the method returns, after ExecuteNonQuery, so the bound values cannot
    // change while the insert runs.
    using var scope = __AddCommand0Lock.EnterScope();
    if (__AddCommand0 is not null)
    {
      // Indexes follow the order in which the else branch adds the parameters, from 0 for @id to 6
      // for @shortcut. Reordering the Add calls there means changing these indexes to match.
      __AddCommand0.Parameters[0].Value = id;
      // A null uniqueId is bound as DBNull, so the column gets SQL NULL.
      __AddCommand0.Parameters[1].Value = uniqueId ?? (object) DBNull.Value;
      __AddCommand0.Parameters[2].Value = name;
      __AddCommand0.Parameters[3].Value = color;
      // The flags are stored as the enum's integer value.
      __AddCommand0.Parameters[4].Value = (int) flags;
      __AddCommand0.Parameters[5].Value = priority;
      __AddCommand0.Parameters[6].Value = shortcut;
    }
    else
    {
      var c = databaseConnection.CreateCommand();
      c.CommandText
          = """INSERT INTO "Categories" ( "id", "uniqueId", "name", "color", "flags", "priority", "shortcut" ) VALUES (@id, @uniqueId, @name, @color, @flags, @priority, @shortcut)""";
      _ = c.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
      _ = c.Parameters.Add(new SqliteParameter("@uniqueId", uniqueId ?? (object) DBNull.Value)
      { IsNullable = true });
      _ = c.Parameters.Add(new SqliteParameter("@name", name) { IsNullable = false });
      _ = c.Parameters.Add(new SqliteParameter("@color", color) { IsNullable = false });
      _ = c.Parameters.Add(new SqliteParameter("@flags", (int) flags) { IsNullable = false });
      _ = c.Parameters.Add(new SqliteParameter("@priority", priority) { IsNullable = false });
      _ = c.Parameters.Add(new SqliteParameter("@shortcut", shortcut) { IsNullable = false });
      // Add never takes a transaction, so the insert always runs outside any transaction of its
      // own.
      c.Transaction = null;
      // The statement is compiled once here; later calls only rebind values.
      c.Prepare();
      __AddCommand0 = c;
    }
    _ = __AddCommand0.ExecuteNonQuery();
  }

  /// <summary>
  /// Writes one category's name. The caller's transaction, or null, is attached on every call.
  /// </summary>
  [ExecuteDbCommand(
      """UPDATE "Categories" SET "name"=@name WHERE "id"=@id"""
  )]
  private void UpdateCategoryName(IDbTransaction? transaction, ulong id, string name)
  {
    using var scope = __UpdateCategoryNameCommand0Lock.EnterScope();
    if (__UpdateCategoryNameCommand0 is not null)
    {
      // The cached command keeps whatever transaction it was last given. Reassigning it on each
      // call keeps a committed transaction from an earlier call attached to it.
      __UpdateCategoryNameCommand0.Transaction = (SqliteTransaction?) transaction;
      // Index 0 is @id even though the SQL names @name first, because @id is added first.
      __UpdateCategoryNameCommand0.Parameters[0].Value = id;
      __UpdateCategoryNameCommand0.Parameters[1].Value = name;
    }
    else
    {
      var c = databaseConnection.CreateCommand();
      c.CommandText
          = """UPDATE "Categories" SET "name"=@name WHERE "id"=@id""";
      c.Transaction = (SqliteTransaction?) transaction;
      _ = c.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
      _ = c.Parameters.Add(new SqliteParameter("@name", name) { IsNullable = false });
      c.Prepare();
      __UpdateCategoryNameCommand0 = c;
    }
    _ = __UpdateCategoryNameCommand0.ExecuteNonQuery();
  }

  /// <summary>
  /// Sets or clears the uniqueId column. A null value is stored as SQL NULL through DBNull.
  /// </summary>
  [ExecuteDbCommand(
      """UPDATE "Categories" SET "uniqueId"=@uniqueId WHERE "id"=@id"""
  )]
  private void UpdateCategoryUniqueId(IDbTransaction? transaction, ulong id, string? uniqueId)
  {
    using var scope = __UpdateCategoryUniqueIdCommand0Lock.EnterScope();
    if (__UpdateCategoryUniqueIdCommand0 is not null)
    {
      __UpdateCategoryUniqueIdCommand0.Transaction = (SqliteTransaction?) transaction;
      __UpdateCategoryUniqueIdCommand0.Parameters[0].Value = id;
      __UpdateCategoryUniqueIdCommand0.Parameters[1].Value = uniqueId ?? (object) DBNull.Value;
    }
    else
    {
      var c = databaseConnection.CreateCommand();
      c.CommandText
          = """UPDATE "Categories" SET "uniqueId"=@uniqueId WHERE "id"=@id""";
      c.Transaction = (SqliteTransaction?) transaction;
      _ = c.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
      _ = c.Parameters.Add(new SqliteParameter("@uniqueId", uniqueId ?? (object) DBNull.Value)
      { IsNullable = true });
      c.Prepare();
      __UpdateCategoryUniqueIdCommand0 = c;
    }
    _ = __UpdateCategoryUniqueIdCommand0.ExecuteNonQuery();
  }

  /// <summary>
  /// Update passes Color &amp; 0xffffffL here, so an int color of -1 arrives as 16777215
  /// (0xFFFFFF).
  /// </summary>
  [ExecuteDbCommand(
      """UPDATE "Categories" SET "color"=@color WHERE "id"=@id"""
  )]
  private void UpdateCategoryColor(IDbTransaction? transaction, ulong id, long color)
  {
    using var scope = __UpdateCategoryColorCommand0Lock.EnterScope();
    if (__UpdateCategoryColorCommand0 is not null)
    {
      __UpdateCategoryColorCommand0.Transaction = (SqliteTransaction?) transaction;
      __UpdateCategoryColorCommand0.Parameters[0].Value = id;
      __UpdateCategoryColorCommand0.Parameters[1].Value = color;
    }
    else
    {
      var c = databaseConnection.CreateCommand();
      c.CommandText
          = """UPDATE "Categories" SET "color"=@color WHERE "id"=@id""";
      c.Transaction = (SqliteTransaction?) transaction;
      _ = c.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
      _ = c.Parameters.Add(new SqliteParameter("@color", color) { IsNullable = false });
      c.Prepare();
      __UpdateCategoryColorCommand0 = c;
    }
    _ = __UpdateCategoryColorCommand0.ExecuteNonQuery();
  }

  /// <summary>
  /// The parameter is a long, but Update passes (int) item.Flags, so the stored value is the enum's
  /// 32-bit integer widened.
  /// </summary>
  [ExecuteDbCommand(
      """UPDATE "Categories" SET "flags"=@flags WHERE "id"=@id"""
  )]
  private void UpdateCategoryFlags(IDbTransaction? transaction, ulong id, long flags)
  {
    using var scope = __UpdateCategoryFlagsCommand0Lock.EnterScope();
    if (__UpdateCategoryFlagsCommand0 is not null)
    {
      __UpdateCategoryFlagsCommand0.Transaction = (SqliteTransaction?) transaction;
      __UpdateCategoryFlagsCommand0.Parameters[0].Value = id;
      __UpdateCategoryFlagsCommand0.Parameters[1].Value = flags;
    }
    else
    {
      var c = databaseConnection.CreateCommand();
      c.CommandText
          = """UPDATE "Categories" SET "flags"=@flags WHERE "id"=@id""";
      c.Transaction = (SqliteTransaction?) transaction;
      _ = c.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
      _ = c.Parameters.Add(new SqliteParameter("@flags", flags) { IsNullable = false });
      c.Prepare();
      __UpdateCategoryFlagsCommand0 = c;
    }
    _ = __UpdateCategoryFlagsCommand0.ExecuteNonQuery();
  }

  /// <summary>
  /// Writes the priority column for one id inside the given transaction.
  /// </summary>
  [ExecuteDbCommand(
      """UPDATE "Categories" SET "priority"=@priority WHERE "id"=@id"""
  )]
  private void UpdateCategoryPriority(IDbTransaction? transaction, ulong id, int priority)
  {
    using var scope = __UpdateCategoryPriorityCommand0Lock.EnterScope();
    if (__UpdateCategoryPriorityCommand0 is not null)
    {
      __UpdateCategoryPriorityCommand0.Transaction = (SqliteTransaction?) transaction;
      __UpdateCategoryPriorityCommand0.Parameters[0].Value = id;
      __UpdateCategoryPriorityCommand0.Parameters[1].Value = priority;
    }
    else
    {
      var c = databaseConnection.CreateCommand();
      c.CommandText
          = """UPDATE "Categories" SET "priority"=@priority WHERE "id"=@id""";
      c.Transaction = (SqliteTransaction?) transaction;
      _ = c.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
      _ = c.Parameters.Add(new SqliteParameter("@priority", priority) { IsNullable = false });
      c.Prepare();
      __UpdateCategoryPriorityCommand0 = c;
    }
    _ = __UpdateCategoryPriorityCommand0.ExecuteNonQuery();
  }

  /// <summary>
  /// Writes the shortcut column for one id inside the given transaction.
  /// </summary>
  [ExecuteDbCommand(
      """UPDATE "Categories" SET "shortcut"=@shortcut WHERE "id"=@id"""
  )]
  private void UpdateCategoryShortcut(IDbTransaction? transaction, ulong id, int shortcut)
  {
    using var scope = __UpdateCategoryShortcutCommand0Lock.EnterScope();
    if (__UpdateCategoryShortcutCommand0 is not null)
    {
      __UpdateCategoryShortcutCommand0.Transaction = (SqliteTransaction?) transaction;
      __UpdateCategoryShortcutCommand0.Parameters[0].Value = id;
      __UpdateCategoryShortcutCommand0.Parameters[1].Value = shortcut;
    }
    else
    {
      var c = databaseConnection.CreateCommand();
      c.CommandText
          = """UPDATE "Categories" SET "shortcut"=@shortcut WHERE "id"=@id""";
      c.Transaction = (SqliteTransaction?) transaction;
      _ = c.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
      _ = c.Parameters.Add(new SqliteParameter("@shortcut", shortcut) { IsNullable = false });
      c.Prepare();
      __UpdateCategoryShortcutCommand0 = c;
    }
    _ = __UpdateCategoryShortcutCommand0.ExecuteNonQuery();
  }
}
