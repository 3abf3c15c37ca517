/*
 * Defines the read-only settings every account configuration exposes. The bindable variant adds a
 * link to another configuration by its UID and a choice of credential model. Only ConfigurationUID
 * and BindingConfigurationUID have setters, so code holding only the interface can change those
 * two identifiers and nothing else.
 */
using RenriVel.Accounts;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Formats.Nrbf;
using System.Runtime.CompilerServices;

namespace RenriVel.BinaryAccountConfiguration.Dto
{
    public interface IAccountConfiguration
    {
        public string AccountName { get; }

        public string Username { get; }

        public string Password { get; }

        public bool PasswordIsSet { get; }

        public string ConfigurationUID { get; set; }

        public bool Enabled { get; }

        public bool DisabledByRestriction { get; }

        public int Priority { get; }

        public bool EnableLog { get; }

        public DateTime CreationTime { get; }

        public int? AvatarType { get; }

        public byte[] Avatar { get; }
    }

    /// <summary>
    /// Implementers can point at another configuration via BindingConfigurationUID;
    /// AccountCredentialsModel picks which credentials the account uses.
    /// </summary>
    public interface IBindableAccountConfiguration : IAccountConfiguration
    {
        public string BindingConfigurationUID { get; set; }

        public CredentialsModelTypes AccountCredentialsModel { get; }
    }
}
