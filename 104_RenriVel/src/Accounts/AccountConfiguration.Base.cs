using System.ComponentModel;
using RenriVel.Storage.Data;

namespace RenriVel.Accounts
{
    /// <summary>
    /// The common base of the protocol account configurations: the constructor the protocol
    /// configurations call, change notification, priority-update bracketing, and the members each
    /// protocol supplies (type, protocol name, account factory).
    /// </summary>
    public abstract partial class AccountConfiguration : IAccountConfiguration
    {
        /// <summary>Nesting depth of BeginPriorityUpdate calls not yet closed.</summary>
        private int priorityUpdateDepth;

        /// <summary>Used by the JSON serializer and by configurations that set their values afterwards.</summary>
        protected AccountConfiguration()
        { }

        protected AccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, int priority)
        {
            AccountName = accountName;
            Credentials = credentials;
            Enabled = enabled;
            Priority = priority;
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Starts a series of Priority changes; the change of Priority is told once, when the
        /// matching EndPriorityUpdate closes the outermost bracket.
        /// </summary>
        public void BeginPriorityUpdate() => priorityUpdateDepth++;

        public void EndPriorityUpdate()
        {
            if (--priorityUpdateDepth == 0)
                OnPropertyChanged(nameof(Priority));
        }

        public abstract AccountType AccountType { get; }

        public abstract string ProtocolName { get; }

        public abstract IAccount CreateAccount(DataStore localDataStore, DataStore? roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController);

        /// <summary>
        /// Called after the configuration was read back from the settings; protocol configurations
        /// re-attach what deserialization skipped.
        /// </summary>
        public virtual void OnFinishedDeserialization()
        { }
    }
}
