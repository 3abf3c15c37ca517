/*
 * Holds one clickable range of a ControlLinkLabel's text, as a start index and a length, together
 * with optional tooltip text and an arbitrary payload object.
 */
namespace RenriVel.Common.UI.Controls
{
	/// <summary>
	/// Link-Klasse
	/// </summary>
	public class Link
	{
		int from;
		public int From
		{
			set{from=value;}
			get{return(from);}
		}

		int length;
		public int Length
		{
			set{length=value;}
			get{return(length);}
		}

		string toolTip;
        public string ToolTipText
        {
            get { return this.toolTip; }
            set { this.toolTip = value; }
        }

        object linkData;
        public object LinkData
        {
            get { return linkData; }
            set { linkData = value; }
        }

		/// <summary>
		/// Omitted parameters default to an empty tooltip and a null payload.
		/// </summary>
		public Link(int from, int length) : this(from, length, "")
		{}

		public Link(int from, int length, object linkdata) : this(from, length, "", linkdata)
		{
		}

		/// <summary>
		/// A string third argument binds to this overload under C# overload resolution, so a string
		/// payload needs the four-argument constructor.
		/// </summary>
		public Link(int from, int length, string toolTip) : this(from, length, toolTip, null)
		{
		}

        public Link(int from, int length, string toolTip, object linkdata)
		{
			this.from=from;
			this.length=length;
			this.linkData=linkdata;
            this.toolTip = toolTip;
		}
	}
}
