/*
 * Serializable configuration for Google calendar accounts. It stores the IDs of the default
 * calendar and task list plus a flag that turns off HTML event descriptions, names the protocol,
 * and creates a GdataCalendarAccount bound to this instance. GdataCalendarAccount appends the two
 * IDs to its home folder paths and changes them through UpdateDefaultPath. Every setter raises
 * PropertyChanged only on a real change.
 */
using System;
using RenriVel.Accounts;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Gdata
{
    [Serializable]
    public sealed class GdataCalendarAccountConfiguration : GdataAccountConfiguration
    {
        string defaultCalendarId;
        string defaultTasksId;
        bool disableHTMLSupportForEvents;

        public GdataCalendarAccountConfiguration() { }

        public GdataCalendarAccountConfiguration(string accountName, string userName, bool enabled, int priority)
            : base(accountName, userName, enabled, priority)
        {
        }

        public GdataCalendarAccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, int priority)
            : base(accountName, credentials, enabled, priority)
        {
        }

        /// <summary>
        /// Null means no default calendar; GetSpecialFolderPath then returns null, and
        /// GetSpecialFolderType matches no folder unless its name is also null.
        /// </summary>
        public string DefaultCalendarId
        {
            get { return defaultCalendarId; }
            set
            {
                if (defaultCalendarId != value)
                {
                    defaultCalendarId = value;
                    OnPropertyChanged("DefaultCalendarId");
                }
            }
        }

        /// <summary>
        /// Works the same way as DefaultCalendarId, but names a task list under the Tasks home
        /// folder.
        /// </summary>
        public string DefaultTasksId
        {
            get { return defaultTasksId; }
            set
            {
                if (defaultTasksId != value)
                {
                    defaultTasksId = value;
                    OnPropertyChanged("DefaultTasksId");
                }
            }
        }

        /// <summary>
        /// Event descriptions are kept as plain text instead of HTML.
        /// </summary>
        public bool DisableHTMLSupportForEvents
        {
            get { return disableHTMLSupportForEvents; }
            set
            {
                if (disableHTMLSupportForEvents != value)
                {
                    disableHTMLSupportForEvents = value;
                    OnPropertyChanged("DisableHTMLSupportForEvents");
                }
            }
        }

        public override AccountType AccountType
        {
            get
            {
                return AccountType.Calendar;
            }
        }

        public override string ProtocolName
        {
            get
            {
                return "Google Calendar";
            }
        }

        /// <summary>
        /// The new account receives this instance and later casts its Configuration back to this
        /// type. Only the local data store is passed on; the roaming store argument is not used.
        /// </summary>
        public override IAccount CreateAccount(DataStore localDataStore, DataStore? roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
        {            
            return new GdataCalendarAccount(localDataStore, bindingAccount, this, interactionController);
        }

    }


}
