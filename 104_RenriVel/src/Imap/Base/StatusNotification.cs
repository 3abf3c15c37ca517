#region Using Directives

using System.Collections.Generic;

using RenriVel.Utils;

#endregion

namespace RenriVel.Imap.Base
{
    /// <summary>
    /// IMAP untagged STATUS notification.
    /// </summary>
    public sealed class StatusNotification : Notification
    {
        private readonly string name;
        private Dictionary<string, string> statuses = new Dictionary<string, string>();

        /// <summary>
        /// Name of the folder.
        /// </summary>
        public string Name {
            get { return name; }
        }

        /// <summary>
        /// Status items and their values.
        /// </summary>
        public IDictionary<string, string> Statuses {
            get { return statuses; }
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="StatusNotification"/> class.
        /// </summary>
        public StatusNotification(string line, UnbufferedTextReader reader)
            : base("STATUS")
        {
            ListParameter parameters;
            object key = null;
            int position = 0;
            // The folder name comes first. The increment then skips the space after it. If nothing
            // follows the name, Statuses stays empty.
            name = FolderNameParameter.FromStream(reader, ref line, ref position);
            position++;
            if (position >= line.Length)
                return;
            parameters = ListParameter.FromStream(reader, ref line, ref position);
            // The list alternates item name and value. For example, (MESSAGES 231 UIDNEXT 44292)
            // gives MESSAGES=231 and UIDNEXT=44292. A trailing name with no value is dropped, and
            // a repeated name makes Add throw.
            if (parameters != null)
            {
                // items come in key/value pairs
                foreach (object item in parameters)
                {
                    if (key == null)
                    {
                        key = item;
                    }
                    else
                    {
                        statuses.Add(key.ToString(), item.ToString());
                        key = null;
                    }
                }
            }
        }
    }
}
