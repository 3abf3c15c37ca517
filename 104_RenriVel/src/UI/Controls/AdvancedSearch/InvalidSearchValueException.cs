/*
 * Signals a rejected search value as a message-only query conversion exception.
 */
using RenriVel.Storage.Query.TextConversion;

namespace RenriVel.UI.Controls.AdvancedSearch {
    public class InvalidSearchValueException : QueryTextConverter.QueryConversionException {
        public InvalidSearchValueException(string message) : base(message) { }
    }
}
