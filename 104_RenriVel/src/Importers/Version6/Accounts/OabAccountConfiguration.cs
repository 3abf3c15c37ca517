/*
 * Carries the stored fields of an offline address book account and turns them into the current
 * protocol's account configuration. Update produces one new object that copies the base account
 * fields and the server. It maps the stored binding id to a GUID through the account id map and
 * converts the credentials model enum.
 */
using RenriVel.Accounts;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;
using System.Collections.Generic;

namespace RenriVel.Import.Version6.Accounts
{
    [System.Serializable]
    internal class OabAccountConfiguration : AccountConfiguration
    {
        /// <summary>
        /// Stored as text holding a numeric id; Update parses it with ulong.Parse, which throws on
        /// null, empty or non-numeric text.
        /// </summary>
        protected string bindingConfigurationUID;
        protected CredentialsModelTypes accountCredentialsModel;
        protected string server;

        protected OabAccountConfiguration()
        { }

        public string Server { get { return server; } }
        public override string BindingConfigurationUID { get { return bindingConfigurationUID; } }
        public CredentialsModelTypes AccountCredentialsModel { get { return accountCredentialsModel; } }

        public override System.Collections.Generic.IEnumerable<IAccountConfiguration> Update(IdToGuidMaps idMaps)
        {
            // Iterator body: nothing is built, parsed or looked up until the sequence is
            // enumerated, so failures appear at that point; the enum cast maps by numeric value.
            yield return new RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration
            (
                  AccountName
                , Username
                , Password
                , PasswordIsSet
                , Enabled
                , Server
                , Priority
            )
            {
                BindingConfigurationUID = idMaps.Accounts.GetGuid(ulong.Parse(this.bindingConfigurationUID))
                , AccountCredentialsModel = (RenriVel.Accounts.CredentialsModelTypes)this.accountCredentialsModel
            };
        }
    }
}
