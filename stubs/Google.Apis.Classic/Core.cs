// Stand-in for the classic (2012-era) Google APIs .NET client core that the Gdata calendar and tasks synchronizers were
// written against: Google.Apis.Authentication.IAuthenticator, Google.Apis.Requests.ServiceRequest<T> with
// Fetch/BeginFetch/EndFetch, the RequestError of a failed request, Google.Apis.Logging.ILogger, Utilities.FormatString and
// the JsonReader type the logger filters on. No registry serves this library (the served Google.Apis 1.x is a different,
// incompatible generation), and Google's servers cannot be reached here: a request runs against the account this
// process keeps in their place (Server.cs), as the user its bearer token names; its errors come as the service's
// (GoogleApiRequestException with the HTTP status and reason).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Google
{
    /// <summary>An error reported by a Google API.</summary>
    public class GoogleApiException : Exception
    {
        public GoogleApiException(string serviceName, string message, Exception? innerException = null)
            : base(message, innerException)
        {
            ServiceName = serviceName;
        }

        public string ServiceName { get; }
    }

    /// <summary>The library's process-wide context: the log its requests write to.</summary>
    public static class ApplicationContext
    {
        public static Apis.Logging.ILogger Logger { get; private set; } = new Apis.Logging.NullLogger();

        public static void RegisterLogger(Apis.Logging.ILogger logger)
        {
            Logger = logger;
        }
    }

    /// <summary>A request that the service answered with an error.</summary>
    public class GoogleApiRequestException : GoogleApiException
    {
        public GoogleApiRequestException(string serviceName, string message, Exception? innerException = null)
            : base(serviceName, message, innerException)
        {
        }

        public Apis.Requests.RequestError? RequestError { get; set; }

        public HttpStatusCode HttpStatusCode { get; set; }
    }
}

namespace Google.Apis.Authentication
{
    /// <summary>Adds the credentials to an outgoing request.</summary>
    public interface IAuthenticator
    {
        void ApplyAuthenticationToRequest(HttpWebRequest request);
    }
}

namespace Google.Apis.Requests
{
    /// <summary>The error body of a failed request.</summary>
    public class RequestError
    {
        public int Code { get; set; }

        public string? Message { get; set; }

        public IList<SingleError> Errors { get; set; } = new List<SingleError>();

        public override string ToString() => Message ?? string.Empty;
    }

    /// <summary>One error of a <see cref="RequestError"/>.</summary>
    public class SingleError
    {
        public string? Domain { get; set; }

        public string? Reason { get; set; }

        public string? Message { get; set; }

        public string? Location { get; set; }

        public string? LocationType { get; set; }
    }

    /// <summary>
    /// A request of a service, run by <see cref="Fetch"/> (or its asynchronous pair) against the signed-in user's account
    /// kept in place of the server (<see cref="GoogleServer"/>).
    /// </summary>
    public abstract class ServiceRequest<TResponse>
    {
        protected ServiceRequest(Google.Apis.ClientService service, string methodName)
        {
            Service = service;
            MethodName = methodName;
        }

        protected Google.Apis.ClientService Service { get; }

        /// <summary>The name of the API method, e.g. "calendar.events.list".</summary>
        public string MethodName { get; }

        /// <summary>The fields the response is to hold (the request's "fields" parameter).</summary>
        public string? FieldsMask { get; set; }

        public TResponse Fetch()
        {
            GoogleServer server = GoogleServer.For(Service);
            lock (server)
            {
                try
                {
                    return GoogleServer.Copy(Execute(server));
                }
                finally
                {
                    server.Save();
                }
            }
        }

        /// <summary>The request's work on the user's account; a method the account does not serve fails as unavailable.</summary>
        protected internal virtual TResponse Execute(GoogleServer server)
        {
            throw new GoogleApiRequestException(Service.Name,
                string.Format(CultureInfo.InvariantCulture, "The Google API request {0} is not served here.", MethodName))
            {
                HttpStatusCode = HttpStatusCode.ServiceUnavailable,
                RequestError = new RequestError
                {
                    Code = (int)HttpStatusCode.ServiceUnavailable,
                    Message = "The Google API request is not served here.",
                    Errors = { new SingleError { Domain = "global", Reason = "backendError", Message = "The Google API request is not served here." } }
                }
            };
        }

        public IAsyncResult BeginFetch(AsyncCallback? callback, object? state)
        {
            var task = Task.Run(Fetch);
            if (callback != null)
            {
                task.ContinueWith(_ => callback(task), TaskScheduler.Default);
            }
            return task;
        }

        public TResponse EndFetch(IAsyncResult asyncResult)
        {
            return ((Task<TResponse>)asyncResult).GetAwaiter().GetResult();
        }
    }
}

namespace Google.Apis
{
    /// <summary>The common part of the generated services: the API key and the authenticator.</summary>
    public abstract class ClientService
    {
        protected ClientService(string name, Authentication.IAuthenticator authenticator)
        {
            Name = name;
            Authenticator = authenticator;
        }

        public string Name { get; }

        public Authentication.IAuthenticator Authenticator { get; }

        /// <summary>The developer key sent with each request.</summary>
        public string? Key { get; set; }

        /// <summary>The JSON form of a request or response object, as the service would send it.</summary>
        public string SerializeObject(object obj)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(obj, new Newtonsoft.Json.JsonSerializerSettings
            {
                NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver()
            });
        }
    }
}

namespace Google.Apis.Logging
{
    /// <summary>The client library's log.</summary>
    public interface ILogger
    {
        bool IsDebugEnabled { get; }

        ILogger ForType(Type type);

        ILogger ForType<T>();

        void Info(string message, params object[] formatArgs);

        void Warning(string message, params object[] formatArgs);

        void Debug(string message, params object[] formatArgs);

        void Error(Exception exception, string message, params object[] formatArgs);

        void Error(string message, params object[] formatArgs);
    }

    /// <summary>A log that discards everything.</summary>
    public class NullLogger : ILogger
    {
        public bool IsDebugEnabled => false;

        public ILogger ForType(Type type) => this;

        public ILogger ForType<T>() => this;

        public void Info(string message, params object[] formatArgs) { }

        public void Warning(string message, params object[] formatArgs) { }

        public void Debug(string message, params object[] formatArgs) { }

        public void Error(Exception exception, string message, params object[] formatArgs) { }

        public void Error(string message, params object[] formatArgs) { }
    }
}

namespace Google.Apis.Json
{
    /// <summary>The library's JSON reader (its log output is usually filtered out by type).</summary>
    public class JsonReader
    {
    }
}

namespace Google.Apis.Util
{
    public static class Utilities
    {
        /// <summary>Formats like <see cref="string.Format(IFormatProvider, string, object[])"/> with the invariant culture;
        /// without arguments the message is returned as it is.</summary>
        public static string FormatString(string message, params object[] formatArgs)
        {
            if (formatArgs == null || formatArgs.Length == 0)
                return message;
            return string.Format(CultureInfo.InvariantCulture, message, formatArgs);
        }
    }
}
