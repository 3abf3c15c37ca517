/*
 * Holds the SQL behind the repository's data access, with one method per statement. Each method
 * binds its arguments to a SqliteCommand kept in a field and executes it under that command's own
 * Lock. On the first call a method builds the command, adds named parameters and prepares it;
 * later calls only overwrite parameter values by position, so each index must match the order in
 * which the parameters were added. Insert and update methods execute and return inside the lock.
 * The three select methods instead leave the lock held and hand it to a typed reader, which
 * releases it when disposed. Dates are stored as tick counts.
 */
namespace RenriVel.Storage.Certificate.Data
{
    using System;
    using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.ComponentModel;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using RenriVel.Storage.Data;
    using Microsoft.Data.Sqlite;
    
    /// <summary>
    ///     A partial class, containing fully implemented methoods along with some partially implemented methods
    ///     that must be implemented in a sister file
    /// </summary>
    public partial class DbCertificateRepository : DbRepository<ICertificateRepositoryItem>
    {
		/// <summary>
		/// Inserts the main certificate row under an id the caller already chose (Store takes it
		/// from GetPrimaryKey). The encrypted password column is not part of this insert.
		/// </summary>
		[ExecuteDbCommand(@"INSERT INTO CertificateItems (""id"", ""subject"",""issuer"",""thumbprint"",""friendlyName"",""notBefore"",""notAfter"",""flags"",""certificate"") VALUES (@id,@subject,@issuer,@thumbprint,@friendlyName,@notBefore,@notAfter,@flags,@certificate)")]
        private void Add(ulong id, string subject, string issuer, string thumbprint, string friendlyName, DateTime notBefore, DateTime notAfter, CertificateObjectFlags flags, byte[] certificate)
        {
            // EnterScope releases the lock when the block ends, including when ExecuteNonQuery
            // throws, so a failed insert does not block later calls.
            using (__AddCommand0Lock.EnterScope())
            {
                // The reuse branch assumes the first call's parameter order: index 0 is @id
                // through index 8 @certificate.
                if (__AddCommand0 != null)
                {
                    ((SqliteParameter) __AddCommand0.Parameters[0]).Value = id;
                    ((SqliteParameter) __AddCommand0.Parameters[1]).Value = subject;
                    ((SqliteParameter) __AddCommand0.Parameters[2]).Value = issuer;
                    ((SqliteParameter) __AddCommand0.Parameters[3]).Value = thumbprint;
                    ((SqliteParameter) __AddCommand0.Parameters[4]).Value = friendlyName;
                    ((SqliteParameter) __AddCommand0.Parameters[5]).Value = notBefore.Ticks;
                    ((SqliteParameter) __AddCommand0.Parameters[6]).Value = notAfter.Ticks;
                    ((SqliteParameter) __AddCommand0.Parameters[7]).Value = (int) flags;
                    ((SqliteParameter) __AddCommand0.Parameters[8]).Value = certificate;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = @"INSERT INTO CertificateItems (""id"", ""subject"",""issuer"",""thumbprint"",""friendlyName"",""notBefore"",""notAfter"",""flags"",""certificate"") VALUES (@id,@subject,@issuer,@thumbprint,@friendlyName,@notBefore,@notAfter,@flags,@certificate)";
                    command.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@subject", subject) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@issuer", issuer) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@thumbprint", thumbprint) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@friendlyName", friendlyName) { IsNullable = false });
                    // Only the tick count is written, so a DateTime's Kind is not kept; readers
                    // rebuild the value as UTC.
                    command.Parameters.Add(new SqliteParameter("@notBefore", notBefore.Ticks) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@notAfter", notAfter.Ticks) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@flags", (int) flags) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@certificate", certificate) { IsNullable = false });
                    // Run without an explicit transaction, then prepared once so later calls only
                    // rebind values.
                    command.Transaction = null;
                    command.Prepare();
                    __AddCommand0 = command;
                }
                __AddCommand0.ExecuteNonQuery();
            }
        }

		/// <summary>
		/// Inserts one email row for a certificate id; Store calls it once per email, and
		/// StoreEmail calls it directly.
		/// </summary>
		[ExecuteDbCommand(@"INSERT INTO CertificateEmails (""parentId"", ""email"") VALUES (@parentId, @email);")]
        private void AddEmail(ulong parentId, string email)
        {
            using (__AddEmailCommand0Lock.EnterScope())
            {
                if (__AddEmailCommand0 != null)
                {
                    ((SqliteParameter) __AddEmailCommand0.Parameters[0]).Value = parentId;
                    ((SqliteParameter) __AddEmailCommand0.Parameters[1]).Value = email;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = @"INSERT INTO CertificateEmails (""parentId"", ""email"") VALUES (@parentId, @email);";
                    command.Parameters.Add(new SqliteParameter("@parentId", parentId) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@email", email) { IsNullable = false });
                    command.Transaction = null;
                    command.Prepare();
                    __AddEmailCommand0 = command;
                }
                __AddEmailCommand0.ExecuteNonQuery();
            }
        }

		/// <summary>
		/// Returns a reader over one parent id's emails while still holding
		/// __SelectEmailsCommand0Lock. The caller must dispose the reader to release it, and until
		/// then any other thread calling SelectEmails waits.
		/// </summary>
		[ExecuteDbCommand(@"SELECT ""email"" FROM CertificateEmails WHERE parentId=@parentId")]
        private ITypedDataReader<string> SelectEmails(ulong parentId)
        {
            // Entered manually rather than through a scope, because the lock must outlive this
            // method and be released by the reader.
            __SelectEmailsCommand0Lock.Enter();
            try
            {
                if (__SelectEmailsCommand0 != null)
                {
                    ((SqliteParameter) __SelectEmailsCommand0.Parameters[0]).Value = parentId;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = @"SELECT ""email"" FROM CertificateEmails WHERE parentId=@parentId";
                    command.Parameters.Add(new SqliteParameter("@parentId", parentId) { IsNullable = false });
                    command.Transaction = null;
                    command.Prepare();
                    __SelectEmailsCommand0 = command;
                }
                // On success, ownership of the lock passes to the reader together with the open
                // result.
                return new SelectEmailsTypedReader0(__SelectEmailsCommand0.ExecuteReader(), __SelectEmailsCommand0Lock);
            }
            catch
            {
                // Released only on failure, since on success the reader owns the lock; without
                // this, an exception would leave the lock held for good.
                __SelectEmailsCommand0Lock.Exit();
                throw;
            }
        }

		/// <summary>
		/// Inserts one serial number row for a certificate id. Store calls it once per serial
		/// number, and StoreSerialNumber calls it directly.
		/// </summary>
		[ExecuteDbCommand(@"INSERT INTO SerialNumbers (""parentId"", ""serialNumber"") VALUES (@parentId, @serialNumber);")]
        private void AddSerialNumber(ulong parentId, string serialNumber)
        {
            using (__AddSerialNumberCommand0Lock.EnterScope())
            {
                if (__AddSerialNumberCommand0 != null)
                {
                    ((SqliteParameter) __AddSerialNumberCommand0.Parameters[0]).Value = parentId;
                    ((SqliteParameter) __AddSerialNumberCommand0.Parameters[1]).Value = serialNumber;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = @"INSERT INTO SerialNumbers (""parentId"", ""serialNumber"") VALUES (@parentId, @serialNumber);";
                    command.Parameters.Add(new SqliteParameter("@parentId", parentId) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@serialNumber", serialNumber) { IsNullable = false });
                    command.Transaction = null;
                    command.Prepare();
                    __AddSerialNumberCommand0 = command;
                }
                __AddSerialNumberCommand0.ExecuteNonQuery();
            }
        }

		/// <summary>
		/// Follows the same lock hand-off as SelectEmails. The returned reader keeps
		/// __SelectSerialNumbersCommand0Lock until it is disposed, and a failure before the return
		/// releases the lock here.
		/// </summary>
		[ExecuteDbCommand(@"SELECT ""serialNumber"" FROM SerialNumbers WHERE parentId=@parentId")]
        private ITypedDataReader<string> SelectSerialNumbers(ulong parentId)
        {
            __SelectSerialNumbersCommand0Lock.Enter();
            try
            {
                if (__SelectSerialNumbersCommand0 != null)
                {
                    ((SqliteParameter) __SelectSerialNumbersCommand0.Parameters[0]).Value = parentId;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = @"SELECT ""serialNumber"" FROM SerialNumbers WHERE parentId=@parentId";
                    command.Parameters.Add(new SqliteParameter("@parentId", parentId) { IsNullable = false });
                    command.Transaction = null;
                    command.Prepare();
                    __SelectSerialNumbersCommand0 = command;
                }
                // The reader is built over the cached command's open result and exits this lock
                // when disposed.
                return new SelectSerialNumbersTypedReader0(__SelectSerialNumbersCommand0.ExecuteReader(), __SelectSerialNumbersCommand0Lock);
            }
            catch
            {
                __SelectSerialNumbersCommand0Lock.Exit();
                throw;
            }
        }

		/// <summary>
		/// Inserts a status row and, in the same batch, selects last_insert_rowid(), returning the
		/// new row id (42 when the row gets rowid 42). Update reaches this through
		/// StoreUploadStatus when an upload status collection is committed.
		/// </summary>
		[ExecuteDbCommand(@"INSERT INTO UploadStatus (""parentId"", ""provider"", ""uploaded"", ""verified"") VALUES (@parentId, @provider, @uploaded, @verified); SELECT last_insert_rowid()")]
        private ulong AddUploadStatus(ulong parentId, string provider, DateTime uploaded, DateTime? verified)
        {
            using (__AddUploadStatusCommand0Lock.EnterScope())
            {
                if (__AddUploadStatusCommand0 != null)
                {
                    ((SqliteParameter) __AddUploadStatusCommand0.Parameters[0]).Value = parentId;
                    ((SqliteParameter) __AddUploadStatusCommand0.Parameters[1]).Value = provider;
                    ((SqliteParameter) __AddUploadStatusCommand0.Parameters[2]).Value = uploaded.Ticks;
                    ((SqliteParameter) __AddUploadStatusCommand0.Parameters[3]).Value = (object) verified?.Ticks ?? DBNull.Value;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = @"INSERT INTO UploadStatus (""parentId"", ""provider"", ""uploaded"", ""verified"") VALUES (@parentId, @provider, @uploaded, @verified); SELECT last_insert_rowid()";
                    command.Parameters.Add(new SqliteParameter("@parentId", parentId) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@provider", provider) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@uploaded", uploaded.Ticks) { IsNullable = false });
                    // A null verified date is written as DBNull, so the column is NULL.
                    // SelectUploadStatus reads that back as a null DateTime?, and the
                    // uploaded-unverified query matches on it.
                    command.Parameters.Add(new SqliteParameter("@verified", (object) verified?.Ticks ?? DBNull.Value) { IsNullable = true });
                    command.Transaction = null;
                    command.Prepare();
                    __AddUploadStatusCommand0 = command;
                }
                // ExecuteReader is used because the batch returns the rowid as a result row. The
                // reader is disposed at the end of the locked block, before the lock is released.
                using var reader = __AddUploadStatusCommand0.ExecuteReader();
                if (reader.Read())
                {
                     return (ulong) reader.GetInt64(0);
                }
                // Reached only if the batch produced no result row.
                throw new InvalidOperationException("Method AddUploadStatus failed to return result");
            }
        }

		/// <summary>
		/// Returns one parent's statuses whose uploaded column is not NULL, so rows that were never
		/// uploaded are left out of loaded items. The reader holds the lock the same way
		/// SelectEmails does.
		/// </summary>
		[ExecuteDbCommand(@"SELECT * FROM UploadStatus WHERE parentId=@parentId AND uploaded IS NOT NULL")]
        private ITypedDataReader<UploadStatusRow> SelectUploadStatus(ulong parentId)
        {
            __SelectUploadStatusCommand0Lock.Enter();
            try
            {
                if (__SelectUploadStatusCommand0 != null)
                {
                    ((SqliteParameter) __SelectUploadStatusCommand0.Parameters[0]).Value = parentId;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    // Lists the four columns explicitly, in the order
                    // SelectUploadStatusTypedReader0 reads them by position.
                    command.CommandText = @"SELECT ""id"", ""provider"", ""uploaded"", ""verified"" FROM UploadStatus WHERE parentId=@parentId AND uploaded IS NOT NULL";
                    command.Parameters.Add(new SqliteParameter("@parentId", parentId) { IsNullable = false });
                    command.Transaction = null;
                    command.Prepare();
                    __SelectUploadStatusCommand0 = command;
                }
                return new SelectUploadStatusTypedReader0(__SelectUploadStatusCommand0.ExecuteReader(), __SelectUploadStatusCommand0Lock);
            }
            catch
            {
                __SelectUploadStatusCommand0Lock.Exit();
                throw;
            }
        }

		/// <summary>
		/// Writes flags as an int inside the caller's transaction; Update calls it for the "flags"
		/// property name.
		/// </summary>
		[ExecuteDbCommand(@"UPDATE CertificateItems SET ""flags""=@flags WHERE id=@id")]
        private void UpdateCertificateFlags(IDbTransaction transaction, ulong id, CertificateObjectFlags flags)
        {
            using (__UpdateCertificateFlagsCommand0Lock.EnterScope())
            {
                if (__UpdateCertificateFlagsCommand0 != null)
                {
                    // Reassigned on every call because the cached command may last have run under
                    // a different transaction that has already finished.
                    __UpdateCertificateFlagsCommand0.Transaction = (SqliteTransaction) transaction;
                    ((SqliteParameter) __UpdateCertificateFlagsCommand0.Parameters[0]).Value = id;
                    ((SqliteParameter) __UpdateCertificateFlagsCommand0.Parameters[1]).Value = (int) flags;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = @"UPDATE CertificateItems SET ""flags""=@flags WHERE id=@id";
                    command.Transaction = (SqliteTransaction) transaction;
                    // @id is added before @flags, so in the reuse branch Parameters[0] is the id
                    // and Parameters[1] the flags, even though the SQL names flags first; values
                    // bind by name.
                    command.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@flags", (int) flags) { IsNullable = false });
                    command.Prepare();
                    __UpdateCertificateFlagsCommand0 = command;
                }
                __UpdateCertificateFlagsCommand0.ExecuteNonQuery();
            }
        }

		/// <summary>
		/// Follows the UpdateCertificateFlags pattern for the password column, storing the value
		/// Update passes from EncryptedPassword within the same per-item transaction.
		/// </summary>
		[ExecuteDbCommand(@"UPDATE CertificateItems SET ""password""=@password WHERE id=@id")]
        private void UpdateCertificatePassword(IDbTransaction transaction, ulong id, string password)
        {
            using (__UpdateCertificatePasswordCommand0Lock.EnterScope())
            {
                if (__UpdateCertificatePasswordCommand0 != null)
                {
                    // Set again for each call, for the same reason as in UpdateCertificateFlags.
                    __UpdateCertificatePasswordCommand0.Transaction = (SqliteTransaction) transaction;
                    ((SqliteParameter) __UpdateCertificatePasswordCommand0.Parameters[0]).Value = id;
                    ((SqliteParameter) __UpdateCertificatePasswordCommand0.Parameters[1]).Value = password;
                }
                else
                {
                    SqliteCommand command = databaseConnection.CreateCommand();
                    command.CommandText = @"UPDATE CertificateItems SET ""password""=@password WHERE id=@id";
                    command.Transaction = (SqliteTransaction) transaction;
                    command.Parameters.Add(new SqliteParameter("@id", id) { IsNullable = false });
                    command.Parameters.Add(new SqliteParameter("@password", password) { IsNullable = false });
                    command.Prepare();
                    __UpdateCertificatePasswordCommand0 = command;
                }
                __UpdateCertificatePasswordCommand0.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Scratch map from a queried id to its slot in FindByOids' items array. It is shared
        /// across calls, cleared before each use, touched only while the objectCache lock is held,
        /// and sized for the 20-id batch.
        /// </summary>
        private readonly Dictionary<ulong, int> oidsToIndex = new Dictionary<ulong, int>(20);
        /// <summary>
        /// Each SqliteCommand field below starts null, is built on its method's first call, and is
        /// paired with the Lock declared just before it. That lock serializes parameter writes and
        /// execution on the shared command.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __AddCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __AddCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __AddEmailCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __AddEmailCommand0;
        /// <summary>
        /// Unlike the insert and update locks, the three select locks stay held after their method
        /// returns, until the matching typed reader is disposed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __SelectEmailsCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __SelectEmailsCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __AddSerialNumberCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __AddSerialNumberCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __SelectSerialNumbersCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __SelectSerialNumbersCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __AddUploadStatusCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __AddUploadStatusCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __SelectUploadStatusCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __SelectUploadStatusCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateCertificateFlagsCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __UpdateCertificateFlagsCommand0;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Lock __UpdateCertificatePasswordCommand0Lock = new Lock();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SqliteCommand __UpdateCertificatePasswordCommand0;
    }
}
