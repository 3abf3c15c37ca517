// Stand-in for the jabber-net library (no registry serves it): bedrock delegates and helpers the client calls.
using System;

namespace bedrock
{
    public delegate void ObjectHandler(object sender);
    public delegate void TextHandler(object sender, string txt);
    public delegate void ExceptionHandler(object sender, Exception ex);
}

namespace bedrock.net
{
    public class AsyncSocketConnectionException : System.Net.Sockets.SocketException
    {
        public AsyncSocketConnectionException() { }
        public AsyncSocketConnectionException(string message) { msg = message; }
        readonly string msg;
        public override string Message => msg ?? base.Message;
    }
}

namespace stringprep.steps
{
    public class ProhibitedCharacterException : ArgumentException
    {
        public ProhibitedCharacterException(string message) : base(message) { }
    }
}

namespace bedrock.util
{
    /// <summary>Source-revision marker attribute; carries the string only.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class SVNAttribute : Attribute
    {
        public SVNAttribute(string id) { ID = id; }
        public string ID { get; }
    }
}
