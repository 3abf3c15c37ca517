/*
 * Finds the current user's email accounts. It reads a mail store folder from the registry, loads
 * each .oeaccount XML file one folder level below it, and turns each file into an AccountData. The
 * constructor scans the Windows Mail key, and derived classes call readAccounts with another key.
 * Every account found is added to the shared accounts list that Accounts exposes. Files that fail
 * XML parsing are skipped, and files that name no incoming or outgoing server are dropped.
 */
using System.IO;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Xml;
using System.Globalization;
using OutlookAccountInterfaces;

namespace RenriVel.Importers.WindowsMail {
    /// <summary>
    /// Imports email account settings from Windows Mail.
    /// </summary>
    public class WindowsMailAccountImport
    {
        /// <summary>
        /// Filled by readAccounts, and each call adds to it, so a subclass whose base constructor
        /// also ran holds accounts from both keys.
        /// </summary>
        protected List<AccountData> accounts = new List<AccountData>();

        public WindowsMailAccountImport()
        {
            readAccounts("Software\\Microsoft\\Windows Mail");
        }

        /// <summary>
        /// A missing key, a missing Store Root value or a folder that does not exist leaves the
        /// list unchanged. Only the direct subfolders of the store root are searched, not the root
        /// itself or any deeper level.
        /// </summary>
        protected void readAccounts(string registryPath)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPath);
                if (key != null)
                {
                    string path = key.GetValue("Store Root") as string;
                    if ((path == null) || !Directory.Exists(path))
                        return;

                    DirectoryInfo info = new DirectoryInfo(path);
                    foreach (DirectoryInfo directory in info.GetDirectories())
                    {
                        foreach (FileInfo file in directory.GetFiles())
                        {
                            // The extension test is case-sensitive, so a file ending in .OEACCOUNT
                            // is not read.
                            if (file.Extension == ".oeaccount")
                            {
                                XmlDocument document = new XmlDocument();
                                // With no resolver, loading does not fetch external DTDs or
                                // entities that the file refers to.
                                document.XmlResolver = null;
                                // Only an XmlException is swallowed for a single file. A number
                                // that fails to parse in CreateAccountFromXml, such as a port that
                                // is not hex, ends the whole scan through the outer catch, and
                                // accounts already added are kept.
                                try
                                {
                                    document.Load(file.FullName);
                                    AccountData account = CreateAccountFromXml(document);
                                    
                                    if (account != null)
                                        accounts.Add(account);
                                }
                                catch (XmlException)
                                {
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public List<AccountData> Accounts {
            get { return accounts; }
        }

        /// <summary>
        /// Reads only the root element's direct children, by element name. IMAP and POP3 elements
        /// fill the same incoming fields, so whichever comes later wins. Numbers are parsed as
        /// hexadecimal, so a port text of 3e1 gives 993. Returns null unless an IMAP, POP3 or SMTP
        /// server element was present, and unknown elements are ignored.
        /// </summary>
        public static AccountData CreateAccountFromXml(XmlDocument document)
        {
            AccountData account = new AccountData();
            
            bool serverexists = false;
            
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                switch (node.Name)
                {
                    case "Account_Name":
                        account.AccountName = node.InnerText;
                        break;
                    case "IMAP_Server":
                    case "POP3_Server":
                        serverexists = true;
                        account.IncomingServer = node.InnerText;
                        break;
                    case "IMAP_User_Name":
                    case "POP3_User_Name":
                        account.IncomingLoginName = node.InnerText;
                        break;
                    case "IMAP_Port":
                    case "POP3_Port":
                        account.IncomingPort = ushort.Parse(node.InnerText, NumberStyles.HexNumber);
                        break;
                    case "IMAP_Secure_Connection":
                    case "POP3_Secure_Connection":
                        // Any nonzero hex value, such as 1 or ff, gives true.
                        account.IncomingSSL = int.Parse(node.InnerText, NumberStyles.HexNumber) != 0 ? true : false;
                        break;
                    case "IMAP_Use_Sicily":
                    case "POP3_Use_Sicily":
                        account.IncomingSPA = int.Parse(node.InnerText, NumberStyles.HexNumber) != 0 ? true : false;
                        break;

                    case "SMTP_Server":
                        serverexists = true;
                        account.OutgoingServer = node.InnerText;
                        break;
                    case "SMTP_User_Name":
                        account.OutgoingLoginName = node.InnerText;
                        break;
                    case "SMTP_Use_Sicily":
                        // Each value sets a different property: 0 turns authentication off, 1 sets
                        // OutgoingSPA, 2 sets the type to SameAsIncomingServer, and any other
                        // value sets CustomAuthentication. Properties that are not set keep their
                        // AccountData defaults.
                        int res = int.Parse(node.InnerText, NumberStyles.HexNumber);
                        switch (res)
                        {
                            case 0:
                                account.OutgoingUseAuthentication = false;
                                break;
                            case 1:
                                account.OutgoingSPA = true;
                                break;
                            case 2:
                                account.OutgoingServerAuthenticationType = OutgoingServerAuthenticationType.SameAsIncomingServer;
                                break;
                            default:
                                account.OutgoingServerAuthenticationType = OutgoingServerAuthenticationType.CustomAuthentication;
                                break;
                        }
                        break;
                    case "SMTP_Port":
                        account.OutgoingPort = ushort.Parse(node.InnerText, NumberStyles.HexNumber);

                        break;
                    case "SMTP_Secure_Connection":
                        account.OutgoingSSL = int.Parse(node.InnerText, NumberStyles.HexNumber) != 0 ? true : false;
                        break;
                    default:
                        break;
                }
            }
            if (!serverexists)
                return null;
            return account;
        }

        /// <summary>
        /// Is Windows Mail installed?
        /// </summary>
        public static bool IsWindowsMailInstalled()
        {
            // Only checks that the key exists under the current user, and any registry error
            // counts as not installed.
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows Mail");
                return (key != null);
            }
            catch
            {
                return false;
            }
        }
    }
}
