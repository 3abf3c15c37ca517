/*
 * Declares a disposable command response with a success flag and HTTP status.
 */
using System;

using System.Net;

namespace RenriVel.CalDav.ProtocolCommands
{
    internal interface IResponse : IDisposable
    {
        bool Success { get; }
        HttpStatusCode StatusCode { get; }
        string StatusMessage { get; }
    }
}
