/*
 * Turns the rows of the upload status query into UploadStatusRow records, reading each column by
 * position. Like the other typed readers, it holds the select command's lock from construction
 * until Dispose, which closes the data reader and exits the lock once. Callers must dispose it, or
 * every later upload status query waits on that lock.
 */
namespace RenriVel.Storage.Certificate.Data
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;
    using System.Threading;
    using RenriVel.Storage.Data;
    
    public partial class DbCertificateRepository : DbRepository<ICertificateRepositoryItem>
    {
		[EditorBrowsable(EditorBrowsableState.Never)]
        private sealed class SelectUploadStatusTypedReader0 : ITypedDataReader<UploadStatusRow>
        {
            public SelectUploadStatusTypedReader0(IDataReader reader, Lock @lock)
            {
                this.reader = reader;
                this.@lock = @lock;
            }

            public bool TryRead([NotNullWhen(true)]out UploadStatusRow row)
            {
                if (reader.Read())
                {
                    // Positions follow the query's column list: 0 row id, 1 provider, 2 uploaded,
                    // 3 verified. The id is stored as a signed 64-bit integer and cast back to
                    // ulong.
                    var obj0 = (ulong) reader.GetInt64(0);
                    var obj1 = reader.GetString(1);
                    // Dates are stored as tick counts, so the same tick value comes back as a UTC
                    // DateTime regardless of the Kind it was written with.
                    var obj2 = new System.DateTime(reader.GetInt64(2), System.DateTimeKind.Utc);
                    // A NULL verified column becomes a null DateTime? rather than a default date,
                    // keeping "uploaded but not verified" distinguishable.
                    var obj3 = reader.IsDBNull(3) ? default(System.Nullable<System.DateTime>) : new System.DateTime(reader.GetInt64(3), System.DateTimeKind.Utc);
                    row = new UploadStatusRow(obj0, obj1, obj2, obj3);
                    return true;
                }
                row = default;
                return false;
            }
            
            ~SelectUploadStatusTypedReader0()
            {
                Dispose();
            }
            
            public void Dispose()
            {
                // The lock is exited only on the first call, since the reader owns it just once.
                reader.Dispose();
                if (!disposed)
                {
                    disposed = true;
                    @lock.Exit();
                }
				GC.SuppressFinalize(this);
            }

            public bool NextResult()
            {
                return reader.NextResult();
            }
            
            private IDataReader reader;
            private Lock @lock;
            private bool disposed;
        }
    }
}
