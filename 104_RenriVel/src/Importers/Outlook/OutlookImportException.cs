using RenriVel.Import;

namespace RenriVel.Importers.Outlook
{
    /// <summary>
    /// The Outlook account retriever could not connect, so no Outlook profile can be read.
    /// </summary>
    public class OutlookImportException : ImportException
    {
        public OutlookImportException()
            : base(Resources.Importers.Outlook.CannotConnect)
        {
        }
    }
}
