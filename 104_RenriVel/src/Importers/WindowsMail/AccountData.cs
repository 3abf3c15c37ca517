/*
 * Plain data holder for one Windows Mail account's settings: its name, type, e-mail identity and
 * display name, plus login, server, port, password and security options for the incoming and
 * outgoing servers.
 */
namespace RenriVel.Importers.WindowsMail
{
    internal class AccountData
    {
        public string AccountName { get; set; }

        public WmAccountType AccountType { get; set; }

        public string EmailId { get; set; }

        public string IncomingLoginName { get; set; }

        /// <summary>
        /// The nullable ports and flags may stay unset, unlike the enum-typed properties, which
        /// always hold a value.
        /// </summary>
        public ushort? IncomingPort { get; set; }

        public string IncomingPassword { get; set; }

        public bool? IncomingRememberPassword { get; set; }

        public bool? IncomingSPA { get; set; }

        public bool? IncomingSSL { get; set; }

        public string IncomingServer { get; set; }

        public string OutgoingLoginName { get; set; }

        public ushort? OutgoingPort { get; set; }

        public bool? OutgoingSPA { get; set; }

        public bool? OutgoingSSL { get; set; }

        public string OutgoingServer { get; set; }

        public OutgoingServerAuthenticationType OutgoingServerAuthenticationType { get; set; }

        public bool? OutgoingUseAuthentication { get; set; }

        public string OutgoingPassword { get; set; }

        public string UserDisplayName { get; set; }
    }
}
