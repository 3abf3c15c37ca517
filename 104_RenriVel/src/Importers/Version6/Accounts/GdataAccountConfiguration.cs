/*
 * Holds one Gdata account as stored in version 6 data and, in Update, splits it into two current
 * configurations: one for calendar and tasks, one for contacts. No shown code assigns the
 * protected fields. With [Serializable] and an empty protected constructor, the deserializer fills
 * them, and the read-only properties hand them to Update.
 */
namespace RenriVel.Import.Version6.Accounts
{
    using System;
    using System.Collections.Generic;
    using RenriVel.Accounts;
    using Protocols.Gdata;

    [Serializable]
    internal class GdataAccountConfiguration : AccountConfiguration
    {
        #region Properties

        /// <summary>
        /// Old numeric id of the bound account, kept as text. Update parses it as an unsigned
        /// decimal with no empty check, so it must be non-null and numeric by then.
        /// </summary>
        protected string bindingConfigurationUID;

        /// <summary>
        /// Exposed by the getter, but Update sets both new configurations to UseAccountDefaults
        /// rather than copying this value.
        /// </summary>
        protected CredentialsModelTypes accountCredentialsModel;

        protected string defaultContactsId;

        protected string defaultCalendarId;

        protected string defaultTasksId;

        #endregion

        #region Construction

        protected GdataAccountConfiguration()
        {
        }
        #endregion

        #region Implementation of IAccountConfiguration

        public override string BindingConfigurationUID
        {
            get
            {
                return bindingConfigurationUID;
            }
        }

        public CredentialsModelTypes AccountCredentialsModel
        {
            get
            {
                return accountCredentialsModel;
            }
        }

        public string DefaultContactsId
        {
            get
            {
                return defaultContactsId;
            }
        }

        public string DefaultCalendarId
        {
            get
            {
                return defaultCalendarId;
            }
        }

        public string DefaultTasksId
        {
            get
            {
                return defaultTasksId;
            }
        }

        /// <summary>
        /// Lazy iterator: nothing runs until the result is enumerated, and each item's ulong.Parse
        /// runs only when that item is reached. A bad id therefore throws from MoveNext, not from
        /// this call, and the contacts item is never built if enumeration stops after the first.
        /// Both items get the same mapped binding id, and no password is passed to either.
        /// </summary>
        public override IEnumerable<RenriVel.Accounts.IAccountConfiguration> Update(IdToGuidMaps idMaps)
        {
            yield return new GdataCalendarAccountConfiguration(this.AccountName, this.Username, this.Enabled, this.Priority)
            {
                BindingConfigurationUID = idMaps.Accounts.GetGuid(ulong.Parse(this.bindingConfigurationUID)),
                AccountCredentialsModel = RenriVel.Accounts.CredentialsModelTypes.UseAccountDefaults,
                DefaultCalendarId = this.DefaultCalendarId,
                DefaultTasksId = this.DefaultTasksId
            };

            yield return new GdataContactsAccountConfiguration(this.AccountName, this.Username, this.Enabled, this.Priority)
            {
                BindingConfigurationUID = idMaps.Accounts.GetGuid(ulong.Parse(this.bindingConfigurationUID)),
                AccountCredentialsModel = RenriVel.Accounts.CredentialsModelTypes.UseAccountDefaults,
                DefaultContactsId = this.DefaultContactsId
            };
        }

        #endregion


    }
}
