/*
 * Describes one link range over the label's Text: From is the start index and Length the number of
 * characters, with an optional tooltip text, free-form data and a contact. Every constructor ends
 * in the four-argument one, so an omitted tooltip becomes an empty string and omitted data becomes
 * null.
 */
using RenriVel.Storage.Application.Contact;

namespace RenriVel.UI.Controls
{
    public class Link
    {
        private int from;
        private int length;
        private string toolTip;
        private ContactItem contact;
        private object linkData;

        public int From
        {
            get { return from; }
            set
            {
                from = value;
            }
        }

        public int Length
        {
            get { return length; }
            set
            {
                length = value;
            }
        }

        public string ToolTipText
        {
            get { return toolTip; }
            set
            {
                toolTip = value;
            }
        }

        public object LinkData
        {
            get { return linkData; }
            set
            {
                linkData = value;
            }
        }

        public ContactItem Contact
        {
            get { return contact; }
            set
            {
                contact = value;
            }
        }

        public Link(int from, int length) : this(from, length, "")
        {
        }

        /// <summary>
        /// A string passed as the third argument binds to the tooltip overload below rather than to
        /// this one, because C# prefers the more specific string parameter.
        /// </summary>
        public Link(int from, int length, object linkdata) : this(from, length, "", linkdata)
        {
        }

        public Link(int from, int length, string toolTip) : this(from, length, toolTip, null)
        {
        }

        public Link(int from, int length, string toolTip, object linkdata)
        {
            this.from = from;
            this.length = length;
            this.linkData = linkdata;
            this.toolTip = toolTip;
        }

        public Link(int from, int length, ContactItem contact, object linkdata) : this(from, length, "", contact, linkdata)
        {
            this.contact = contact;
        }

        /// <summary>
        /// Chains to the constructor that takes a tooltip and data, then sets the contact.
        /// </summary>
        public Link(int from, int length, string toolTip, ContactItem contact, object linkdata) : this(from, length, toolTip, linkdata)
        {
            this.contact = contact;
        }
    }
}
