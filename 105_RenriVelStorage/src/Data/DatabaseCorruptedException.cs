/*
 * A DbException subclass that only passes a message, and optionally an inner exception, to its
 * base constructors.
 */
using System.Data.Common;

namespace RenriVel.Storage.Data
{
    public class DatabaseCorruptedException : DbException
    {
        public DatabaseCorruptedException(string message) : base(message)
        {
        }

        public DatabaseCorruptedException(string message, System.Exception innerException) : base(message, innerException)
        {
        }
    }
}
