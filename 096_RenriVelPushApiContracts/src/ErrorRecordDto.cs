/*
 * Holds one error-log entry: a timestamp string, a NewMailCheckerError value and a message, all
 * set by the constructor.
 */
namespace RenriVel.Push.Api.Contracts;

public class ErrorRecordDto {
    public ErrorRecordDto(string timestamp, NewMailCheckerError error, string message) {
        Timestamp = timestamp;
        Error     = error;
        Message   = message;
    }

    public string              Timestamp { get; set; }
    public NewMailCheckerError Error     { get; set; }
    public string              Message   { get; set; }
}
