using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ControlWidgetManager
{
	/// <summary>
	/// Vizualna komponenta za drag and drop, koja predstavlja kopiju komponente koja se operacijom Drag and Drop premestla ili kopirala na
	/// drugo mesto u strukturi mreze.
	/// </summary>
	public class ControlDragWidget : ControlWidget
	{
		#region Private variables
		
		private Bitmap bitmapSnapshot;
		private ControlWidget widgetPattern;
		#endregion

		#region Properties

		#region WidgetPattern
		/// <summary>
		/// Uzorak na osnovu kojeg se renderuje korisnicko tkace.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ControlWidget WidgetPattern
		{
			get { return widgetPattern; }
			set
			{
				// Setting a pattern hides the drag copy, copies the pattern's bounds and text, and
				// takes a fresh bitmap snapshot. The old snapshot is disposed first.
				widgetPattern = value;
				Visible = false;
				bitmapSnapshot?.Dispose();
				bitmapSnapshot = null;
				if (widgetPattern != null)
				{
					text = widgetPattern.Text;
					#region Set widget properties

					Left = widgetPattern.Left;
					Top = widgetPattern.Top;
					Height = widgetPattern.Height;
					Width = widgetPattern.Width;
					#endregion
					bitmapSnapshot = widgetPattern.CustomDrawToBitmap();
				}
			}
		}
		#endregion

		#endregion

		#region Constructor

		/// <summary>
		/// Konstruisanje <see cref="ControlDragWidget"/>.
		/// </summary>
		public ControlDragWidget()
		{
			InitializeComponent();

			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		}
		#endregion

		#region Overriden members

		#region DrawBorders

		/// <summary>
		/// Iscrtavanje ruba <see cref="ControlDragWidget"/>.
		/// </summary>
		/// <param name="g">Povrsina za iscrtavanje.</param>
		protected override void DrawBorders(Graphics g)
		{
			// Nothing is drawn until a snapshot exists.
			if (bitmapSnapshot != null && g != null)
			{
				using (var path = Common.UI.ExtendedGraphics.GetRoundedRect(new Rectangle(0, 0, Width - 1, Height - 1), 7f))
				using (var region3 = new Region(path))
				{
					// The snapshot is clipped to a rounded rectangle with a 7 px radius.
					g.SetClip(region3, CombineMode.Replace);
					g.DrawImage(bitmapSnapshot,
						new Rectangle(0, 0, Width, Height),
						new Rectangle(0, 0, Width, Height),
						GraphicsUnit.Pixel);

					using (var path2 = Common.UI.ExtendedGraphics.GetRoundedRect(new Rectangle(0, 0, Width, Height), 7f))
					{
						// The control region is swapped for a rounded one, and the old region is
						// disposed only after it has been replaced.
						var usedRegion = Region;
						Region = new Region(path2);
						usedRegion?.Dispose();
					}
					// A semi-transparent grey wash marks the copy as a drag preview.
					using (Brush brush = new SolidBrush(Color.FromArgb(70, 127, 127, 127)))
					{
						g.FillRectangle(brush, new Rectangle(0, 0, Width, Height));
					}
					g.ResetClip();
				}
				using (Brush brush2 = new SolidBrush(Color.FromArgb(150, 131, 131, 134)))
				using (Pen pen = new Pen(brush2))
				{
					Common.UI.ExtendedGraphics.DrawRoundRectangle(g, pen, 0, 0, Width - 1, Height - 1, 7);
				}
			}
		}
		#endregion

		#region DisposeOwnedResources
		private void DisposeOwnedResources()
		{
			bitmapSnapshot?.Dispose();
			bitmapSnapshot = null;

			// Region is cleared before the old region object is disposed, so the control never
			// keeps a disposed region.
			var oldRegion = Region;
			Region = null;
			oldRegion?.Dispose();
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Prisilno brisanje datog <see cref="ControlDragWidget"/>.
		/// </summary>
		/// <param name="disposing">Da li se mogu brisati managed resursi?</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeOwnedResources();
				components?.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		private IContainer components = null;

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ControlDragWidget
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Name = "ControlDragWidget";
			this.Size = new System.Drawing.Size(392, 443);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
