namespace RenriVel.Accounts
{
    using System;
    using System.ComponentModel;

    /// <summary>
    ///     Basic interface for all configurations for all
    ///     accounts. Provides login credentials and name.
    /// </summary>
    public interface IAccountConfiguration : INotifyPropertyChanged
    {
        /// <summary>
        /// Brackets a batch of Priority changes. Every Begin call must be paired with an End call.
        /// </summary>
        void BeginPriorityUpdate();

        void EndPriorityUpdate();
        
        /// <summary>
        ///     Configuration name. Generally it should be unique (e.g. name of server),
        ///     but it's not required.
        /// </summary>
        String AccountName { get; set; }
        
        /// <summary>
        ///     Login username.
        /// </summary>
        String Username { get; set; }
        
        /// <summary>
        ///     Login password.
        /// </summary>
        String Password { get; set; }
        
        
        /// <summary>
        ///     Gets a value indicating if the password is set
        /// </summary>
        Boolean PasswordIsSet { get; set; }
        
        /// <summary>
        /// Password held apart from Password and not given a persistent meaning by this contract.
        /// </summary>
        String VolatilePassword { get; set; }
        
        /// <summary>
        /// When the credentials were last changed. It is read-only, so implementations update it
        /// themselves.
        /// </summary>
        DateTime LastCredentialUpdate { get; }

        /// <summary>
        /// Account built from this configuration.
        /// </summary>
        IAccount Account { get; }

        /// <summary>
        /// Identifier other configurations use to refer to this one. See BindingConfigurationUID.
        /// </summary>
        String ConfigurationUID { get; }

        Boolean Enabled { get; set; }

        Int32 Priority { get; set; }

        /// <summary>
        /// Turns protocol logging on for this account.
        /// </summary>
        Boolean EnableLog { get; set; }
    }
}
