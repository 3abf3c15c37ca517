/*
 * Defines a holder for a property name, namespace and value, and a command that turns lists of
 * these into a DAV propertyupdate body. The body is sent with PROPPATCH, and the reply is parsed
 * as multi-status.
 */
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Plain mutable holder. ProppatchCommand reads all three members for set items but only the
    /// name and namespace for remove items.
    /// </summary>
    public class ProppatchItem
    {
        private string propertyName;
        private string propertyNamespace;
        private string newValue;

        public string PropertyName
        {
            get { return this.propertyName; }
            set { this.propertyName = value; }
        }

        public string PropertyNamespace
        {
            get { return this.propertyNamespace; }
            set { this.propertyNamespace = value; }
        }

        public string NewValue
        {
            get { return this.newValue; }
            set { this.newValue = value; }
        }

        public ProppatchItem(string propertyName, string propertyNamespace, string newValue)
        {
            this.propertyName = propertyName;
            this.propertyNamespace = propertyNamespace;
            this.newValue = newValue;
        }
    }

    internal class ProppatchCommand : XmlRequestCommand
    {
        protected Uri path;

        internal ProppatchCommand(Uri path, IEnumerable<ProppatchItem> setItems, IEnumerable<ProppatchItem> removeItems)
        {
            this.path = path;
            
            this.requestWriter.WriteStartElement("D", "propertyupdate", "DAV:");

            // Each set item gets its own set and prop wrapper. Example: name "displayname",
            // namespace "DAV:", value "Work" writes a displayname element in DAV: with the text
            // Work inside set/prop. A null list is skipped.
            if (setItems != null)
            {
                foreach (ProppatchItem item in setItems)
                {
                    this.requestWriter.WriteStartElement("D", "set", "DAV:");
                    this.requestWriter.WriteStartElement("D", "prop", "DAV:");
                    this.requestWriter.WriteElementString(null, item.PropertyName, item.PropertyNamespace, item.NewValue);
                    this.requestWriter.WriteEndElement();
                    this.requestWriter.WriteEndElement();
                }
            }

            // All removals are written after all sets, each as an empty element, so NewValue is
            // ignored here. A null list is skipped; with both lists null the body is an empty
            // propertyupdate.
            if (removeItems != null)
            {
                foreach (ProppatchItem item in removeItems)
                {
                    this.requestWriter.WriteStartElement("D", "remove", "DAV:");
                    this.requestWriter.WriteStartElement("D", "prop", "DAV:");
                    this.requestWriter.WriteElementString(null, item.PropertyName, item.PropertyNamespace, "");
                    this.requestWriter.WriteEndElement();
                    this.requestWriter.WriteEndElement();
                }
            }

            this.requestWriter.WriteEndElement();
        }

        public override Uri Uri
        {
            get { return this.path; }
        }

        protected override string Method
        {
            get { return "PROPPATCH"; }
        }

        public override IResponse CreateResponse(System.Net.HttpWebResponse response, Func<System.Net.HttpWebResponse, System.IO.Stream> getBody)
        {
            return new MultiStatusResponse(response, getBody);
        }
    }
}
