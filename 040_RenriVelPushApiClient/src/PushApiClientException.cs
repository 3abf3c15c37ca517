using System.Net;
using RenriVel.Push.Api.Contracts;

namespace RenriVel.Push.Api.Client;

/// <summary>
/// Exception raised by <see cref="Client.PushApiClient"/>.
/// </summary>
public class PushApiClientException : Exception
{
    /// <summary>
    /// Information about instance responding to a request.
    /// </summary>
    public InstanceInfo InstanceInfo { get; }

    /// <summary>
    /// Status code responding to a request.
    /// </summary>
    public HttpStatusCode StatusCode { get; }

    /// <summary>
    /// Initializes new instance of <see cref="PushApiClientException"/>.
    /// </summary>
    public PushApiClientException()
    {
    }

    /// <summary>
    /// Initializes new instance of <see cref="PushApiClientException"/>.
    /// </summary>
    /// <param name="message">Exception message.</param>
    /// <param name="statusCode">Response <see cref="HttpStatusCode"/>.</param>
    /// <param name="instanceInfo"><see cref="InstanceInfo"/> of replying Push API instance.</param>
    public PushApiClientException(string message, HttpStatusCode statusCode, InstanceInfo instanceInfo) : base(message)
    {
        // Set only by this constructor; the other constructors leave StatusCode at zero and
        // InstanceInfo at its default.
        this.InstanceInfo = instanceInfo;
        this.StatusCode = statusCode;
    }

    /// <summary>
    /// Initializes new instance of <see cref="PushApiClientException"/>.
    /// </summary>
    /// <param name="message">Exception message.</param>
    /// <param name="innerException">Inner exception.</param>
    public PushApiClientException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
