/*
 * Turns an exception into a multi-line diagnostic string. It writes the type name and HResult,
 * adds the HTTP status for a Kiota ApiException, then the stack trace, then each inner exception
 * formatted recursively.
 */
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using Microsoft.Kiota.Abstractions;

namespace RenriVel.Sync;

public static class EmSyncLog {
    public static string FormatException(Exception exception) {
        StringBuilder builder = new();
        builder.Append(exception.GetType().FullName).Append("; HResult=").Append(exception.HResult);
        if (exception is ApiException apiException) {
            builder.Append("; HTTP=").Append(apiException.ResponseStatusCode);
        }
        // (net48's HttpRequestException carries no StatusCode, so only the Kiota ApiException gives the HTTP code.)
        builder.AppendLine().Append(new StackTrace(exception, fNeedFileInfo: true));
        // An AggregateException has every one of its inner exceptions expanded, while any other
        // exception follows only its single InnerException. Each one goes under an "Inner: "
        // prefix.
        if (exception is AggregateException aggregate) {
            foreach (Exception inner in aggregate.InnerExceptions) {
                builder.AppendLine().Append("Inner: ").Append(FormatException(inner));
            }
        } else if (exception.InnerException is { } inner) {
            builder.AppendLine().Append("Inner: ").Append(FormatException(inner));
        }
        return builder.ToString();
    }
}
