/*
 * Thrown with the user_version of a database whose schema is newer than this application's latest.
 */
namespace RenriVel.Db
{
    public class DatabaseNewerVersionException : DatabaseException
    {
        public int DatabaseVersion { get; private set; }

        public DatabaseNewerVersionException(int version)
        {
            DatabaseVersion = version;
        }
    }
}
