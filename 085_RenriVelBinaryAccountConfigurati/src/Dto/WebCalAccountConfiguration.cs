/*
 * Describes a WebCal account, which has no username or password and always uses anonymous
 * credentials. Beyond the base fields, it stores only an optional binding UID. It is built from
 * explicit values or from a deserialized NRBF class record.
 */
using System;
using System.Formats.Nrbf;
using System.Text;

namespace RenriVel.BinaryAccountConfiguration.Dto
{
    [Serializable]
    public sealed class WebCalAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration
    {
        private string bindingConfigurationUID;

        /// <summary>
        /// Username and password are passed as empty strings, and passwordIsSet is false, since
        /// this account type carries no credentials.
        /// </summary>
        public WebCalAccountConfiguration(string accountName, bool enabled, int priority) : base(accountName, "", "", false, enabled, priority)
        {
        }

        internal WebCalAccountConfiguration(ClassRecord record, AccountConfigurationDeserializationContext context) : base(record, context)
        {
            // The binding UID is null when the record lacks the member.
            BindingConfigurationUID = record.HasMember("bindingConfigurationUID") ? record.GetString("bindingConfigurationUID") : null;
        }

        public string BindingConfigurationUID
        {
            get { return bindingConfigurationUID; }
            set
            {
                bindingConfigurationUID = value;
            }
        }

        /// <summary>
        /// Fixed at Anonymous, unlike the SMTP type, which stores its credential model.
        /// </summary>
        public CredentialsModelTypes AccountCredentialsModel
        {
            get { return CredentialsModelTypes.Anonymous; }
        }
    }
}
