using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RenriVel.Interop
{
    /// <summary>
    /// Names shared by the processes that work on one database of one user: the indexer's pipe and
    /// single-instance guard, and the running program's own pipe. Both sides build them from the
    /// same application name and database location, so they meet without passing names around.
    /// </summary>
    public class InterProcessIdProvider
    {
        public string ApplicationName { get; }
        public string DbLocation { get; }
        public string UserName { get; }

        public InterProcessIdProvider(string applicationName, string dbLocation)
        {
            this.ApplicationName = applicationName;
            this.DbLocation = dbLocation;
            this.UserName = Environment.UserName;
        }

        /// <summary>
        /// Pipe of the attachment indexer server.
        /// </summary>
        public string PipeName => $"{this.ApplicationName}.Indexer.{this.InstanceId}";

        /// <summary>
        /// Name of the handle that lets only one indexer server run for the database.
        /// </summary>
        public string SingleInstanceGuardName => $"{this.ApplicationName}.Indexer.Guard.{this.InstanceId}";

        /// <summary>
        /// Pipe of the running program (RenriVelApplicationServer).
        /// </summary>
        public string ApplicationPipeName => $"{this.ApplicationName}.App.{this.InstanceId}";

        /// <summary>
        /// The user name and a hash of the full database path (case-insensitive, without a trailing
        /// separator), so "C:\Data" and "c:\data\" give the same id and names stay short and free of
        /// separators.
        /// </summary>
        private string InstanceId
        {
            get
            {
                string location = this.DbLocation.Length == 0 ? string.Empty : Path.GetFullPath(this.DbLocation);
                location = location.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).ToLowerInvariant();
                using var sha = SHA256.Create();
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(this.UserName + "|" + location));
                var sb = new StringBuilder(this.UserName.Length + 17);
                foreach (char c in this.UserName)
                {
                    sb.Append(char.IsLetterOrDigit(c) ? c : '_');
                }

                sb.Append('.');
                for (int i = 0; i < 8; i++)
                {
                    sb.Append(hash[i].ToString("x2"));
                }

                return sb.ToString();
            }
        }
    }
}
