namespace RenriVel.SyncService
{
    using System;

    /// <summary>
    /// Represents specific account info being cached on client side for quick load.
    /// </summary>
    public class SyncServiceAccount
    {
        #region Properties

        public string Login { get; set; }

        public DateTime Created { get; set; }

        public DateTime Expiration { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves Login null and both dates at DateTime.MinValue until they are set.
        /// </summary>
        public SyncServiceAccount()
        {
        }

        /// <summary>
        /// Values are stored as given, without checks.
        /// </summary>
        public SyncServiceAccount(string login, DateTime created, DateTime expiration)
        {
            Login = login;
            Created = created;
            Expiration = expiration;
        }

        #endregion
    }
}
