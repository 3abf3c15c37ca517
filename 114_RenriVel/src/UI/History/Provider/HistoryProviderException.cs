/*
 * A provider error that is an ArgumentOutOfRangeException, passing the parameter name and message
 * straight to the base constructor.
 */
namespace RenriVel.UI.History.Provider
{
    class HistoryProviderException : ArgumentOutOfRangeException
    {
        public HistoryProviderException(string paramName, string message) : base(paramName, message) { }
    }
}
