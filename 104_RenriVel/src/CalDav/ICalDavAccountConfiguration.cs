namespace RenriVel.CalDav 
{
    using System;
    using System.ComponentModel;

    using RenriVel.Accounts;
    using RenriVel.Storage.Application;
    using RenriVel.Storage.Application.Schedule;

    /// <summary>
    /// CalDav/CardDAV account settings, including discovery URIs, server capabilities, workarounds
    /// and default folders.
    /// </summary>
    public interface ICalDavAccountConfiguration : IBindableAccountConfiguration, IStandaloneAccountConfiguration, IAccountWithNotificationConfiguration
    {
        /// <summary>
        ///     Host name
        /// </summary>
        string Host { get; set; }
        /// <summary>
        ///     Use SRV bootstrap using host (typically SRV record 'host')
        /// </summary>
        bool UseSrvBootstrap { get; set; }
        /// <summary>
        ///     Principal URI which is the root query root of the account
        /// </summary>
        string PrincipalUri { get; set; }
        /// <summary>
        ///     Uri of the inbox of current principal
        /// </summary>
        string ScheduleInboxUri { get; set; }
        /// <summary>
        ///     Uri of the outbox of current principal
        /// </summary>
        string ScheduleOutboxUri { get; set; }
        /// <summary>
        ///     Display name of the account
        /// </summary>
        string DisplayName { get; set; }
        /// <summary>
        ///     User identifications of the account
        /// </summary>
        string[] CalendarUserAddressSet { get; set; }
        /// <summary>
        ///     Homeset uri of the dav account
        /// </summary>
        string[] HomeSet { get; set; }
        /// <summary>
        ///     DAV supported options on the server
        /// </summary>
        DavOptions DavOptions { get; set; }
        /// <summary>
        ///     Dav options to mask out, from the available options provided by server
        /// </summary>
        DavOptions DavOptionsMask { get; set; }
        /// <summary>
        ///     HTTP supported methods on entry points
        /// </summary>
        AllowOptions AllowOptions { get; set; }
        /// <summary>
        ///     Hack options to modify caldav behavior for buggy servers
        /// </summary>
        HackOptions HackOptions { get; set; }
        /// <summary>
        ///     Account is read-only, no modification is allowed to it
        /// </summary>
        bool ReadOnly { get; set; }

        /// <summary>
        ///     Path of the default calendar folder for this account in context
        /// </summary>
        string DefaultCalendarPath { get; set; }

        /// <summary>
        /// Records how DefaultCalendarPath was chosen. See DefaultFolderPriority.
        /// </summary>
        DefaultFolderPriority DefaultCalendarPriority { get; set; }

        /// <summary>
        ///     Path of the default tasks folder for this account in context
        /// </summary>
        string DefaultTasksPath { get; set; }

        /// <summary>
        /// Records how DefaultTasksPath was chosen.
        /// </summary>
        DefaultFolderPriority DefaultTasksPriority { get; set; }
        
        /// <summary>
        ///     Path of the default contacts folder for this account in context
        /// </summary>
        string DefaultContactsPath { get; set; }

        /// <summary>
        /// Records how DefaultContactsPath was chosen.
        /// </summary>
        DefaultFolderPriority DefaultContactsPriority { get; set; }
        
        /// <summary>
        /// Account identifiers associated with the configuration.
        /// </summary>
        String[] AccountIds { get; set; }
    }
}
