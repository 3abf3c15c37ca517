namespace RenriVel.Resources.Importers
{
    // The import wizard's group headings and column names and the importers' IMAP warning, in their
    // plain English form: the first commit has no resources for them.
    internal static class Importers_base
    {
        internal static string Applications => "Applications";
        internal static string Files => "Files";
        internal static string AccountName => "Account name";
        internal static string IMAPAccountMessagesImportWarningTitle => "Import messages of an IMAP account";
        internal static string IMAPAccountMessagesImportWarning => "The messages of this IMAP account are stored on the server and will be downloaded again when the account is synchronized. Importing them as well can create duplicates. Do you want to import the messages anyway?";
    }
}
