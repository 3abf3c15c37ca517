/*
 * Response model for an ID translation call, with each result holding a source ID, a target ID or
 * error details; Value defaults to an empty array, so callers can loop over it without a null
 * check.
 */
using System;
using System.Net.Http;
using System.Text.Json.Serialization;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.OnlineMeeting.Zoom;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects
{
    internal class TranslateExchangeIdsResponse
    {
        public TranslateResult[] Value { get; set; } = Array.Empty<TranslateResult>();
    }

    internal class TranslateResult
    {
        public string? SourceId { get; set; }
        public string? TargetId { get; set; }
        public ErrorDetail? ErrorDetails { get; set; }
    }
}
