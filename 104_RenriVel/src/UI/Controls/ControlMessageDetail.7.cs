/*
 * Defines helper types nested in controlMessageDetail. MailInfo pairs a displayed mail with its
 * view and holds per-display flags and collections. ContactAddressClickedEventArgs carries the
 * address of a clicked contact link, and a private delegate type takes a collection of mail
 * addresses. In MailInfo the mail and view are fixed at construction, while the remaining members
 * are settable state that is read and updated while the mail is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Mail;
using RenriVel.UI.Categories;
using MailItem = RenriVel.Storage.Application.Mail.MailItem;
using SMimeDecoder = RenriVel.UI.Mail.SMimeDecoder;

namespace RenriVel.UI.Controls
{
	public partial class controlMessageDetail : UserControl, Storage.Views.IUIDispatcher, ICategoryGroupEditable
	{
		private class MailInfo
		{
			private IMail mail;

			private MailView view;

			public IMail Mail
			{
				get { return this.mail; }
			}
			
			/// <summary>
			/// Unwraps the stored mail to a MailItem. A MailItem is returned as is, an S/MIME
			/// decoder yields its OriginalMail, and any other IMail type gives null.
			/// </summary>
			public MailItem MailItem
			{
				get
				{
					if (this.mail is MailItem)
					{
						return (MailItem)this.mail;
					}
					else if (this.mail is SMimeDecoder)
					{
						SMimeDecoder decoder = (SMimeDecoder)this.mail;
						// The "as" cast gives null instead of throwing when the decoder wraps a
						// mail that is not a MailItem.
						return decoder.OriginalMail as MailItem;					
					}
						
					return null;
				}
			}

			public MailView View
			{
				get { return this.view; }
			}
			
			private List<string> attemptedURLs;

			private bool notDownloaded;

			private bool displayUnsafeContent;

			private Dictionary<string, RenriVel.Mail.Attachment> linkedResources;

			/// <summary>
			/// Starts true, so unreferenced attachments are loaded unless this is turned off.
			/// </summary>
			private bool loadUnreferencedAttachments = true;

			/// <summary>
			/// Mail and view are assigned only here, and neither property has a setter, so they
			/// never change afterward.
			/// </summary>
			public MailInfo(IMail mail, MailView view)
			{
				this.mail = mail;
				this.view = view;
			}

			public List<string> AttemptedURLs
			{
				get
				{
					// Created on first read, so callers never get null, and the same list is
					// returned from then on, so entries accumulate for the life of this MailInfo.
					if (this.attemptedURLs == null)
					{
						this.attemptedURLs = new List<string>();
					}

					return this.attemptedURLs;
				}
			}

			public bool NotDownloaded
			{
				get { return this.notDownloaded; }
				set { this.notDownloaded = value; }
			}

			public bool DisplayUnsafeContent
			{
				get { return displayUnsafeContent; }
				set { this.displayUnsafeContent = value; }
			}

			/// <summary>
			/// Unlike AttemptedURLs and AttachmentIDs, this dictionary is not created on demand and
			/// stays null until assigned.
			/// </summary>
			public Dictionary<string, RenriVel.Mail.Attachment> LinkedResources
			{
				get { return this.linkedResources; }
				set { this.linkedResources = value; }
			}

			public bool LoadUnreferencedAttachments
			{
				get { return this.loadUnreferencedAttachments; }
				set { this.loadUnreferencedAttachments = value; }
			}

			private Dictionary<string, RenriVel.Mail.Attachment> attachmentIDs;

			public Dictionary<string, RenriVel.Mail.Attachment> AttachmentIDs
			{
				get 
				{
					// Created lazily in the same way as AttemptedURLs, so reads always return a
					// usable dictionary.
					if (this.attachmentIDs == null)
					{
						this.attachmentIDs = new Dictionary<string, RenriVel.Mail.Attachment>();
					}

					return this.attachmentIDs;
				}
			}

			private bool readOnly;

			public bool ReadOnly
			{
				get
				{
					return this.readOnly;
				}
				set
				{
					this.readOnly = value;
				}
			}

			private string detectedLanguage;

			public string DetectedLanguage
			{
				get
				{
					return this.detectedLanguage;
				}
				set
				{
					this.detectedLanguage = value;
				}
			}

			private bool isLoaded;

			public bool IsLoaded
			{
				get
				{
					return this.isLoaded;
				}
				set
				{
					this.isLoaded = value;
				}
			}
		}
		/// <summary>
		/// Event arguments for mailaddress link.
		/// </summary>
		public class ContactAddressClickedEventArgs : EventArgs
		{
			//Mail address.
			private string mailAddress;

			/// <summary>
			/// Get Contact mailAddress.
			/// </summary>
			public string MailAddress
			{
				get
				{
					return this.mailAddress;
				}
			}

			/// <summary>
			/// Constructor.
			/// </summary>
			public ContactAddressClickedEventArgs(string mailAddress)
			{
				// Stores the address exactly as given, including null.
				this.mailAddress = mailAddress;
			}
		}
		//Delegate for performing all mail addresses asynchronously.
		private delegate void PerformAllMailAddressesDelegate(ICollection<MailAddress> addresses);

	}
}
