/*
 * Shows the organizer and attendees of a meeting or task as rows of an editable grid, and reports
 * changes through the AttendeesChanged event. All state lives in one bindable list. Row 0 is the
 * organizer, and while the control is editable a trailing null entry is the placeholder row where
 * new names are typed. LoadData, the Organizer setter, ShowAddDialog and AddAttendee fill the
 * list. The grid callbacks create a contact text box for editing, turn its text blocks into
 * attendees when the edit is saved, and let clicks, context menus and the Delete key change a
 * status or role or remove a row. The click, draw, cursor and tooltip handlers rely on the column
 * indices 0 to 3 (status, role, name, trash) set by the constructor.
 */
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Themes;
using RenriVel.Mail;
using RenriVel.Resources.UI;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Contacts;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Freebusy
{
	public class ControlFreebusyDataGrid : UserControl
	{
		/// <summary>
		/// Picks which part-status menu entries LoadData offers: Completed and InProgress are shown
		/// only for Task.
		/// </summary>
		public enum ScheduleObjectType
		{
			Task,
			Event
		}

		/// <summary>
		/// Raised after every insert, replace or removal, and after a status or role change; the
		/// arguments carry the change kind and the affected row range.
		/// </summary>
		public event EventHandler<AttendeesChangedEventArgs> AttendeesChanged;

		/// <summary>
		/// Grid data source. Index 0 is the organizer, and a null last entry is the placeholder
		/// row; ReadOnly, LoadData and the Organizer setter add or remove that null.
		/// </summary>
		private readonly BindableList<FreebusyAttendees> attendees = new BindableList<FreebusyAttendees>();

		/// <summary>
		/// Role passed to LoadData; CellClicked reads it to decide whether the NeedsAction status
		/// item is visible.
		/// </summary>
		private RenriVel.Schedule.ScheduleUserRole role;

		/// <summary>
		/// Set while the saving handler runs, so a nested save started during that work returns at
		/// once.
		/// </summary>
		private bool savingValue;

		/// <summary>
		/// Row whose status or role cell was last clicked; the two context menu handlers apply the
		/// chosen value to it.
		/// </summary>
		private FreebusyAttendees contextmenuShownAttendee;

		/// <summary>
		/// Default organizer: empty name, invalid mailto address, required, accepted. LoadData
		/// without a schedule object and the Organizer setter put it in row 0.
		/// </summary>
		private Attendee organizer = new Attendee(string.Empty, new Uri("mailto:" + MailAddress.Invalid.Address), new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.RequiredParticipant), new AttendeePartStatus(StandardAttendeePartStatus.Accepted), false);

		/// <summary>
		/// Text whose parsing failed with a UriFormatException; the next edit of the placeholder
		/// row starts with it, then it is cleared.
		/// </summary>
		private string nextEditCellValue;

		/// <summary>
		/// Name column, kept so that the editor can be reopened on the placeholder row after a
		/// multi-address entry or a parse error.
		/// </summary>
		private readonly DataGridColumn displayTextColumn;

		private IContainer components;

		private ControlDataGrid controlDataGridInvitations;

		private ContextMenuStripEx contextMenuPartStatus;

		private ToolStripMenuItemEx menuItem_PartStatus_Accepted;

		private ToolStripMenuItemEx menuItem_PartStatus_Declined;

		private ToolStripMenuItemEx menuItem_PartStatus_Tentative;

		private ToolStripMenuItemEx menuItem_PartStatus_NeedsAction;

		private ContextMenuStripEx contextMenuRole;

		private ToolStripMenuItemEx menuItem_Role_Required;

		private ToolStripMenuItemEx menuItem_Role_Optional;

		private ToolStripMenuItemEx menuItem_Role_Resource;

		private ToolStripMenuItemEx menuItem_PartStatus_Completed;

		private ToolStripMenuItemEx menuItem_PartStatus_InProgress;

		/// <summary>
		/// Returns a new list of the real rows; the placeholder null is filtered out.
		/// </summary>
		public IList<FreebusyAttendees> FreebusyAttendees => (from a in attendees
		where a != null
		select a).Cast<FreebusyAttendees>().ToList();

		/// <summary>
		/// Same rows as FreebusyAttendees, projected to their Attendee objects in grid order,
		/// organizer first.
		/// </summary>
		public ICollection<Attendee> Attendees => (from a in attendees
		where a != null
		select a into a
		select a.Attendee).Cast<Attendee>().ToList();

		public ControlDataGrid DataGrid => controlDataGridInvitations;

		/// <summary>The background of the attendee grid's column header.</summary>
		public Color ColumnHeaderBackColor
		{
			get { return controlDataGridInvitations.HeaderBackColor1; }
			// The getter reports only the first header color, while the setter applies the value
			// to all three.
			set { controlDataGridInvitations.HeaderBackColor1 = controlDataGridInvitations.HeaderBackColor2 = controlDataGridInvitations.HeaderBackColor3 = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ReadOnly
		{
			get
			{
				// Read-only is expressed purely as the grid's editable mode, so no separate flag
				// exists.
				return controlDataGridInvitations.EditableMode == ControlDataGrid.EditableModeType.Nothing;
			}
			set
			{
				// Keeps the placeholder invariant: going read-only drops a trailing null, and
				// going editable appends one, but only when the list already has rows.
				controlDataGridInvitations.EditableMode = (value ? ControlDataGrid.EditableModeType.Nothing : ControlDataGrid.EditableModeType.All);
				if (value)
				{
					if (attendees.Count > 0 && attendees[attendees.Count - 1] == null)
					{
						attendees.RemoveAt(attendees.Count - 1);
					}
				}
				else if (attendees.Count > 0 && attendees[attendees.Count - 1] != null)
				{
					attendees.Add(null);
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Attendee Organizer
		{
			get
			{
				return organizer;
			}
			set
			{
				organizer = value;
				// An existing organizer row is replaced in place. An empty list gets the organizer
				// plus, when editable, the placeholder.
				if (attendees.Count > 0)
				{
					attendees[0] = new FreebusyAttendees(organizer);
				}
				else
				{
					attendees.Add(new FreebusyAttendees(organizer));
					if (!ReadOnly)
					{
						attendees.Add(null);
					}
				}
				OnAttendeesChanged(new AttendeesChangedEventArgs(AttendeesChangeType.Update, 0, 0));
			}
		}

		public ControlFreebusyDataGrid()
		{
			// Double buffering with user painting avoids flicker when the grid redraws its rows.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, value: true);
			InitializeComponent();
			menuItem_PartStatus_Accepted.ImageList = MultiResImageResources.Tick;
			menuItem_PartStatus_Declined.ImageList = RenriVel.Common.UI.ImageResources.Cross;
			menuItem_PartStatus_Tentative.ImageList = MultiResImageResources.Tentative;
			menuItem_PartStatus_Completed.ImageList = MultiResImageResources.Completed;
			menuItem_PartStatus_InProgress.ImageList = MultiResImageResources.InProgress;
			// NeedsAction reuses the InProgress icon, matching the grid images set in
			// SetDataGridImages.
			menuItem_PartStatus_NeedsAction.ImageList = MultiResImageResources.InProgress;
			menuItem_Role_Required.ImageList = MultiResImageResources.FBArrow;
			menuItem_Role_Resource.ImageList = MultiResImageResources.FBHome;
			menuItem_Role_Optional.ImageList = MultiResImageResources.Info;
			DataGrid.FullRowSelect = true;
			// Columns are added in a fixed order, so partStatus is index 0, role 1, display 2 and
			// trash 3; handlers test these indices directly.
			DataGridColumn dataGridColumn = new DataGridColumn("partStatus", "", 24)
			{
				CellSpacing = new Padding(2),
				UseFixedWidth = true,
				AllowSelection = false,
				ContentHorizontalAlign = HorizontalAlignment.Center,
				ContentVerticalAlign = VerticalAlignment.Center,
				UseBindingImages = true
			};
			controlDataGridInvitations.Columns.Add(dataGridColumn);
			dataGridColumn = new DataGridColumn("role", "", 24)
			{
				CellSpacing = new Padding(2),
				UseFixedWidth = true,
				AllowSelection = false,
				ContentHorizontalAlign = HorizontalAlignment.Center,
				ContentVerticalAlign = VerticalAlignment.Center,
				UseBindingImages = true
			};
			controlDataGridInvitations.Columns.Add(dataGridColumn);
			// Only the name column is editable. It asks for a custom edit control, supplied by
			// CreatingCustomEditControl.
			dataGridColumn = (displayTextColumn = new DataGridColumn("display", "", 100)
			{
				CellSpacing = new Padding(3, 2, 1, 2),
				EditMode = EditModeType.Editable,
				EditStyle = EditStyleType.TextBoxWithCursorAtEnd,
				UseCustomEditControl = true
			});
			dataGridColumn.SetBinding((FreebusyAttendees item) => item.DisplayText);
			controlDataGridInvitations.Columns.Add(dataGridColumn);
			dataGridColumn = new DataGridColumn("trash", "", 24)
			{
				CellSpacing = new Padding(2),
				UseFixedWidth = true,
				AllowSelection = false,
				ContentHorizontalAlign = HorizontalAlignment.Center,
				ContentVerticalAlign = VerticalAlignment.Center,
				UseBindingImages = true
			};
			controlDataGridInvitations.Columns.Add(dataGridColumn);
			// The grid binds to the list itself, so later inserts and removals on attendees show
			// without rebinding.
			controlDataGridInvitations.SetDataSource(attendees);
		}

		public void LoadData(ScheduleObjectType type, RenriVel.Schedule.ScheduleUserRole role)
		{
			// With no schedule object, the grid shows only the default organizer row, plus the
			// placeholder when editable.
			LoadData(null, role, type);
		}

		public void LoadData(IScheduleObject scheduleObj, RenriVel.Schedule.ScheduleUserRole role)
		{
			// Any object that is not an IEvent is treated as a task, which enables the Completed
			// and InProgress status items.
			LoadData(scheduleObj, role, (scheduleObj is IEvent) ? ScheduleObjectType.Event : ScheduleObjectType.Task);
		}

		private void LoadData(IScheduleObject scheduleObj, RenriVel.Schedule.ScheduleUserRole role, ScheduleObjectType objectType)
		{
			// The list is rebuilt from nothing on each call, so rows from an earlier load are
			// discarded.
			menuItem_PartStatus_Completed.Available = (menuItem_PartStatus_InProgress.Available = objectType == ScheduleObjectType.Task);
			attendees.Clear();
			this.role = role;
			if (scheduleObj == null)
			{
				attendees.Add(new FreebusyAttendees(organizer));
			}
			else
			{
				// The role here is computed from the object itself, not taken from the role
				// parameter; the two out values are ignored.
				ScheduleUserRole scheduleUserRole = ScheduleRole.GetScheduleUserRole(scheduleObj, out var _, out var _);
				// This local shadows the organizer field, so inside this branch organizer means
				// the row found or made for this object.
				Attendee organizer = null;
				// When the user organizes or works alone and the object names no organizer
				// address, a placeholder organizer takes row 0 so that attendees are added after
				// it.
				if ((scheduleUserRole == ScheduleUserRole.Organizer || scheduleUserRole == ScheduleUserRole.Independent) && scheduleObj.OrganizerAddress == null)
				{
					if (organizer == null)
					{
						organizer = new Attendee(string.Empty, new Uri("mailto:" + MailAddress.Invalid.Address), new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.RequiredParticipant), new AttendeePartStatus(StandardAttendeePartStatus.Accepted), false);
					}
					attendees.Add(new FreebusyAttendees(organizer));
				}
				foreach (Attendee attendee in scheduleObj.Attendees)
				{
					ContactItem contactItem = null;
					// Only mailto addresses are looked up in contacts; other URI schemes keep a
					// null contact.
					if (attendee.AttendeeAddress != null && attendee.AttendeeAddress.IsAbsoluteUri && attendee.AttendeeAddress.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase))
					{
						// Substring(7) drops the seven characters of the mailto: prefix, leaving
						// the bare email used for the contact search.
						IEnumerable<ContactItem> enumerable = Program.AccountManager.FindContactByEmail(attendee.AttendeeAddress.OriginalString.Substring(7));
						ContactItem contactItem2 = null;
						ContactItem contactItem3 = null;
						// Only entries of type Contact count. The first one with a free/busy URL
						// wins at once, otherwise the first plain contact is kept as a fallback.
						foreach (ContactItem item in enumerable)
						{
							if (item.Type == global::RenriVel.Contact.ContactType.Contact)
							{
								if (!string.IsNullOrEmpty(item.FreeBusyURL))
								{
									contactItem3 = item;
									break;
								}
								if (contactItem2 == null)
								{
									contactItem2 = item;
								}
							}
						}
						contactItem = contactItem3 ?? contactItem2;
					}
					FreebusyAttendees freebusyAttendees = new FreebusyAttendees(attendee, contactItem);
					// If an attendee matches the placeholder organizer's address, that attendee
					// takes over row 0 instead of being listed twice.
					if (scheduleObj.OrganizerAddress == null && organizer != null && UriCompare.UriEquals(attendee.AttendeeAddress, organizer.AttendeeAddress))
					{
						attendees[0] = freebusyAttendees;
					}
					else if (UriCompare.UriEquals(attendee.AttendeeAddress, scheduleObj.OrganizerAddress))
					{
						organizer = attendee;
						attendees.Insert(0, freebusyAttendees);
					}
					else
					{
						attendees.Add(freebusyAttendees);
					}
				}
				// If no attendee matched, an organizer row is made from the object's organizer
				// name and address, falling back to the invalid mailto address.
				if (organizer == null)
				{
					Attendee item2 = new Attendee(scheduleObj.OrganizerDisplayName, scheduleObj.OrganizerAddress ?? new Uri("mailto:" + MailAddress.Invalid.Address), new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.RequiredParticipant), new AttendeePartStatus(StandardAttendeePartStatus.Accepted), false);
					attendees.Insert(0, new FreebusyAttendees(item2));
				}
			}
			if (!ReadOnly && attendees.Count > 0)
			{
				attendees.Add(null);
			}
			// The range 0 to Count-2 covers the real rows when the placeholder is present; for
			// example, organizer, two attendees and placeholder give Count 4 and a range of 0 to
			// 2.
			OnAttendeesChanged(new AttendeesChangedEventArgs(AttendeesChangeType.Update, 0, attendees.Count - 2));
		}

		public void ShowAddDialog()
		{
			// Adding through the dialog needs the placeholder layout, so the read-only state is
			// refused with an exception.
			if (ReadOnly)
			{
				throw new InvalidOperationException();
			}
			int num = 0;
			int num2 = 0;
			using (formSelectContact formSelectContact = new formSelectContact(formSelectContact.SelectContactType.ChooseEmail, multiSelect: true))
			{
				if (formSelectContact.ShowDialog() == DialogResult.OK)
				{
					// New rows go just before the placeholder; with an organizer and placeholder,
					// Count 2 gives a start index of 1.
					num = Math.Max(0, attendees.Count - 1);
					// Copy of the current attendees, extended as new ones are added, so duplicates
					// within one selection are skipped too.
					ICollection<Attendee> collection = new List<Attendee>(Attendees);
					foreach (TextBlock textBlock in new List<TextBlock>(formSelectContact.textUsers.TextBlocks))
					{
						foreach (Attendee item in CreateAttendeeFromTextBlock(textBlock))
						{
							bool flag = false;
							// Duplicates are found by address through UriEquals, not by name.
							foreach (Attendee item2 in collection)
							{
								if (UriCompare.UriEquals(item2.AttendeeAddress, item.AttendeeAddress))
								{
									flag = true;
									break;
								}
							}
							if (!flag)
							{
								// On an empty list the placeholder is created first, so the insert
								// below lands at index 0, in front of it.
								if (attendees.Count == 0 && !ReadOnly)
								{
									attendees.Add(null);
								}
								attendees.Insert(Math.Max(0, attendees.Count - 1), new FreebusyAttendees(item));
								collection.Add(item);
								num2++;
							}
						}
					}
				}
				// Raised whether or not the dialog was confirmed; on cancel the range is 0 to 0.
				OnAttendeesChanged(new AttendeesChangedEventArgs(AttendeesChangeType.Update, num, num + num2));
			}
		}

		public void SaveChanges()
		{
			// Commits any open cell editor through the grid, which ends up in the saving handler
			// below.
			controlDataGridInvitations.SaveChanges();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Icons are built here and again in ScaleControl, because their pixel size depends on
			// the current DPI scale.
			SetDataGridImages();
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			SetDataGridImages();
		}

		private void SetDataGridImages()
		{
			// Icons target 16 by 16 logical pixels, scaled for the control; the image sets are not
			// scaled up beyond their own sizes.
			Size size = ScaleUtils.Scale(this, new Size(16, 16));
			// The first map ties part-status values to status icons and the second ties roles to
			// role icons; the grid looks up each row's bound value in them.
			Dictionary<object, Image> dictionary = new Dictionary<object, Image>();
			Dictionary<object, Image> dictionary2 = new Dictionary<object, Image>();
			dictionary.Add(new AttendeePartStatus(StandardAttendeePartStatus.Accepted), ProcessImage(MultiResImageResources.Tick.GetSuitableImageForSize(size, autoUpScale: false).EnsureNotNull()));
			dictionary.Add(new AttendeePartStatus(StandardAttendeePartStatus.Declined), ProcessImage(RenriVel.Common.UI.ImageResources.Cross.GetSuitableImageForSize(size, autoUpScale: false).EnsureNotNull()));
			dictionary.Add(new AttendeePartStatus(StandardAttendeePartStatus.Tentative), ProcessImage(MultiResImageResources.Tentative.GetSuitableImageForSize(size, autoUpScale: false).EnsureNotNull()));
			dictionary.Add(new AttendeePartStatus(StandardAttendeePartStatus.Completed), ProcessImage(MultiResImageResources.Completed.GetSuitableImageForSize(size, autoUpScale: false).EnsureNotNull()));
			dictionary.Add(new AttendeePartStatus(StandardAttendeePartStatus.InProcess), ProcessImage(MultiResImageResources.InProgress.GetSuitableImageForSize(size, autoUpScale: false).EnsureNotNull()));
			dictionary.Add(new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction), ProcessImage(MultiResImageResources.InProgress.GetSuitableImageForSize(size, autoUpScale: false).EnsureNotNull()));
			dictionary2.Add(new AttendeeRole(StandardAttendeeRole.NonParticipant), ProcessImage(MultiResImageResources.FBHome.GetSuitableImageForSize(size, autoUpScale: false).EnsureNotNull()));
			dictionary2.Add(new AttendeeRole(StandardAttendeeRole.RequiredParticipant), ProcessImage(MultiResImageResources.FBArrow.GetSuitableImageForSize(size, autoUpScale: false).EnsureNotNull()));
			dictionary2.Add(new AttendeeRole(StandardAttendeeRole.OptionalParticipant), ProcessImage(MultiResImageResources.Info.GetSuitableImageForSize(size, autoUpScale: false).EnsureNotNull()));
			// Columns other than partStatus, role and trash, such as the name column, get no
			// images.
			foreach (DataGridColumn column in controlDataGridInvitations.Columns)
			{
				string name = column.Name;
				Image image;
				Image image2;
				if (!(name == "partStatus"))
				{
					if (!(name == "role"))
					{
						if (!(name == "trash"))
						{
							continue;
						}
						// The trash column gets a gray recolored icon for normal display and the
						// plain icon, inverted on dark backgrounds, for hover.
						image = MultiResImageResources.Trash.GetSuitableImageForSizeRecolored(null, size, Color.Black, Color.FromArgb(153, 153, 153));
						Image suitableImageForSize = MultiResImageResources.Trash.GetSuitableImageForSize(size, autoUpScale: false);
						image2 = ((!ThemeManager.Instance.GetActiveTheme(this).DataGridColors.Background.IsDarkColor()) ? suitableImageForSize : CommonPaintUtils.MakeInvertedImage(suitableImageForSize));
					}
					else
					{
						column.SetBindingImage((FreebusyAttendees item) => item.Role, dictionary2);
						continue;
					}
				}
				else
				{
					column.SetBindingImage((FreebusyAttendees item) => item.PartStatus, dictionary);
					continue;
				}
				column.SetBindingImageIncludingHover((Bitmap)image, (Bitmap)image2);
			}
		}

		private Image ProcessImage(Image bmp)
		{
			// On a dark grid background the icon is inverted so that it stays visible; otherwise
			// it is returned unchanged.
			if (ThemeManager.Instance.GetActiveTheme(this).DataGridColors.Background.IsDarkColor())
			{
				return CommonPaintUtils.MakeInvertedImage(bmp);
			}
			return bmp;
		}

		/// <summary>
		/// Yields zero, one or many attendees for a token. A distribution list yields one per
		/// member email, a contact yields one only if it has an email, and an untyped block yields
		/// one only if its text parses as an address.
		/// </summary>
		private IEnumerable<Attendee> CreateAttendeeFromTextBlock(TextBlock textBlock)
		{
			if (textBlock is ContactTextBlock contactTextBlock)
			{
				ContactItem contact = contactTextBlock.Contact;
				if (contact.Type == global::RenriVel.Contact.ContactType.DistributionList)
				{
					foreach (string emailsFromDistributionList in CommonOperations.GetEmailsFromDistributionList(contact))
					{
						yield return CreateAttendeeByEmail(MailAddress.Create(emailsFromDistributionList));
					}
				}
				else
				{
					MailAddress email = contactTextBlock.Email;
					if (email != null)
					{
						yield return CreateAttendee(contact, email);
					}
				}
			}
			else if (textBlock is MailAddressTextBlock mailAddressTextBlock)
			{
				yield return CreateAttendeeByEmail(mailAddressTextBlock.Address);
			}
			else if (textBlock is UriTextBlock uriTextBlock)
			{
				// URI tokens keep their own address and text as the display name, with no contact
				// lookup.
				yield return CreateAttendee(uriTextBlock.Address, uriTextBlock.Text);
			}
			else if (MailAddress.TryCreateFromDisplay(textBlock.Text, out var mailAddress))
			{
				yield return CreateAttendeeByEmail(mailAddress);
			}
		}

		private Attendee CreateAttendeeByEmail(MailAddress mail)
		{
			// Uses the same contact choice as LoadData: the first Contact with a free/busy URL,
			// otherwise the first Contact, otherwise none.
			IEnumerable<ContactItem> enumerable = Program.AccountManager.FindContactByEmail(mail.Address);
			ContactItem contactItem = null;
			ContactItem contactItem2 = null;
			foreach (ContactItem item in enumerable)
			{
				if (item.Type == global::RenriVel.Contact.ContactType.Contact)
				{
					if (!string.IsNullOrEmpty(item.FreeBusyURL))
					{
						contactItem2 = item;
						break;
					}
					if (contactItem == null)
					{
						contactItem = item;
					}
				}
			}
			return CreateAttendee(contactItem2 ?? contactItem, mail);
		}

		private static Attendee CreateAttendee(Uri uri, string displayName)
		{
			// New attendees are individuals, required, not yet answered, and asked to reply.
			return new Attendee(displayName, uri, new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.RequiredParticipant), new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction), rsvp: true);
		}

		private static Attendee CreateAttendee(ContactItem ci, MailAddress mail)
		{
			// An address that cannot form a valid mailto URI falls back to the invalid placeholder
			// address instead of throwing.
			if (!Uri.TryCreate("mailto:" + mail.Address, UriKind.Absolute, out var result))
			{
				result = new Uri("mailto:" + MailAddress.Invalid.Address);
			}
			// The contact's display name wins over the name parsed from the address when a contact
			// was found.
			return new Attendee((ci != null) ? ci.Name.DisplayName : mail.Name, result, new AttendeeType(StandardAttendeeType.Individual), new AttendeeRole(StandardAttendeeRole.RequiredParticipant), new AttendeePartStatus(StandardAttendeePartStatus.NeedsAction), rsvp: true);
		}

		private void contextMenuRole_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			AttendeeRole attendeeRole = new AttendeeRole(StandardAttendeeRole.NonParticipant);
			// Menu item Tags are the strings 0 to 2 set in InitializeComponent, so Convert.ToInt32
			// turns them into these cases.
			switch (Convert.ToInt32(e.ClickedItem.EnsureNotNull().Tag))
			{
			case 0:
				attendeeRole = new AttendeeRole(StandardAttendeeRole.RequiredParticipant);
				break;
			case 1:
				attendeeRole = new AttendeeRole(StandardAttendeeRole.OptionalParticipant);
				break;
			case 2:
				attendeeRole = new AttendeeRole(StandardAttendeeRole.NonParticipant);
				break;
			}
			// Null when the last click was not on an editable attendee row, in which case the
			// choice is ignored.
			if (contextmenuShownAttendee != null)
			{
				contextmenuShownAttendee.Role = attendeeRole;
				controlDataGridInvitations.Invalidate();
				// The None change kind reports an edit of row contents without rows being added or
				// removed.
				OnAttendeesChanged(new AttendeesChangedEventArgs(AttendeesChangeType.None, 0, 0));
			}
		}

		private void contextMenuPartStatus_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Tags 0 to 4 map to their statuses; tag 5, and any other value, becomes NeedsAction.
			AttendeePartStatus partStatus = new AttendeePartStatus(Convert.ToInt32(e.ClickedItem.EnsureNotNull().Tag) switch
			{
				0 => StandardAttendeePartStatus.Accepted, 
				1 => StandardAttendeePartStatus.Declined, 
				2 => StandardAttendeePartStatus.Tentative, 
				3 => StandardAttendeePartStatus.Completed, 
				4 => StandardAttendeePartStatus.InProcess, 
				_ => StandardAttendeePartStatus.NeedsAction, 
			});
			if (contextmenuShownAttendee != null)
			{
				contextmenuShownAttendee.PartStatus = partStatus;
				controlDataGridInvitations.Invalidate();
				OnAttendeesChanged(new AttendeesChangedEventArgs(AttendeesChangeType.None, 0, 0));
			}
		}

		private void controlDataGridInvitations_CreatingCustomEditControl(object sender, DataGridCellCreatingCustomEditControlEventArgs e)
		{
			// Row 0 is the organizer, whose name cannot be edited.
			if (e.RowIndex == 0)
			{
				e.Cancel = true;
				return;
			}
			ControlContactTextBox controlContactTextBox = new ControlContactTextBox();
			controlContactTextBox.BorderStyle = BorderStyle.None;
			controlContactTextBox.Font = controlDataGridInvitations.Font;
			controlContactTextBox.BackColor = controlDataGridInvitations.BackColor;
			controlContactTextBox.ForeColor = controlDataGridInvitations.ForeColor;
			controlContactTextBox.Padding = new Padding(3, 0, 3, 0);
			controlContactTextBox.AutoSize = false;
			controlContactTextBox.SelectableTextBlockStyle = TextBlockStyle.Underline;
			// The box suggests contacts and expands a chosen distribution list into its members,
			// so one edit can yield several addresses.
			controlContactTextBox.LookupAddressType = AddressType.From;
			controlContactTextBox.ExpandDistributionListAfterSuggestionSelected = true;
			controlContactTextBox.UseShortNames = false;
			controlContactTextBox.ShowOnlineStatuses = false;
			controlContactTextBox.AllowSuggestionWidthExceed = true;
			controlContactTextBox.SuggestionChosen += textbox_SuggestionChosen;
			controlContactTextBox.LostFocus += textbox_LostFocus;
			e.EditControl = controlContactTextBox;
		}

		private void textbox_LostFocus(object sender, EventArgs e)
		{
			// Focus moves to the suggestion list while it is open; saving then would commit
			// half-typed text, so only a real loss of focus saves.
			if (!((ControlContactTextBox)sender).SuggestionListShown)
			{
				DataGrid.SaveChanges();
			}
		}

		private void textbox_SuggestionChosen(object sender, SuggestionChosenEventArgs e)
		{
			// Choosing a suggestion commits the edit at once.
			DataGrid.SaveChanges();
		}

		private void controlDataGridInvitations_CustomEditControlNeedValue(object sender, DataGridCellCustomEditControlNeedValueEventArgs e)
		{
			ControlContactTextBox controlContactTextBox = (ControlContactTextBox)e.EditControl;
			// Editing started by typing a character begins with just that character, replacing the
			// cell's old value.
			if (e.Source == EditModeEnterSource.Keyboard && e.Character != 0)
			{
				controlContactTextBox.Text = new string(e.Character, 1);
				controlContactTextBox.ScrollToEnd(true);
			}
			else if (e.BoundObject is FreebusyAttendees freebusyAttendees)
			{
				controlContactTextBox.Text = "";
				// A mailto address is shown as a mail token (again dropping the seven-character
				// prefix); any other URI is shown as a URI token.
				if (freebusyAttendees.Address.IsAbsoluteUri && freebusyAttendees.Address.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase))
				{
					controlContactTextBox.AddMailAddress(MailAddress.Create(freebusyAttendees.Attendee.DisplayName, freebusyAttendees.Address.OriginalString.Substring(7)), true, false);
				}
				else
				{
					controlContactTextBox.AddUri(freebusyAttendees.Attendee.DisplayName, freebusyAttendees.Address, true);
				}
			}
			else
			{
				// On the placeholder row, text kept from a failed save is restored once and then
				// forgotten.
				controlContactTextBox.Text = nextEditCellValue ?? string.Empty;
				nextEditCellValue = null;
			}
		}

		private void controlDataGridInvitations_SavingCustomEditControlValue(object sender, DataGridCellSavingCustomEditControlValueEventArgs e)
		{
			string text = e.EditControl.Text;
			if (savingValue)
			{
				return;
			}
			savingValue = true;
			bool flag = false;
			FreebusyAttendees freebusyAttendees = e.BoundObject as FreebusyAttendees;
			// Non-empty text adds or replaces rows; empty text on an existing row deletes it;
			// empty text on the placeholder does nothing.
			if (!string.IsNullOrEmpty(text))
			{
				bool flag2 = false;
				int num = 0;
				if (freebusyAttendees != null)
				{
					((ControlTextBox)e.EditControl).ReparseAll();
				}
				try
				{
					foreach (TextBlock textBlock in new List<TextBlock>(((ControlTextBox)e.EditControl).TextBlocks))
					{
						foreach (Attendee attendee in CreateAttendeeFromTextBlock(textBlock))
						{
							// The first attendee goes into the edited row itself. Each later one
							// is inserted right after it, at RowIndex plus its position.
							if (num == 0)
							{
								if (freebusyAttendees == null)
								{
									// From the placeholder row, the first attendee is inserted
									// only if no existing row is equal to it.
									if ((from a in attendees
									where a != null
									select a).All((FreebusyAttendees a) => !a.Attendee.Equals(attendee)))
									{
										attendees.Insert(e.RowIndex, new FreebusyAttendees(attendee));
										flag2 = true;
									}
								}
								else
								{
									// Replacing an existing row keeps its status and role, so
									// retyping a name does not reset the reply state.
									AttendeePartStatus partStatus = freebusyAttendees.PartStatus;
									AttendeeRole role = freebusyAttendees.Role;
									attendees[e.RowIndex] = new FreebusyAttendees(attendee)
									{
										PartStatus = partStatus,
										Role = role
									};
								}
								OnAttendeesChanged(new AttendeesChangedEventArgs(AttendeesChangeType.Update, e.RowIndex, e.RowIndex));
							}
							else
							{
								attendees.Insert(e.RowIndex + num, new FreebusyAttendees(attendee));
								OnAttendeesChanged(new AttendeesChangedEventArgs(AttendeesChangeType.Update, e.RowIndex + num, e.RowIndex + num));
							}
							num++;
						}
					}
				}
				catch (UriFormatException ex)
				{
					// The text is kept and flag is set, so the placeholder editor reopens with the
					// text that failed.
					nextEditCellValue = text;
					flag = true;
					RenriVel.Common.UI.MessageBox.Show(this, ex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				// Reopens the placeholder after rows were added from it. For example, with the
				// placeholder at 3 and Count 4, two addresses fill rows 3 and 4, Count becomes 6,
				// and 6-2-1 equals RowIndex 3.
				if (freebusyAttendees == null && e.RowIndex == attendees.Count - num - 1 && (num > 1 || (num == 1 && flag2)))
				{
					flag = true;
				}
			}
			else if (freebusyAttendees != null)
			{
				// The index is read before removal so that the Remove event can report where the
				// row was.
				int num2 = attendees.IndexOf(freebusyAttendees);
				attendees.Remove(freebusyAttendees);
				controlDataGridInvitations.SetDataSource(attendees);
				OnAttendeesChanged(new AttendeesChangedEventArgs(AttendeesChangeType.Remove, num2, num2));
			}
			savingValue = false;
			// The edit control is disposed after each save; CreatingCustomEditControl builds a new
			// one for the next edit.
			e.Dispose = true;
			if (flag)
			{
				// Deferred through BeginInvoke so that the grid finishes closing the current
				// editor before a new edit starts on the last row.
				this.SafeBeginInvokeNoCheck(delegate
				{
					controlDataGridInvitations.ScrollToRow(attendees.Count - 1, 0);
					controlDataGridInvitations.EditCell(displayTextColumn, attendees.Count - 1);
				});
			}
		}

		private void controlDataGridInvitations_DrawCell(object sender, DrawDataGridCellEventArgs e)
		{
			// The placeholder row paints its own name cell: background, a focus mark on the right
			// edge, and the add-name hint in the theme's placeholder color.
			if (e.RowIndex == attendees.Count - 1)
			{
				if (e.Column.Name == "display" && attendees[e.RowIndex] == null)
				{
					e.Graphics.FillRectangle(e.BackBrush, new Rectangle(e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Width, e.Bounds.Height - 1));
					if (e.IsFocused)
					{
						using (SolidBrush solidBrush = new SolidBrush(controlDataGridInvitations.Focused ? controlDataGridInvitations.SelectedItemBorderColor : controlDataGridInvitations.DisabledItemBorderColor))
						{
							e.Graphics.FillRectangle(solidBrush, new Rectangle(e.Bounds.Right - 5, e.Bounds.Y, 5, 1));
							e.Graphics.FillRectangle(solidBrush, new Rectangle(e.Bounds.Right - 5, e.Bounds.Bottom, 5, 1));
							e.Graphics.FillRectangle(solidBrush, new Rectangle(e.Bounds.Right - 1, e.Bounds.Y + 1, 1, e.Bounds.Height));
						}
					}
					TextRendererEx.DrawText(e.Graphics, Controls_base.AddName, controlDataGridInvitations.Font, e.Bounds, ThemeManager.Instance.GetActiveTheme(this).PlaceholderText, TextFormatFlags.VerticalCenter);
					e.Handled = true;
				}
			}
			else if (e.RowIndex == 0 && e.Column.Index == 3)
			{
				e.Graphics.FillRectangle(e.BackBrush, e.Bounds);
				e.Handled = true;
			}
		}

		private void controlDataGridInvitations_MouseMove(object sender, MouseEventArgs e)
		{
			if (!ReadOnly)
			{
				int index = controlDataGridInvitations.GetColumn(e.Location)?.Index ?? (-1);
				int row = controlDataGridInvitations.GetRow(e.Location);
				// The hand cursor marks the status and role cells that open a menu, only for rows
				// between the organizer and the last row.
				controlDataGridInvitations.Cursor = ((index >= 0 && index <= 1 && row > 0 && row < attendees.Count - 1) ? CommonUIUtils.HandCursor : Cursors.Default);
			}
		}

		private void controlDataGridInvitations_CellNeedToolTip(object sender, DataGridNeedToolTipEventArgs e)
		{
			if (!(e.BoundObject is FreebusyAttendees))
			{
				return;
			}
			// Tooltips reuse the context menu item texts. NeedsAction and unknown values show
			// none, and columns other than 0 and 1 have none.
			if (e.Column.Index == 0)
			{
				string text = "";
				switch (((FreebusyAttendees)e.BoundObject).PartStatus.PartStatus)
				{
				case StandardAttendeePartStatus.Accepted:
					text = menuItem_PartStatus_Accepted.Text.EnsureNotNull();
					break;
				case StandardAttendeePartStatus.Declined:
					text = menuItem_PartStatus_Declined.Text.EnsureNotNull();
					break;
				case StandardAttendeePartStatus.Tentative:
					text = menuItem_PartStatus_Tentative.Text.EnsureNotNull();
					break;
				case StandardAttendeePartStatus.Completed:
					text = menuItem_PartStatus_Completed.Text.EnsureNotNull();
					break;
				case StandardAttendeePartStatus.InProcess:
					text = menuItem_PartStatus_InProgress.Text.EnsureNotNull();
					break;
				}
				if (text != "")
				{
					e.Text = text;
					e.Action = CustomToolTipAction.Show;
				}
			}
			else
			{
				if (e.Column.Index != 1)
				{
					return;
				}
				string text2 = "";
				switch (((FreebusyAttendees)e.BoundObject).Role.Role)
				{
				case StandardAttendeeRole.RequiredParticipant:
					text2 = menuItem_Role_Required.Text.EnsureNotNull();
					break;
				case StandardAttendeeRole.OptionalParticipant:
					text2 = menuItem_Role_Optional.Text.EnsureNotNull();
					break;
				case StandardAttendeeRole.NonParticipant:
					text2 = menuItem_Role_Resource.Text.EnsureNotNull();
					break;
				}
				if (text2 != "")
				{
					e.Text = text2;
					e.Action = CustomToolTipAction.Show;
				}
			}
		}

		private void controlDataGridInvitations_KeyDown(object sender, KeyEventArgs e)
		{
			// Delete removes the focused row except the organizer at 0 and the last row, which is
			// the placeholder while editable.
			if (e.KeyCode.Compat() == Keys.Delete && controlDataGridInvitations.FocusedRow > 0 && controlDataGridInvitations.FocusedRow < attendees.Count - 1)
			{
				int focusedRow = controlDataGridInvitations.FocusedRow;
				attendees.RemoveAt(controlDataGridInvitations.FocusedRow);
				OnAttendeesChanged(new AttendeesChangedEventArgs(AttendeesChangeType.Remove, focusedRow, focusedRow));
			}
		}

		public void RemoveAttendee(Attendee attendee)
		{
			// Starts at 1 so the organizer is never removed; nulls are skipped, and rows match on
			// address.
			for (int i = 1; i < attendees.Count; i++)
			{
				if (attendees[i] != null && UriCompare.UriEquals(attendees[i].Address, attendee.AttendeeAddress))
				{
					attendees.RemoveAt(i);
					OnAttendeesChanged(new AttendeesChangedEventArgs(AttendeesChangeType.Remove, i, i));
				}
			}
		}

		public void AddAttendee(Attendee attendee)
		{
			// Inserts at Count-1, just before the placeholder row, and reports that single index.
			int num = attendees.Count - 1;
			attendees.Insert(num, new FreebusyAttendees(attendee));
			OnAttendeesChanged(new AttendeesChangedEventArgs(AttendeesChangeType.Update, num, num));
		}

		protected virtual void OnAttendeesChanged(AttendeesChangedEventArgs e)
		{
			this.AttendeesChanged?.Invoke(this, e);
		}

		private void controlDataGridInvitations_CellClicked(object sender, DataGridCellClickedEventArgs e)
		{
			// Cleared first so that a click outside the editable rows cannot leave a stale target
			// for the menus.
			contextmenuShownAttendee = null;
			if (!ReadOnly && e.RowIndex >= 1 && e.RowIndex < attendees.Count - 1)
			{
				contextmenuShownAttendee = e.BoundObject as FreebusyAttendees;
				Rectangle rowBoundaries = controlDataGridInvitations.GetRowBoundaries(e.RowIndex);
				if (e.Column.Index == 0)
				{
					// Item 5 is NeedsAction, offered only when the loaded role is Organizer or
					// Independent.
					contextMenuPartStatus.Items[5].Visible = (role == ScheduleUserRole.Organizer || role == ScheduleUserRole.Independent);
					contextMenuPartStatus.Show(controlDataGridInvitations, 0, rowBoundaries.Bottom);
				}
				else if (e.Column.Index == 1)
				{
					// The role menu opens under the clicked row, shifted right by the width of the
					// status column.
					contextMenuRole.Show(controlDataGridInvitations, controlDataGridInvitations.Columns[0].Width, rowBoundaries.Bottom);
				}
				else if (e.Column.Index == 3 && e.RowIndex > 0)
				{
					attendees.RemoveAt(e.RowIndex);
					OnAttendeesChanged(new AttendeesChangedEventArgs(AttendeesChangeType.Remove, e.RowIndex, e.RowIndex));
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// components owns the two context menus, so disposing it releases them along with the
			// control.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the grid and both context menus and wires their events; the Tag strings set here
		/// are the numbers the ItemClicked handlers switch on.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlFreebusyDataGrid));
			controlDataGridInvitations = new ControlDataGrid();
			contextMenuPartStatus = new ContextMenuStripEx(components);
			menuItem_PartStatus_Accepted = new ToolStripMenuItemEx();
			menuItem_PartStatus_Declined = new ToolStripMenuItemEx();
			menuItem_PartStatus_Tentative = new ToolStripMenuItemEx();
			menuItem_PartStatus_Completed = new ToolStripMenuItemEx();
			menuItem_PartStatus_InProgress = new ToolStripMenuItemEx();
			menuItem_PartStatus_NeedsAction = new ToolStripMenuItemEx();
			contextMenuRole = new ContextMenuStripEx(components);
			menuItem_Role_Required = new ToolStripMenuItemEx();
			menuItem_Role_Optional = new ToolStripMenuItemEx();
			menuItem_Role_Resource = new ToolStripMenuItemEx();
			contextMenuPartStatus.SuspendLayout();
			contextMenuRole.SuspendLayout();
			SuspendLayout();
			// 
			// controlDataGridInvitations
			// 
			controlDataGridInvitations.AutomaticallyResizeColumnsToFit = true;
			controlDataGridInvitations.ColumnHeaderSpacing = new Padding(0);
			controlDataGridInvitations.ContentTooltipMode = ControlDataGrid.ToolTipMode.UseCallback;
			resources.ApplyResources(controlDataGridInvitations, "controlDataGridInvitations");
			controlDataGridInvitations.EditableMode = ControlDataGrid.EditableModeType.All;
			controlDataGridInvitations.GridColor = Color.LightGray;
			controlDataGridInvitations.GridStyle = ControlDataGrid.GridStyleFormat.Rows;
			controlDataGridInvitations.HeaderToolTipMode = ControlDataGrid.ToolTipMode.Never;
			controlDataGridInvitations.HideSelection = true;
			controlDataGridInvitations.Name = "controlDataGridInvitations";
			controlDataGridInvitations.ScrollBars = ScrollBars.None;
			controlDataGridInvitations.SelectedItemBackColor1 = SystemColors.Window;
			controlDataGridInvitations.SelectedItemBackColor2 = SystemColors.Window;
			controlDataGridInvitations.ShowColumnHeader = false;
			controlDataGridInvitations.ShowFocusRectangle = false;
			controlDataGridInvitations.DrawCell += controlDataGridInvitations_DrawCell;
			controlDataGridInvitations.CellClicked += controlDataGridInvitations_CellClicked;
			controlDataGridInvitations.CellNeedToolTip += controlDataGridInvitations_CellNeedToolTip;
			controlDataGridInvitations.CreatingCustomEditControl += controlDataGridInvitations_CreatingCustomEditControl;
			controlDataGridInvitations.SavingCustomEditControlValue += controlDataGridInvitations_SavingCustomEditControlValue;
			controlDataGridInvitations.CustomEditControlNeedValue += controlDataGridInvitations_CustomEditControlNeedValue;
			controlDataGridInvitations.KeyDown += controlDataGridInvitations_KeyDown;
			controlDataGridInvitations.MouseMove += controlDataGridInvitations_MouseMove;
			// 
			// contextMenuPartStatus
			// 
			contextMenuPartStatus.Items.AddRange(new ToolStripItem[] { menuItem_PartStatus_Accepted, menuItem_PartStatus_Declined, menuItem_PartStatus_Tentative, menuItem_PartStatus_Completed, menuItem_PartStatus_InProgress, menuItem_PartStatus_NeedsAction });
			contextMenuPartStatus.Name = "contextMenuPartStatus";
			resources.ApplyResources(contextMenuPartStatus, "contextMenuPartStatus");
			contextMenuPartStatus.ItemClicked += contextMenuPartStatus_ItemClicked;
			// 
			// menuItem_PartStatus_Accepted
			// 
			menuItem_PartStatus_Accepted.Name = "menuItem_PartStatus_Accepted";
			resources.ApplyResources(menuItem_PartStatus_Accepted, "menuItem_PartStatus_Accepted");
			menuItem_PartStatus_Accepted.Tag = "0";
			// 
			// menuItem_PartStatus_Declined
			// 
			menuItem_PartStatus_Declined.Name = "menuItem_PartStatus_Declined";
			resources.ApplyResources(menuItem_PartStatus_Declined, "menuItem_PartStatus_Declined");
			menuItem_PartStatus_Declined.Tag = "1";
			// 
			// menuItem_PartStatus_Tentative
			// 
			menuItem_PartStatus_Tentative.Name = "menuItem_PartStatus_Tentative";
			resources.ApplyResources(menuItem_PartStatus_Tentative, "menuItem_PartStatus_Tentative");
			menuItem_PartStatus_Tentative.Tag = "2";
			// 
			// menuItem_PartStatus_Completed
			// 
			menuItem_PartStatus_Completed.Name = "menuItem_PartStatus_Completed";
			resources.ApplyResources(menuItem_PartStatus_Completed, "menuItem_PartStatus_Completed");
			menuItem_PartStatus_Completed.Tag = "3";
			// 
			// menuItem_PartStatus_InProgress
			// 
			menuItem_PartStatus_InProgress.Name = "menuItem_PartStatus_InProgress";
			resources.ApplyResources(menuItem_PartStatus_InProgress, "menuItem_PartStatus_InProgress");
			menuItem_PartStatus_InProgress.Tag = "4";
			// 
			// menuItem_PartStatus_NeedsAction
			// 
			menuItem_PartStatus_NeedsAction.Name = "menuItem_PartStatus_NeedsAction";
			resources.ApplyResources(menuItem_PartStatus_NeedsAction, "menuItem_PartStatus_NeedsAction");
			menuItem_PartStatus_NeedsAction.Tag = "5";
			// 
			// contextMenuRole
			// 
			contextMenuRole.Items.AddRange(new ToolStripItem[] { menuItem_Role_Required, menuItem_Role_Optional, menuItem_Role_Resource });
			contextMenuRole.Name = "contextMenuStrip1";
			resources.ApplyResources(contextMenuRole, "contextMenuRole");
			contextMenuRole.ItemClicked += contextMenuRole_ItemClicked;
			// 
			// menuItem_Role_Required
			// 
			menuItem_Role_Required.Name = "menuItem_Role_Required";
			resources.ApplyResources(menuItem_Role_Required, "menuItem_Role_Required");
			menuItem_Role_Required.Tag = "0";
			// 
			// menuItem_Role_Optional
			// 
			menuItem_Role_Optional.Name = "menuItem_Role_Optional";
			resources.ApplyResources(menuItem_Role_Optional, "menuItem_Role_Optional");
			menuItem_Role_Optional.Tag = "1";
			// 
			// menuItem_Role_Resource
			// 
			menuItem_Role_Resource.Name = "menuItem_Role_Resource";
			resources.ApplyResources(menuItem_Role_Resource, "menuItem_Role_Resource");
			menuItem_Role_Resource.Tag = "2";
			// 
			// ControlFreebusyDataGrid
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(controlDataGridInvitations);
			Name = "ControlFreebusyDataGrid";
			contextMenuPartStatus.ResumeLayout(false);
			contextMenuRole.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
