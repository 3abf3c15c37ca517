/*
 * Shows a borderless dialog that lists read-only properties of a mail, task, event, contact or
 * note item, and can offer to repair that item. Each public constructor first runs the private
 * parameterless one, which builds the controls. It then fills a label-to-value dictionary from the
 * item, and may store the item with a repair synchronizer taken from the item's account.
 * CreateLayout turns the dictionary into table rows and drops the repair tab when no synchronizer
 * was stored. The repair button runs that synchronizer on the single item, logs the result and
 * closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.AppLinks;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using RenriVel.Common.UI.Themes;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using static RenriVel.Program;
using RenriVel.Protocols.Imap;
using RenriVel.Resources.UI;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Note.Data;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.UI.Themes;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using MessageBox = RenriVel.Common.UI.MessageBox;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Forms {
	public class FormItemProperties : BorderlessBaseForm {
		/// <summary>
		/// Replaced on every theme change in setTheme and used by the Paint handler to draw the
		/// separator line.
		/// </summary>
		private Pen darkerLinePen;
		/// <summary>
		/// Assigned together with repairSynchronizer, so they are either both set or both null;
		/// being readonly, only the constructors can set them.
		/// </summary>
		private readonly object item;
		private readonly IItemRepairSynchronizer repairSynchronizer;
		/// <summary>
		/// Used as the log source when a repair finishes; it stays null for items that are not
		/// stored in an account folder.
		/// </summary>
		private readonly string accountName;

		private IContainer components;
		private FlowLayoutPanelEx flowLayoutPanelButtons;
		private ControlButton buttonClose;
		private ControlPanelTabSwitcher tabSwitcher;
		private SwitchPanel tabGeneral;
		private SwitchPanel tabRepair;
		private TableLayoutPanelEx tableLayoutPanel1;
		private LabelEx repairLabel;
		private ControlButton repairButton;
		private TableLayoutPanelEx tablePanel_General;

		/// <summary>
		/// Every public constructor chains here, so the controls exist before the values are added;
		/// focus starts on the Close button.
		/// </summary>
		private FormItemProperties() {
			InitializeComponent();

			ActiveControl = buttonClose;
		}

		/// <summary>
		/// Adds one table row per dictionary pair, with the key in a right-aligned label in column
		/// 0 and the value in a selectable label in column 1. Each value label is half the form
		/// width wide and 24 pixels high, scaled for DPI.
		/// </summary>
		private void CreateLayout(Dictionary<string, string> values) {
			// Suspending layout keeps each added label from triggering a relayout until all rows
			// are in place.
			tablePanel_General.SuspendLayout();

			int row = 0;
			foreach(KeyValuePair<string, string> pair in values) {
				RightAlignedLabel l1 = new(){
					Text = pair.Key,
					AutoSize = true,
					Dock = DockStyle.Fill,
					Margin = new Padding(0, 0, 3, 0)
				};

				// UseMnemonic is off so an ampersand in a subject or name shows literally.
				// AutoEllipsis cuts long values instead of wrapping them.
				SelectableLabel l2 = new(){
					Text = pair.Value,
					Cursor = Cursors.IBeam,
					UseMnemonic = false,
					Dock = DockStyle.Fill,
					Size = new Size(Width / 2, ScaleUtils.Scale(this, 24)),
					AutoEllipsis = true
				};

				tablePanel_General.Controls.Add(l1, 0, row);
				tablePanel_General.Controls.Add(l2, 1, row);

				// Labels created at runtime are themed one by one, since they did not exist when
				// the form was first styled.
				ThemeSetter.SetThemeForControl(l1);
				ThemeSetter.SetThemeForControl(l2);

				row++;
			}

			tablePanel_General.ResumeLayout();

			// Without a repair synchronizer the repair tab is removed, so the user never sees a
			// button that would do nothing.
			if(repairSynchronizer == null) {
				tabSwitcher.RemovePanel(tabRepair);
			}
		}

		public FormItemProperties(IMail mail) : this() {
			Dictionary<string, string> values = new Dictionary<string, string> {
				[ItemProperties.Subject] = mail.Envelope.Subject,
				[ItemProperties.From] = mail.Envelope.From.Address,
				[ItemProperties.Sent] = TimeZoneConvert.ConvertTimeFromUtc(TimeZoneInfo.Local, mail.Envelope.OriginationDate).ToString()
			};

			// Only a MailItem carries folder and account data; any other IMail shows only subject,
			// sender and sent time.
			if(mail is MailItem item) {
				accountName = item.Folder.Account.Configuration.AccountName;

				values[ItemProperties.Received] = TimeZoneConvert.ConvertTimeFromUtc(TimeZoneInfo.Local, item.ReceivedDate).ToString("g");
				values[ItemProperties.Folder] = item.Folder.DisplayPath;
				values[ItemProperties.Account] = AccountUtils.GetLocalizedAccountName(item.Folder.Account.Configuration);
				values[ItemProperties.DeepLink] = ItemIdUtils.GetUrlForItemId(ItemIdUtils.GetEmailId(item));
				values[ItemProperties.Size] = BaseTextHelpers.SizeToString(item.Size);

				// IMAP mail with a positive UID shows UID, plus MODSEQ when it is positive. Any
				// other mail, including IMAP mail with UID 0, shows the stored UniqueId and
				// VersionId, or empty text when they are null.
				if(item.Folder.Account is ImapAccount && item.TryGetUid(out uint uid) && uid > 0u) {
					values["UID"] = uid.ToString();

					if(item.TryGetModSeq(out long modSeq) && modSeq > 0L) {
						values["MODSEQ"] = modSeq.ToString();
					}
				} else {
					values["UniqueId"] = item.DataObject.UniqueId?.ToString() ?? string.Empty;
					values["VersionId"] = item.DataObject.VersionId?.ToString() ?? string.Empty;
				}

				// The category row appears only while the classification feature is enabled.
				if(Program.MailClassificationFeature.Enabled) {
					values[ItemProperties.Category] = item.Classification.GetDisplayName();
				}

				if(item.Account is ISynchronizableAccount account && account.TryGetItemSynchronizer(item.Folder, item.Folder.Type, out IItemSynchronizer<IMailRepositoryItem> synchronizer)) {
					if(synchronizer is IItemRepairSynchronizer repairSynchronizer && repairSynchronizer.SupportsRepair) {
						this.item = item;
						this.repairSynchronizer = repairSynchronizer;
					}
				}
			}

			CreateLayout(values);
		}

		public FormItemProperties(RenriVel.Schedule.IScheduleObject scheduleObject) : this() {
			Dictionary<string, string> values = new Dictionary<string, string> {
				[ItemProperties.Title] = scheduleObject.Summary,
				[ItemProperties.Start] = scheduleObject.StartLocal.ToString("g")
			};

			if(scheduleObject is Storage.Application.Task.TaskItem task) {
				accountName = task.Folder.Account.Configuration.AccountName;

				// A recurring task's due time is its start plus the recurrence duration; otherwise
				// it is EndLocal. One second is then taken off and the time dropped, so an end at
				// 00:00 of a day shows the previous day, while an end at 14:30 shows that same day
				// at 00:00. DateTime.MinValue is left unchanged.
				DateTime end = scheduleObject.Recurrence.Frequency != RecurrenceFrequency.NoRecurrence ? scheduleObject.StartLocal + scheduleObject.Recurrence.RecurrenceDuration :  scheduleObject.EndLocal;
				if(end > DateTime.MinValue) {
					end = RenriVel.Utils.DateTimeUtils.AddSecondsSafe(end, -1).Date;
				}

				values[ItemProperties.Due] = end.ToString("g");
				values[ItemProperties.Location] = scheduleObject.Location;
				values[ItemProperties.Created] = TimeZoneConvert.ConvertTimeFromUtc(TimeZoneInfo.Local, scheduleObject.Created).ToString("g");
				values[ItemProperties.Modified] = TimeZoneConvert.ConvertTimeFromUtc(TimeZoneInfo.Local, scheduleObject.LastModified).ToString("g");
				// Size is the character length of the serialized calendar text, not a byte count.
				values[ItemProperties.Size] = BaseTextHelpers.SizeToString(scheduleObject.Calendar.ToString()?.Length ?? 0);
				values[ItemProperties.Folder] = task.Folder.DisplayPath;
				values[ItemProperties.Account] = AccountUtils.GetLocalizedAccountName(task.Folder.Account.Configuration);
				values["UniqueId"] = task.DataObject.UniqueId?.ToString() ?? string.Empty;

				if(task.Account is ISynchronizableAccount account && account.TryGetItemSynchronizer(task.Folder, task.Folder.Type, out IItemSynchronizer<IScheduleRepositoryItem> synchronizer)) {
					if(synchronizer is IItemRepairSynchronizer repairSynchronizer && repairSynchronizer.SupportsRepair) {
						this.item = task;
						this.repairSynchronizer = repairSynchronizer;
					}
				}
			} else if(scheduleObject is Storage.Application.Event.EventItem eventItem) {
				accountName = eventItem.Folder.Account.Configuration.AccountName;

				// An event counts as recurring only when its type is not Single and it has a
				// recurrence frequency; only then is the end computed from start plus duration.
				bool isRecurring = scheduleObject.Type != RecurringItemType.Single && scheduleObject.Recurrence.Frequency != RecurrenceFrequency.NoRecurrence;

				values[ItemProperties.End] = isRecurring ? (scheduleObject.StartLocal + scheduleObject.Recurrence.RecurrenceDuration).ToString("g") : scheduleObject.EndLocal.ToString("g");
				values[ItemProperties.Location] = scheduleObject.Location;
				values[ItemProperties.Created] = TimeZoneConvert.ConvertTimeFromUtc(TimeZoneInfo.Local, scheduleObject.Created).ToString("g");
				values[ItemProperties.Modified] = TimeZoneConvert.ConvertTimeFromUtc(TimeZoneInfo.Local, scheduleObject.LastModified).ToString("g");
				values[ItemProperties.Size] = BaseTextHelpers.SizeToString(scheduleObject.Calendar.ToString()?.Length ?? 0);
				values[ItemProperties.Folder] = eventItem.Folder.DisplayPath;
				values[ItemProperties.Account] = AccountUtils.GetLocalizedAccountName(eventItem.Folder.Account.Configuration);
				values["UniqueId"] = eventItem.DataObject.UniqueId?.ToString() ?? string.Empty;

				if(eventItem.Account is ISynchronizableAccount account && account.TryGetItemSynchronizer(eventItem.Folder, eventItem.Folder.Type, out IItemSynchronizer<IScheduleRepositoryItem> synchronizer)) {
					// Unlike the other constructors, SupportsRepair is not checked here, so any
					// repair synchronizer found is kept.
					if(synchronizer is IItemRepairSynchronizer repairSynchronizer) {
						this.item = eventItem;
						this.repairSynchronizer = repairSynchronizer;
					}
				}
			}

			CreateLayout(values);
		}

		public FormItemProperties(Contact.IContact contact) : this() {
			Dictionary<string, string> values = new Dictionary<string, string> {
				[ItemProperties.Name] = contact.Name.ComposeDisplayName(),
				[ItemProperties.Created] = TimeZoneConvert.ConvertTimeFromUtc(TimeZoneInfo.Local, contact.Created).ToString("g"),
				[ItemProperties.Modified] = TimeZoneConvert.ConvertTimeFromUtc(TimeZoneInfo.Local, contact.Updated).ToString("g")
			};

			if(contact is Storage.Application.Contact.ContactItem item) {
				accountName = item.Folder.Account.Configuration.AccountName;

				// Size is the character length of the serialized card text.
				values[ItemProperties.Size] = BaseTextHelpers.SizeToString(item.Card.ToString()?.Length ?? 0);
				values[ItemProperties.Folder] = item.Folder.DisplayPath;
				values[ItemProperties.Account] = AccountUtils.GetLocalizedAccountName(item.Folder.Account.Configuration);
				values["UniqueId"] = item.DataObject.UniqueId?.ToString() ?? string.Empty;

				if(item.Account is ISynchronizableAccount account && account.TryGetItemSynchronizer(item.Folder, item.Folder.Type, out IItemSynchronizer<IContactRepositoryItem> synchronizer)) {
					if(synchronizer is IItemRepairSynchronizer repairSynchronizer && repairSynchronizer.SupportsRepair) {
						this.item = item;
						this.repairSynchronizer = repairSynchronizer;
					}
				}
			}

			CreateLayout(values);
		}

		public FormItemProperties(RenriVel.Note.INote note) : this() {
			// A null note title is shown as empty text.
			Dictionary<string, string> values = new Dictionary<string, string> {
				[ItemProperties.Title] = note.Title ?? string.Empty,
				[ItemProperties.Created] = TimeZoneConvert.ConvertTimeFromUtc(TimeZoneInfo.Local, note.Created).ToString("g"),
				[ItemProperties.Modified] = TimeZoneConvert.ConvertTimeFromUtc(TimeZoneInfo.Local, note.LastModified).ToString("g")
			};

			if(note is Storage.Application.Note.NoteItem item) {
				accountName = item.Folder.Account.Configuration.AccountName;

				values[ItemProperties.Size] = BaseTextHelpers.SizeToString(item.vNote.ToString()?.Length ?? 0);
				values[ItemProperties.Folder] = item.Folder.DisplayPath;
				values[ItemProperties.Account] = AccountUtils.GetLocalizedAccountName(item.Folder.Account.Configuration);
				values["UniqueId"] = item.DataObject.UniqueId?.ToString() ?? string.Empty;

				if(item.Account is ISynchronizableAccount account && account.TryGetItemSynchronizer(item.Folder, item.Folder.Type, out IItemSynchronizer<INoteRepositoryItem> synchronizer)) {
					if(synchronizer is IItemRepairSynchronizer repairSynchronizer && repairSynchronizer.SupportsRepair) {
						this.item = item;
						this.repairSynchronizer = repairSynchronizer;
					}
				}
			}

			CreateLayout(values);
		}

		private void buttonClose_Click(object sender, EventArgs e) {
			Close();
		}

		protected override void setTheme(IColorTheme theme) {
			base.setTheme(theme);

			// The previous pen is disposed before it is replaced, so repeated theme changes do not
			// pile up undisposed pens.
			darkerLinePen?.Dispose();
			darkerLinePen = new Pen(theme.DarkLine);
		}

		private void FormItemProperties_Paint(object sender, PaintEventArgs e) {
			// Draws a one-pixel line just above the button bar, across the width of the form.
			e.Graphics.DrawLine(darkerLinePen, 1, flowLayoutPanelButtons.Top - 1, Width, flowLayoutPanelButtons.Top - 1);
		}

		/// <summary>
		/// Does nothing unless a constructor stored both the item and a synchronizer. The repair of
		/// a one-element array is awaited through the long-operation service, which shows the given
		/// caption. A returned count is logged under the account name, or under empty text when
		/// there is none, and the form then closes whether or not a count came back. Only a
		/// TargetInvocationException is caught: its inner message is shown and the dialog stays
		/// open.
		/// </summary>
		private void repairButton_Click(object sender, EventArgs e) {
			if(item != null && repairSynchronizer != null) {
				try {
					int? result = Program.LongOperationService.AwaitTaskAsLongOperation(RenriVel.Resources.UI.Forms.RepairingMailOperationCaption, repairSynchronizer.RepairItemsAsync(new[] {
						item
					}));

					if(result.HasValue) {
						GUIStatus.Instance.AddLogAction(accountName ?? string.Empty, string.Format(ItemProperties.RepairedItems, result));
					}

					Close();
				} catch(TargetInvocationException ex) {
					MessageBox.Show(this, ex.InnerException?.Message ?? ex.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the control tree from the form's resources. Both tabs are always added here, and
		/// CreateLayout may remove the repair tab later. The Close button is both AcceptButton and
		/// CancelButton, so Enter and Esc each close the dialog.
		/// </summary>
		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormItemProperties));
			flowLayoutPanelButtons = new FlowLayoutPanelEx();
			buttonClose = new ControlButton();
			tabSwitcher = new ControlPanelTabSwitcher();
			tabGeneral = new SwitchPanel();
			tablePanel_General = new TableLayoutPanelEx();
			tabRepair = new SwitchPanel();
			tableLayoutPanel1 = new TableLayoutPanelEx();
			repairLabel = new LabelEx();
			repairButton = new ControlButton();
			flowLayoutPanelButtons.SuspendLayout();
			tabSwitcher.SuspendLayout();
			tabGeneral.SuspendLayout();
			tabRepair.SuspendLayout();
			tableLayoutPanel1.SuspendLayout();
			((ISupportInitialize)this).BeginInit();
			SuspendLayout();
			// 
			// flowLayoutPanelButtons
			// 
			resources.ApplyResources(flowLayoutPanelButtons, "flowLayoutPanelButtons");
			flowLayoutPanelButtons.Controls.Add(buttonClose);
			flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
			// 
			// buttonClose
			// 
			resources.ApplyResources(buttonClose, "buttonClose");
			buttonClose.DialogResult = DialogResult.Cancel;
			buttonClose.Name = "buttonClose";
			buttonClose.Click += buttonClose_Click;
			// 
			// tabSwitcher
			// 
			tabSwitcher.Controls.Add(tabGeneral);
			tabSwitcher.Controls.Add(tabRepair);
			resources.ApplyResources(tabSwitcher, "tabSwitcher");
			tabSwitcher.Name = "tabSwitcher";
			tabSwitcher.TabDisplayStyle = TabDisplayStyle.Text;
			tabSwitcher.TabSize = new Size(0, 0);
			// 
			// tabGeneral
			// 
			resources.ApplyResources(tabGeneral, "tabGeneral");
			tabGeneral.Controls.Add(tablePanel_General);
			tabGeneral.Name = "tabGeneral";
			tabGeneral.TabStop = true;
			// 
			// tablePanel_General
			// 
			resources.ApplyResources(tablePanel_General, "tablePanel_General");
			tablePanel_General.Name = "tablePanel_General";
			// 
			// tabRepair
			// 
			resources.ApplyResources(tabRepair, "tabRepair");
			tabRepair.Controls.Add(tableLayoutPanel1);
			tabRepair.Name = "tabRepair";
			tabRepair.TabStop = true;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
			tableLayoutPanel1.Controls.Add(repairLabel, 0, 0);
			tableLayoutPanel1.Controls.Add(repairButton, 0, 2);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// repairLabel
			// 
			resources.ApplyResources(repairLabel, "repairLabel");
			repairLabel.Name = "repairLabel";
			// 
			// repairButton
			// 
			resources.ApplyResources(repairButton, "repairButton");
			repairButton.Name = "repairButton";
			repairButton.Click += repairButton_Click;
			// 
			// FormItemProperties
			// 
			AcceptButton = buttonClose;
			resources.ApplyResources(this, "$this");
			CancelButton = buttonClose;
			Controls.Add(tabSwitcher);
			Controls.Add(flowLayoutPanelButtons);
			DoubleBuffered = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormItemProperties";
			ShowIcon = false;
			ShowInTaskbar = false;
			Paint += FormItemProperties_Paint;
			flowLayoutPanelButtons.ResumeLayout(false);
			flowLayoutPanelButtons.PerformLayout();
			tabSwitcher.ResumeLayout(false);
			tabGeneral.ResumeLayout(false);
			tabGeneral.PerformLayout();
			tabRepair.ResumeLayout(false);
			tabRepair.PerformLayout();
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			((ISupportInitialize)this).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
