/*
 * Request body that lists the IDs to translate in InputIds; unless changed, it asks for conversion
 * from the ewsId format to restId.
 */
using RenriVel.Schedule;
using RenriVel.Storage.Schedule;
using System;
using System.Net.Http;

namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects
{
    internal class TranslateExchangeIds
    {
        public string[] InputIds { get; set; } = Array.Empty<string>();
        public string SourceIdType { get; set; } = "ewsId";
        public string TargetIdType { get; set; } = "restId";
    }
}
