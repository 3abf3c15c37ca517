/*
 * Declares the SQL behind the repository's insert and per-column update methods, and disposes the
 * cached lookup command. Each partial method takes its statement from its ExecuteDbCommand
 * attribute. The update methods take a transaction, so Update can group one item's column changes
 * and commit them together.
 */
namespace RenriVel.Storage.QuickAction.Data
{
    using System.Data;
    using RenriVel.Collections;
    using RenriVel.Storage.Data;
    using Microsoft.Data.Sqlite;
#pragma warning disable MA0048 // File name must match type name
    partial class DbQuickActionRepository
#pragma warning restore MA0048 // File name must match type name
    {
        /// <summary>
        /// Built on the first cache miss in FindByOids and reused afterwards; it stays null if
        /// every lookup hit the cache.
        /// </summary>
        private SqliteCommand? loadOidsCommand = null;

        [ExecuteDbCommand("INSERT INTO \"QuickActions\" (\"id\", \"name\", \"order\", \"shortcut\", \"content\") VALUES (@id, @name, @order, @shortcut, @content); SELECT @id")]
        private partial ulong AddQuickAction(ulong id, string name, int order, int shortcut, string content);

        [ExecuteDbCommand("UPDATE \"QuickActions\" SET \"name\"=@name WHERE id=@id")]
        private partial void UpdateQuickActionName(IDbTransaction transaction, ulong id, string name);

        [ExecuteDbCommand("UPDATE \"QuickActions\" SET \"order\"=@order WHERE id=@id")]
        private partial void UpdateQuickActionOrder(IDbTransaction transaction, ulong id, int order);

        [ExecuteDbCommand("UPDATE \"QuickActions\" SET \"shortcut\"=@shortcut WHERE id=@id")]
        private partial void UpdateQuickActionShortcut(IDbTransaction transaction, ulong id, int shortcut);

        [ExecuteDbCommand("UPDATE \"QuickActions\" SET \"content\"=@content WHERE id=@id")]
        private partial void UpdateQuickActionContent(IDbTransaction transaction, ulong id, string content);

        /// <inheritdoc/>
        protected override void OnDisposingGeneratedCode()
        {
            base.OnDisposingGeneratedCode();
            // Null-conditional because the command may never have been built.
            loadOidsCommand?.Dispose();
        }
    }
}
