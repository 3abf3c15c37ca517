/*
 * Keeps rule items in the SQLite table "Rules" on top of the DbRepository base class. Store
 * inserts one row through AddRule, using a key from GetPrimaryKey. Update writes only the named
 * columns of each item, with one transaction per item. FindByOids first takes items from the
 * shared objectCache and then loads every miss in one batched SELECT of at most 20 ids. Each SQL
 * statement is a SqliteCommand that is built and prepared on its first call, kept in a field
 * behind its own lock, and reused by resetting its parameter values by position;
 * OnDisposingGeneratedCode disposes all of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using RenriVel.Collections;
using RenriVel.Storage.Data;
using Microsoft.Data.Sqlite;

namespace RenriVel.Storage.Rule.Data
{
    /// <summary>
    /// Repository for IRuleRepositoryItem rows. The per-statement commands below are created lazily
    /// and live until disposal, so they are shared by every caller of this instance.
    /// </summary>
    public class DbRuleRepository
        : DbRepository<IRuleRepositoryItem>
    {
        private const int maxIDs = 20;
        /// <summary>
        /// Maps each oid queued in the current FindByOids batch to its slot in the caller's items
        /// array. It is a shared field that is cleared per call, so it is read and written only
        /// while objectCache is locked.
        /// </summary>
        private readonly Dictionary<ulong, int> oidsToIndex =
            new Dictionary<ulong, int>(maxIDs);
        /// <summary>
        /// Batched SELECT built on the first FindByOids miss. It is created, filled and executed
        /// only under the objectCache lock.
        /// </summary>
        private SqliteCommand? loadOidsCommand;

        /// <summary>
        /// Cached prepared INSERT for AddRule; it is null until the first insert. The attribute
        /// only hides the field from editor completion lists.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __AddRuleCommand0;
        /// <summary>
        /// Cached prepared UPDATE commands, one per column. Each is built on the first call of its
        /// method and reused after that.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __UpdateRuleNameCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __UpdateRuleOrderCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __UpdateRuleActiveCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __UpdateRuleInvocationCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __UpdateRuleScopeCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __UpdateRuleTypeCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __UpdateRuleBoundAccountCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __UpdateRuleCodeCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __UpdateRuleComposeRuleXmlCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand? __UpdateRuleSieveCodeVersionCommand0;

        /// <summary>
        /// One lock per cached command, so two threads never interleave setting parameter values
        /// and executing the same command object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __AddRuleCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateRuleNameCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateRuleOrderCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateRuleActiveCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateRuleInvocationCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateRuleScopeCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateRuleTypeCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateRuleBoundAccountCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateRuleCodeCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateRuleComposeRuleXmlCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateRuleSieveCodeVersionCommand0Lock = new Lock();

        [ExecuteDbCommand(
            @"INSERT INTO ""Rules"" (""id"", ""name"", ""order"", ""active"", ""invocation"", ""scope"", ""type"", ""boundAccount"", ""code"", ""composeRuleXml"", ""sieveCodeVersion"") VALUES (@id, @name, @order, @active, @invocation, @scope, @type, @boundAccount, @code, @composeRuleXml, @sieveCodeVersion); SELECT @id")]
        private ulong AddRule(
            ulong id,
            string name,
            int order,
            bool active,
            RuleInvocation invocation,
            RuleScope scope,
            RuleType type,
            string? boundAccount,
            string code,
            string? composeRuleXml,
            int sieveCodeVersion)
        {
            // The whole sequence, from filling parameters to reading the result, stays inside the
            // lock. Without that, another caller could overwrite the parameter values between
            // binding and execution.
            using (__AddRuleCommand0Lock.EnterScope())
            {
                // Reuse path: the indices below follow the order in which the parameters were
                // added in the else branch, not the order of names in the SQL. Adding or
                // reordering a column means changing both branches together.
                if (__AddRuleCommand0 is not null)
                {
                    __AddRuleCommand0.Parameters[0].Value = id;
                    __AddRuleCommand0.Parameters[1].Value = name;
                    __AddRuleCommand0.Parameters[2].Value = order;
                    __AddRuleCommand0.Parameters[3].Value = active;
                    __AddRuleCommand0.Parameters[4].Value = (int)invocation;
                    __AddRuleCommand0.Parameters[5].Value = (int)scope;
                    __AddRuleCommand0.Parameters[6].Value = (int)type;
                    // A null string is stored as SQL NULL. The same rule applies to composeRuleXml
                    // below, and those are the only two nullable columns.
                    __AddRuleCommand0.Parameters[7].Value = (object?)boundAccount ?? DBNull.Value;
                    __AddRuleCommand0.Parameters[8].Value = code;
                    __AddRuleCommand0.Parameters[9].Value = (object?)composeRuleXml ?? DBNull.Value;
                    __AddRuleCommand0.Parameters[10].Value = sieveCodeVersion;
                }
                else
                {
                    // First call: build the command, add every parameter in the fixed index order,
                    // prepare it once, and keep it for later calls.
                    var cmd = databaseConnection.CreateCommand();
                    cmd.CommandText = @"INSERT INTO ""Rules"" (""id"", ""name"", ""order"", ""active"", ""invocation"", ""scope"", ""type"", ""boundAccount"", ""code"", ""composeRuleXml"", ""sieveCodeVersion"") VALUES (@id, @name, @order, @active, @invocation, @scope, @type, @boundAccount, @code, @composeRuleXml, @sieveCodeVersion); SELECT @id";
                    cmd.Parameters.Add(new SqliteParameter("@id", id)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@name", name)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@order", order)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@active", active)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@invocation", (int)invocation)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@scope", (int)scope)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@type", (int)type)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@boundAccount", (object?)boundAccount ?? DBNull.Value)
                    {
                        IsNullable = true
                    });
                    cmd.Parameters.Add(new SqliteParameter("@code", code)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@composeRuleXml", (object?)composeRuleXml ?? DBNull.Value)
                    {
                        IsNullable = true
                    });
                    cmd.Parameters.Add(new SqliteParameter("@sieveCodeVersion", sieveCodeVersion)
                    {
                        IsNullable = false
                    });
                    // The insert always runs outside any transaction, unlike the update methods,
                    // which take one as an argument.
                    cmd.Transaction = null;
                    cmd.Prepare();
                    __AddRuleCommand0 = cmd;
                }
                // The reader yields the single row from SELECT @id. Its first column is read as a
                // signed 64-bit value and cast back to ulong, so an id such as 42 round-trips as
                // 42.
                var reader = __AddRuleCommand0.ExecuteReader();
                try
                {
                    if (reader.Read())
                        return (ulong)reader.GetInt64(0);
                    // This is reached only when the reader returns no row at all.
                    throw new InvalidOperationException(@"Method AddRule failed to return result");
                }
                finally { reader?.Dispose(); }
            }
        }

        /// <summary>
        /// Column updaters. Each one sets a single column of the row whose id matches and runs
        /// inside the transaction it is given, which may be null.
        /// </summary>
        [ExecuteDbCommand(
            @"UPDATE ""Rules"" SET ""name""=@name WHERE id=@id")]
        private void UpdateRuleName(
            IDbTransaction? transaction,
            ulong id,
            string name)
        {
            using (__UpdateRuleNameCommand0Lock.EnterScope())
            {
                if (__UpdateRuleNameCommand0 is not null)
                {
                    // The transaction is reset on every reuse; otherwise the cached command would
                    // still point at the previous call's transaction. An IDbTransaction that is
                    // not a SqliteTransaction makes this cast throw InvalidCastException.
                    __UpdateRuleNameCommand0.Transaction = (SqliteTransaction?)transaction;
                    // Index 0 is @id and index 1 is the value, matching the order in which the
                    // parameters are added below, even though the SQL names @name first.
                    __UpdateRuleNameCommand0.Parameters[0].Value = id;
                    __UpdateRuleNameCommand0.Parameters[1].Value = name;
                }
                else
                {
                    var cmd = databaseConnection.CreateCommand();
                    cmd.CommandText = @"UPDATE ""Rules"" SET ""name""=@name WHERE id=@id";
                    cmd.Transaction = (SqliteTransaction?)transaction;
                    cmd.Parameters.Add(new SqliteParameter("@id", id)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@name", name)
                    {
                        IsNullable = false
                    });
                    cmd.Prepare();
                    __UpdateRuleNameCommand0 = cmd;
                }
                // The number of affected rows is ignored, so an id with no matching row updates
                // nothing and raises no error.
                __UpdateRuleNameCommand0.ExecuteNonQuery();
            }
        }

        [ExecuteDbCommand(
            @"UPDATE ""Rules"" SET ""order""=@order WHERE id=@id")]
        private void UpdateRuleOrder(
            IDbTransaction? transaction,
            ulong id,
            int order)
        {
            using (__UpdateRuleOrderCommand0Lock.EnterScope())
            {
                if (__UpdateRuleOrderCommand0 is not null)
                {
                    __UpdateRuleOrderCommand0.Transaction = (SqliteTransaction?)transaction;
                    __UpdateRuleOrderCommand0.Parameters[0].Value = id;
                    __UpdateRuleOrderCommand0.Parameters[1].Value = order;
                }
                else
                {
                    var cmd = databaseConnection.CreateCommand();
                    cmd.CommandText = @"UPDATE ""Rules"" SET ""order""=@order WHERE id=@id";
                    cmd.Transaction = (SqliteTransaction?)transaction;
                    cmd.Parameters.Add(new SqliteParameter("@id", id)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@order", order)
                    {
                        IsNullable = false
                    });
                    cmd.Prepare();
                    __UpdateRuleOrderCommand0 = cmd;
                }
                // Same pattern as UpdateRuleName: reset the transaction, then @id at index 0 and
                // the value at index 1.
                __UpdateRuleOrderCommand0.ExecuteNonQuery();
            }
        }

        [ExecuteDbCommand(
            @"UPDATE ""Rules"" SET ""active""=@active WHERE id=@id")]
        private void UpdateRuleActive(
            IDbTransaction? transaction,
            ulong id,
            bool active)
        {
            using (__UpdateRuleActiveCommand0Lock.EnterScope())
            {
                if (__UpdateRuleActiveCommand0 is not null)
                {
                    __UpdateRuleActiveCommand0.Transaction = (SqliteTransaction?)transaction;
                    __UpdateRuleActiveCommand0.Parameters[0].Value = id;
                    __UpdateRuleActiveCommand0.Parameters[1].Value = active;
                }
                else
                {
                    var cmd = databaseConnection.CreateCommand();
                    cmd.CommandText = @"UPDATE ""Rules"" SET ""active""=@active WHERE id=@id";
                    cmd.Transaction = (SqliteTransaction?)transaction;
                    cmd.Parameters.Add(new SqliteParameter("@id", id)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@active", active)
                    {
                        IsNullable = false
                    });
                    cmd.Prepare();
                    __UpdateRuleActiveCommand0 = cmd;
                }
                __UpdateRuleActiveCommand0.ExecuteNonQuery();
            }
        }

        [ExecuteDbCommand(
            @"UPDATE ""Rules"" SET ""invocation""=@invocation WHERE id=@id")]
        private void UpdateRuleInvocation(
            IDbTransaction? transaction,
            ulong id,
            RuleInvocation invocation)
        {
            using (__UpdateRuleInvocationCommand0Lock.EnterScope())
            {
                if (__UpdateRuleInvocationCommand0 is not null)
                {
                    __UpdateRuleInvocationCommand0.Transaction = (SqliteTransaction?)transaction;
                    __UpdateRuleInvocationCommand0.Parameters[0].Value = id;
                    // Enum values are stored as their int value. FindByOids casts them back the
                    // same way.
                    __UpdateRuleInvocationCommand0.Parameters[1].Value = (int)invocation;
                }
                else
                {
                    var cmd = databaseConnection.CreateCommand();
                    cmd.CommandText = @"UPDATE ""Rules"" SET ""invocation""=@invocation WHERE id=@id";
                    cmd.Transaction = (SqliteTransaction?)transaction;
                    cmd.Parameters.Add(new SqliteParameter("@id", id)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@invocation", (int)invocation)
                    {
                        IsNullable = false
                    });
                    cmd.Prepare();
                    __UpdateRuleInvocationCommand0 = cmd;
                }
                __UpdateRuleInvocationCommand0.ExecuteNonQuery();
            }
        }

        [ExecuteDbCommand(
            @"UPDATE ""Rules"" SET ""scope""=@scope WHERE id=@id")]
        private void UpdateRuleScope(
            IDbTransaction? transaction,
            ulong id,
            RuleScope scope)
        {
            using (__UpdateRuleScopeCommand0Lock.EnterScope())
            {
                if (__UpdateRuleScopeCommand0 is not null)
                {
                    __UpdateRuleScopeCommand0.Transaction = (SqliteTransaction?)transaction;
                    __UpdateRuleScopeCommand0.Parameters[0].Value = id;
                    __UpdateRuleScopeCommand0.Parameters[1].Value = (int)scope;
                }
                else
                {
                    var cmd = databaseConnection.CreateCommand();
                    cmd.CommandText = @"UPDATE ""Rules"" SET ""scope""=@scope WHERE id=@id";
                    cmd.Transaction = (SqliteTransaction?)transaction;
                    cmd.Parameters.Add(new SqliteParameter("@id", id)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@scope", (int)scope)
                    {
                        IsNullable = false
                    });
                    cmd.Prepare();
                    __UpdateRuleScopeCommand0 = cmd;
                }
                __UpdateRuleScopeCommand0.ExecuteNonQuery();
            }
        }

        [ExecuteDbCommand(
            @"UPDATE ""Rules"" SET ""type""=@type WHERE id=@id")]
        private void UpdateRuleType(
            IDbTransaction? transaction,
            ulong id,
            RuleType type)
        {
            using (__UpdateRuleTypeCommand0Lock.EnterScope())
            {
                if (__UpdateRuleTypeCommand0 is not null)
                {
                    __UpdateRuleTypeCommand0.Transaction = (SqliteTransaction?)transaction;
                    __UpdateRuleTypeCommand0.Parameters[0].Value = id;
                    __UpdateRuleTypeCommand0.Parameters[1].Value = (int)type;
                }
                else
                {
                    var cmd = databaseConnection.CreateCommand();
                    cmd.CommandText = @"UPDATE ""Rules"" SET ""type""=@type WHERE id=@id";
                    cmd.Transaction = (SqliteTransaction?)transaction;
                    cmd.Parameters.Add(new SqliteParameter("@id", id)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@type", (int)type)
                    {
                        IsNullable = false
                    });
                    cmd.Prepare();
                    __UpdateRuleTypeCommand0 = cmd;
                }
                __UpdateRuleTypeCommand0.ExecuteNonQuery();
            }
        }

        [ExecuteDbCommand(
            @"UPDATE ""Rules"" SET ""boundAccount""=@boundAccount WHERE id=@id")]
        private void UpdateRuleBoundAccount(
            IDbTransaction? transaction,
            ulong id,
            string? boundAccount)
        {
            using (__UpdateRuleBoundAccountCommand0Lock.EnterScope())
            {
                if (__UpdateRuleBoundAccountCommand0 is not null)
                {
                    __UpdateRuleBoundAccountCommand0.Transaction = (SqliteTransaction?)transaction;
                    __UpdateRuleBoundAccountCommand0.Parameters[0].Value = id;
                    // Null clears the column to SQL NULL.
                    __UpdateRuleBoundAccountCommand0.Parameters[1].Value = (object?)boundAccount ?? DBNull.Value;
                }
                else
                {
                    var cmd = databaseConnection.CreateCommand();
                    cmd.CommandText = @"UPDATE ""Rules"" SET ""boundAccount""=@boundAccount WHERE id=@id";
                    cmd.Transaction = (SqliteTransaction?)transaction;
                    cmd.Parameters.Add(new SqliteParameter("@id", id)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@boundAccount", (object?)boundAccount ?? DBNull.Value)
                    {
                        IsNullable = true
                    });
                    cmd.Prepare();
                    __UpdateRuleBoundAccountCommand0 = cmd;
                }
                __UpdateRuleBoundAccountCommand0.ExecuteNonQuery();
            }
        }

        [ExecuteDbCommand(
            @"UPDATE ""Rules"" SET ""code""=@code WHERE id=@id")]
        private void UpdateRuleCode(
            IDbTransaction? transaction,
            ulong id,
            string code)
        {
            using (__UpdateRuleCodeCommand0Lock.EnterScope())
            {
                if (__UpdateRuleCodeCommand0 is not null)
                {
                    __UpdateRuleCodeCommand0.Transaction = (SqliteTransaction?)transaction;
                    __UpdateRuleCodeCommand0.Parameters[0].Value = id;
                    __UpdateRuleCodeCommand0.Parameters[1].Value = code;
                }
                else
                {
                    var cmd = databaseConnection.CreateCommand();
                    cmd.CommandText = @"UPDATE ""Rules"" SET ""code""=@code WHERE id=@id";
                    cmd.Transaction = (SqliteTransaction?)transaction;
                    cmd.Parameters.Add(new SqliteParameter("@id", id)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@code", code)
                    {
                        IsNullable = false
                    });
                    cmd.Prepare();
                    __UpdateRuleCodeCommand0 = cmd;
                }
                __UpdateRuleCodeCommand0.ExecuteNonQuery();
            }
        }

        [ExecuteDbCommand(
            @"UPDATE ""Rules"" SET ""composeRuleXml""=@composeRuleXml WHERE id=@id")]
        private void UpdateRuleComposeRuleXml(
            IDbTransaction? transaction,
            ulong id,
            string? composeRuleXml)
        {
            using (__UpdateRuleComposeRuleXmlCommand0Lock.EnterScope())
            {
                if (__UpdateRuleComposeRuleXmlCommand0 is not null)
                {
                    __UpdateRuleComposeRuleXmlCommand0.Transaction = (SqliteTransaction?)transaction;
                    __UpdateRuleComposeRuleXmlCommand0.Parameters[0].Value = id;
                    // Null clears the column to SQL NULL.
                    __UpdateRuleComposeRuleXmlCommand0.Parameters[1].Value = (object?)composeRuleXml ?? DBNull.Value;
                }
                else
                {
                    var cmd = databaseConnection.CreateCommand();
                    cmd.CommandText = @"UPDATE ""Rules"" SET ""composeRuleXml""=@composeRuleXml WHERE id=@id";
                    cmd.Transaction = (SqliteTransaction?)transaction;
                    cmd.Parameters.Add(new SqliteParameter("@id", id)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@composeRuleXml", (object?)composeRuleXml ?? DBNull.Value)
                    {
                        IsNullable = true
                    });
                    cmd.Prepare();
                    __UpdateRuleComposeRuleXmlCommand0 = cmd;
                }
                __UpdateRuleComposeRuleXmlCommand0.ExecuteNonQuery();
            }
        }

        [ExecuteDbCommand(
            @"UPDATE ""Rules"" SET ""sieveCodeVersion""=@sieveCodeVersion WHERE id=@id")]
        private void UpdateRuleSieveCodeVersion(
            IDbTransaction? transaction,
            ulong id,
            int sieveCodeVersion)
        {
            using (__UpdateRuleSieveCodeVersionCommand0Lock.EnterScope())
            {
                if (__UpdateRuleSieveCodeVersionCommand0 is not null)
                {
                    __UpdateRuleSieveCodeVersionCommand0.Transaction = (SqliteTransaction?)transaction;
                    __UpdateRuleSieveCodeVersionCommand0.Parameters[0].Value = id;
                    __UpdateRuleSieveCodeVersionCommand0.Parameters[1].Value = sieveCodeVersion;
                }
                else
                {
                    var cmd = databaseConnection.CreateCommand();
                    cmd.CommandText = @"UPDATE ""Rules"" SET ""sieveCodeVersion""=@sieveCodeVersion WHERE id=@id";
                    cmd.Transaction = (SqliteTransaction?)transaction;
                    cmd.Parameters.Add(new SqliteParameter("@id", id)
                    {
                        IsNullable = false
                    });
                    cmd.Parameters.Add(new SqliteParameter("@sieveCodeVersion", sieveCodeVersion)
                    {
                        IsNullable = false
                    });
                    cmd.Prepare();
                    __UpdateRuleSieveCodeVersionCommand0 = cmd;
                }
                __UpdateRuleSieveCodeVersionCommand0.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Create a DbRepository capable of storing items of type <see cref="IRuleRepositoryItem"/>.
        /// </summary>
        /// <param name="dataStore">
        /// The <see cref="DataStore"/> to use for data storage.
        /// </param>
        /// <param name="dbLocation">
        /// The path of the database to create or modify.
        /// </param>
        public DbRuleRepository(
            DataStore? dataStore,
            string dbLocation)
            : base(dataStore, dbLocation, "Rules", null, new[] { "rules" }, Array.Empty<string>(), false)
        { }

        /// <summary>
        /// Turns one row into an item. A NULL sieveCodeVersion, read as a null int?, becomes 0
        /// through GetValueOrDefault, so the item always gets a plain int.
        /// </summary>
        private static IRuleRepositoryItem Load(
            ulong id,
            string name,
            int order,
            bool active,
            RuleInvocation invocation,
            RuleScope scope,
            RuleType type,
            string? boundAccount,
            string code,
            string? composeRuleXml,
            int? sieveCodeVersion
        )
        {
            return new RuleRepositoryItem(id, name, order, active, invocation, scope, type, boundAccount, code, composeRuleXml, sieveCodeVersion.GetValueOrDefault());
        }

        /// <summary>
        /// Inserts the item under a fresh primary key. It returns a new RuleRepositoryItem built
        /// from the id that AddRule echoes back together with the source item, not the instance
        /// that was passed in.
        /// </summary>
        protected override IRuleRepositoryItem Store(
            IRuleRepositoryItem item)
        {
            return new RuleRepositoryItem(
                AddRule(GetPrimaryKey(), item.Name, item.Order, item.Active, item.Invocation, item.Scope, item.Type, item.BoundAccount, item.Code, item.ComposeRuleXml, item.SieveCodeVersion), item
                );
        }

        /// <summary>
        /// Each item is committed on its own. If a later item fails, the items already committed
        /// stay written.
        /// </summary>
        protected override void Update(
            IEnumerable<IRuleRepositoryItem> items,
            IEnumerable<string> propertyNames)
        {
            foreach (IRuleRepositoryItem item in items)
            {
                // The transaction is disposed without a commit if an updater throws or an unknown
                // property name is met. In that case this item's earlier column writes in the loop
                // are rolled back.
                using (var transaction = databaseConnection.BeginTransaction(true))
                {
                    // Columns are written in the order of propertyNames. The names must match the
                    // lower-case spellings below exactly, and propertyNames is enumerated again
                    // for every item.
                    foreach (var prop in propertyNames)
                    {
                        if (prop == "name")
                            UpdateRuleName(transaction, item.Oid, item.Name);
                        else if (prop == "order")
                            UpdateRuleOrder(transaction, item.Oid, item.Order);
                        else if (prop == "active")
                            UpdateRuleActive(transaction, item.Oid, item.Active);
                        else if (prop == "invocation")
                            UpdateRuleInvocation(transaction, item.Oid, item.Invocation);
                        else if (prop == "scope")
                            UpdateRuleScope(transaction, item.Oid, item.Scope);
                        else if (prop == "type")
                            UpdateRuleType(transaction, item.Oid, item.Type);
                        else if (prop == "boundAccount")
                            UpdateRuleBoundAccount(transaction, item.Oid, item.BoundAccount);
                        else if (prop == "code")
                            UpdateRuleCode(transaction, item.Oid, item.Code);
                        else if (prop == "composeRuleXml")
                            UpdateRuleComposeRuleXml(transaction, item.Oid, item.ComposeRuleXml);
                        else if (prop == "sieveCodeVersion")
                            UpdateRuleSieveCodeVersion(transaction, item.Oid, item.SieveCodeVersion);
                        else
                            throw new NotSupportedException();
                    }

                    // The commit is reached only after every named property of this item has been
                    // written.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Gets the highest table version supported by this class.
        /// </summary>
        public override int HighestSupportedVersion => 3;

        /// <summary>
        /// Fills items[i] for each oids[i] from the cache or the database. A slot stays null when
        /// the id exists in neither.
        /// </summary>
        public sealed override void FindByOids(
            IList<ulong> oids,
            IRuleRepositoryItem?[] items)
        {
            // This is checked before any lock is taken, and again after the database read lock is
            // acquired, because disposal may happen while the call waits.
            ThrowIfDisposed();

            int oidsCount = oids.Count;

            // More than maxIDs ids, or an items array shorter than oids, is rejected instead of
            // being split into several batches.
            if (oidsCount > maxIDs || items.Length < oidsCount)
                throw new NotSupportedException();

            bool loadFromDb = false;
            // First pass. TryGetValue writes into every slot, null on a miss, so stale contents of
            // items are overwritten, and any single miss sets loadFromDb.
            lock (objectCache)
            {
                for (int i = 0; i < oidsCount; i++)
                    loadFromDb |= !objectCache.TryGetValue(oids[i], out items[i]);
            }

            if (loadFromDb)
            {
                using (databaseLock.ReadLock())
                {
                    ThrowIfDisposed();

                    // The cache is locked again because the loaded rows are written into it, and
                    // because oidsToIndex and loadOidsCommand are guarded by this lock.
                    lock (objectCache)
                    {
                        if (loadOidsCommand is null)
                        {
                            loadOidsCommand = databaseConnection.CreateCommand();
                            // The SELECT always has 20 placeholders, so its text never changes and
                            // one prepared command serves every batch size.
                            loadOidsCommand.CommandText = $@"SELECT ""id"", ""name"", ""order"", ""active"", ""invocation"", ""scope"", ""type"", ""boundAccount"", ""code"", ""composeRuleXml"", ""sieveCodeVersion"" FROM {indexTable} WHERE id in (@id1, @id2, @id3, @id4, @id5, @id6, @id7, @id8, @id9, @id10, @id11, @id12, @id13, @id14, @id15, @id16, @id17, @id18, @id19, @id20)";

                            // Parameters start at 0 and are overwritten before each execution.
                            for (int i = 1; i <= maxIDs; i++)
                                loadOidsCommand.AddParameter($"@id{i}", 0);
                        }

                        oidsToIndex.Clear();

                        int loadCtr = 0;
                        for (int i = 0; i < oidsCount; i++)
                        {
                            // Recheck of the cache: another thread may have loaded the same id
                            // since the first pass, so only ids that are still missing get a slot
                            // in the batch.
                            if (items[i] is null)
                            {
                                objectCache.TryGetValue(oids[i], out items[i]);

                                if (items[i] is null)
                                {
                                    // Missing ids are packed into the leading parameter slots.
                                    // Example: oids [5, 9, 12] with 9 cached gives loadCtr 2,
                                    // @id1=5, @id2=12 and oidsToIndex {5→0, 12→2}.
                                    loadOidsCommand.Parameters[loadCtr++].Value = oids[i];
                                    oidsToIndex[oids[i]] = i;
                                }
                            }
                        }

                        // When the recheck found everything cached, no query runs.
                        if (loadCtr is not 0)
                        {
                            // Every unused slot is reset on each call. If stale ids from an
                            // earlier batch were left in place, their rows would come back, and
                            // the oidsToIndex lookup below would have no entry for them.
                            for (int i = loadCtr; i < maxIDs; i++)
                                loadOidsCommand.Parameters[i].Value = -1; // match no rows

                            // The read runs outside any transaction, under the database read lock
                            // held above.
                            loadOidsCommand.Transaction = null;
                            using (var reader = loadOidsCommand.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    var id = reader.GetInt64(0);
                                    var name = reader.GetString(1);
                                    var order = reader.GetInt32(2);
                                    var active = reader.GetBoolean(3);
                                    var invocation = reader.GetInt32(4);
                                    var scope = reader.GetInt32(5);
                                    var type = reader.GetInt32(6);
                                    var boundAccount = reader.IsDBNull(7) ? null : reader.GetString(7);
                                    var code = reader.GetString(8);
                                    var composeRuleXml = reader.IsDBNull(9) ? null : reader.GetString(9);
                                    // sieveCodeVersion is the only column read as int?. Load turns
                                    // NULL into 0.
                                    var sieveCodeVersion = reader.IsDBNull(10) ? (int?)null : reader.GetInt32(10);
                                    var item = Load((ulong)id, name, order, active, (RuleInvocation)invocation, (RuleScope)scope, (RuleType)type, boundAccount, code, composeRuleXml, sieveCodeVersion);

                                    // Rows can arrive in any order, so each one is placed by its
                                    // Oid through the map, not by read position.
                                    int i = oidsToIndex[item.Oid];
                                    items[i] = item;

                                    // Loaded items go into the shared cache, so later calls find
                                    // them in the first pass and do not query again.
                                    objectCache[item.Oid] = item;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The base cleanup runs first. Then every command that was created is disposed; the null
        /// checks skip statements that were never executed and so were never built.
        /// </summary>
        protected override void OnDisposingGeneratedCode()
        {
            base.OnDisposingGeneratedCode();
            this.loadOidsCommand?.Dispose();
            __AddRuleCommand0?.Dispose();
            __UpdateRuleNameCommand0?.Dispose();
            __UpdateRuleOrderCommand0?.Dispose();
            __UpdateRuleActiveCommand0?.Dispose();
            __UpdateRuleInvocationCommand0?.Dispose();
            __UpdateRuleScopeCommand0?.Dispose();
            __UpdateRuleTypeCommand0?.Dispose();
            __UpdateRuleBoundAccountCommand0?.Dispose();
            __UpdateRuleCodeCommand0?.Dispose();
            __UpdateRuleComposeRuleXmlCommand0?.Dispose();
            __UpdateRuleSieveCodeVersionCommand0?.Dispose();
        }
    }
}
