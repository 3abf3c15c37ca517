/*
 * Declares a protocol command: its target Uri, how it runs an HTTP request with cancellation and a
 * body-logging callback, and how it wraps the response.
 */
namespace RenriVel.CalDav.ProtocolCommands 
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Net;
    using System.Web;
    using System.Xml.XPath;

    using RenriVel.IO;
    using RenriVel.Mail;
    using RenriVel.DnsLookup;

    internal interface ICommand
    {
        Uri Uri { get; }
        HttpWebResponse Execute(HttpWebRequest request, CancellationToken cancellationToken, Action<string> logBody);
        /// <summary>
        /// The getBody delegate supplies the body stream for a given response.
        /// </summary>
        IResponse CreateResponse(HttpWebResponse response, Func<HttpWebResponse, Stream> getBody);
    }
}
