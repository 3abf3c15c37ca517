/*
 * Sidebar popup describing a contact. Setting Value builds the text lines, OnLayout places the
 * avatar on the right and the text on the left, and OnPaint draws them with a Skype icon beside
 * the first telephone. While the form lives, it listens for refreshes of all enabled contact items
 * and reassigns Value when its own contact changes. The mouse handlers make the phone line a hover
 * and click target that starts a Skype call to the first number.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Jabber;
using RenriVel.SkypeInterop;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Themes;
using RenriVel.Common.UI.Themes;

namespace RenriVel.UI.Forms.SidebarForms
{
	/// <summary>
	/// Tooltip showing details about the specified contact.
	/// </summary>
	public class FormSidebarContactDetails : FormSidebarDetails
	{
		/// <summary>
		/// Upper bound handed to GetScaledImageSize when sizing the avatar.
		/// </summary>
		private Size maxAvatarSize = new Size( 100, 120 );


		private ContactItem contact = null;

		private System.ComponentModel.IContainer components;
		private RenriVel.UI.Controls.ContactDetailsButtons contactDetailsButtons;

		public override object Value
		{
			get
			{
				return contact;
			}
			set
			{
				// Anything that is not a ContactItem, null included, clears the text and the
				// buttons' contact.
				contact = value as ContactItem;

				contactDetailsButtons.Contact = contact;

				this.textToDraw.Clear();

				if( contact != null )
				{
					// Line order matters to OnLayout: caption, then display name, email if any and
					// first telephone, so the phone sits at index 2 or 3.
					this.textToDraw.Add( getFirstLine( contact.Caption ) );

					if( contact.Type == ContactType.DistributionList )
					{
						this.textToDraw.Add( RenriVel.Resources.UI.Controls_base.Group );
					}
					else
					{
						// For a contact in a Jabber account that has instant messengers, the first
						// messenger entry is sent to IMManager for a profile refresh.
						if( contact.InstantMessengers.Count > 0
							&& ( contact.Folder.Type | FolderType.Root ) != 0
							&& contact.Folder.Account is JabberAccount )
						{
							IMManager.Instance.RefreshProfileData( new List<RenriVel.Contact.IContactIM>( contact.InstantMessengers )[ 0 ] );
						}

						this.textToDraw.Add( getFirstLine( contact.Name.DisplayName ) );

						if( contact.PrimaryEmail != null )
						{
							this.textToDraw.Add( contact.PrimaryEmail.Email.Address );
						}

						if( contact.Telephones.Count > 0 )
						{
							// Only the first telephone is listed; the loop stops after one pass.
							foreach( var telephone in contact.Telephones )
							{
								this.textToDraw.Add( telephone.Telephone );
								break;
							}
						}

						if( !string.IsNullOrEmpty( contact.Organization ) )
						{
							this.textToDraw.Add( getFirstLine( contact.Organization ) );
						}

						if( !string.IsNullOrEmpty( contact.Title ) )
						{
							this.textToDraw.Add( getFirstLine( contact.Title ) );
						}
					}
				}

				this.PerformLayout();
				this.Invalidate();
			}
		}

		//
		// Telephone rectangle
		//
		private Rectangle phoneRect = new Rectangle();

		private List<string> textToDraw = new List<string>();

		//
		// Avatar picture rectangle
		//
		private Rectangle imageRect;

		//
		// Text rectangle
		//
		private Rectangle textRect;

		/// <summary>
		/// Remembered hover state, so the cursor and repaint change only when the pointer crosses
		/// the phone rectangle.
		/// </summary>
		private bool mouseOverSkypeCall;



		/// <summary>
		/// Default constructor.
		/// </summary>
		public FormSidebarContactDetails()
		{
			InitializeComponent();

			// Subscribes only at run time; Dispose deactivates the collection and removes the
			// handler.
			if( !UIUtils.DesignMode )
			{
				// activate handler for refresh of individual items
				Folder.AllEnabledItems.ContactItems.Activate();
				Folder.AllEnabledItems.ContactItems.RefreshItems += ContactItems_RefreshItems;
			}
		}

		protected override void setTheme(RenriVel.Common.UI.Themes.IColorTheme theme)
		{
			base.setTheme(theme);

			this.contactDetailsButtons.ButtonBorderColor = ThemeManager.Instance.ActiveTheme.SidebarPopupFormBorder;
			// The hover color is the popup background end color shifted by an offset of 30.
			this.contactDetailsButtons.ButtonMouseOverColor = ColorMixer.ChangeColorByOffset( ThemeManager.Instance.ActiveTheme.SidebarPopupFormBackgroundEnd, 30 );
		}



		/// <summary>
		/// Clean up resources used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
				// deactivate handler for refresh of individual items
				Folder.AllEnabledItems.ContactItems.Deactivate();
				Folder.AllEnabledItems.ContactItems.RefreshItems -= ContactItems_RefreshItems;
			}
			base.Dispose( disposing );
		}

		void ContactItems_RefreshItems( object sender, RenriVel.Storage.ItemPropertyChangedEventArgs<ContactItem> e )
		{
			// Refresh events are marshalled to the UI thread before the form's state is touched.
			RenriVel.Common.UI.Marshalling.SafeBeginInvoke( this, new MethodInvoker( delegate
			{
				if( contact == null )
					return;

				foreach( ContactItem contactItem in e.Items )
				{
					if( contactItem.Equals( contact ) )
					{
						// Reassigning the same contact rebuilds the text lines and layout from its
						// current data.
						this.Value = contact;
						break;
					}
				}
			} ), new object[ 0 ] );
		}

		/// <summary>
		/// The contact's own avatar comes first, then the first instant messenger that has one,
		/// otherwise null.
		/// </summary>
		private Image getAvatar()
		{
			if( contact != null )
			{
				if( contact.Avatar != null )
				{
					return contact.Avatar;
				}
				foreach( RenriVel.Contact.IContactIM im in contact.InstantMessengers )
				{
					if( im.Avatar != null )
					{
						return im.Avatar;
					}
				}
			}
			return null;
		}

		private string getFirstLine( string str )
		{
			// Cuts at the first newline, so "A\nB" gives "A"; str must not be null.
			int pos = str.IndexOf('\n');
			if (pos < 0)
				return str;
			return str.Substring(0, pos);
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			base.OnPaint( e );

			// draws only if set
			if( contact != null )
			{
				// draw avatar picture if any
				Image avatar = getAvatar();
				if( avatar != null )
				{
					e.Graphics.DrawImage( avatar, imageRect );
					// The border is drawn one pixel outside the avatar area.
					e.Graphics.DrawRectangle( SystemPens.ControlDark, new Rectangle( imageRect.X - 1, imageRect.Y - 1, imageRect.Width + 1, imageRect.Height + 1 ) );
				}

				TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter;

				Rectangle rect = textRect;
				bool first = true;

				foreach( string str in this.textToDraw )
				{
					// second line in regular font
					Font whichFont = first ? boldFont : Font;

					first = false;

					// draw single line
					TextRenderer.DrawText( e.Graphics, str, whichFont, rect, ForeColor, flags );

					// adjust position for next
					rect.Y += rect.Height;
				}

				// draw skype call pictogram
				if( contact.Telephones.Count > 0
					&& SkypeListener.Instance.SkypeInstalled )
				{
					// The icon is right-aligned in phoneRect, 2 pixels below its top, and drawn
					// only when phoneRect ends left of the avatar area.
					if( phoneRect.Right < imageRect.Left || imageRect.IsEmpty )
					{
						e.Graphics.DrawImage(
							Properties.Resources.skype_icon,
							phoneRect.Right - Properties.Resources.skype_icon.Width,
							phoneRect.Top + 2 );
					}
				}
			}
		}

		protected override void OnLayout( LayoutEventArgs levent )
		{
			base.OnLayout( levent );

			// compute size and location of picture and text rectangle)
			imageRect = new Rectangle( this.Width - Padding.Right, Padding.Top, 1, 1 );
			Image avatar = getAvatar();
			if( avatar != null )
			{
				Size pictureRectSize = PaintUtils.GetScaledImageSize( avatar.Size, maxAvatarSize );
				imageRect = new Rectangle( this.Width - Padding.Right - pictureRectSize.Width, Padding.Top, pictureRectSize.Width, pictureRectSize.Height );
			}
			// The text width stops short of the avatar by twice the right client padding.
			textRect = new Rectangle( new Point( Padding.Left, Padding.Top ), new Size( imageRect.Left - 2 * ClientPadding.Right, (int) ( 1.4 * boldFont.Height ) ) );

			if( contact != null
				&& contact.Telephones.Count > 0 )
			{
				// Example: with an email the lines are caption, name, email, phone, so the phone
				// is row 3; without an email it is row 2.
				int telY = contact.PrimaryEmail != null ? 3 : 2;

				foreach( var telephone in contact.Telephones )
				{
					int telWidth = TextRenderer.MeasureText( telephone.Telephone, this.Font ).Width;
					// extend width for skype icon
					int width = SkypeListener.Instance.SkypeInstalled ? Properties.Resources.skype_icon.Width + telWidth : telWidth;

					// this rectangle to detect mouse click and hover
					phoneRect = new Rectangle( textRect.Left,
						textRect.Top + textRect.Height * telY, width, textRect.Height );

					break;
				}
			}
			else
			{
				// An empty rectangle contains no point, so hover and click do nothing.
				phoneRect = new Rectangle();
			}
		}

		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );

			bool mouseOverCall = phoneRect.Contains( e.Location );
			if( mouseOverSkypeCall != mouseOverCall )
			{
				mouseOverSkypeCall = mouseOverCall;
				this.Cursor = mouseOverSkypeCall ? Cursors.Hand : Cursors.Default;
				this.Invalidate();
			}
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown( e );

			// Calls the first telephone number, the same one shown and measured.
			if( phoneRect.Contains( e.Location )
				&& SkypeListener.Instance.SkypeInstalled )
			{
				foreach( var telephone in contact.Telephones )
				{
					SkypeListener.Instance.StartCall( telephone.Telephone, SkypeListener.CallType.Number );
					break;
				}
			}
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FormSidebarContactDetails ) );
			this.contactDetailsButtons = new RenriVel.UI.Controls.ContactDetailsButtons();
			this.SuspendLayout();
			// 
			// contactDetailsButtons
			// 
			this.contactDetailsButtons.BackColor = System.Drawing.Color.Transparent;
			this.contactDetailsButtons.ButtonBorderColor = System.Drawing.Color.FromArgb( 197, 231, 246 );
			this.contactDetailsButtons.ButtonMouseOverColor = System.Drawing.Color.FromArgb( 238, 255, 255 );
			this.contactDetailsButtons.Contact = null;
			resources.ApplyResources( this.contactDetailsButtons, "contactDetailsButtons" );
			this.contactDetailsButtons.MailAddress = null;
			this.contactDetailsButtons.Name = "contactDetailsButtons";
			// 
			// FormSidebarContactDetails
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add( this.contactDetailsButtons );
			this.Name = "FormSidebarContactDetails";
			this.ResumeLayout( false );
		}
	}
}
