/*
 * Builds the XML body of a PROPPATCH request that sets and removes properties on one resource.
 * ProppatchItem carries a property's name, namespace and, for sets, its new value. The constructor
 * writes every set item first, then every remove item, each inside its own set or remove element,
 * all under one propertyupdate root. A null collection is skipped. With nothing to set or remove,
 * the body is an empty propertyupdate. Replies go to MultiStatusResponse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RenriVel.IO;

namespace RenriVel.CalDav.ProtocolCommands
{
    /// <summary>
    /// Plain holder; NewValue is written only when the item is passed as a set item and is ignored
    /// for removals.
    /// </summary>
    public class ProppatchItem
    {
        private string propertyName;
        private string propertyNamespace;

        private string newValue;

        public string PropertyName
        {
            get => propertyName;
            set => propertyName = value;
        }

        public string PropertyNamespace
        {
            get => propertyNamespace;
            set => propertyNamespace = value;
        }

        public string NewValue
        {
            get => newValue;
            set => newValue = value;
        }

        public ProppatchItem(string propertyName, string propertyNamespace, string newValue)
        {
            PropertyName = propertyName;
            PropertyNamespace = propertyNamespace;
            NewValue = newValue;
        }
    }
    /// <summary>
    /// Sends property update requests to the server.
    /// </summary>
    internal class ProppatchCommand : XmlRequestCommand
    {
        #region fields

        protected Uri path;

        #endregion
        /// <summary>
        /// Sets and removes properties on a resource
        /// </summary>
        internal ProppatchCommand(Uri path, IEnumerable<ProppatchItem> setItems, IEnumerable<ProppatchItem> removeItems)
        {
            this.path = path;

            requestWriter.WriteStartElement("D", "propertyupdate", DavNamespaceUri);

            // Null means nothing to set; an empty collection has the same effect.
            if (setItems != null)
            {
                // Each item gets its own set/prop pair instead of sharing one, so three items
                // produce three set elements in the order given.
                foreach (ProppatchItem setItem in setItems)
                {
                    requestWriter.WriteStartElement("D", "set", DavNamespaceUri);
                    requestWriter.WriteStartElement("D", "prop", DavNamespaceUri);

                    // A null prefix lets the writer choose a prefix for the property's namespace;
                    // the value is written as element text.
                    requestWriter.WriteElementString(null, setItem.PropertyName, setItem.PropertyNamespace, setItem.NewValue);

                    requestWriter.WriteEndElement();
                    requestWriter.WriteEndElement();
                }
            }

            // Removals always follow all sets in the body, whatever order the caller has in mind.
            if (removeItems != null)
            {
                foreach (ProppatchItem removeItem in removeItems)
                {

                    requestWriter.WriteStartElement("D", "remove", DavNamespaceUri);
                    requestWriter.WriteStartElement("D", "prop", DavNamespaceUri);

                    // A removal names the property with an empty element, ignoring NewValue.
                    requestWriter.WriteElementString(null, removeItem.PropertyName, removeItem.PropertyNamespace, string.Empty);

                    requestWriter.WriteEndElement();
                    requestWriter.WriteEndElement();
                }
            }

            // Closes propertyupdate.
            requestWriter.WriteEndElement();
        }

        public override Uri Uri
        {
            get { return path; }
        }

        protected override string Method
        {
            get { return "PROPPATCH"; }
        }

        public override IResponse CreateResponse(HttpWebResponse response, Func<HttpWebResponse, Stream> getBody)
        {
            return new MultiStatusResponse(response, getBody);
        }
    }
}
