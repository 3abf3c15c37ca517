using System.Drawing;

namespace RenriVel.UI.Controls.Folders
{
	/// <summary>
	/// Tree node of the folder controls: it knows the control that owns it and carries the
	/// multi-resolution image and the top margin the owner draws it with.
	/// </summary>
	public class TreeNodeEx : RenriVel.Common.UI.Controls.ControlTreeView.TreeNode
	{
		protected ControlFoldersBase parentControl;
		private RenriVel.Common.UI.ImageList.ImageList imageList;
		private int nodeTopMargin;

		public TreeNodeEx(ControlFoldersBase control, string text) : base(text)
		{
			parentControl = control;
		}

		public ControlFoldersBase ParentControl => parentControl;

		public bool AllowImageInvert { get; set; } = true;

		public RenriVel.Common.UI.ImageList.ImageList ImageList
		{
			get { return imageList; }
			set
			{
				if (imageList != value)
				{
					imageList = value;
					ReportPropertyChanged("ImageList");
				}
			}
		}

		public int NodeTopMargin
		{
			get { return nodeTopMargin; }
			set
			{
				if (nodeTopMargin != value)
				{
					nodeTopMargin = value;
					ReportPropertyChanged("NodeTopMargin");
				}
			}
		}

		/// <summary>
		/// Puts the font, colour and margin back to the plain node look; subclasses add their own.
		/// </summary>
		public virtual void ResetAppearance()
		{
			NodeTopMargin = 0;
			NodeFont = null;
			ForeColor = Color.Empty;
		}
	}
}
