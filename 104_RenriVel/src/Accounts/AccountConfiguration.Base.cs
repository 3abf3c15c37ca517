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

        /// <summary>
        /// The constructor of the configurations that give the user name and password apart; both are kept in
        /// <see cref="Credentials"/>, the password saved when <paramref name="passwordIsSet"/>.
        /// </summary>
        protected AccountConfiguration(string accountName, string username, string password, bool passwordIsSet, bool enabled, int priority)
            : this(accountName, new CredentialsConfiguration(string.IsNullOrEmpty(password) ? SecretType.None : SecretType.Password, username ?? string.Empty, Sensitive.From(password), passwordIsSet), enabled, priority)
        { }

        /// <summary>The user name of <see cref="Credentials"/>, for the configurations that read it apart.</summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public string Username
        {
            get => Credentials?.Username ?? string.Empty;
            set => Credentials = (Credentials ?? CredentialsConfiguration.None) with { Username = value ?? string.Empty };
        }

        /// <summary>The password of <see cref="Credentials"/>, for the configurations that read it apart.</summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public string Password
        {
            get => Credentials?.RevealPassword() ?? string.Empty;
            set => Credentials = (Credentials ?? CredentialsConfiguration.None).SetPassword(value);
        }

        /// <summary>Whether the password is saved with the configuration (<see cref="CredentialsConfiguration.SaveSecret"/>).</summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public bool PasswordIsSet
        {
            get => Credentials?.SaveSecret ?? false;
            set => Credentials = (Credentials ?? CredentialsConfiguration.None).WithSaveFlag(value);
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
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
