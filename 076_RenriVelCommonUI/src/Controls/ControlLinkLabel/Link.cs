/*
 * Describes one clickable span of label text by its start offset and length. Each link also
 * carries tooltip text and an arbitrary data object. The three shorter constructors chain to the
 * four-argument one, which fills the tooltip with an empty string and the data with null when they
 * are not given. The properties store values exactly as set, with no checks.
 */
namespace RenriVel.Common.UI.Controls.ControlLinkLabel
{
    public class Link
    {
        private int from;
        private int length;
        private string toolTip;
        private object? linkData;

        public int From
        {
            get
            {
                return from;
            }

            set
            {
                from = value;
            }
        }

        public int Length
        {
            get
            {
                return length;
            }

            set
            {
                length = value;
            }
        }

        public string ToolTipText
        {
            get
            {
                return toolTip;
            }

            set
            {
                toolTip = value;
            }
        }

        public object? LinkData
        {
            get
            {
                return linkData;
            }

            set
            {
                linkData = value;
            }
        }

        public Link(int from, int length)
            : this(from, length, string.Empty)
        {
        }

        /// <summary>
        /// A string passed as the third argument binds to the string tooltip overload, not this
        /// one, because string is the more specific match. For example, new Link(0, 4, "x") sets
        /// the tooltip to "x" and leaves LinkData null.
        /// </summary>
        public Link(int from, int length, object? linkdata)
            : this(from, length, string.Empty, linkdata)
        {
        }

        public Link(int from, int length, string toolTip)
            : this(from, length, toolTip, null)
        {
        }

        /// <summary>
        /// From and Length are not range-checked, so negative values or spans that overlap other
        /// links are kept as given.
        /// </summary>
        public Link(int from, int length, string toolTip, object? linkdata)
        {
            this.from = from;
            this.length = length;
            this.linkData = linkdata;
            this.toolTip = toolTip;
        }
    }
}
