/*
 * Account telemetry: read statistics as optional JSON, and turn collection on or off with a flag
 * for pending data.
 */
using System.Text.Json;

namespace RenriVel.Accounts;

public interface IAccountWithTelemetryStatistics
{
    JsonElement? GetTelemetryStatistics();
    void EnableTelemetry(bool submitPending);
    void DisableTelemetry(bool submitPending);
}
