/*
 * Wraps the reader returned by the serial number query, yielding column 0 of each row as a string
 * while it keeps hold of the select command's lock. The lock stays held from construction until
 * Dispose, which closes the reader and exits the lock once. Another thread therefore can't reuse
 * the command while rows are still being read.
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
        private sealed class SelectSerialNumbersTypedReader0 : ITypedDataReader<string>
        {
            public SelectSerialNumbersTypedReader0(IDataReader reader, Lock @lock)
            {
                this.reader = reader;
                this.@lock = @lock;
            }

            /// <summary>
            /// Each call moves to the next row; a false result leaves row null and means no further
            /// rows remain.
            /// </summary>
            public bool TryRead([NotNullWhen(true)]out string row)
            {
                if (reader.Read())
                {
                    row = reader.GetString(0);
                    return true;
                }
                row = default;
                return false;
            }
            
            ~SelectSerialNumbersTypedReader0()
            {
                Dispose();
            }
            
            public void Dispose()
            {
                reader.Dispose();
                // Exiting the lock is guarded so that a second Dispose closes the reader again but
                // never exits the lock twice.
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
