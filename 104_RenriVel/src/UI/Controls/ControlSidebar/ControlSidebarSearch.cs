/*
 * A sidebar search box that shows an italic placeholder while it is empty and unfocused, and turns
 * typing into filter events after a pause. Each key press restarts a 750 ms timer. When it ticks,
 * the filter state is set from whether text is present: FilterChanged is raised when filtering
 * starts or when the text changes while already filtered, and FilterClear when it stops. A
 * 16-pixel area inside the right text padding acts as a button: it draws a cross while filtered,
 * and a click there starts or clears the filter. Only setFilter changes isFiltered, and it raises
 * events and repaints only on an actual change.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTextBox;

namespace RenriVel.UI.Controls.ControlSidebar
{
	public class ControlSidebarSearch : ControlTextBox
	{
		/// <summary>
		/// Placeholder drawn by OnPaint; loaded from resources at runtime and reloaded on culture
		/// change.
		/// </summary>
		private string searchString;

		// Tool tip.
		private ToolTip toolTip;

		//Designer container.
		private IContainer components;

		//Italic font.
		Font italicFont;

		/// <summary>
		/// Backing state for IsFiltered; assigned only inside setFilter.
		/// </summary>
		private bool isFiltered;

		private System.Windows.Forms.Timer timerType;

		/// <summary>
		/// Hit area for the search/clear icon, recomputed on every layout.
		/// </summary>
		private Rectangle searchImgRect;

		/// <summary>
		/// Gets or sets whether the filter is active.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool IsFiltered
		{
			get
			{
				return this.isFiltered;
			}
			set
			{
				// Setting from code reports reason Unknown, and setting the current value does
				// nothing.
				this.setFilter( value, FilterReason.Unknown );
			}
		}

		/// <summary>
		/// Placeholder text shown when the box is empty.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public string SearchString
		{
			get
			{
				return this.searchString;
			}
			set
			{
				this.searchString = value;
			}
		}
		/// <summary>
		/// Occurs when filter property changed.
		/// </summary>
		public event EventHandler FilterChanged;
		/// <summary>
		/// Called when filter changed.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnFilterChanged( EventArgs e )
		{
			if ( this.FilterChanged != null )
				this.FilterChanged( this, e );
		}
		/// <summary>
		/// Raised when search combo is clear. Allows controls to deside whether the clear button was clicked by mouse or keyboard.
		/// </summary>
		public event EventHandler<FilterClearEventArgs> FilterClear;
		/// <summary>
		/// Called when search combo is clear. Raises Clear event
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnFilterClear( FilterClearEventArgs e )
		{
			if ( this.FilterClear != null )
				this.FilterClear( this, e );
		}

		/// <summary>
		/// The 16-pixel right padding reserves room for the icon, matching the 16-pixel width of
		/// searchImgRect and the image drawn in OnPaint.
		/// </summary>
		[DefaultValue(typeof(Padding), "3,0,16,0")]
		public override Padding TextPadding
		{
			get
			{
				return base.TextPadding;
			}
			set
			{
				base.TextPadding = value;
			}
		}

		public ControlSidebarSearch()
		{
			this.DontShowContextMenuIfMouseOutOfPadding = true;

			this.TextPadding = new Padding(3, 0, 16, 0);

			// Recreated in OnFontChanged so the placeholder follows the control's font.
			this.italicFont = FontCache.CreateFont( this.Font, FontStyle.Italic );

			this.InitializeComponent();

			// The filter is evaluated only after typing pauses for 750 ms.
			this.timerType.Interval = 750;

			if ( !UIUtils.DesignMode )
			{
				this.SearchString = Resources.UI.Controls_base.Search;

				// Subscribed only outside design mode; Dispose removes the handler under the same
				// condition.
				Utils.CultureChanger.Instance.CultureChanged += Instance_CultureChanged;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				if ( !UIUtils.DesignMode )
					Utils.CultureChanger.Instance.CultureChanged -= Instance_CultureChanged;

				components.Dispose();
			}

			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip = new System.Windows.Forms.ToolTip( this.components );
			this.timerType = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// ControlSidebarSearch
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "ControlSidebarSearch";
			this.ResumeLayout( false );
			// 
			// timerType
			// 
			this.timerType.Tick += new System.EventHandler(this.timerType_Tick);

		}

		private void timerType_Tick( object sender, EventArgs e )
		{
			// Stopping makes each tick one-shot until the next key press restarts the timer.
			this.timerType.Stop();

			bool isFiltering = this.Text.Length > 0;

			// When already filtered and text remains, setFilter would see no state change and stay
			// silent, so FilterChanged is raised directly. For example, with "abc" filtered,
			// typing "d" fires FilterChanged, while deleting all the text leads to
			// setFilter(false) and FilterClear with ByKeyboard.
			if ( this.IsFiltered && isFiltering )
			{
				// Called from the timer's Tick event, so always called via keyboard.
				this.OnFilterChanged( EventArgs.Empty );
			}
			else
			{
				// Called from the timer's Tick event, so always called via keyboard.
				this.setFilter( isFiltering, FilterReason.ByKeyboard );
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="state"></param>
		private void setFilter( bool state, FilterReason reason )
		{
			// Repeated calls with the same state raise no event and cause no repaint.
			if ( this.isFiltered != state )
			{
				this.isFiltered = state;

				if ( !this.isFiltered )
				{
					this.OnFilterClear( new FilterClearEventArgs( reason ) );
				}
				else
				{
					this.OnFilterChanged( EventArgs.Empty );
				}

				// Repaints so the cross icon appears or disappears with the new state.
				this.Invalidate();
			}
		}

		protected override void OnFontChanged( EventArgs e )
		{
			base.OnFontChanged( e );

			this.italicFont = FontCache.CreateFont( this.Font, FontStyle.Italic );
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			base.OnPaint( e );

			// The placeholder is clipped to the text area between the paddings and ends in an
			// ellipsis if it does not fit.
			if ( !this.Focused && this.Text == string.Empty )
			{
				TextRendererEx.DrawText( e.Graphics, searchString, this.italicFont, new Rectangle(TextPadding.Left, 0, this.Width - TextPadding.Horizontal, this.Height), SystemColors.ControlDark, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter );
			}

			if ( this.isFiltered )
			{
				// Vertically centres the 16-pixel image; for a height of 24, y = 4.
				e.Graphics.DrawImage( Properties.Resources.cross, this.Width - TextPadding.Right, ( this.Height - 16 ) / 2 );
			}
		}
		
		protected override void OnLayout( LayoutEventArgs levent )
		{
			base.OnLayout( levent );

			// Recomputed on each layout so the hit area follows the right edge when the width
			// changes.
			this.searchImgRect = new Rectangle( this.Width - TextPadding.Right, 0, 16, this.Height );
		}
		
		protected override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown( e );

			// A click on the icon with text but no filter starts filtering at once without waiting
			// for the timer. A click while filtered clears both text and filter. Clicks on the
			// icon with empty text and no filter do nothing.
			if ( this.searchImgRect.Contains( e.Location ) )
			{
				if ( !this.isFiltered && this.Text != string.Empty )
				{
					this.setFilter( true, FilterReason.ByMouse );
				}
				else if ( this.isFiltered )
				{
					// The text is emptied before the filter is cleared, so FilterClear handlers
					// see an empty box.
					this.Text = "";
					this.setFilter( false, FilterReason.ByMouse );
				}
			}
		}
		
		protected override void OnKeyDown( KeyEventArgs e )
		{
			base.OnKeyDown( e );

			// Stop then Start restarts the countdown, so the tick comes 750 ms after the last key.
			this.timerType.Stop();
			this.timerType.Start();
		}
		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );

			// Inside either padding the cursor becomes the default arrow; over the text area it
			// returns to the I-beam.
			if ( e.X <= TextPadding.Left || e.X >= this.Width - TextPadding.Right )
			{
				if ( this.Cursor == Cursors.IBeam )
				{
					this.Cursor = Cursors.Default;
				}

				// Over the icon the tooltip text depends on the filter state; elsewhere in the
				// padding the tooltip is hidden.
				if ( this.searchImgRect.Contains( e.Location ) )
				{
					if ( !this.toolTip.Active )
					{
						if ( this.isFiltered )
						{
							this.toolTip.Show( Resources.UI.Forms.ClearSearch, this, e.Location );
						}
						else
						{
							this.toolTip.Show( Resources.UI.Forms.Search, this, e.Location );
						}
					}
				}
				else
				{
					this.toolTip.Hide( this );
				}
			}
			else if ( this.Cursor == Cursors.Default )
			{
				this.Cursor = Cursors.IBeam;
			}
		}

		protected override Rectangle getIBeamRect()
		{
			// Limits the I-beam area to the text region; for a width of 200 with padding 3 and 16,
			// this gives x = 3 and width 181.
			Rectangle rect = this.ClientRectangle;

			rect.X += this.TextPadding.Left;
			rect.Width -= this.TextPadding.Horizontal;

			return rect;
		}
		private void Instance_CultureChanged( object sender, EventArgs e )
		{
			// Reloads the placeholder in the new culture and repaints to show it.
			this.SearchString = Resources.UI.Controls_base.Search;
	
			this.Invalidate();
		}

		/// <summary>
		/// Extended event for search control clear event.
		/// </summary>
		public class FilterClearEventArgs : EventArgs
		{
			private FilterReason filterClearReason;

			/// <summary>
			/// Get: Reason for clear event.
			/// </summary>
			public FilterReason FilterClearReason
			{
				get
				{
					return this.filterClearReason;
				}
			}

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="filterClearReason"></param>
			public FilterClearEventArgs( FilterReason filterClearReason )
			{
				this.filterClearReason = filterClearReason;
			}
		}

		/// <summary>
		/// Reason why the clear happened.
		/// </summary>
		public enum FilterReason
		{
			/// <summary>
			/// Sent when the icon is clicked.
			/// </summary>
			ByMouse,
			/// <summary>
			/// Sent from the typing timer.
			/// </summary>
			ByKeyboard,
			/// <summary>
			/// Sent when IsFiltered is set from code.
			/// </summary>
			Unknown
		}
	}
}
