/*
 * Owns the stdio MCP server for one database location and keeps the stored MCP secret present and
 * encrypted under the current master password. The constructor fills in an empty secret, and the
 * master-password handler re-encrypts the secret on each change. Dispose unhooks that handler
 * before disposing the server.
 */
using RenriVel.Licensing;
using RenriVel.Security;
using RenriVel.Settings;
using System.Collections.Generic;

namespace RenriVel.MCP
{
    internal sealed class McpServerHost : IDisposable
    {
        private readonly McpStdIOServer stdioServer;
        private readonly Settings.Settings settings;
        private readonly IMasterPasswordManager passwordManager;
        public string DbLocation { get; }

        public McpServerHost(Settings.Settings settings, IMasterPasswordManager passwordManager, LicensingManager licensingManager, string dbLocation)
        {
            DbLocation = dbLocation;
            stdioServer = new McpStdIOServer(settings, licensingManager, dbLocation);
            this.settings = settings;
            this.passwordManager = passwordManager;

            if (string.IsNullOrWhiteSpace(settings.MCPSecret))
            {
                // If Encrypt returns null, an empty string is stored, which the next blank check
                // treats as missing.
                settings.MCPSecret = passwordManager.Encrypt(McpUtils.GenerateSecret()) ?? string.Empty;
            }

            passwordManager.MasterPasswordChanged += PasswordManager_MasterPasswordChanged;
        }

        private void PasswordManager_MasterPasswordChanged(MasterPasswordChangedEventArgs args)
        {
            // If re-encryption yields a blank value, a freshly generated secret replaces it rather
            // than leaving the setting empty.
            settings.MCPSecret = args.Reencrypt(settings.MCPSecret);
            if (string.IsNullOrWhiteSpace(settings.MCPSecret))
            {
                settings.MCPSecret = passwordManager.Encrypt(McpUtils.GenerateSecret()) ?? string.Empty;
            }
        }

        public void Dispose()
        {
            passwordManager.MasterPasswordChanged -= PasswordManager_MasterPasswordChanged;
            stdioServer.Dispose();
        }

        internal IReadOnlyList<IMcpSession> ActiveSessions
        {
            get
            {
                // A new list is built on every read, so later changes to the server's sessions do
                // not alter a list a caller already holds.
                var sessions = new List<IMcpSession>();
                sessions.AddRange(stdioServer.GetSessions());
                return sessions;
            }
        }
    }
}
