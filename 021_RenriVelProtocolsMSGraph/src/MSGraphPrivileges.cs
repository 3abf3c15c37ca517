/*
 * Defines the Graph permission levels as Privilege objects sharing one namespace, each with an
 * internal name and an English description, plus an All privilege that groups them.
 */
using RenriVel.Accounts.AccessControl;
using System;

namespace RenriVel.Protocols.MSGraph
{
    public static class MSGraphPrivileges
    {
        public static Privilege FreeBusyRead = new ("http://zaltavik.com/ns/msgraph", "FreeBusyRead",new PrivilegeDescription("en", "Can view when I'm busy"), true);
        public static Privilege LimitedRead = new ("http://zaltavik.com/ns/msgraph", "LimitedRead",new PrivilegeDescription("en", "Can view titles and locations"), true);
        /// <summary>
        /// Field and internal names differ here: Read is registered as CanRead and Write as
        /// CanWrite.
        /// </summary>
        public static Privilege Read = new ("http://zaltavik.com/ns/msgraph", "CanRead",new PrivilegeDescription("en", "Can view all details"), true);
        public static Privilege Write = new ("http://zaltavik.com/ns/msgraph", "CanWrite",new PrivilegeDescription("en", "Can edit"), true);
        public static Privilege DelegateWithoutPrivateEventAccess = new ("http://zaltavik.com/ns/msgraph", "DelegateWithoutPrivateEventAccess",new PrivilegeDescription("en", "Delegate without access to private events"), true);
        public static Privilege DelegateWithPrivateEventAccess = new ("http://zaltavik.com/ns/msgraph", "DelegateWithPrivateEventAccess",new PrivilegeDescription("en", "Delegate with access to private events"), true);

        public static Privilege Custom = new ("http://zaltavik.com/ns/msgraph", "Custom",new PrivilegeDescription("en", "Custom"), true);

        /// <summary>
        /// All takes the seven privileges above as members; static initializers run in text order,
        /// so moving All above any of them would hand it a null.
        /// </summary>
        public static Privilege All = new ("http://zaltavik.com/ns/msgraph", "All",new PrivilegeDescription("en", "All"), true,
            FreeBusyRead, LimitedRead, Read, Write, DelegateWithoutPrivateEventAccess, DelegateWithPrivateEventAccess, Custom);

    }

}
