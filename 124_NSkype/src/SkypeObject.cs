/*
 * Base for the Skype object wrappers: it holds the connector and turns its string protocol into
 * typed results. Commands go through Execute or ExecuteWithId, a reply starting with "ERROR "
 * becomes CommandFailedException, and connector exceptions are rethrown through
 * ConvertToSkypeException, so callers see NSkype exception types. The parse helpers turn reply
 * text into dates and enums, falling back to a default when the text doesn't fit.
 */
using System;
using System.Collections.Generic;

namespace NSkype
{
    public class SkypeObject
    {
        protected SkypeObject(NSkype.Connector.Connector connector)
        {
            this.connector = connector;
        }
        protected NSkype.Connector.Connector Connector
        {
            get { return connector; }
        }
        /// <summary>
        /// Maps each connector exception to the NSkype type of the same short name, built from e;
        /// any other kind becomes a SkypeException keeping e's message and e as inner exception.
        /// </summary>
        protected static Exception ConvertToSkypeException(NSkype.Connector.ConnectorException e)
        {
            if (e is NSkype.Connector.NotAttachedException)
                return new NotAttachedException(e);

            if (e is NSkype.Connector.TimeoutException)
                return new TimeoutException(e);

            return new SkypeException(e.Message, e);
        }
        protected static void CheckError(string response)
        {
            if (response != null && response.StartsWith("ERROR "))
                throw new CommandFailedException(response);
        }
        /// <summary>
        /// Reads whole seconds since the Unix epoch start, so "90" gives one minute thirty past it;
        /// empty, negative or non-numeric text gives MinValue, and the result's Kind is left
        /// Unspecified for callers to set.
        /// </summary>
        protected static DateTime ParseUnixTimestamp(string timestamp)
        {
            uint v;
            if (!uint.TryParse(timestamp, out v))
                return DateTime.MinValue;

            return new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(v);
        }
        protected static OnlineStatus ParseStatus(string onlineStatus)
        {
            switch (onlineStatus)
            {
                case "OFFLINE": return OnlineStatus.Offline;
                case "ONLINE": return OnlineStatus.Online;
                case "AWAY": return OnlineStatus.Away;
                case "NA": return OnlineStatus.NotAvailable;
                case "DND": return OnlineStatus.DoNotDisturb;
                case "SKYPEME": return OnlineStatus.SkypeMe;
                case "SKYPEOUT": return OnlineStatus.SkypeOut;
                default: return OnlineStatus.Unknown;
            }
        }
        protected static TEnum ParseEnum<TEnum>(string value, TEnum defaultValue)
        {
            try
            {
                // Underscores are removed and case ignored, so "NOT_AVAILABLE" would match
                // NotAvailable; any text Enum.Parse rejects with ArgumentException, such as empty
                // or unknown text, yields defaultValue.
                return (TEnum)Enum.Parse(typeof(TEnum), value.Replace("_", ""), true);
            }
            catch (ArgumentException)
            {
                return defaultValue;
            }
        }
        /// <summary>
        /// Sends a command whose reply is expected to begin with the command itself, then rejects
        /// error replies.
        /// </summary>
        protected void ExecuteWithErrorCheck(string command)
        {
            try
            {
                string response = connector.Execute(command, command);
                CheckError(response);
            }
            catch (NSkype.Connector.ConnectorException e)
            {
                throw ConvertToSkypeException(e);
            }
        }
        /// <summary>
        /// Example: "FOO" sends "GET FOO", waits for a reply starting "FOO " and returns the rest,
        /// so "FOO abc" gives "abc".
        /// </summary>
        protected string GetProperty(string propertyName)
        {
            try
            {
                string command = "GET " + propertyName;
                string responseHeader = propertyName + " ";
                string response = connector.Execute(command, responseHeader);

                CheckError(response);
                return response.Substring(responseHeader.Length);
            }
            catch (NSkype.Connector.ConnectorException e)
            {
                throw ConvertToSkypeException(e);
            }
        }
        /// <summary>
        /// As an iterator, none of this runs until enumeration starts, so connector and command
        /// errors surface on the first MoveNext, not at the call.
        /// </summary>
        protected IEnumerable<T> Search<T>(string command, string responseHeader, string separator, CreateObjectDelegate<T> createObject)
        {
            string objects;
            try
            {
                objects = connector.ExecuteWithId(command, responseHeader);
                CheckError(objects);
                // Example: "CHAT x MEMBERS a b" with header "CHAT x MEMBERS " leaves "a b".
                objects = objects.Substring(responseHeader.Length);
            }
            catch (NSkype.Connector.ConnectorException e)
            {
                throw ConvertToSkypeException(e);
            }

            // Empty entries are dropped, so an empty list yields nothing rather than one blank id.
            foreach (string id in objects.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries))
            {
                yield return createObject(connector, id);
            }
        }
        /// <summary>
        /// Uses comma and space as the default separator between ids.
        /// </summary>
        protected IEnumerable<T> Search<T>(string command, string responseHeader, CreateObjectDelegate<T> createObject)
        {
            return Search(command, responseHeader, ", ", createObject);
        }

        /// <summary>
        /// Builds the wrapper object for one id on the given connector.
        /// </summary>
        protected delegate T CreateObjectDelegate<T>(NSkype.Connector.Connector connector, string id);

        private NSkype.Connector.Connector connector;
    }
}
