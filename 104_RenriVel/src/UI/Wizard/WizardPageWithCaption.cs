using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Wizard
{
	/// <summary>
	/// Represents a single page within a wizard, with a special area for a caption.
	/// Developers can either set the ContentControl property to some control or dock their controls within this page.
	/// </summary>
	[DebuggerDisplay("Description={Description};Name={Name};Caption={Caption}")]
	public class WizardPageWithCaption : WizardPage
	{
		private string caption = string.Empty;
		private bool showCaption = true;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="WizardPageWithCaption"/> class.
		/// </summary>
		public WizardPageWithCaption()
		{
			this.InitializeComponent();

			// The page itself is never a tab stop, so focus passes straight to the controls it
			// hosts.
			SetStyle(ControlStyles.Selectable, false);
			
			// Starts from the page font; a font set through CaptionFont before the label handle
			// exists is reapplied when it is created.
			captionFont = this.Font;

			// ensure correct font is set, even after reanchor on theme change
			labelCaption.HandleCreated += LabelCaption_HandleCreated;
		}

		#region Public methods and properties

		/// <summary>
		/// Gets or sets a value indicating whether caption is displayed.
		/// </summary>
		/// <value>
		/// <c>true</c> if caption is displayed; otherwise, <c>false</c>.
		/// </value>
		[ DefaultValue( true ) ]
		public bool ShowCaption
		{
			// In design mode the caption always reports as shown, whatever was set.
			get { return UIUtils.DesignMode || this.showCaption; }
			set
			{
				this.showCaption = value;
				// At design time the top panel stays visible so the caption area can still be
				// edited.
				if ( !UIUtils.DesignMode )
					this.flowTop.Visible = value;
			}
		}

		/// <summary>
		/// Gets or sets the caption of this page if different from Description.
		/// If it's empty the Description is used as the caption.
		/// </summary>
		[ DefaultValue( "" ), Localizable( true ) ]
		public string Caption
		{
			get { return caption; }
			set
			{
				// Skips the label update when the value is unchanged.
				if ( caption != value )
				{
					caption = value;
					updateCaption();
				}
			}
		}

		/// <summary>
		/// Gets or sets the page content control. 
		/// Developers may either set this property or dock controls within this page directly.
		/// </summary>
		[ DefaultValue( null ) ]
		public Control ContentControl
		{
			get { return contentControl; }
			set
			{
				// The control is filled into the page but not added here; it only moves to the
				// front once it has been parented to this page.
				contentControl = value;
				if ( contentControl != null )
					contentControl.Dock = DockStyle.Fill;

				BringContentControlToFront();
			}
		}

		/// <summary>
		/// Gets or sets caption font.
		/// </summary>
		/// <value>
		/// The caption font.
		/// </value>
		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public Font CaptionFont
		{
			get { return captionFont; }
			set
			{
				// The label gets the font now, and the stored copy is reapplied whenever the label
				// handle is recreated.
				this.labelCaption.Font = value;
				captionFont = value;
			}
		}

		/// <summary>
		/// Gets or sets caption margin.
		/// </summary>
		/// <value>
		/// The caption margin.
		/// </value>
		[ DefaultValue( typeof( Padding ), "2, 7, 3, 15" ) ]
		public Padding CaptionMargin
		{
			get { return this.labelCaption.Margin; }
			set { this.labelCaption.Margin = value; }
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Raised when Handle gets created.
		/// </summary>
		protected override void OnHandleCreated( EventArgs e )
		{
			base.OnHandleCreated( e );
			// Runs again once the handle exists, because docking order matters only for controls
			// already parented.
			BringContentControlToFront();
		}

		/// <summary>
		/// If the current control added is the ContentControl then bring it to front.
		/// </summary>
		/// <param name="e">
		/// A <see cref="ControlEventArgs"/> that contains the event data.
		/// </param>
		protected override void OnControlAdded( ControlEventArgs e )
		{
			base.OnControlAdded( e );
			// The content control is brought in front of the top-docked caption panel so that its
			// Fill docking takes up only the remaining space.
			if ( e.Control == contentControl )
				BringContentControlToFront();
		}

		#endregion

		#region Private members

		/// <summary>
		///  Raised when the control is clicked.
		/// </summary>
		protected override void OnClick( EventArgs e )
		{
			base.OnClick( e );
		}

		/// <summary>
		///	Raised when description gets updated, update the caption too if needed.
		/// </summary>
		protected override void OnDescriptionChanged()
		{
			base.OnDescriptionChanged();
			updateCaption();
		}

		/// <summary>
		/// Updates the caption with the Caption or Description value.
		/// </summary>
		private void updateCaption()
		{
			// The label is null while InitializeComponent has not run, since the base class can
			// raise description changes during construction.
			if ( this.labelCaption != null )
				this.labelCaption.Text = !string.IsNullOrEmpty( caption ) ? Caption : Description;
		}

		/// <summary>
		/// Brings the Content Control to the front.
		/// </summary>
		private void BringContentControlToFront()
		{
			// Only a content control already parented to this page is reordered; a null or foreign
			// control is left untouched.
			if ( !UIUtils.DesignMode && contentControl?.Parent == this )
				contentControl.BringToFront();
		}

		Control? contentControl;
		private Label labelCaption;
		private Font captionFont;

		private void LabelCaption_HandleCreated( object sender, EventArgs e )
		{
			// Handle recreation, for example when the label is re-anchored on a theme change, can
			// reset the font, so the saved caption font is reapplied.
			labelCaption.Font = captionFont;
		}

		[ MemberNotNull( "labelCaption", "flowTop" ) ]
		private void InitializeComponent()
		{
			labelCaption = new LabelEx();
			flowTop = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
			flowTop.SuspendLayout();
			SuspendLayout();
			// 
			// labelCaption
			// 
			labelCaption.Anchor = AnchorStyles.Left;
			labelCaption.AutoSize = true;
			labelCaption.Location = new System.Drawing.Point( 2, 0 );
			labelCaption.Margin = new Padding( 2, 7, 3, 15 );
			labelCaption.Name = "labelCaption";
			labelCaption.Size = new Size( 0, 13 );
			labelCaption.TabIndex = 0;
			// 
			// flowTop
			// 
			flowTop.AutoSize = true;
			flowTop.Controls.Add( labelCaption );
			flowTop.Dock = DockStyle.Top;
			flowTop.Location = new System.Drawing.Point( 0, 0 );
			flowTop.Name = "flowTop";
			flowTop.Size = new Size( 150, 28 );
			flowTop.TabIndex = 2;
			// 
			// WizardPageWithCaption
			// 
			Controls.Add( flowTop );
			Name = "WizardPageWithCaption";
			flowTop.ResumeLayout( false );
			flowTop.PerformLayout();
			ResumeLayout( false );
			PerformLayout();
		}

		#endregion

		private RenriVel.Common.UI.Controls.FlowLayoutPanelEx flowTop;

	}
}
