/*
 * Sidebar popup that shows an attachment's name and builds a preview in the background. Setting
 * Value resets the text and preview, picks a temporary file path and sizes the form for .eml or
 * other files. It then starts the worker, or cancels a running one. The worker copies the
 * attachment content into the temporary file. On completion the form either parses the file as
 * mail into messageDetail or makes a thumbnail bitmap and a size line, then deletes the file and
 * repaints. OnLayout computes the rectangles that OnPaint draws into.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using RenriVel.Mail;
using RenriVel.Utils;

namespace RenriVel.UI.Forms.SidebarForms
{
	/// <summary>
	/// Tooltip showing attachment details.
	/// </summary>
	/// <remarks>
	/// This form can lock temporary attachment file, if 'Preview' button was clicked.
	/// You should pay an attention on that.
	/// </remarks>
	public class FormSidebarAttachmentDetails : FormSidebarDetails
	{
		/// <summary>
		/// Bounding box passed to the thumbnail utility; OnLayout also uses its width for both
		/// sides of the image area.
		/// </summary>
		private Size maxPreviewSize = new Size( 160, 160 );
		/// <summary>
		/// Form size for ordinary attachments, next to the larger size used for .eml attachments.
		/// </summary>
		private Size normalFormSize = new Size( 185, 245 );
		private Size emlFormSize = new Size( 400, 300 );

		private Attachment attachment = null;

		private System.ComponentModel.IContainer components;
		private RenriVel.UI.Controls.ToolStripLookButton toolStripLookButtonOpen;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private RenriVel.UI.Controls.ToolStripLookButton toolStripLookButtonSave;
		private RenriVel.UI.Controls.ControlMessageDetail.ControlMailDetail messageDetail;
		private BackgroundWorker backgroundWorker;


		public override object Value
		{
			get
			{
				return attachment;
			}
			set
			{
				// Anything that is not an Attachment, null included, leaves the form empty apart
				// from resetting the preview and text.
				attachment = value as Attachment;

				// dispose preview bitmap
				if( bitmapPreview != null )
				{
					bitmapPreview.Dispose();
					bitmapPreview = null;
				}

				this.textToDraw.Clear();

				if( attachment != null )
				{
					// The display name becomes the first, bold line; the temporary path is made
					// from a new Guid and the attachment's extension, so the extension-based
					// thumbnail and mail parsing still work.
					this.textToDraw.Add( attachment.DisplayName );

					// create temporary filename
					savedAttachmentFilename = string.Format( "{0}{1}{2}", Path.GetTempPath(), Guid.NewGuid().ToString(), Path.GetExtension( attachment.FileName ) );

					// resize form for '.eml' messages
					if( Path.GetExtension( attachment.FileName ) == ".eml" )
					{
						// Left is shifted by the width change before resizing, so the right edge
						// stays put: going from 185 to 400 wide moves Left by 215 to the left.
						this.Left -= emlFormSize.Width - Size.Width;
						this.Size = emlFormSize;
						// OnPaint also checks this flag and draws no thumbnail or text while the
						// mail view is shown.
						this.messageDetail.Visible = true;
					}
					else
					{
						// Mirror of the .eml case: going from 400 back to 185 moves Left 215 to
						// the right.
						this.Left += Size.Width - normalFormSize.Width;
						this.Size = normalFormSize;
						this.messageDetail.Visible = false;
					}

					// try to cancel and start
					if( backgroundWorker.IsBusy )
						backgroundWorker.CancelAsync();
					else
						backgroundWorker.RunWorkerAsync();
				}

				// Layout must run again because the image rectangle depends on whether an
				// attachment is set.
				this.PerformLayout();
				this.Invalidate();
			}
		}


		private List<string> textToDraw = new List<string>();

		//
		// Name of saved attachment file
		//
		private string savedAttachmentFilename = string.Empty;

		//
		// Image rectangle
		//
		private Rectangle imageRect;

		//
		// Text rectangle
		//
		private Rectangle textRect;

		//
		// Bitmap preview of attachment content
		//
		private Bitmap bitmapPreview;


		/// <summary>
		/// Default constructor.
		/// </summary>
		public FormSidebarAttachmentDetails()
		{
			InitializeComponent();

			// If a run is cancelled while busy, the completion handler restarts the worker, so the
			// newest Value gets processed.
			backgroundWorker = new BackgroundWorker();
			backgroundWorker.WorkerSupportsCancellation = true;
			backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
			backgroundWorker.DoWork += backgroundWorker_DoWork;
		}



		/// <summary>
		/// Clean up resources used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			// Only asks the worker to stop; a run that ends later returns early because the form
			// is disposed.
			if( disposing )
			{
				// stop and destroy worker
				backgroundWorker.CancelAsync();
			}
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void backgroundWorker_DoWork( object sender, DoWorkEventArgs e )
		{
			// FileMode.Create creates the temporary file or truncates an existing one before the
			// attachment content is copied into it.
			using( Stream fileStream = new FileStream( savedAttachmentFilename, FileMode.Create ) )
			{
				using( Stream inputStream = attachment.ContentStream )
				{
					// When CopyStream returns false, the run is marked as cancelled and the
					// completion handler restarts it instead of showing a result.
					e.Cancel = !Utils.Utils.CopyStream( inputStream, fileStream, backgroundWorker );
				}
			}
		}

		private void backgroundWorker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
		{
			// The worker can finish after the form is closed, and then nothing is updated.
			if( this.IsDisposed )
				return;

			// A run that ends normally after CancelAsync still counts as cancelled through
			// CancellationPending, so a Value change during the copy leads to a fresh run.
			if( !e.Cancelled && !backgroundWorker.CancellationPending )
			{
				try
				{
					// After a worker error nothing new is shown, but the temporary file is still
					// deleted below.
					if( e.Error == null )
					{
						// create mail and set its content
						if( Path.GetExtension( attachment.FileName ) == ".eml" )
						{
							IMail mail = null;
                            using (FileStream filestream = new FileStream(savedAttachmentFilename, FileMode.Open, FileAccess.Read))
                            {
                                using (BinaryReader reader = new BinaryReader(filestream))
                                {
                                    // The whole file is read into memory; the length is cast to
                                    // int for ReadBytes.
                                    byte[] emlstream = reader.ReadBytes((int)filestream.Length);
                                    mail = new MailParser(emlstream);
                                }
                            }
							
							messageDetail.Refresh( mail );
						}
							// create thumbnail and try to read attachment size
						else
						{
							// The thumbnail is fitted into the 160x160 preview box.
							Image thumbnail = CG.Core.ThumbnailUtility.Create( savedAttachmentFilename, maxPreviewSize.Width, maxPreviewSize.Height );
							if( thumbnail is Bitmap )
							{
								bitmapPreview = thumbnail as Bitmap;
							}
							else
							{
								// convert to bitmap
								bitmapPreview = new Bitmap( thumbnail );
							}

							// add size to details
							if( attachment.Size == -1 )
							{
								// A Size of -1 is treated as unknown, so the length of the
								// temporary file is used instead; if that read throws IOException,
								// the size shows as 0.
								long fileSize = 0;
								try
								{
									fileSize = new System.IO.FileInfo( savedAttachmentFilename ).Length;
								}
								catch( System.IO.IOException )
								{
								}
								this.textToDraw.Add( string.Format( RenriVel.Resources.UI.Forms.AttachmentHistoryAttachmentSize, BaseTextHelpers.SizeToString( fileSize ) ) );
							}
							else
							{
								this.textToDraw.Add( string.Format( RenriVel.Resources.UI.Forms.AttachmentHistoryAttachmentSize, BaseTextHelpers.SizeToString( attachment.Size ) ) );
							}
						}
					}
				}
				catch( IOException )
				{
				}
				// try to remove file
				try
				{
					// Deleted even when parsing or thumbnail creation failed with IOException.
					File.Delete( savedAttachmentFilename );
				}
				catch( IOException )
				{
				}

				// Repaints to show the new preview and size line.
				this.Invalidate();
			}
			else
			{
				// if canceled, try again
				backgroundWorker.RunWorkerAsync();
			}
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			base.OnPaint( e );

			// draws only if set and if attachment isn't preview type
			if( attachment == null || messageDetail.Visible)
				return;

			// draw image
			if( bitmapPreview != null )
			{
				// the scaled image rectangle
				Rectangle imageClientRect = imageRect;

				// A bitmap that fits is drawn at its own size. Otherwise only the shorter side is
				// scaled. Example: 320x160 in a 160x160 area is wider than tall, so the height
				// becomes 160*(160/320)=80 and the width stays 160.
				if( bitmapPreview.Width <= imageClientRect.Width && bitmapPreview.Height <= imageClientRect.Height )
				{
					imageClientRect.Width = bitmapPreview.Width;
					imageClientRect.Height = bitmapPreview.Height;
				}
				else if( bitmapPreview.Width > bitmapPreview.Height )
				{
					imageClientRect.Height = (int) ( bitmapPreview.Height *
						( (float) imageRect.Width / (float) bitmapPreview.Width ) );
				}
				else
				{
					imageClientRect.Width = (int) ( bitmapPreview.Width *
						( (float) imageRect.Height / (float) bitmapPreview.Height ) );
				}

				// draw image
				e.Graphics.DrawImage( bitmapPreview, imageClientRect,
					new Rectangle( 0, 0, bitmapPreview.Width, bitmapPreview.Height ),
					GraphicsUnit.Pixel );

				// draw rectangle around
				e.Graphics.DrawRectangle( SystemPens.ControlDark, imageClientRect );
			}

			// draw text
			TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter;

			Rectangle rect = textRect;
			// Only the first line, the display name, uses the bold font.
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
		}

		protected override void OnLayout( LayoutEventArgs levent )
		{
			base.OnLayout( levent );

			// compute size and location of picture and text rectangle)
			imageRect = new Rectangle( this.Padding.Left, this.Padding.Top + 38, 1, 1 );
			if( attachment != null )
			{
				// Square image area as wide as the preview box, 38 pixels below the top padding;
				// with no attachment it shrinks to 1x1.
				imageRect = new Rectangle( this.Padding.Left, this.Padding.Top + 38, maxPreviewSize.Width, maxPreviewSize.Width );
			}
			// Each text line is 1.4 times the bold font height, and OnPaint moves down by this
			// height per line.
			textRect = new Rectangle( new Point( this.Padding.Left, this.Padding.Top ), new Size( this.Width - this.Padding.Left - this.Padding.Right, (int) ( 1.4 * boldFont.Height ) ) );
		}

		private void toolStripLookButtonOpen_ButtonClicked( object sender, EventArgs e )
		{
			// Clicks are ignored while no attachment is set.
			if( attachment != null )
				Mail.CommonOperations.OpenAttachment( this.Owner, attachment );
		}

		private void toolStripLookButtonSave_ButtonClicked( object sender, EventArgs e )
		{
			// The save task is started and not awaited.
			if( attachment != null )
				_ = Mail.CommonOperations.SaveAttachmentAsync( this.Owner, attachment );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FormSidebarAttachmentDetails ) );
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.toolStripLookButtonOpen = new RenriVel.UI.Controls.ToolStripLookButton();
			this.toolStripLookButtonSave = new RenriVel.UI.Controls.ToolStripLookButton();
			this.messageDetail = new RenriVel.UI.Controls.ControlMessageDetail.ControlMailDetail();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources( this.flowLayoutPanel1, "flowLayoutPanel1" );
			this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
			this.flowLayoutPanel1.Controls.Add( this.toolStripLookButtonOpen );
			this.flowLayoutPanel1.Controls.Add( this.toolStripLookButtonSave );
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// toolStripLookButtonOpen
			// 
			resources.ApplyResources( this.toolStripLookButtonOpen, "toolStripLookButtonOpen" );
			this.toolStripLookButtonOpen.AutoSizing = true;
			this.toolStripLookButtonOpen.BackColor = System.Drawing.Color.Transparent;
			this.toolStripLookButtonOpen.BorderColor = System.Drawing.Color.FromArgb( 197, 231, 246 );
			this.toolStripLookButtonOpen.CheckedBackColor = System.Drawing.Color.Empty;
			this.toolStripLookButtonOpen.DropDownContextMenu = null;
			this.toolStripLookButtonOpen.Image = global::RenriVel.Properties.Resources.open;
			this.toolStripLookButtonOpen.ImageAlignment = RenriVel.UI.Controls.ToolStripLookButton.Alignment.ImageBeforeText;
			this.toolStripLookButtonOpen.ImageSize = new System.Drawing.Size( 16, 16 );
			this.toolStripLookButtonOpen.Name = "toolStripLookButtonOpen";
			this.toolStripLookButtonOpen.PressedBackColor = System.Drawing.Color.FromArgb( 238, 248, 252 );
			this.toolStripLookButtonOpen.SelectedBackColor = System.Drawing.Color.FromArgb( 238, 248, 252 );
			this.toolStripLookButtonOpen.ToolTipText = null;
			this.toolStripLookButtonOpen.UseSystemColors = false;
			this.toolStripLookButtonOpen.ButtonClicked += new System.EventHandler( this.toolStripLookButtonOpen_ButtonClicked );
			// 
			// toolStripLookButtonSave
			// 
			resources.ApplyResources( this.toolStripLookButtonSave, "toolStripLookButtonSave" );
			this.toolStripLookButtonSave.AutoSizing = true;
			this.toolStripLookButtonSave.BackColor = System.Drawing.Color.Transparent;
			this.toolStripLookButtonSave.BorderColor = System.Drawing.Color.FromArgb( 197, 231, 246 );
			this.toolStripLookButtonSave.CheckedBackColor = System.Drawing.Color.Empty;
			this.toolStripLookButtonSave.DropDownContextMenu = null;
			this.toolStripLookButtonSave.Image = ( (System.Drawing.Image) ( resources.GetObject( "toolStripLookButtonSave.Image" ) ) );
			this.toolStripLookButtonSave.ImageAlignment = RenriVel.UI.Controls.ToolStripLookButton.Alignment.ImageBeforeText;
			this.toolStripLookButtonSave.ImageSize = new System.Drawing.Size( 16, 16 );
			this.toolStripLookButtonSave.Name = "toolStripLookButtonSave";
			this.toolStripLookButtonSave.PressedBackColor = System.Drawing.Color.FromArgb( 238, 248, 252 );
			this.toolStripLookButtonSave.SelectedBackColor = System.Drawing.Color.FromArgb( 238, 248, 252 );
			this.toolStripLookButtonSave.ToolTipText = null;
			this.toolStripLookButtonSave.UseSystemColors = false;
			this.toolStripLookButtonSave.ButtonClicked += new System.EventHandler( this.toolStripLookButtonSave_ButtonClicked );
			// 
			// messageDetail
			// 
			this.messageDetail.AutoMarkAsRead = false;
			this.messageDetail.BackColor = System.Drawing.SystemColors.ControlDark;
			resources.ApplyResources( this.messageDetail, "messageDetail" );
			this.messageDetail.Name = "messageDetail";
			// 
			// FormSidebarAttachmentDetails
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.messageDetail );
			this.Controls.Add( this.flowLayoutPanel1 );
			this.Name = "FormSidebarAttachmentDetails";
			this.flowLayoutPanel1.ResumeLayout( false );
			this.ResumeLayout( false );
			this.PerformLayout();
		}
	}
}
