using System.Drawing;

namespace RenriVel.UI.Controls.ControlSidebar
{
	/// <summary>
	/// Signature of the handler run when a header icon is clicked; it receives the icon's own info
	/// object, so one handler can serve several icons.
	/// </summary>
	public delegate void HeaderIconClickAction(SidebarBoxHeaderIconInfo info);

	/// <summary>
	/// Represents an icon in the header of a sidebarbox
	/// </summary>
	public class SidebarBoxHeaderIconInfo
	{
		private Image image;
		private string toolTip;
		private Image selectedImage;
		private bool isSelected;
		private bool mouseOver;
		/// <summary>
		/// Null when no action was given; nothing in this class checks it, so whoever invokes it
		/// must.
		/// </summary>
		private HeaderIconClickAction clickAction;
		/// <summary>
		/// Stays empty until assigned; nothing here computes it from the image size.
		/// </summary>
		private Rectangle bounds;

		/// <summary>
		/// Gets or sets the bounds.
		/// </summary>
		/// <value>
		/// The bounds.
		/// </value>
		public Rectangle Bounds
		{
			get { return this.bounds; }
			set { this.bounds = value; }
		}

		/// <summary>
		/// Gets the image of the header icon
		/// </summary>
		public Image Image
		{
			get { return this.image; }
			set { this.image = value; }
		}
		/// <summary>
		/// Gets the selected image of the header icon
		/// </summary>
		public Image SelectedImage
		{
			get { return this.selectedImage; }
			set { this.selectedImage = value; }
		}
		/// <summary>
		/// Gets a value indicating whether this icon is selected
		/// </summary>
		/// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
		public bool IsSelected
		{
			get { return this.isSelected; }
			set { this.isSelected = value; }
		}
		/// <summary>
		/// Gets the tool tip of the header icon
		/// </summary>
		public string ToolTipText
		{
			get { return this.toolTip; }
			set { this.toolTip = value; }
		}

		/// <summary>
		/// Gets the click action.
		/// </summary>
		/// <value>The click action.</value>
		public HeaderIconClickAction ClickAction
		{
			get { return this.clickAction; }
			set { this.clickAction = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the mouse pointer is over the icon.
		/// </summary>
		/// <value><c>true</c> if [mouse over]; otherwise, <c>false</c>.</value>
		public bool MouseOver
		{
			get { return this.mouseOver; }
			set { this.mouseOver = value; }
		}

		/// <summary>
		/// Initializes a new instance of <see cref="SidebarBoxHeaderIconInfo"/>
		/// </summary>
		public SidebarBoxHeaderIconInfo(string toolTipText, Image image, HeaderIconClickAction action)
			: this(toolTipText, image, null, false, action)
		{
		}
		/// <summary>
		/// Initializes a new instance of <see cref="SidebarBoxHeaderIconInfo"/>
		/// </summary>
		public SidebarBoxHeaderIconInfo(string toolTipText, Image image, Image selectedImage, HeaderIconClickAction action)
			: this(toolTipText, image, selectedImage, false, action)
		{
		}
		/// <summary>
		/// Initializes a new instance of <see cref="SidebarBoxHeaderIconInfo"/>
		/// </summary>
		public SidebarBoxHeaderIconInfo(string toolTipText, Image image, Image selectedImage, bool selected, HeaderIconClickAction action)
		{
			// Fields are stored as passed, with no null checks; selectedImage is null when the
			// shorter constructors are used.
			this.image = image;
			this.toolTip = toolTipText;
			this.selectedImage = selectedImage;
			// Only this constructor can start the icon selected; the others always pass false.
			this.isSelected = selected;
			this.clickAction = action;
		}
	}
}
