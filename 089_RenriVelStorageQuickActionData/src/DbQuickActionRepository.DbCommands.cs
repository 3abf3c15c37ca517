/*
 * Holds the SQL behind the repository's quick-action commands: AddQuickAction inserts a row and
 * returns its id, and four update methods each change one column of the row with a given id. Each
 * method passes its named parameters as (name, value) pairs, and the update methods run inside the
 * transaction the caller supplies.
 */
namespace RenriVel.Storage.QuickAction.Data
{
    using System.Data;
    using RenriVel.Storage.Data;

    /// <summary>
    /// The bodies of the [ExecuteDbCommand] methods; their command texts are those of the attributes.
    /// </summary>
    partial class DbQuickActionRepository
    {
        /// <summary>
        /// Runs with no transaction, and the trailing SELECT returns the id that was passed in. The
        /// scalar is unboxed as a long before it becomes a ulong, so the provider must return it as
        /// a 64-bit integer; any other boxed type throws InvalidCastException.
        /// </summary>
        private partial ulong AddQuickAction(ulong id, string name, int order, int shortcut, string content)
            => (ulong)(long)ExecuteDbScalar(null, "INSERT INTO \"QuickActions\" (\"id\", \"name\", \"order\", \"shortcut\", \"content\") VALUES (@id, @name, @order, @shortcut, @content); SELECT @id",
                ("@id", id), ("@name", name), ("@order", order), ("@shortcut", shortcut), ("@content", content))!;

        /// <summary>
        /// The column names are double-quoted; "order" in particular is an SQL keyword. An id that
        /// matches no row changes nothing.
        /// </summary>
        private partial void UpdateQuickActionName(IDbTransaction transaction, ulong id, string name)
            => ExecuteDbCommand(transaction, "UPDATE \"QuickActions\" SET \"name\"=@name WHERE id=@id", ("@id", id), ("@name", name));

        private partial void UpdateQuickActionOrder(IDbTransaction transaction, ulong id, int order)
            => ExecuteDbCommand(transaction, "UPDATE \"QuickActions\" SET \"order\"=@order WHERE id=@id", ("@id", id), ("@order", order));

        private partial void UpdateQuickActionShortcut(IDbTransaction transaction, ulong id, int shortcut)
            => ExecuteDbCommand(transaction, "UPDATE \"QuickActions\" SET \"shortcut\"=@shortcut WHERE id=@id", ("@id", id), ("@shortcut", shortcut));

        private partial void UpdateQuickActionContent(IDbTransaction transaction, ulong id, string content)
            => ExecuteDbCommand(transaction, "UPDATE \"QuickActions\" SET \"content\"=@content WHERE id=@id", ("@id", id), ("@content", content));
    }
}
