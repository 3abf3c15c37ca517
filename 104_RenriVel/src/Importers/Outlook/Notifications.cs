/*
 * Defines the possible outcomes of an attempt to connect to Outlook.
 */
namespace RenriVel.Importers.Outlook
{
    public enum OutlookConnectingResult
    {
        Connected,

        DenySelected,

        OutlookNotInstalled,

        MSExceptionOccurred,

        ExceptionOccurred
    }
}
