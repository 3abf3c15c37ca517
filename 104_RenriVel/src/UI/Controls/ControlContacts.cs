/*
 * Implements a Windows Forms grid control that lists contact items and lets the user edit, group,
 * sort, drag, print, export, move, copy and delete them. A nested behaviour object, created in the
 * constructor outside design mode, feeds the grid. It supplies the column set for each view kind,
 * builds each column by name, maps column names to sort fields, paints distribution-list rows with
 * an icon, and turns in-place edits of name parts back into ContactName values. The outer control
 * keeps the view type, which picks the default column configuration. It also handles drops onto
 * rows: pairing a mail sender's address, pairing an IM contact, copying a grouped field value,
 * adding to a distribution list or merging contacts. Most menu commands act on the whole selection
 * when the focused row is selected (or when not called from a context menu), and otherwise on the
 * current item alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Storage.Application;
using RenriVel.Storage.Views;
using RenriVel.Contact;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Contacts;
using RenriVel.Storage.Query;
using RenriVel.Collections;
using System.ComponentModel;
using RenriVel.UI.DataObjects;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// 
	/// </summary>
	public class ControlContacts : ControlContactsNonGenericParent, Categories.ICategoryGroupEditable
	{
		/// <summary>
		/// 
		/// </summary>
		public enum ContactViewType
		{
			/// <summary>
			/// Zobrazi kontakty, ktere jsou dostupne z nastaveni jednotlivych sloupcu.
			/// </summary>
			Custom,

			/// <summary>
			/// 
			/// </summary>
			PhoneList, 

			/// <summary>
			/// 
			/// </summary>
			ByCompany, 

			/// <summary>
			/// 
			/// </summary>
			ByLocation,

			/// <summary>
			/// 
			/// </summary>
			AddressBook
		}

		/// <summary>
		/// 
		/// </summary>
		protected class ContactItemBehaviour: ControlContactsNonGenericParent.ItemBehaviour
		{
			/// <summary>
			/// Choices shown in the Gender column's drop-down editor. OnNeedMasterDetailDataSource
			/// hands this list to the detail grid, and UIGender.Caption gives each entry its
			/// localized text.
			/// </summary>
			private BindableList<UIGender> listGenders;
			/// <summary>
			/// Owning control. The behaviour reads its grid, folder, settings name and scale, and
			/// calls back into it when a row is opened or selected.
			/// </summary>
			private ControlContacts parentControl;
			/// <summary>
			/// Cached icon drawn after a distribution list's name in the Full Name cell.
			/// refreshImages rebuilds it when the grid background flips between dark and light, and
			/// Scale forces a rebuild at a new size.
			/// </summary>
			private Bitmap imgDistributionList;
			/// <summary>
			/// Records whether the cached icon is the inverted variant, so refreshImages only
			/// rebuilds it when the background's darkness no longer matches the icon.
			/// </summary>
			private bool imagesAreInverted;

			/// <summary>
			/// File-as alias composed from the contact's name and organization just before an edit
			/// of Full Name or Company starts (set in OnValueChanging). SavingEditedValue compares
			/// it with the contact's current FileAs. If they match, FileAs still holds the
			/// generated value and is regenerated from the new data. If they differ, the user had
			/// typed a custom FileAs and it is kept.
			/// </summary>
			private string oldFileAs;

			/// <summary>
			/// Sets *Empty
			/// </summary>
			public ContactItemBehaviour(ControlContacts parentControl)
			{
				// The subscriptions below reach into parentControl.DataGrid, so the owning control
				// must already have its grid when this constructor runs, as ControlContacts'
				// constructor ensures by calling InitializeComponent first.
				this.parentControl = parentControl;

				// The order of the Add calls is the row order of the Gender drop-down:
				// Unspecified, Male, Female.
				listGenders = new BindableList<UIGender>();
				listGenders.Add(new UIGender(Gender.Unspecified));
				listGenders.Add(new UIGender(Gender.Male));
				listGenders.Add(new UIGender(Gender.Female));

				// The grid keeps references to these three handlers, and through them to this
				// behaviour object, for as long as it holds the subscriptions.
				parentControl.DataGrid.DrawCell += new EventHandler<DrawDataGridCellEventArgs>(DataGrid_DrawCell);
				parentControl.DataGrid.CellNeedForegroundColor += new EventHandler<DataGridCellNeedColorEventArgs>(DataGrid_CellNeedForegroundColor);
				parentControl.DataGrid.BackColorChanged += DataGrid_BackColorChanged;

				// Builds the icon now so DataGrid_DrawCell can read imgDistributionList.Width on
				// the very first paint without a null check.
				refreshImages();
			}

			private void DataGrid_BackColorChanged(object sender, EventArgs e)
			{
				// A background change can move the grid between a dark and a light color, which
				// decides whether the icon must be inverted to stay visible.
				refreshImages(); // stejná logika jako pro zprávy
			}

			/// <summary>
			/// Creates the contact view through the view provider, passing the dispatcher, the
			/// cancellation token and the requested sort fields through unchanged.
			/// </summary>
			public override RenriVel.Storage.Views.ICollectionView<ContactItem> CreateView(RenriVel.Storage.Application.IViewProvider viewProvider, RenriVel.Storage.Views.IUIDispatcher dispatcher, System.Threading.CancellationToken cancellationToken, params RenriVel.Storage.Query.SortField[] sortFields)
			{
				return viewProvider.CreateContactView(dispatcher, cancellationToken, sortFields);
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="sender"></param>
			/// <param name="e"></param>
			private void DataGrid_DrawCell(object sender, DrawDataGridCellEventArgs e)
			{
				// Only the Full Name cell of distribution-list rows is painted by hand. For every
				// other cell e.Handled stays false and the grid draws the content itself.
				if (e.Column.Name == "Full Name")
				{
					ContactItem item = (ContactItem) e.BoundObject;

					if (item.Type == ContactType.DistributionList)
					{
						// Measuring and drawing share the same flags so the measured width matches
						// what DrawText renders. EndEllipsis keeps long names on one line, and
						// NoPrefix stops an ampersand from becoming an underlined mnemonic.
						TextFormatFlags textFlags = TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix |
							TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping;

						// Clears the full cell background first, because the text and icon are
						// drawn manually instead of by the grid.
						e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);

						// When the cell is not wider than the icon, nothing is drawn here and
						// e.Handled stays false, so the grid paints its default content over the
						// filled background.
						if (e.Bounds.Width > imgDistributionList.Width)
						{
							// The factor converts the fixed 6-pixel gap between name and icon to
							// the control's current DPI.
							var scaleFactor = ScaleUtils.GetScaleFactor(parentControl);

							// Measures the display name against a width derived from the cell
							// width minus the icon, so the icon can be placed straight after the
							// text instead of at the far edge.
							Size textSize = TextRendererEx.MeasureText(item.Name.DisplayName, e.Font, new Size(e.ClientBounds.Width - imgDistributionList.Width + ScaleUtils.Scale(scaleFactor, 6), e.ClientBounds.Height), textFlags);

							// Icon X = left + min(text width, client width − icon width − gap) +
							// gap, and icon Y centres it vertically. Example with width 200, icon
							// 16 and gap 6: text 80 wide puts the icon at left+86. Text 250 wide
							// is clamped to 178, putting the icon at left+184 so it ends at the
							// cell edge.
							e.Graphics.DrawImage(imgDistributionList, e.ClientBounds.Left + Math.Min(textSize.Width, e.ClientBounds.Width - imgDistributionList.Width - ScaleUtils.Scale(scaleFactor, 6)) + ScaleUtils.Scale(scaleFactor, 6),
								e.ClientBounds.Top + (e.ClientBounds.Height - imgDistributionList.Height) / 2, imgDistributionList.Width, imgDistributionList.Height);

							// Text is limited to the cell width minus icon and gap. With
							// EndEllipsis, a long name is shortened with "..." instead of running
							// under the icon.
							TextRendererEx.DrawText(e.Graphics, item.Name.DisplayName, e.Font, new Rectangle(e.ClientBounds.X, e.ClientBounds.Y, e.Bounds.Width - imgDistributionList.Width - ScaleUtils.Scale(scaleFactor, 6), e.ClientBounds.Height),
								e.TextColor, textFlags);

							// Marks the cell as painted so the grid skips its default drawing for
							// it.
							e.Handled = true;
						}
					}
				}
			}

			/// <summary>
			/// Picks the plain or inverted distribution-list icon at 16×16 scaled to the control's
			/// DPI. It rebuilds only when no icon is cached or the cached one is the wrong variant.
			/// Scale clears the cache to force a rebuild at a new size.
			/// </summary>
			private void refreshImages()
			{
				// Dark backgrounds get the inverted icon; light ones use the resource image as it
				// is.
				var invert = CommonPaintUtils.IsDarkColor(parentControl.DataGrid.BackColor);
				var size = ScaleUtils.Scale(parentControl, new Size(16, 16));
				if (invert)
				{
					// Rebuilds only when nothing is cached or the cached image is the plain one,
					// so repeated dark-background changes reuse the same inverted image.
					if (imgDistributionList == null || !imagesAreInverted)
					{
						imgDistributionList = CommonPaintUtils.MakeInvertedImage(MultiResImageResources.DistributionList.GetSuitableImageForSize(size));
						imagesAreInverted = true;
					}
				}
				else
				{
					if (imgDistributionList == null || imagesAreInverted)
					{
						// The image being replaced here is the inverted one, so it is disposed
						// before the plain resource image takes its place.
						if (imgDistributionList != null) imgDistributionList.Dispose();
						imgDistributionList = MultiResImageResources.DistributionList.GetSuitableImageForSize(size);
						imagesAreInverted = false;
					}
				}
			}

			/// <summary>
			/// Colors the text of categorized items by their category, computed against the grid's
			/// current background. For other bound objects the color proposed by the grid in
			/// e.Color is left as it is.
			/// </summary>
			private void DataGrid_CellNeedForegroundColor(object sender, DataGridCellNeedColorEventArgs e)
			{
				if (e.BoundObject is ICategorizableItem)
				{
					e.Color = UI.PaintUtils.GetCategorizableItemColorForDataGrid((ICategorizableItem)e.BoundObject, parentControl.DataGrid.BackColor, e.Color);
				}
			}

			/// <summary>
			/// Builds the column list for the five contact view kinds, each in a plain and a
			/// WithFolder variant; any other kind returns null. Columns are appended in one fixed
			/// order, and each view flag only decides which of them appear. Custom, or the all
			/// flag, includes every column.
			/// </summary>
			public override ColumnConfig GetColumnConfig(ColumnConfigKind kind, bool all)
			{
				bool configAddressbook = (kind == ColumnConfigKind.ContactsAddressBook || kind == ColumnConfigKind.ContactsAddressBookWithFolder);
				bool configByCompany = (kind == ColumnConfigKind.ContactsByCompany || kind == ColumnConfigKind.ContactsByCompanyWithFolder);
				bool configByLocation = (kind == ColumnConfigKind.ContactsByLocation || kind == ColumnConfigKind.ContactsByLocationWithFolder);
				bool configCustom = (kind == ColumnConfigKind.ContactsCustom || kind == ColumnConfigKind.ContactsCustomWithFolder);
				bool configPhoneList = (kind == ColumnConfigKind.ContactsPhoneList || kind == ColumnConfigKind.ContactsPhoneListWithFolder);

				if (configAddressbook || configByCompany || configByLocation || configCustom || configPhoneList)
				{
					List<ColumnItem> columns = new List<ColumnItem>();

					// sloupecek pro atachment
					if (!configAddressbook || configCustom || all)
					{
						columns.Add(new ColumnItem("Attachment", 22));
					}

					// standartni sloupce
					columns.Add(new ColumnItem("Full Name", 120));

					if (configCustom || all)
					{
						columns.Add(new ColumnItem("Prefix", 70));
						columns.Add(new ColumnItem("Given Name", 100));
						columns.Add(new ColumnItem("Middle Name", 100));
						columns.Add(new ColumnItem("Surname", 100));
						columns.Add(new ColumnItem("Suffix", 70));
					}

					ColumnItem lastColumn;
					// File As is kept in lastColumn because its name is passed to the ColumnConfig
					// constructor at the end of this method.
					columns.Add(lastColumn = new ColumnItem("File As", 120));

					// Job Title and Company appear for the company, location and custom views but
					// not for the phone list or address book.
					if (configByCompany || configByLocation || configCustom || all)
					{
						columns.Add(new ColumnItem("Job Title", 80));
						columns.Add(new ColumnItem("Company", 120));
					}

					if (!configAddressbook || configCustom || all)
					{
						columns.Add(new ColumnItem("Category", 60));
					}

					// Phone-list, company, location and custom views show mobile and work phones.
					// The remaining phone numbers below are added only for Custom or all.
					if (configPhoneList || configByCompany || configByLocation || configCustom || all)
					{
						columns.Add(new ColumnItem("Mobile Phone", 80));
						columns.Add(new ColumnItem("Work Phone", 80));
					}

					if (configCustom || all)
					{
						columns.Add(new ColumnItem("Work Phone 2", 80));
						columns.Add(new ColumnItem("Fax", 80));
						columns.Add(new ColumnItem("Car Phone", 80));
						columns.Add(new ColumnItem("Company Phone", 80));
					}

					if (configPhoneList || configByCompany || configByLocation || configCustom || all)
					{
						columns.Add(new ColumnItem("Home Phone", 80));
					}

					if (configCustom || all)
					{
						columns.Add(new ColumnItem("Home Phone 2", 80));
						columns.Add(new ColumnItem("Home Fax", 80));
						columns.Add(new ColumnItem("Other Phone", 80));
					}

					// E-mail is dropped only for the phone-list kinds. As a result, the
					// address-book view reduces to Full Name, File As and E-mail, plus Folder in
					// its WithFolder variant.
					if (!configPhoneList || configCustom || all)
					{
						columns.Add(new ColumnItem("E-mail", 100));
					}

					if (configCustom || all)
					{
						columns.Add(new ColumnItem("E-mail Display As", 100));
						columns.Add(new ColumnItem("E-mail 2", 100));
						columns.Add(new ColumnItem("E-mail 2 Display As", 100));
						columns.Add(new ColumnItem("E-mail 3", 100));
						columns.Add(new ColumnItem("E-mail 3 Display As", 100));
					}

					if (configCustom || all)
					{
						columns.Add(new ColumnItem("Work Address Mailing Name", 120));
						columns.Add(new ColumnItem("Work Address Street", 120));
					}

					// Work city and country are added for the by-location view, placed between the
					// other work-address fields that only Custom or all adds.
					if (configByLocation || configCustom || all)
					{
						columns.Add(new ColumnItem("Work Address City", 120));
					}

					if (configCustom || all)
					{
						columns.Add(new ColumnItem("Work Address Zip", 120));
						columns.Add(new ColumnItem("Work Address County", 120));
					}

					if (configByLocation || configCustom || all)
					{
						columns.Add(new ColumnItem("Work Address Country", 120));
					}

					if (configCustom || all)
					{
						columns.Add(new ColumnItem("Home Address Mailing Name", 120));
						columns.Add(new ColumnItem("Home Address Street", 120));
						columns.Add(new ColumnItem("Home Address City", 120));
						columns.Add(new ColumnItem("Home Address Zip", 120));
						columns.Add(new ColumnItem("Home Address County", 120));
						columns.Add(new ColumnItem("Home Address Country", 120));

						columns.Add(new ColumnItem("Other Address Mailing Name", 120));
						columns.Add(new ColumnItem("Other Address Street", 120));
						columns.Add(new ColumnItem("Other Address City", 120));
						columns.Add(new ColumnItem("Other Address Zip", 120));
						columns.Add(new ColumnItem("Other Address County", 120));
						columns.Add(new ColumnItem("Other Address Country", 120));

						columns.Add(new ColumnItem("Web page", 120));
						columns.Add(new ColumnItem("Web page 2", 120));
						columns.Add(new ColumnItem("Web page 3", 120));

						columns.Add(new ColumnItem("AIM", 80));
						columns.Add(new ColumnItem("GaduGadu", 80));
						columns.Add(new ColumnItem("GoogleTalk", 80));
						columns.Add(new ColumnItem("ICQ", 80));
						columns.Add(new ColumnItem("IRC", 80));
						columns.Add(new ColumnItem("Jabber", 80));
						columns.Add(new ColumnItem("MSN", 80));
						columns.Add(new ColumnItem("Skype", 80));
						columns.Add(new ColumnItem("Yahoo", 80));
						columns.Add(new ColumnItem("Other IM", 80));

						columns.Add(new ColumnItem("Comment", 120));
						columns.Add(new ColumnItem("Languages", 120));

						columns.Add(new ColumnItem("Assistant's Name", 120));
						columns.Add(new ColumnItem("Assistant's Phone", 120));
						columns.Add(new ColumnItem("Manager's Name", 120));
						columns.Add(new ColumnItem("Manager's Phone", 120));

						columns.Add(new ColumnItem("Referred By", 120));
						columns.Add(new ColumnItem("Spouse", 120));
						columns.Add(new ColumnItem("Children", 120));
						columns.Add(new ColumnItem("Birthday", 120));
						columns.Add(new ColumnItem("Anniversary", 120));
						columns.Add(new ColumnItem("Hobbies", 120));
						columns.Add(new ColumnItem("Department", 120));
						columns.Add(new ColumnItem("Profession", 120));
						columns.Add(new ColumnItem("Office", 120));
						columns.Add(new ColumnItem("Bank Account", 120));
						columns.Add(new ColumnItem("Salutation", 120));
						columns.Add(new ColumnItem("Nickname", 120));
						columns.Add(new ColumnItem("Gender", 120));

						columns.Add(new ColumnItem("Freebusy URL", 120));
						columns.Add(new ColumnItem("Calendar URI", 120));
						columns.Add(new ColumnItem("Calendar Request URI", 120));

						columns.Add(new ColumnItem("Created", 120));
						columns.Add(new ColumnItem("Updated", 120));
					}

					// True for the five WithFolder kinds; their only difference from the plain
					// kinds is the trailing Folder column.
					bool configWithFolder = (kind == ColumnConfigKind.ContactsAddressBookWithFolder || kind == ColumnConfigKind.ContactsByCompanyWithFolder ||
						kind == ColumnConfigKind.ContactsByLocationWithFolder || kind == ColumnConfigKind.ContactsCustomWithFolder ||
						kind == ColumnConfigKind.ContactsPhoneListWithFolder);

					//folder
					if (configWithFolder || configCustom || all)
					{
					    columns.Add(new ColumnItem("Folder", 150));
					}

					// Every name placed in this array must be handled by CreateDataGridColumn,
					// which throws ArgumentOutOfRangeException for names it does not know.
					return new ColumnConfig(kind, columns.ToArray(), lastColumn.Name, SortOrder.None);
				}

				return null;
			}

			/// <summary>
			/// 
			/// </summary>
			/// <param name="name"></param>
			/// <returns></returns>
			public override DataGridColumn CreateDataGridColumn(string name)
			{
				// Builds one grid column from a name used by GetColumnConfig: localized header,
				// width, binding path into ContactItem and editor kind. Unknown names throw, so a
				// column added to GetColumnConfig needs a case here and normally one in
				// GetSortField too. Cases that do not set UseGroups keep whatever default
				// DataGridColumn has.
				DataGridColumn column;

				switch (name)
				{
					case "Attachment":
					{
						column = new DataGridColumn(name, Resources.UI_base.Attachment, 24);
						// The Attachment column shows only an icon, centred. Its width is fixed,
						// and setColumnImages supplies the header image and the image bound to
						// HasAttachments.
						column.DisplayMode = DataGridColumn.DisplayModeType.Icon;
						column.HorizontalAlign = HorizontalAlignment.Center;
						column.ContentHorizontalAlign = HorizontalAlignment.Center;
						column.ContentVerticalAlign = VerticalAlignment.Center;
						column.UseFixedWidth = true;
						column.AllowSelection = false;

						// Grouping by attachment uses two custom intervals with localized
						// captions: one keyed on 0L and one with a null key. The sort texts read
						// Without and With instead of the default ascending and descending
						// wording.
						List<DataGridGroupInterval> lstAttachmentGroupIntervals = new List<DataGridGroupInterval>();
						lstAttachmentGroupIntervals.Add(new DataGridGroupInterval(0L, Resources.UI.Controls_base.NoAttachments));
						lstAttachmentGroupIntervals.Add(new DataGridGroupInterval(null, Resources.UI.Controls_base.WithAtachments));
						column.GroupIntervals = lstAttachmentGroupIntervals;
						column.GroupTextType = DataGridGroupTextType.CustomInterval;
						column.AscendingSortText = Resources.UI.Controls_base.Without;
						column.DescendingSortText = Resources.UI.Controls_base.With;
						break;
					}

					case "Full Name":
					{
						column = new DataGridColumn(name, Resources.UI_base.FullName, 120);
						// A dotted binding path reaches a nested value, here DisplayName of the
						// contact's Name. Edits to this column come back through
						// SavingEditedValue, which parses the text into a new ContactName.
						column.Binding = "Name.DisplayName";
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						break;
					}

					case "Prefix":
					{
						column = new DataGridColumn(name, Resources.UI_base.Prefix, 70);
						column.EditMode = EditModeType.TextBox;
						// The name-part columns bind to members of Name. SavingEditedValue handles
						// saving for each of them, replacing the whole Name with a copy that has
						// one part changed.
						column.Binding = "Name.Prefix";
						break;
					}

					case "Given Name":
					{
						column = new DataGridColumn(name, Resources.UI_base.GivenName, 100);
						column.EditMode = EditModeType.TextBox;
						column.Binding = "Name.FirstName";
						break;
					}

					case "Middle Name":
					{
						column = new DataGridColumn(name, Resources.UI_base.MiddleName, 100);
						column.EditMode = EditModeType.TextBox;
						column.Binding = "Name.MiddleName";
						break;
					}

					case "Surname":
					{
						column = new DataGridColumn(name, Resources.UI_base.Surname, 100);
						column.EditMode = EditModeType.TextBox;
						column.Binding = "Name.LastName";
						break;
					}

					case "Suffix":
					{
						column = new DataGridColumn(name, Resources.UI_base.Suffix, 70);
						column.EditMode = EditModeType.TextBox;
						column.Binding = "Name.Suffix";
						break;
					}

					case "File As":
					{
						column = new DataGridColumn(name, Resources.UI_base.FileAs, 120);
						column.EditMode = EditModeType.TextBox;
						// File As is editable directly. When Full Name or Company is edited,
						// SavingEditedValue may overwrite it, but only if it still equals the
						// alias generated from the old values.
						column.Binding = "FileAs";
						column.UseGroups = false;
						break;
					}

					case "Job Title":
					{
						column = new DataGridColumn(name, Resources.UI_base.JobTitle, 80);
						column.EditMode = EditModeType.TextBox;
						column.Binding = "Title";
						break;
					}

					case "Company":
					{
						column = new DataGridColumn(name, Resources.UI_base.Company, 120);
						column.EditMode = EditModeType.TextBox;
						// Company binds to Organization. Its edits are saved by the grid itself,
						// and SavingEditedValue only uses the new text to regenerate FileAs.
						column.Binding = "Organization";
						break;
					}

					case "Category":
					{
						column = new DataGridColumn(name, Resources.UI_base.Category, 60);
						column.EditMode = EditModeType.TextBox;
						column.EditStyle = EditStyleType.Standard;
						column.Binding = "Categories";
						column.GroupTextType = DataGridGroupTextType.Categories;
						// Category text is built in GetCellText from category display names.
						// Sorting passes values through LocalizeCategories so sorting matches what
						// is shown, and GetSortField uses the same localization for the sort
						// field.
						column.SortFieldCallback = Categories.CommonOperations.LocalizeCategories;
						column.UseGroups = true;
						column.UseCustomEditControl = true;
						column.AscendingSortText = Resources.UI.Controls_base.Without;
						column.DescendingSortText = Resources.UI.Controls_base.With;
						// Uses a custom edit control and a small cell padding, with sort texts
						// Without and With like the Attachment column.
						column.CellSpacing = new Padding(2, 1, 2, 1);
						break;
					}

					case "Mobile Phone":
					{
						column = new DataGridColumn(name, Resources.UI_base.MobilePhone, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "MobilePhone";
						break;
					}

					case "Work Phone":
					{
						column = new DataGridColumn(name, Resources.UI_base.WorkPhone, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "WorkPhone";
						break;
					}

					case "Work Phone 2":
					{
						column = new DataGridColumn(name, Resources.UI_base.WorkPhone2, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "WorkPhone2";
						break;
					}

					case "Fax":
					{
						column = new DataGridColumn(name, Resources.UI_base.Fax, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "FaxWork";
						break;
					}

					case "Car Phone":
					{
						column = new DataGridColumn(name, Resources.UI_base.CarPhone, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "CarPhone";
						break;
					}

					case "Company Phone":
					{
						column = new DataGridColumn(name, Resources.UI_base.CompanyPhone, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "CompanyPhone";
						break;
					}

					case "Home Phone":
					{
						column = new DataGridColumn(name, Resources.UI_base.HomePhone, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "HomePhone";
						break;
					}

					case "Home Phone 2":
					{
						column = new DataGridColumn(name, Resources.UI_base.HomePhone2, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "HomePhone2";
						break;
					}

					case "Home Fax":
					{
						column = new DataGridColumn(name, Resources.UI_base.HomeFax, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "HomeFax";
						break;
					}

					case "Other Phone":
					{
						column = new DataGridColumn(name, Resources.UI_base.OtherPhone, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "OtherPhone";
						break;
					}

					case "E-mail":
					{
						column = new DataGridColumn(name, Resources.UI_base.Email, 100);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "PrimaryEmailAddress";
						break;
					}

					case "E-mail Display As":
					{
						column = new DataGridColumn(name, Resources.UI_base.EmailDisplayAs, 100);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "PrimaryEmailDisplayAs";
						break;
					}

					case "E-mail 2":
					{
						column = new DataGridColumn(name, Resources.UI_base.Email2, 100);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "SecondaryEmailAddress";
						break;
					}

					case "E-mail 2 Display As":
					{
						column = new DataGridColumn(name, Resources.UI_base.Email2DisplayAs, 100);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "SecondaryEmailDisplayAs";
						break;
					}

					case "E-mail 3":
					{
						column = new DataGridColumn(name, Resources.UI_base.Email3, 100);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "TertiaryEmailAddress";
						break;
					}

					case "E-mail 3 Display As":
					{
						column = new DataGridColumn(name, Resources.UI_base.Email3DisplayAs, 100);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "TertiaryEmailDisplayAs";
						break;
					}

					case "Work Address Mailing Name":
					{
						column = new DataGridColumn(name, Resources.UI_base.WorkAddressMailingName, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "WorkAddress.MailingName";
						break;
					}

					case "Work Address Street":
					{
						column = new DataGridColumn(name, Resources.UI_base.WorkAddressStreet, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "WorkAddress.Street";
						break;
					}

					case "Work Address City":
					{
						column = new DataGridColumn(name, Resources.UI_base.WorkAddressCity, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "WorkAddress.City";
						break;
					}

					case "Work Address Zip":
					{
						column = new DataGridColumn(name, Resources.UI_base.WorkAddressZip, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "WorkAddress.Zip";
						break;
					}

					case "Work Address County":
					{
						column = new DataGridColumn(name, Resources.UI_base.WorkAddressCounty, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "WorkAddress.County";
						break;
					}

					case "Work Address Country":
					{
						column = new DataGridColumn(name, Resources.UI_base.WorkAddressCountry, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "WorkAddress.Country";
						break;
					}

					case "Home Address Mailing Name":
					{
						column = new DataGridColumn(name, Resources.UI_base.HomeAddressMailingName, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "HomeAddress.MailingName";
						break;
					}

					case "Home Address Street":
					{
						column = new DataGridColumn(name, Resources.UI_base.HomeAddressStreet, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "HomeAddress.Street";
						break;
					}

					case "Home Address City":
					{
						column = new DataGridColumn(name, Resources.UI_base.HomeAddressCity, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "HomeAddress.City";
						break;
					}

					case "Home Address Zip":
					{
						column = new DataGridColumn(name, Resources.UI_base.HomeAddressZip, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "HomeAddress.Zip";
						break;
					}

					case "Home Address County":
					{
						column = new DataGridColumn(name, Resources.UI_base.HomeAddressCounty, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "HomeAddress.County";
						break;
					}

					case "Home Address Country":
					{
						column = new DataGridColumn(name, Resources.UI_base.HomeAddressCountry, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "HomeAddress.Country";
						break;
					}

					case "Other Address Mailing Name":
					{
						column = new DataGridColumn(name, Resources.UI_base.OtherAddressMailingName, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "OtherAddress.MailingName";
						break;
					}

					case "Other Address Street":
					{
						column = new DataGridColumn(name, Resources.UI_base.OtherAddressStreet, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "OtherAddress.Street";
						break;
					}

					case "Other Address City":
					{
						column = new DataGridColumn(name, Resources.UI_base.OtherAddressCity, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "OtherAddress.City";
						break;
					}

					case "Other Address Zip":
					{
						column = new DataGridColumn(name, Resources.UI_base.OtherAddressZip, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "OtherAddress.Zip";
						break;
					}

					case "Other Address County":
					{
						column = new DataGridColumn(name, Resources.UI_base.OtherAddressCounty, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "OtherAddress.County";
						break;
					}

					case "Other Address Country":
					{
						column = new DataGridColumn(name, Resources.UI_base.OtherAddressCountry, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "OtherAddress.Country";
						break;
					}

					case "AIM":
					{
						// Instant-messenger columns use the column name itself as the header text,
						// so these headers are not localized, unlike the Other IM column which
						// takes a resource string.
						column = new DataGridColumn(name, name, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "AIM";
						break;
					}

					case "GaduGadu":
					{
						column = new DataGridColumn(name, name, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "GaduGadu";
						break;
					}

					case "GoogleTalk":
					{
						column = new DataGridColumn(name, name, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "GoogleTalk";
						break;
					}

					case "ICQ":
					{
						column = new DataGridColumn(name, name, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "ICQ";
						break;
					}

					case "IRC":
					{
						column = new DataGridColumn(name, name, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "IRC";
						break;
					}

					case "Jabber":
					{
						column = new DataGridColumn(name, name, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "Jabber";
						break;
					}

					case "MSN":
					{
						column = new DataGridColumn(name, name, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "MSN";
						break;
					}

					case "Skype":
					{
						column = new DataGridColumn(name, name, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "Skype";
						break;
					}

					case "Yahoo":
					{
						column = new DataGridColumn(name, name, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "Yahoo";
						break;
					}

					case "Other IM":
					{
						column = new DataGridColumn(name, Resources.UI_base.OtherIM, 80);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "OtherIM";
						break;
					}

					case "Comment":
					{
						column = new DataGridColumn(name, Resources.UI_base.Comment, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "Comment";
						// The stored comment is HTML. GetCellText has a case for this column that
						// converts it to plain single-line text for display.
						column.UseCustomBinding = true;
						break;
					}

					case "Languages":
					{
						column = new DataGridColumn(name, Resources.UI_base.Languages, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "Languages";
						// The second EditMode assignment wins, so Languages uses ExtendedTextBox.
						column.EditMode = EditModeType.ExtendedTextBox;
						break;
					}

					case "Assistant's Name":
					{
						column = new DataGridColumn(name, Resources.UI_base.AssistantsName, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "AssistantsName";
						break;
					}

					case "Assistant's Phone":
					{
						column = new DataGridColumn(name, Resources.UI_base.AssistantsPhone, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "AssistantsPhone";
						break;
					}

					case "Manager's Name":
					{
						column = new DataGridColumn(name, Resources.UI_base.ManagersName, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "ManagersName";
						break;
					}

					case "Manager's Phone":
					{
						column = new DataGridColumn(name, Resources.UI_base.ManagersPhone, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "ManagersPhone";
						break;
					}

					case "Referred By":
					{
						column = new DataGridColumn(name, Resources.UI_base.ReferredBy, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "ReferredBy";
						break;
					}

					case "Spouse":
					{
						column = new DataGridColumn(name, Resources.UI_base.Spouse, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "Spouse";
						break;
					}

					case "Children":
					{
						column = new DataGridColumn(name, Resources.UI_base.Children, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "Children";
						break;
					}

					case "Birthday":
					{
						column = new DataGridColumn(name, Resources.UI_base.Birthday, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "Birthday";
						// "d" is the .NET short-date standard format, so Birthday and Anniversary
						// show only the date portion in the current culture.
						column.DateTimeFormat = "d";
						column.AscendingSortText = Resources.UI.Controls_base.Earliest;
						column.DescendingSortText = Resources.UI.Controls_base.Latest;
						break;
					}

					case "Anniversary":
					{
						column = new DataGridColumn(name, Resources.UI_base.Anniversary, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "Anniversary";
						column.DateTimeFormat = "d";
						column.AscendingSortText = Resources.UI.Controls_base.Earliest;
						column.DescendingSortText = Resources.UI.Controls_base.Latest;
						break;
					}

					case "Hobbies":
					{
						column = new DataGridColumn(name, Resources.UI_base.Hobbies, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "Hobbies";
						break;
					}

					case "Department":
					{
						column = new DataGridColumn(name, Resources.UI_base.Department, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "Department";
						break;
					}

					case "Profession":
					{
						column = new DataGridColumn(name, Resources.UI_base.Profession, 120);
						column.EditMode = EditModeType.TextBox;
						column.Binding = "Profession";
						break;
					}

					case "Office":
					{
						column = new DataGridColumn(name, Resources.UI_base.Office, 120);
						column.EditMode = EditModeType.TextBox;
						column.Binding = "Office";
						break;
					}

					case "Bank Account":
					{
						column = new DataGridColumn(name, Resources.UI_base.BankAccount, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "BankAccount";
						break;
					}

					case "Salutation":
					{
						column = new DataGridColumn(name, Resources.UI_base.Salutation, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "Name.Salutation";
						break;
					}

					case "Nickname":
					{
						column = new DataGridColumn(name, Resources.UI_base.Nickname, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "Name.NickName";
						break;
					}

					case "Gender":
					{
						// Gender uses a master-detail editor. A one-column detail grid bound to
						// UIGender.Caption is filled with listGenders by
						// OnNeedMasterDetailDataSource. SetMasterDetailMode receives "Gender" and
						// "Caption", two members of UIGender.
						List<DataGridColumn> masterDetailColumns = new List<DataGridColumn>();
						DataGridColumn detailColumn = new DataGridColumn("Gender", 200);
						detailColumn.Binding = "Caption";
						masterDetailColumns.Add(detailColumn);

						column = new DataGridColumn(name, Resources.UI_base.Gender, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.UseCustomBinding = true;
						// The later MasterDetail assignment replaces the TextBox edit mode set a
						// few lines above.
						column.EditMode = EditModeType.MasterDetail;
						column.Binding = "Gender";
						column.SetMasterDetailMode(masterDetailColumns, "Gender", "Caption");
						column.AscendingSortText = Resources.UI.Controls_base.Male;
						column.DescendingSortText = Resources.UI.Controls_base.Female;
						break;
					}

					case "Web page":
					{
						column = new DataGridColumn(name, Resources.UI_base.WebPage, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "WebPage";
						break;
					}

					case "Web page 2":
					{
						column = new DataGridColumn(name, Resources.UI_base.WebPage2, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "WebPage2";
						break;
					}

					case "Web page 3":
					{
						column = new DataGridColumn(name, Resources.UI_base.WebPage3, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "WebPage3";
						break;
					}

					case "Freebusy URL":
					{
						column = new DataGridColumn(name, Resources.UI_base.FreebusyURL, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "FreeBusyURL";
						break;
					}

					case "Calendar URI":
					{
						column = new DataGridColumn(name, Resources.UI_base.CalendarURI, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "CalendarURI";
						break;
					}

					case "Calendar Request URI":
					{
						column = new DataGridColumn(name, Resources.UI_base.CalendarRequestURI, 120);
						column.EditMode = EditModeType.TextBox;
						column.UseGroups = false;
						column.Binding = "CalendarRequestURI";
						break;
					}

					case "Created":
					{
						column = new DataGridColumn(name, Resources.UI_base.Created, 120);
						column.Binding = "Created";
						// "g" is the general short date plus short time format. The column is
						// read-only and groups by the shared universal-date intervals with full
						// date-time group titles.
						column.DateTimeFormat = "g";
						column.EditMode = EditModeType.ReadOnlyTextBox;
						column.GroupIntervals = DataGridGroup.GetGroupIntervalsForUniversalDate();
						column.GroupTextType = DataGridGroupTextType.FullDateTime;
						column.AscendingSortText = Resources.UI.Controls_base.Oldest;
						column.DescendingSortText = Resources.UI.Controls_base.Newest;
						break;
					}

					case "Updated":
					{
						column = new DataGridColumn(name, Resources.UI_base.Updated, 120);
						column.Binding = "Updated";
						column.DateTimeFormat = "g";
						column.EditMode = EditModeType.ReadOnlyTextBox;
						column.GroupIntervals = DataGridGroup.GetGroupIntervalsForUniversalDate();
						column.GroupTextType = DataGridGroupTextType.FullDateTime;
						column.AscendingSortText = Resources.UI.Controls_base.Earliest;
						column.DescendingSortText = Resources.UI.Controls_base.Newest;
						break;
					}

					case "Folder":
					{
						column = new DataGridColumn(name, Resources.UI_base.Folder, 150);
						// Shows the folder's DisplayName, while NeedGroupTitle titles Folder
						// groups with the folder's DisplayPath.
						column.Binding = "Folder.DisplayName";
						column.GroupTextType = DataGridGroupTextType.Folder;
						break;
					}

					default:
					{
						// Reached for any name not listed above; the exception carries only the
						// parameter name.
						throw new ArgumentOutOfRangeException("name");
					}
				}

				// setColumnImages only acts on the Attachment column, so every other column built
				// here is returned without a header image.
				setColumnImages(column);

				return column;
			}

			/// <summary>
			/// Returns an empty string, so no contact property is named for font selection.
			/// </summary>
			public override string GetFontSelectionBindingProperty()
			{
				return string.Empty;
			}

			/// <summary>
			/// Supplies computed text for three columns and returns an empty string for all others.
			/// Gender values other than Male and Female display as Unspecified.
			/// </summary>
			public override string GetCellText(int rowIndex, DataGridColumn column, ContactItem contact)
			{
				switch (column.Name)
				{
					case "Gender":
					{
						switch (contact.Gender)
						{
							case Gender.Male:
							{
								return Resources.UI.Controls_base.Male;
							}

							case Gender.Female:
							{
								return Resources.UI.Controls_base.Female;
							}

							default:
							{
								return Resources.UI.Controls_base.Unspecified;
							}
						}
					}

					case "Category":
					{
						// Category names are resolved for display with the control's current
						// folder.
						return Categories.CommonOperations.GetCategoryDisplayNames(contact, parentControl.Folder);
					}

					case "Comment":
					{
						// Flattens the HTML comment to plain text, then turns line breaks into
						// spaces so it fits a single-line cell. CRLF is replaced before LF, so
						// "a\r\nb" becomes "a b"; the reverse order would leave "a\r b".
						return HtmlConversion.HtmlConversion.MakePlainText(contact.Comment).Replace("\r\n", " ").Replace("\n", " ");
					}

					default:
					{
						return string.Empty;
					}
				}
			}

			/// <summary>
			/// Maps a column name to the ContactSort field the view sorts by. Names without a case
			/// fall back to ContactSort.Caption, so such a column still sorts, but by caption.
			/// </summary>
			public override SortField GetSortField(string columnName)
			{
				switch (columnName)
				{
					case "Contact Icon":
					{
						return ContactSort.Type;
					}

					case "Attachment":
					{
						return ContactSort.HasAttachments;
					}

					case "Full Name":
					{
						return ContactSort.DisplayName;
					}

					case "Prefix":
					{
						return ContactSort.Prefix;
					}

					case "Given Name":
					{
						return ContactSort.FirstName;
					}

					case "Middle Name":
					{
						return ContactSort.MiddleName;
					}

					case "Surname":
					{
						return ContactSort.LastName;
					}

					case "Suffix":
					{
						return ContactSort.Suffix;
					}

					case "File As":
					{
						return ContactSort.FileAs;
					}

					case "Job Title":
					{
						return ContactSort.Title;
					}

					case "Company":
					{
						return ContactSort.Organization;
					}

					case "Mobile Phone":
					{
						return ContactSort.MobilePhone;
					}

					case "Work Phone":
					{
						return ContactSort.WorkPhone;
					}

					case "Work Phone 2":
					{
						return ContactSort.WorkPhone2;
					}

					case "Fax":
					{
						return ContactSort.Fax;
					}

					case "Car Phone":
					{
						return ContactSort.CarPhone;
					}

					case "Company Phone":
					{
						return ContactSort.CompanyPhone;
					}

					case "Home Phone":
					{
						return ContactSort.HomePhone;
					}

					case "Home Phone 2":
					{
						return ContactSort.HomePhone2;
					}

					case "Home Fax":
					{
						return ContactSort.HomeFax;
					}

					case "Other Phone":
					{
						return ContactSort.OtherPhone;
					}

					case "E-mail":
					{
						return ContactSort.Email1Address;
					}

					case "E-mail Display As":
					{
						return ContactSort.Email1DisplayAs;
					}

					case "E-mail 2":
					{
						return ContactSort.Email2Address;
					}

					case "E-mail 2 Display As":
					{
						return ContactSort.Email2DisplayAs;
					}

					case "E-mail 3":
					{
						return ContactSort.Email3Address;
					}

					case "E-mail 3 Display As":
					{
						return ContactSort.Email3DisplayAs;
					}

					case "Work Address Mailing Name":
					{
						return ContactSort.WorkAddressMailingName;
					}

					case "Work Address Street":
					{
						return ContactSort.WorkAddressStreet;
					}

					case "Work Address City":
					{
						return ContactSort.WorkAddressCity;
					}

					case "Work Address Zip":
					{
						return ContactSort.WorkAddressZip;
					}

					case "Work Address County":
					{
						return ContactSort.WorkAddressCounty;
					}

					case "Work Address Country":
					{
						return ContactSort.WorkAddressCountry;
					}

					case "Home Address Mailing Name":
					{
						return ContactSort.HomeAddressMailingName;
					}

					case "Home Address Street":
					{
						return ContactSort.HomeAddressStreet;
					}

					case "Home Address City":
					{
						return ContactSort.HomeAddressCity;
					}

					case "Home Address Zip":
					{
						return ContactSort.HomeAddressZip;
					}

					case "Home Address County":
					{
						return ContactSort.HomeAddressCounty;
					}

					case "Home Address Country":
					{
						return ContactSort.HomeAddressCountry;
					}

					case "Other Address Mailing Name":
					{
						return ContactSort.OtherAddressMailingName;
					}

					case "Other Address Street":
					{
						return ContactSort.OtherAddressStreet;
					}

					case "Other Address City":
					{
						return ContactSort.OtherAddressCity;
					}

					case "Other Address Zip":
					{
						return ContactSort.OtherAddressZip;
					}

					case "Other Address County":
					{
						return ContactSort.OtherAddressCounty;
					}

					case "Other Address Country":
					{
						return ContactSort.OtherAddressCountry;
					}

					case "AIM":
					{
						return ContactSort.AIM;
					}

					case "GaduGadu":
					{
						return ContactSort.GaduGadu;
					}

					case "GoogleTalk":
					{
						return ContactSort.GoogleTalk;
					}

					case "ICQ":
					{
						return ContactSort.ICQ;
					}

					case "IRC":
					{
						return ContactSort.IRC;
					}

					case "Jabber":
					{
						return ContactSort.Jabber;
					}

					case "MSN":
					{
						return ContactSort.MSN;
					}

					case "Skype":
					{
						return ContactSort.Skype;
					}

					case "Yahoo":
					{
						return ContactSort.Yahoo;
					}

					case "Other IM":
					{
						return ContactSort.OtherIM;
					}

					case "Comment":
					{
						return ContactSort.Comment;
					}

					case "Languages":
					{
						return ContactSort.Languages;
					}

					case "Assistant's Name":
					{
						return ContactSort.AssistantsName;
					}

					case "Assistant's Phone":
					{
						return ContactSort.AssistantsPhone;
					}

					case "Referred By":
					{
						return ContactSort.ReferredBy;
					}

					case "Spouse":
					{
						return ContactSort.Spouse;
					}

					case "Children":
					{
						return ContactSort.Children;
					}

					case "Birthday":
					{
						// Birthday sorting goes through GetBirthdaySortfield with
						// DateTime.MinValue as its argument instead of a fixed field like
						// Anniversary.
						return ContactSort.GetBirthdaySortfield(DateTime.MinValue);
					}

					case "Anniversary":
					{
						return ContactSort.Anniversary;
					}

					case "Hobbies":
					{
						return ContactSort.Hobbies;
					}

					case "Department":
					{
						return ContactSort.Department;
					}

					case "Profession":
					{
						return ContactSort.Profession;
					}

					case "Office":
					{
						return ContactSort.Office;
					}

					case "Bank Account":
					{
						return ContactSort.BankAccount;
					}

					case "Salutation":
					{
						return ContactSort.Salutation;
					}

					case "Nickname":
					{
						return ContactSort.NickName;
					}

					case "Gender":
					{
						return ContactSort.Gender;
					}

					case "Web Page":
					{
						return ContactSort.WebPage;
					}

					case "Web Page 2":
					{
						return ContactSort.WebPage2;
					}

					case "Web Page 3":
					{
						return ContactSort.WebPage3;
					}

					case "Freebusy URL":
					{
						return ContactSort.FreeBusyURL;
					}

					case "Calendar URI":
					{
						return ContactSort.CalendarURI;
					}

					case "Calendar Request URI":
					{
						return ContactSort.CalendarRequestURI;
					}

					case "Created":
					{
						return ContactSort.Created;
					}

					case "Updated":
					{
						return ContactSort.Updated;
					}

					case "Folder":
					{
						return ContactSort.Folder;
					}

					case "Category":
					{
						// Category sorting compares localized names, consistent with the Category
						// column's SortFieldCallback.
						return ContactSort.GetCategorySort(Categories.CommonOperations.LocalizeCategoryName);
					}

					default:
					{
						return ContactSort.Caption;
					}
				}
			}

			/// <summary>
			/// Builds group header text from the group's first item, so it expects every group to
			/// contain at least one contact. Category titles are computed without a folder, Folder
			/// groups show the full DisplayPath, and Account groups use the item's account name.
			/// Other columns leave e.Text as supplied.
			/// </summary>
			public override void NeedGroupTitle(object sender, DataGridNeedGroupTitleEventArgs e)
			{
				string currentColumn = e.Column.Name;
                if (currentColumn == "Category")
				{
					e.Text = Categories.CommonOperations.GetCategoryDisplayNames((ContactItem)e.Group.DataSource[0], null);
				}
				else if (currentColumn == "Folder")
				{
					e.Text = ((ContactItem)e.Group.DataSource[0]).Folder.DisplayPath;
				}
				else if (currentColumn == "Account")
				{
					e.Text = Accounts.AccountUtils.GetAccountName((ContactItem)e.Group.DataSource[0]);
				}
			}

			public override void OnOpen(object sender, EventArgs e)
			{
				// Opening is delegated to the control. HandleBehaviourOnOpen either raises
				// ContactDoubleClicked for each selected item or opens the current item itself.
				parentControl.HandleBehaviourOnOpen();
			}

			public override void OnSelect(object sender, EventArgs e)
			{
				// The base selection handling runs before SelectedContactChanged is raised, so
				// listeners see the updated selection.
				base.OnSelect(sender, e);

				parentControl.OnSelectedContactChanged(e);
			}

			public override void OnUseGroupsChanged(bool useGroups)
			{
				// Stores the grouping toggle under the control's configurable settings name, so
				// several instances can keep separate settings.
				Program.Settings.SetValue(parentControl.UseGroupsSettingsName, useGroups);
			}

			public override void OnNeedMasterDetailDataSource(object sender, DataGridNeedMasterDetailDataSourceEventArgs e)
			{
				if (e.Column.Name == "Gender")
				{
					e.MasterDetailDataGrid.SetDataSource(listGenders);
				}
			}

			public override UI.DataObjects.BaseDataObject GetDataObject(IEnumerable<ContactItem> items)
			{
				return ContactDataObject.Create(items);
			}

			public override void ReloadSettings()
			{
				// Reads the "UseGroupsInContactsView" key directly and turns grouping on when the
				// setting is absent.
				parentControl.DataGrid.UseGroups = Program.Settings.GetValue<bool>("UseGroupsInContactsView", true);
			}

			/// <summary>
			/// Runs after a DPI change. The cached icon is dropped so refreshImages builds it at
			/// the new size, and column images are reassigned for every existing column.
			/// </summary>
			public override void Scale()
			{
				base.Scale();

				// Without clearing the cache, refreshImages would see the right variant and keep
				// the old-sized image.
				imgDistributionList = null;
				refreshImages();

				foreach (DataGridColumn column in parentControl.DataGrid.Columns)
				{
					setColumnImages(column);
				}
			}

			public override ItemType CategoryParentType
			{
				get
				{
					return ItemType.Contact;
				}
			}

			/// <summary>
			/// Supplies the blank contact behind the grid's add-item row: a Simple contact with
			/// unspecified gender, empty strings, an empty e-mail list, nulls for the remaining
			/// parts and DateTime.MinValue for every date. It is not stored anywhere until
			/// OnAddingNewItem runs.
			/// </summary>
			public override object OnNeedItemToAdd()
			{
				return new ContactItem(new ContactComposer(ContactType.Simple, Gender.Unspecified, DateTime.MinValue, new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty), string.Empty, string.Empty, string.Empty, string.Empty, new List<ContactEmail>(), null, null, null, null, string.Empty, string.Empty, string.Empty, string.Empty, null, null, null, null, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, DateTime.MinValue, string.Empty, string.Empty, DateTime.MinValue, DateTime.MinValue, string.Empty, string.Empty, string.Empty, ContactClass.None));
			}

			public override object OnAddingNewItem(object itemToAdd)
			{
				// With no target folder the new item is handed back without being stored. The
				// add-item row is only shown while FolderNew is set, as the ShowAddItemRow and
				// FolderNew setters enforce.
				if (parentControl.FolderNew != null)
				{
					parentControl.FolderNew.ContactItems.Add((ContactItem) itemToAdd);
				}
				
				return itemToAdd;
			}

			/// <summary>
			/// Saves edits that the grid cannot write through its binding. Name parts are
			/// immutable, so each edit replaces Name with a copy built by a With* method and sets
			/// e.Handled to stop the grid's own write. Company is not marked handled: the grid
			/// writes Organization itself, and this method only refreshes FileAs with the typed
			/// value.
			/// </summary>
			public override void SavingEditedValue(object sender, DataGridSavingEditedValueEventArgs e)
			{
				ContactItem contact = e.BoundObject as ContactItem;

				if (e.Column.Name == "Full Name")
				{
					e.Handled = true;

					if (contact != null)
					{
						// Groups the Name and FileAs changes into one update. This pair runs
						// nested inside the update opened by OnValueChanging and closed by
						// OnValueChanged.
						contact.BeginUpdate();
						ContactName name;
						// An empty entry clears the name. Text that TryParse rejects leaves the
						// old name in place, but FileAs is still recomputed below.
						if ((string) e.Value == string.Empty)
						{
							contact.Name = new ContactName();
						}
						else if (ContactName.TryParse((string) e.Value, out name))
						{
							contact.Name = name;
						}

						string alias = CommonOperations.ComposeAlias(contact.Name, contact.Organization);

						// FileAs is regenerated only while it still equals the alias composed
						// before the edit; a FileAs the user customised stays untouched.
						if (oldFileAs == contact.FileAs)
						{
							contact.FileAs = alias;
						}
						contact.EndUpdate();
					}
				}
				else if (e.Column.Name == "Company")
				{
					if (contact != null)
					{
						// The alias is composed from the new company text because Organization may
						// not hold it yet when this runs.
						string alias = CommonOperations.ComposeAlias(contact.Name, (string) e.Value);

						if (oldFileAs == contact.FileAs)
						{
							contact.FileAs = alias;
						}
					}
				}
				else if (e.Column.Name == "Prefix")
				{
					e.Handled = true;

					contact.Name = contact.Name.WithPrefix((string) e.Value);
				}
				else if (e.Column.Name == "Given Name")
				{
					e.Handled = true;

					contact.Name = contact.Name.WithFirstName((string) e.Value);
				}
				else if (e.Column.Name == "Middle Name")
				{
					e.Handled = true;

					contact.Name = contact.Name.WithMiddleName((string) e.Value);
				}
				else if (e.Column.Name == "Surname")
				{
					e.Handled = true;

					contact.Name = contact.Name.WithLastName((string) e.Value);
				}
				else if (e.Column.Name == "Suffix")
				{
					e.Handled = true;

					contact.Name = contact.Name.WithSuffix((string) e.Value);
				}
				else if (e.Column.Name == "Salutation")
				{
					e.Handled = true;

					contact.Name = contact.Name.WithSalutation((string) e.Value);
				}
				else if (e.Column.Name == "Nickname")
				{
					e.Handled = true;

					contact.Name = contact.Name.WithNickName((string) e.Value);
				}
			}

			/// <summary>
			/// Runs before a cell value is applied. It opens an update that OnValueChanged closes,
			/// and for Full Name and Company it records the alias of the old values.
			/// SavingEditedValue relies on that alias, so this handler must run first.
			/// </summary>
			public override void OnValueChanging(object sender, DataGridValueChangingEventArgs e)
			{
				ContactItem contact = (ContactItem) e.BoundObject;

				contact.BeginUpdate();

				if (e.Column.Name == "Full Name" || e.Column.Name == "Company")
				{
					oldFileAs = CommonOperations.ComposeAlias(contact.Name, contact.Organization);
				}
			}

			public override void OnValueChanged(object sender, DataGridValueChangedEventArgs e)
			{
				ContactItem contact = (ContactItem) e.BoundObject;

				// Closes the update opened in OnValueChanging; the two calls must stay paired for
				// every edited cell.
				contact.EndUpdate();
			}

			/// <summary>
			/// Gives the Attachment column the grey attachment image, sized 16×16 scaled to the
			/// control's DPI, both as its header image and as the image shown where HasAttachments
			/// is bound.
			/// </summary>
			private void setColumnImages(DataGridColumn column)
			{
                // pridal jsem podminku aby se delal obrázek jen pro attachment
                if (column.Name == "Attachment")
				{
					column.Image = MultiResImageResources.AttachmentGray.GetSuitableImageForSize(ScaleUtils.Scale(parentControl, new Size(16, 16)));
					column.SetBindingImage("HasAttachments", MultiResImageResources.AttachmentGray.GetSuitableImageForSize(ScaleUtils.Scale(parentControl, new Size(16, 16))));
				}
			}

			/// <summary>
			/// 
			/// </summary>
			public class UIGender
			{
				/// <summary>
				/// 
				/// </summary>
				private Gender gender;

				/// <summary>
				/// 
				/// </summary>
				public Gender Gender
				{
					get
					{
						return gender;
					}

					set
					{
						gender = value;
					}
				}

				/// <summary>
				/// 
				/// </summary>
				public string Caption
				{
					get
					{
						// Caption is resolved from resources on every read, so the drop-down text
						// follows the current UI culture. Gender values other than Male and Female
						// show as Unspecified.
						switch (gender)
						{
							case Gender.Male:
							{
								return Resources.UI.Controls_base.Male;
							}

							case Gender.Female:
							{
								return Resources.UI.Controls_base.Female;
							}
							
							case Gender.Unspecified:
							default:
							{
								return Resources.UI.Controls_base.Unspecified;
							}
						}
					}
				}
				
				/// <summary>
				/// 
				/// </summary>
				public UIGender(Gender gender)
				{
					this.gender = gender;
				}

				/// <summary>
				/// 
				/// </summary>
				/// <param name="obj"></param>
				/// <returns></returns>
				public override bool Equals(Object obj)
				{
					return gender.Equals(obj);
				}

				/// <summary>
				/// 
				/// </summary>
				/// <returns></returns>
				public override int GetHashCode()
				{
					// Hashes the wrapped gender, so entries wrapping the same value share a hash
					// code.
					return gender.GetHashCode();
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		private ContactViewType viewType;

		/// <summary>
		/// 
		/// </summary>
		/// <value></value>
		public ContactViewType ViewType
		{
			get
			{
				return viewType;
			}

			set
			{
				// Acts only on a real change. The new view type immediately selects the matching
				// default column configuration, except in the designer.
				if (viewType != value)
				{
					viewType = value;
					if (!UIUtils.DesignMode) ColumnDefaultConfigPair = getColumnDefaultConfigPair(ViewType);
				}
			}
		}

		/// <summary>
		/// Maps each view type one-to-one to its default column pair; a value outside the enum
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		private static ColumnDefaultConfigPair getColumnDefaultConfigPair(ContactViewType viewType)
		{
			switch (viewType)
			{
				case ContactViewType.ByCompany:
					return ColumnDefaultConfigPair.ContactsByCompany;
				case ContactViewType.ByLocation:
					return ColumnDefaultConfigPair.ContactsByLocation;
				case ContactViewType.Custom:
					return ColumnDefaultConfigPair.ContactsCustom;
				case ContactViewType.PhoneList:
					return ColumnDefaultConfigPair.ContactsPhoneList;
				case ContactViewType.AddressBook:
					return ColumnDefaultConfigPair.ContactsAddressBook;
				default:
					throw new ArgumentOutOfRangeException("viewType");
			}
		}

		/// <summary>
		/// 
		/// </summary>
		private string useGroupsSettingsName;

		/// <summary>
		/// 
		/// </summary>
		[DefaultValue("UseGroupsInContactsView")]
		public string UseGroupsSettingsName
		{
			get
			{
				return useGroupsSettingsName;
			}

			set
			{
				useGroupsSettingsName = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		private bool allowContactsMultiSelect;

		/// <summary>
		/// 
		/// </summary>
		public bool AllowContactsMultiSelect
		{
			get
			{
				return allowContactsMultiSelect;
			}
			set
			{
				// The value is stored and also pushed to the grid's MultiSelect, so the property
				// and the grid stay in step.
				allowContactsMultiSelect = value;
				DataGrid.MultiSelect = value;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		private bool showAddItemRow;
		
		/// <summary>
		/// 
		/// </summary>
		[DefaultValue(false)]
		public bool ShowAddItemRow
		{
			get
			{
				return showAddItemRow;
			}
			set
			{
				showAddItemRow = value;
				// The add-item row is shown only while the property is on and a target folder
				// exists, because OnAddingNewItem stores new items in FolderNew. The FolderNew
				// setter repeats this check when the folder changes.
				DataGrid.ShowAddItemRow = showAddItemRow && FolderNew != null;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public override Folder FolderNew
		{
			get
			{
				return base.FolderNew;
			}
			set
			{
				base.FolderNew = value;
                // Re-evaluates the add-item row after the folder changes, so switching to no
                // folder hides the row.
                DataGrid.ShowAddItemRow = showAddItemRow && FolderNew != null;
			}
		}
		
		/// <summary>
		/// 
		/// </summary>
		public void ShowContactProperties()
		{
			// Opens the current contact the same way as a double click without listeners: contact
			// form or distribution-list form.
			Open(false);
		}

		/// <summary>
		/// 
		/// </summary>
		public virtual void OnSelectedContactChanged(EventArgs e)
		{
			// Raises SelectedContactChanged with the given arguments when at least one handler is
			// attached.
			if (SelectedContactChanged != null) SelectedContactChanged(this, e);
		}

		/// <summary>
		/// 
		/// </summary>
		public event EventHandler<ContactDoubleClickedEventArgs> ContactDoubleClicked;
		/// <summary>
		/// 
		/// </summary>
		public event EventHandler SelectedContactChanged;

		/// <summary>
		/// 
		/// </summary>
		public ContactItem FocusedContact
		{
			get
			{
				// Returns null when nothing is focused or the focused row is not a ContactItem.
				return DataGrid.FocusedItem as ContactItem;
			}
		}
		
		/// <summary>
		/// 
		/// </summary>
		public ControlContacts()
		{
			// Creates the context menus first, because SetCategoryGroup below configures the two
			// Categorize menu items it creates.
			InitializeComponent();

			Editable = true;
			NoItemsText = Resources.UI.Controls_base.NoContactsToShow;

			// Matches the DefaultValue attribute on UseGroupsSettingsName; the behaviour stores
			// the grouping toggle under this key.
			useGroupsSettingsName = "UseGroupsInContactsView";
			DataGrid.ScrollDownWithNewItems = false;

			if (!UIUtils.DesignMode)
			{
				// The backing fields are set directly so the ViewType setter does not run during
				// construction. BeforeCreateView later recomputes the pair from viewType anyway.
				viewType = ContactViewType.PhoneList;
				columnDefaultConfigPair = ColumnDefaultConfigPair.ContactsPhoneList;

				behaviourHandler = new ContactItemBehaviour(this);

				// Both Categorize menus act on this control for contact items.
				menuItem_Context_Categorize.SetCategoryGroup(this, ItemType.Contact, true);
				menuItem_GroupHeader_Categorize.SetCategoryGroup(this, ItemType.Contact, true);
			}
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void Application_CultureChanged(object sender, EventArgs e)
		{
			// Reloads the localized empty-list text before the base class handles the rest of the
			// culture change.
			NoItemsText = Resources.UI.Controls_base.NoContactsToShow;

			base.Application_CultureChanged(sender, e);
		}


		protected override void BeforeCreateView()
		{
			base.BeforeCreateView();

			// Re-synchronizes the default column pair with the current view type before each view
			// is created, covering values set while in design mode.
			columnDefaultConfigPair = getColumnDefaultConfigPair(viewType);
		}

		/// <summary>
		/// Handles two kinds of drop. Mail drops pair the sender address with a contact. Contact
		/// drops do one of: pair an IM contact, copy the grouped field, add members to a
		/// distribution list, or merge contacts. Storage OperationExceptions, including ones
		/// wrapped in TargetInvocationException, are shown as warnings; any other
		/// TargetInvocationException is rethrown.
		/// </summary>
		private void ControlContacts_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				// dropping email address => pairing with contact
				if (MailDataObject.IsMailDataObject(e.Data, false))
				{
					// Drop coordinates arrive in screen space and are converted to grid
					// coordinates to find the row under the pointer.
					ContactItem dropItem = DataGrid.GetItem(DataGrid.PointToClient(new Point(e.X, e.Y))) as ContactItem;
					List<RenriVel.Mail.IMail> mails = new List<RenriVel.Mail.IMail>(MailDataObject.GetMails(e.Data));

					// Pairing needs exactly one mail and a contact row under the pointer, and the
					// user must confirm the address and contact shown in the prompt.
					if (dropItem != null && mails.Count == 1 && Common.UI.MessageBox.Show(string.Format(Resources.UI.Controls_base.DoYouWantToPairMailAddress, mails[0].Envelope.From.Address, dropItem.Caption), Resources.UI.Controls_base.PairEmailWithContact, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						bool found = false;

						// The sender address is compared as an exact string, so it is added only
						// when no existing entry matches it character for character.
						foreach (ContactEmail email in dropItem.Emails)
						{
							if (email.Email.Address == mails[0].Envelope.From.Address)
							{
								found = true;
								break;
							}
						}

						if (!found)
						{
							// The new address is stored with the label "Email" and an empty third
							// value.
							dropItem.Emails.Add(new ContactEmail(mails[0].Envelope.From.Address, "Email", ""));
						}
					}
				}
				// contact dropped. do action about it.
				else if (ContactDataObject.IsContactDataObject(e.Data))
				{
					// In one pass, collects the dragged contacts and notes whether all come from
					// the displayed folder and whether any is an IM contact.
					List<ContactItem> draggedContacts = new List<ContactItem>();
					bool dragInOneFolder = true;
					object first = null;
					bool isIMContact = false;

					foreach (ContactItem item in ContactDataObject.GetContacts(e.Data))
					{
						draggedContacts.Add(item);

						first = first == null ? item : first;

						if (item.Folder != FolderNew)
						{
							dragInOneFolder = false;
						}

						if (CommonOperations.IsIMContact(item))
						{
							isIMContact = true;
						}
					}
					// An empty contact payload ends the drop with no action.
					if (first == null) return;

					ContactItem dropItem = (ContactItem)DataGrid.GetItem(DataGrid.PointToClient(new Point(e.X, e.Y)), true);
					// IM contacts can only be paired with a row, so dropping them on empty space
					// shows a warning and cancels the drop.
					if (isIMContact && dropItem == null)
					{
						Common.UI.MessageBox.Show(Resources.UI.Controls_base.IMContactCantBeMoved, Resources.UI.Controls_base.UnableToMoveIMContact, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						e.Effect = DragDropEffects.None;
						return;
					}

					bool handleByDragDropOnGridContext = false;

					// When the first dragged contact is an IM contact, only pairing is attempted,
					// and only for a single dragged contact dropped on a row. The first IM entry
					// is copied unless the target already has one with the same SpecificUin. The
					// effect becomes None in every case, which also skips the merge step below.
					if (CommonOperations.IsIMContact((ContactItem) first))
					{
						if (dropItem != null && draggedContacts.Count == 1)
						{
							bool exists = false;
							ContactIM im = null;
							foreach(ContactIM contactIM in draggedContacts[0].InstantMessengers)
							{
								im = contactIM;
								break;
							}

							if (im != null)
							{
								if (Common.UI.MessageBox.Show(string.Format(Resources.UI.Controls_base.DoYouWantToPairMessagingContact, im.DisplayName, dropItem.Caption), Resources.UI.Controls_base.PairContacts, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
								{
									foreach (ContactIM existingIM in dropItem.InstantMessengers)
									{
										if (existingIM.SpecificUin == im.SpecificUin)
										{
											exists = true;
											break;
										}
									}

									if (!exists) dropItem.InstantMessengers.Add(im);
								}
							}
						}

						e.Effect = DragDropEffects.None;
					}
					else if (dragInOneFolder && (e.KeyState & 8) == 0 && DataGrid.UseGroups && dropItem != null)
					{
						// The sort column name picks the field to copy. Names not listed here
						// leave handleByDragDropOnGridContext false, so the drop continues to the
						// merge or distribution-list step.
						if (DataGrid.SortColumn.Name == "Company")
						{
							handleByDragDropOnGridContext = true;

							foreach (ContactItem item in ContactDataObject.GetContacts(e.Data))
							{
								item.Organization = dropItem.Organization;
							}
						}
						else if (DataGrid.SortColumn.Name == "Prefix")
						{
							handleByDragDropOnGridContext = true;

							foreach (ContactItem item in ContactDataObject.GetContacts(e.Data))
							{
								// ContactName is rebuilt with only the prefix taken from the
								// target; every other part comes from the dragged contact. The
								// next three branches do the same for given name, surname and
								// suffix.
								item.Name = new ContactName(dropItem.Name.Prefix, item.Name.FirstName, item.Name.MiddleName, item.Name.LastName, item.Name.Suffix, item.Name.DisplayName, item.Name.NickName, item.Name.Initials, item.Name.Salutation);
							}
						}
						else if (DataGrid.SortColumn.Name == "Given Name")
						{
							handleByDragDropOnGridContext = true;

							foreach (ContactItem item in ContactDataObject.GetContacts(e.Data))
							{
								item.Name = new ContactName(item.Name.Prefix, dropItem.Name.FirstName, item.Name.MiddleName, item.Name.LastName, item.Name.Suffix, item.Name.DisplayName, item.Name.NickName, item.Name.Initials, item.Name.Salutation);
							}
						}
						else if (DataGrid.SortColumn.Name == "Surname")
						{
							handleByDragDropOnGridContext = true;

							foreach (ContactItem item in ContactDataObject.GetContacts(e.Data))
							{
								item.Name = new ContactName(item.Name.Prefix, item.Name.FirstName, item.Name.MiddleName, dropItem.Name.LastName, item.Name.Suffix, item.Name.DisplayName, item.Name.NickName, item.Name.Initials, item.Name.Salutation);
							}
						}
						else if (DataGrid.SortColumn.Name == "Suffix")
						{
							handleByDragDropOnGridContext = true;

							foreach (ContactItem item in ContactDataObject.GetContacts(e.Data))
							{
								item.Name = new ContactName(item.Name.Prefix, item.Name.FirstName, item.Name.MiddleName, item.Name.LastName, dropItem.Name.Suffix, item.Name.DisplayName, item.Name.NickName, item.Name.Initials, item.Name.Salutation);
							}
						}
						else if (DataGrid.SortColumn.Name == "Job Title")
						{
							handleByDragDropOnGridContext = true;

							foreach (ContactItem item in ContactDataObject.GetContacts(e.Data))
							{
								item.Title = dropItem.Title;
							}
						}
						else if (DataGrid.SortColumn.Name == "Profession")
						{
							handleByDragDropOnGridContext = true;

							foreach (ContactItem item in ContactDataObject.GetContacts(e.Data))
							{
								item.Profession = dropItem.Profession;
							}
						}
						else if (DataGrid.SortColumn.Name == "Office")
						{
							handleByDragDropOnGridContext = true;

							foreach (ContactItem item in ContactDataObject.GetContacts(e.Data))
							{
								item.Office = dropItem.Office;
							}
						}
						else if (DataGrid.SortColumn.Name == "Gender")
						{
							handleByDragDropOnGridContext = true;

							foreach (ContactItem item in ContactDataObject.GetContacts(e.Data))
							{
								item.Gender = dropItem.Gender;
							}
						}
						else if (DataGrid.SortColumn.Name == "Category")
						{
							handleByDragDropOnGridContext = true;

							List<ICategorizableItem> categorizableItems = new List<ICategorizableItem>();
							// ContactItems are collected and categorized in one SetCategories
							// call. Other contact objects get their category names replaced
							// directly.
							foreach (RenriVel.Contact.IContact item in ContactDataObject.GetContacts(e.Data))
							{
								ContactItem contactItem = item as ContactItem;
								if (contactItem != null)
								{
									categorizableItems.Add(contactItem);
								}
								else
								{
									item.CategoryNames.Clear();
									foreach (string categoryName in dropItem.CategoryNames)
									{
										item.CategoryNames.Add(categoryName);
									}
								}
							}

							if (categorizableItems.Count > 0)
							{
								Categories.CommonOperations.SetCategories(categorizableItems, dropItem.CategoryNames);
							}
						}
					}

					// Falls through to the merge or distribution-list step only when the effect is
					// not None, no grouped-field copy happened, a folder is displayed, no IM
					// contact is involved and the drop landed on a row.
					if (e.Effect != DragDropEffects.None && !handleByDragDropOnGridContext && FolderNew != null && !isIMContact && dropItem != null)
					{
						// joining contacts or copying contact to some distribution list
						string msgAddOneContactToDistributionList = dropItem.Type == ContactType.DistributionList ? Resources.UI.Controls_base.DoYouWantToAddContactToDistributionList : Resources.UI.Controls_base.DoYouWantToMergeContact;
						string msgAddManyContactsToDistributionList = dropItem.Type == ContactType.DistributionList ? Resources.UI.Controls_base.DoYouWantToAddSelectedContactsToDistributionList : Resources.UI.Controls_base.DoYouWantToMergeSelectedContacts;

						if (draggedContacts.Count == 1)
						{
							// Dropping a contact onto itself, or declining the prompt, ends the
							// drop with nothing changed.
							if ((dropItem).Equals(draggedContacts[0]) ||
								Common.UI.MessageBox.Show(
									string.Format(msgAddOneContactToDistributionList, draggedContacts[0].Caption, dropItem.Caption),
									Resources.UI.Controls_base.MergeContacts,
									MessageBoxButtons.YesNo,
									MessageBoxIcon.Question) != DialogResult.Yes)
							{
								return;
							}
						}
						else
						{
							// A multi-contact drop is abandoned if the target row is itself among
							// the dragged contacts, or if the user declines.
							if (draggedContacts.Contains(dropItem) ||
								Common.UI.MessageBox.Show(
									string.Format(msgAddManyContactsToDistributionList, dropItem.Caption),
									Resources.UI.Controls_base.MergeContacts,
									MessageBoxButtons.YesNo,
									MessageBoxIcon.Question) != DialogResult.Yes)
							{
								return;
							}
						}

						// now it will be more specific accoring to drop item and its type
						if (dropItem.Type == ContactType.DistributionList)
						{
							// Starts from the list's current members. Dragged distribution lists
							// contribute their members and plain contacts become new members;
							// Contains skips duplicates, so the saved list has no repeated
							// members.
							List<DistributionMember> membersToAdd = CommonOperations.GetDistributionMembers(dropItem).ToList();
							foreach (ContactItem draggedContact in draggedContacts)
							{
								if (draggedContact.Type == ContactType.DistributionList)
								{
									membersToAdd.AddRange(CommonOperations.GetDistributionMembers(draggedContact).Where(m => !membersToAdd.Contains(m)));
								}
								else
								{
									DistributionMember member = new DistributionMember(draggedContact);
									if (!membersToAdd.Contains(member))
									{
										membersToAdd.Add(member);
									}
								}
							}

							CommonOperations.SaveMembersToDistributionList(dropItem, membersToAdd, dropItem.Folder);
						}
						else
						{
							// The target is placed first in the merge input. The merged composer
							// is saved as a new contact in the target's folder (or FolderNew when
							// the target has none), then the original target is removed. The other
							// dragged contacts are not removed here. Setting the effect to None
							// afterwards reports no move or copy to the drag source.
							draggedContacts.Insert(0, dropItem);

							ContactComposer merged = CommonOperations.CreateMergedContact(dropItem, draggedContacts);

							(dropItem.Folder ?? FolderNew).ContactItems.Add(new ContactItem(merged));

							dropItem.Folder.ContactItems.Remove(dropItem);

							e.Effect = DragDropEffects.None;
						}
					}
				}
			}

			catch (System.Reflection.TargetInvocationException ex)
			{
				// Reflection-based calls wrap storage errors in TargetInvocationException. The
				// inner OperationException is shown as a warning, and any other inner error is
				// rethrown with its stack intact.
				Storage.Application.OperationException opEx = ex.InnerException as Storage.Application.OperationException;
				if (opEx != null)
				{
					Common.UI.MessageBox.Show(opEx.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				throw;
			}
			catch (RenriVel.Storage.Application.OperationException ex)
			{
				Common.UI.MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Sets the drag cursor effect during a drag, following the same rules DragDrop applies. A
		/// mail drag shows Link only over a contact row with exactly one mail; reading stops after
		/// a second mail is found.
		/// </summary>
		protected override void UpdateDragDropEffect(DragEventArgs e)
		{
			base.UpdateDragDropEffect(e);

			if (MailDataObject.IsMailDataObject(e.Data, false))
			{
				ContactItem dropItem = DataGrid.GetItem(DataGrid.PointToClient(new Point(e.X, e.Y))) as ContactItem;
				List<RenriVel.Mail.IMail> mails = new List<RenriVel.Mail.IMail>();

				foreach (RenriVel.Mail.IMail mail in MailDataObject.GetMails(e.Data))
				{
					mails.Add(mail);

					if (mails.Count > 1)
					{
						break;
					}
				}

				if (dropItem != null && mails.Count == 1)
				{
					e.Effect = DragDropEffects.Link;
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}
			else if (ContactDataObject.IsContactDataObject(e.Data, false))
			{
				// Stops at the first contact from another folder; `first` is already set by then,
				// so the IM check below still sees the first dragged contact.
				bool dragInOneFolder = true;
				object first = null;
				foreach (ContactItem item in ContactDataObject.GetContacts(e.Data))
				{
					first = first == null ? item : first;

					if (item.Folder != FolderNew)
					{
						dragInOneFolder = false;
						break;
					}
				}

				bool isContactUpdate = false;

				// IM contacts always show Link here; DragDrop later decides whether a row is there
				// to pair with.
				if (first != null && CommonOperations.IsIMContact((ContactItem)first))
				{
					isContactUpdate = true;
					e.Effect = DragDropEffects.Link;
				}
				else if (dragInOneFolder && (e.KeyState & 8) == 0 && DataGrid.UseGroups)
				{
					// Checks that a sort column exists before reading SortColumn; without a sort
					// column no grouped-field copy is offered.
					if (DataGrid.SortColumnIndex >= 0)
					{
						if (DataGrid.SortColumn.Name == "Prefix" ||
							DataGrid.SortColumn.Name == "Given Name" ||
							DataGrid.SortColumn.Name == "Surname" ||
							DataGrid.SortColumn.Name == "Suffix" ||
							DataGrid.SortColumn.Name == "Job Title" ||
							DataGrid.SortColumn.Name == "Profession" ||
							DataGrid.SortColumn.Name == "Office" ||
							DataGrid.SortColumn.Name == "Gender" ||
							DataGrid.SortColumn.Name == "Company" ||
							DataGrid.SortColumn.Name == "Category")
						{
							isContactUpdate = true;
							e.Effect = DragDropEffects.Copy;
						}
						else
						{
							e.Effect = DragDropEffects.None;
						}
					}
					else
					{
						e.Effect = DragDropEffects.None;
					}
				}

				// For any drag not classed as a field update, the effect is Link over a contact
				// row and None elsewhere. This also replaces the None set above for unsupported
				// sort columns, so merging stays possible on those rows.
				if (!isContactUpdate)
				{
					ContactItem dropItem = DataGrid.GetItem(DataGrid.PointToClient(new Point(e.X, e.Y))) as ContactItem;
					e.Effect = dropItem == null ? DragDropEffects.None : DragDropEffects.Link;
				}
			}
		}

		private void HandleBehaviourOnOpen()
		{
			// With listeners attached, the control raises one ContactDoubleClicked per selected
			// contact instead of opening forms; without listeners it opens the current item.
			if (ContactDoubleClicked != null)
			{
				foreach (ContactItem item in SelectedItems)
				{
					ContactDoubleClicked(this, new ContactDoubleClickedEventArgs(item));
				}
			}
			else
			{
				Open(false);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="fromContextMenu"></param>
		private void Open(bool fromContextMenu)
		{
			// Simple contacts open the contact form and distribution lists open the list form; any
			// other contact type opens nothing.
			ContactItem contact = CurrentItem;
			if (contact != null)
			{
				if (contact.Type == ContactType.Simple)
				{
					UI.Forms.formContact.ShowContactForm(contact, null);
				}
				else if (contact.Type == ContactType.DistributionList)
				{
					UI.Forms.FormDistributionList.ShowDistributionListForm(contact);
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="fromContextMenu"></param>
		public void SaveAs(bool fromContextMenu)
		{
			// Uses the selection when the focused row belongs to it or the call is not from a
			// context menu; otherwise only the right-clicked current item. If group headers are
			// selected, their rows are selected too, and the user may cancel that change.
			if (IsFocusedItemSelected || !fromContextMenu)
			{
				if (DataGrid.SelectRowsOfSelectedGroupHeaders())
				{
					if (!UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm))
					{
						return;
					}
				}

				// A non-null second element means at least two contacts are selected, which are
				// saved together in one call.
				if (SelectedItems.ElementAtOrDefault(1) != null)
				{
					UI.Contacts.CommonOperations.SaveAs(SelectedItems);
				}
				else
				{
					RenriVel.Contact.IContact contact = CurrentItem;

					if (contact != null)
					{
						UI.Contacts.CommonOperations.SaveAs(contact);
					}
					else
					{
						// With no current item, saves the first selected contact only, if there is
						// one.
						foreach (ContactItem selectedContact in SelectedItems)
						{
							UI.Contacts.CommonOperations.SaveAs(selectedContact);

							break;
						}
					}
				}
			}
			else
			{
				RenriVel.Contact.IContact contact = CurrentItem;

				if (contact != null)
				{
					UI.Contacts.CommonOperations.SaveAs(contact);
				}
			}
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItem_Context_Open_Click(object sender, EventArgs e)
		{
			Open(true);
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItem_Context_SaveAs_Click(object sender, EventArgs e)
		{
			SaveAs(true);
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItem_NoData_NewContact_Click(object sender, EventArgs e)
		{
			if (FolderNew != null) UI.Forms.formContact.ShowContactForm(FolderNew);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItem_NoData_NewDistributionList_Click(object sender, EventArgs e)
		{
			if (FolderNew != null) UI.Forms.FormDistributionList.ShowDistributionListForm(FolderNew);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItem_Context_MoveToFolder_Click(object sender, EventArgs e)
		{
			MoveToFolder(null, true);
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItem_Context_CopyToFolder_Click(object sender, EventArgs e)
		{
			CopyToFolder(null, true);
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItem_Context_Delete_Click(object sender, EventArgs e)
		{
			Delete(false, true, UIUtils.IsFusePressed);
		}
		
		/// <summary>
		/// Last active contact is used for retrieving visible columns
		/// This apply only for contacts
		/// </summary>
		protected override ContactItem FolderColumnsLastItem
		{
			get
			{
				return FolderColumns == null ? null : FolderColumns.LastActiveContact;
			}
			set
			{
				if (FolderColumns != null)
				{
					FolderColumns.LastActiveContact = value;
				}
			}
		}
		
		/// <summary>
		/// 
		/// </summary>
		protected override bool FolderColumnsEnsureVisible
		{
			get
			{
				return FolderColumns != null && FolderColumns.LastContactEnsureVisible;
			}
			set
			{
				if (FolderColumns != null)
				{
					FolderColumns.LastContactEnsureVisible = value;
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="permanently"></param>
		/// <param name="fromContextMenu"></param>
		public override void Delete(bool permanently, bool fromContextMenu, bool noConfirmation)
		{
			try
			{
				List<ContactItem> selectedItems;
				// podminka: Focused item musi byt soucasti selekce
				if (IsFocusedItemSelected || !fromContextMenu)
				{
					// Returns true when selecting the rows under selected group headers changed
					// the selection; the user must then approve it or the delete is cancelled.
					if (DataGrid.SelectRowsOfSelectedGroupHeaders())
					{
						if (!UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm))
						{
							return;
						}
					}

					selectedItems = new List<ContactItem>(SelectedItems);
				}
				else
				{
					// Invoked from a context menu on an unselected row, so only that current item
					// is deleted.
					selectedItems = new List<ContactItem>();
					if (CurrentItem != null)
					{
						selectedItems.Add(CurrentItem);
					}
				}

				if (selectedItems.Count > 0)
				{
					// get a name of deleted item
					string deletedItemName = null;

					// if one item, find its subject and type for confirmation dialogs
					if (selectedItems.Count == 1)
					{
						// The caption is passed only for a single item, so the confirmation can
						// name it; for several items the name stays null.
						deletedItemName = selectedItems[0].Caption;
					}

					// show confirmation based on item type if required
					if (!UIUtils.AllowDelete(ItemType.Contact, deletedItemName))
					{
						return;
					}

					Cursor.Current = Cursors.WaitCursor;

					// Without `permanently`, items go to the trash. The command is run with undo
					// enabled when the factory supports it.
					UI.Commands.MoveToTrashCommandFactory.Create(selectedItems, !permanently, permanently, true).SetUndoIfPossibleAndExecute();
				}
			}
			catch (Storage.Application.OperationException ex)
			{
				Common.UI.MessageBox.Show(ex.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			catch (System.Reflection.TargetInvocationException ex)
			{
				Storage.Application.OperationException opEx = ex.InnerException as Storage.Application.OperationException;
				if (opEx != null)
				{
					Common.UI.MessageBox.Show(opEx.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				throw;
			}

			Cursor.Current = Cursors.Arrow;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="fromContextMenu"></param>
		/// <param name="printPreview"></param>
		public void Print(bool fromContextMenu, bool printPreview)
		{
			List<RenriVel.Contact.IContact> selectedItems;
			if (IsFocusedItemSelected || !fromContextMenu)
			{
				// Same rule as Delete: the whole selection, or only the current item when a
				// context menu was opened on an unselected row.
				selectedItems = new List<RenriVel.Contact.IContact>(SelectedItems.Cast<RenriVel.Contact.IContact>());
			}
			else
			{
				selectedItems = new List<RenriVel.Contact.IContact>();
				if (CurrentItem != null) selectedItems.Add(CurrentItem);
			}

			Print(selectedItems, printPreview);
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="items"></param>
		/// <param name="printPreview"></param>
		private void Print(List<RenriVel.Contact.IContact> items, bool printPreview)
		{
			if (printPreview)
			{
				// The preview form is disposed when closed. A printer error raised while it is
				// shown is reported with the exception message instead of propagating.
				using (UI.Forms.PrintingForms.FormContactPrintPreview form = new UI.Forms.PrintingForms.FormContactPrintPreview())
				{
					form.Contacts = items;

					try
					{
						form.ShowDialog();
					}
					catch (System.Drawing.Printing.InvalidPrinterException ex)
					{
						Common.UI.MessageBox.Show(this, string.Format(Resources.UI.Forms.CannotPrint, ex.Message), Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
			else
			{
				// Direct printing lets the user choose a printer and prints a phone-list layout of
				// the items sorted by their filed-as value.
				RenriVel.Printing.PrintUtils.PrintSelectPrinter(new RenriVel.Printing.Contact.ContactPhoneListView()
				{
					Values = items,
					SortBy = RenriVel.Printing.SortParameter.FiledAs,
				}, this);
			}
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="printPreview"></param>
		public void PrintAll(bool printPreview)
		{
			// Prints every item in the grid's data source, regardless of selection.
			List<RenriVel.Contact.IContact> items = new List<RenriVel.Contact.IContact>(DataGrid.DataSource.Cast<RenriVel.Contact.IContact>());

			Print(items, printPreview);
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <value></value>
		public bool CanPrint
		{
			get
			{
				// True as soon as at least one contact is selected.
				return SelectedItems.Any(x => true);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public bool CanPrintAll
		{
			get
			{
				// False when the grid has no data source or it is empty.
				return DataGrid.DataSource != null && DataGrid.DataSource.Count > 0;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="fromContextMenu"></param>
		public void MoveToFolder(bool fromContextMenu)
		{
			MoveOrCopyToFolder(null, true, fromContextMenu);
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="fromContextMenu"></param>
		public void CopyToFolder(bool fromContextMenu)
		{
			MoveOrCopyToFolder(null, false, fromContextMenu);
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="targetFolder"></param>
		/// <param name="fromContextMenu"></param>
		public void MoveToFolder(Folder targetFolder, bool fromContextMenu)
		{
			MoveOrCopyToFolder(targetFolder, true, fromContextMenu);
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="targetFolder"></param>
		/// <param name="fromContextMenu"></param>
		public void CopyToFolder(Folder targetFolder, bool fromContextMenu)
		{
			MoveOrCopyToFolder(targetFolder, false, fromContextMenu);
		}

		/// <summary>
		/// Shared implementation of all four move and copy entry points. The selection is chosen as
		/// in Delete, and a null target folder means the user picks one in a dialog; cancelling it
		/// does nothing.
		/// </summary>
		private void MoveOrCopyToFolder(Folder targetFolder, bool move, bool fromContextMenu)
		{
			List<ContactItem> selectedContacts;
			// podminka: Focused item musi byt soucasti selekce
			if (IsFocusedItemSelected || !fromContextMenu)
			{
				if (DataGrid.SelectRowsOfSelectedGroupHeaders())
				{
					if (!UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm))
					{
						return;
					}
				}

				selectedContacts = new List<ContactItem>(SelectedItems);
			}
			else
			{
				selectedContacts = new List<ContactItem>();
				if (CurrentItem != null) selectedContacts.Add(CurrentItem);
			}

			if (selectedContacts.Count == 0) return;

			if (targetFolder == null)
			{
				// The picker opens on the last contact folder chosen and offers only contact
				// folders.
				using (UI.Forms.formSelectFolder form = new UI.Forms.formSelectFolder(UI.Forms.formSelectFolder.LastSelectedContactFolder, FolderType.Contact, false, false))
				{
					if (form.ShowDialog(TopLevelControl) == DialogResult.OK && form.SelectedFolder != null)
					{
						targetFolder = form.SelectedFolder;
					}
				}
			}

			if (targetFolder != null)
			{
				Cursor.Current = Cursors.WaitCursor;

				try
				{
					if (move)
					{
						// Contacts are grouped by source folder because MoveRange and CopyRange
						// are called on each source folder's own collection. The move passes the
						// long operation's cancellation token; the copy does not use it.
						UI.Forms.FormLongOperation.InitOperation(Resources.UI.Forms.MovingItems, cancellationToken =>
							selectedContacts
								.GroupBy(c => c.Folder)
								.ToList()
								.ForEach(g => g.Key.ContactItems.MoveRange(g, targetFolder, cancellationToken))
							);
					}
					else
					{
						UI.Forms.FormLongOperation.InitOperation(Resources.UI.Forms.CopyingItems, cancellationToken =>
							selectedContacts
								.GroupBy(c => c.Folder)
								.ToList()
								.ForEach(g => g.Key.ContactItems.CopyRange(g, targetFolder))
							);
					}
				}
				catch (System.Reflection.TargetInvocationException ex)
				{
					// Storage errors thrown inside the long operation arrive wrapped and are shown
					// as an error box; anything else is rethrown.
					Storage.Application.OperationException opEx = ex.InnerException as Storage.Application.OperationException;
					if (opEx != null)
					{
						Common.UI.MessageBox.Show(opEx.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}

					throw;
				}

				Cursor.Current = Cursors.Arrow;
			}
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItem_Context_Print_Click(object sender, EventArgs e)
		{
			PrintAll(true);
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItem_Context_PrintSelected_Click(object sender, EventArgs e)
		{
			Print(true, true);
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItem_Context_ShowAsVCard_Click(object sender, EventArgs e)
		{
			if (CurrentItem != null) UI.Forms.formSource.CreateVCardView(CurrentItem).Show();
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItem_Context_CommunicationHistory_Click(object sender, EventArgs e)
		{
			if (CurrentItem != null)
			{
				UI.Forms.formCommunicationHistory form = new UI.Forms.formCommunicationHistory(CurrentItem);
				form.Show();
			}
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItem_Context_AttachmentHistory_Click(object sender, EventArgs e)
		{
			if (CurrentItem != null)
			{
				UI.Forms.formAttachmentHistory form = new UI.Forms.formAttachmentHistory(CurrentItem);
				form.Show();
			}
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuStripContext_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Rebuilds the Send Mail submenu on every opening. The old items' click handlers are
			// detached before clearing so discarded items are no longer wired to this control.
			menuItem_Context_Categorize.RefreshState();
			menuItem_GroupHeader_Categorize.RefreshState();

			// remove old subitems
			foreach (ToolStripMenuItem item in menuItem_Context_SendMail.DropDownItems)
			{
				item.Click -= menuItem_Context_SendMail_Subitem_Click;
			}
			menuItem_Context_SendMail.DropDownItems.Clear();

			if (FocusedContact != null)
			{
				menuItem_Context_SendMail.Visible = true;
				// Send Mail stays visible but disabled until at least one active item has a mail
				// address.
				menuItem_Context_SendMail.Enabled = false;

				foreach (ContactItem contactItem in ActiveItems)
				{
					if (CommonOperations.HasMailAddress(contactItem))
					{
						menuItem_Context_SendMail.Enabled = true;
						break;
					}
				}

				// create submenu only from the focused item on condition that only single
				// item is selected
				if (FocusedContact.Emails.Count >= 2 && ActiveItems.Count() == 1)
				{
					foreach (ContactEmail email in FocusedContact.Emails)
					{
						ToolStripMenuItem it = new ToolStripMenuItem(email.Email.Address, null, menuItem_Context_SendMail_Subitem_Click);

						if (email.Preference == 1)
						{
							it.Font = new System.Drawing.Font(it.Font, System.Drawing.FontStyle.Bold);
						}

						// The Tag carries the ContactEmail to
						// menuItem_Context_SendMail_Subitem_Click, which sends to that address
						// instead of the default one.
						it.Tag = email;
						menuItem_Context_SendMail.DropDownItems.Add(it);
					}
				}
				
			}
			else
			{
				menuItem_Context_SendMail.Visible = false;
			}

			// Creating a distribution list needs a folder to store it in, so the item is hidden
			// while none is displayed.
			menuItem_Context_CreateDistributionList.Visible = FolderNew != null;
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItem_Context_SendMail_Click(object sender, EventArgs e)
		{
			// normal send email
			CommonOperations.SendEmail(ActiveItems, FocusedContact, null);
		}
		
		/// <summary>
		/// Sends to the address stored in the clicked item's Tag; SendEmail receives null as the
		/// address when the tag holds no ContactEmail.
		/// </summary>
		private void menuItem_Context_SendMail_Subitem_Click(object sender, EventArgs e)
		{
			// send email to alternative address
			ToolStripMenuItem menuItem = sender as ToolStripMenuItem;

			CommonOperations.SendEmail(ActiveItems, FocusedContact, menuItem.Tag as ContactEmail);
		}
		
		/// <summary>
		/// 
		/// </summary>
		/// <param name="e"></param>
		protected override void OnEnter(EventArgs e)
		{
			// When focus enters the control with a contact focused, SelectedContactChanged is
			// raised so listeners can refresh for the contact that is already focused.
			base.OnGotFocus(e);

			if (FocusedContact != null && SelectedContactChanged != null) SelectedContactChanged(this, EventArgs.Empty);
		}

		private void menuItem_GroupHeader_CollapseAll_Click(object sender, EventArgs e)
		{
			DataGrid.CollapseAll();
		}

		private void menuItem_GroupHeader_ExpandAll_Click(object sender, EventArgs e)
		{
			DataGrid.ExpandAll();
		}

		private void menuItem_Context_Export_ExportToCSV_Click(object sender, EventArgs e)
		{
			ExportWithGUI(Common.UI.Controls.ControlDataGrid.ControlDataGrid.ExportFormat.CSV, true);
		}

		private void menuItem_Context_Export_ExportToHTML_Click(object sender, EventArgs e)
		{
			ExportWithGUI(Common.UI.Controls.ControlDataGrid.ControlDataGrid.ExportFormat.HTML, true);
		}

		private void toolStripGroupMenuItemExportToCSV_Click(object sender, EventArgs e)
		{
			ExportWithGUI(Common.UI.Controls.ControlDataGrid.ControlDataGrid.ExportFormat.CSV, true);
		}

		private void toolStripGroupMenuItemExportToHTML_Click(object sender, EventArgs e)
		{
			ExportWithGUI(Common.UI.Controls.ControlDataGrid.ControlDataGrid.ExportFormat.HTML, true);
		}

		private void menuItem_Context_SendContact_Click(object sender, EventArgs e)
		{
			List<ContactItem> cntItems = new List<ContactItem>();
			// Sends every selected contact when the focused row is part of the selection,
			// otherwise only the focused contact, if it is one.
			if (DataGrid.IsFocusedItemSelected)
			{
				// poslu vsechny vybrane kontakty.
				foreach (object o in DataGrid.SelectedItems)
				{
					cntItems.Add((ContactItem)o);
				}
			}
			else
			{
				// poslu jenom fokusovany kontakt.
				if (DataGrid.FocusedItem is ContactItem)
				{
					cntItems.Add((ContactItem)DataGrid.FocusedItem);
				}
			}
			CommonOperations.SendContacts(cntItems);
		}

		private void menuStripNoDataLocationContext_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// New items need a target folder, so both entries are disabled while none is
			// displayed.
			menuItem_NoData_NewContact.Enabled = FolderNew != null;
			menuItem_NoData_NewDistributionList.Enabled = FolderNew != null;
		}

		private void menuItem_GroupHeader_SendMail_Click(object sender, EventArgs e)
		{
			CommonOperations.SendEmail(ActiveItems, FocusedContact, null);
		}

		private void menuItem_GroupHeader_CreateDistributionList_Click(object sender, EventArgs e)
		{
			// Creates a distribution list in the displayed folder, starting from the active items;
			// the context-menu handler below does the same.
			UI.Forms.FormDistributionList.ShowDistributionListForm(FolderNew, ActiveItems);
		}
		
		private void menuItem_Context_CreateDistributionList_Click(object sender, EventArgs e)
		{
			UI.Forms.FormDistributionList.ShowDistributionListForm(FolderNew, ActiveItems);
		}
		
		#region Designer
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container and the menus it holds before the base class
			// releases the rest.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlContacts));
            this.menuStripNoDataLocationContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx2(this.components);
            this.menuItem_NoData_NewContact = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_NoData_NewDistributionList = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuStripContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx2(this.components);
            this.menuItem_Context_Open = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_SendContact = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_SendMail = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_CreateDistributionList = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Categorize = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize();
            this.menuItem_Context_Separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_SaveAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Delete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_MoveToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_CopyToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Print = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_PrintSelected = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_CommunicationHistory = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_AttachmentHistory = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator7 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Export = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Export_ExportToCSV = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Export_ExportToHTML = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator8 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_ShowAsVCard = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuStripContextGroupHeader = new RenriVel.Common.UI.Controls.ContextMenuStripEx2(this.components);
            this.menuItem_GroupHeader_CollapseAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_ExpandAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_GroupHeader_SendMail = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_CreateDistributionList = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_GroupHeader_Categorize = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize();
            this.menuItem_GroupHeader_Separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_GroupHeader_SaveAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Delete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Separator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_GroupHeader_MoveToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Copy = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Separator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_GroupHeader_PrintSelected = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_Separator6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_GroupHeader_ExportList = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_ExportList_ExportToCSV = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_GroupHeader_ExportList_ExportToHTML = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuStripNoDataLocationContext.SuspendLayout();
            this.menuStripContext.SuspendLayout();
            this.menuStripContextGroupHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStripNoDataLocationContext
            // 
            this.menuStripNoDataLocationContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_NoData_NewContact,
            this.menuItem_NoData_NewDistributionList});
            this.menuStripNoDataLocationContext.Name = "menuStripNoDataLocationContext";
            resources.ApplyResources(this.menuStripNoDataLocationContext, "menuStripNoDataLocationContext");
            this.menuStripNoDataLocationContext.Opening += new System.ComponentModel.CancelEventHandler(this.menuStripNoDataLocationContext_Opening);
            // 
            // menuItem_NoData_NewContact
            // 
            this.menuItem_NoData_NewContact.Name = "menuItem_NoData_NewContact";
            resources.ApplyResources(this.menuItem_NoData_NewContact, "menuItem_NoData_NewContact");
            this.menuItem_NoData_NewContact.Click += new System.EventHandler(this.menuItem_NoData_NewContact_Click);
            // 
            // menuItem_NoData_NewDistributionList
            // 
            this.menuItem_NoData_NewDistributionList.Name = "menuItem_NoData_NewDistributionList";
            resources.ApplyResources(this.menuItem_NoData_NewDistributionList, "menuItem_NoData_NewDistributionList");
            this.menuItem_NoData_NewDistributionList.Click += new System.EventHandler(this.menuItem_NoData_NewDistributionList_Click);
            // 
            // menuStripContext
            // 
            this.menuStripContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Open,
            this.menuItem_Context_Separator1,
            this.menuItem_Context_SendContact,
            this.menuItem_Context_SendMail,
            this.menuItem_Context_CreateDistributionList,
            this.menuItem_Context_Separator2,
            this.menuItem_Context_Categorize,
            this.menuItem_Context_Separator3,
            this.menuItem_Context_SaveAs,
            this.menuItem_Context_Delete,
            this.menuItem_Context_Separator4,
            this.menuItem_Context_MoveToFolder,
            this.menuItem_Context_CopyToFolder,
            this.menuItem_Context_Separator5,
            this.menuItem_Context_Print,
            this.menuItem_Context_PrintSelected,
            this.menuItem_Context_Separator6,
            this.menuItem_Context_CommunicationHistory,
            this.menuItem_Context_AttachmentHistory,
            this.menuItem_Context_Separator7,
            this.menuItem_Context_Export,
            this.menuItem_Context_Separator8,
            this.menuItem_Context_ShowAsVCard});
            this.menuStripContext.Name = "contextMenuMessages";
            resources.ApplyResources(this.menuStripContext, "menuStripContext");
            this.menuStripContext.Opening += new System.ComponentModel.CancelEventHandler(this.menuStripContext_Opening);
            // 
            // menuItem_Context_Open
            // 
            this.menuItem_Context_Open.Name = "menuItem_Context_Open";
            resources.ApplyResources(this.menuItem_Context_Open, "menuItem_Context_Open");
            this.menuItem_Context_Open.Click += new System.EventHandler(this.menuItem_Context_Open_Click);
            // 
            // menuItem_Context_Separator1
            // 
            this.menuItem_Context_Separator1.Name = "menuItem_Context_Separator1";
            resources.ApplyResources(this.menuItem_Context_Separator1, "menuItem_Context_Separator1");
            // 
            // menuItem_Context_SendContact
            // 
            this.menuItem_Context_SendContact.Name = "menuItem_Context_SendContact";
            resources.ApplyResources(this.menuItem_Context_SendContact, "menuItem_Context_SendContact");
            this.menuItem_Context_SendContact.Click += new System.EventHandler(this.menuItem_Context_SendContact_Click);
            // 
            // menuItem_Context_SendMail
            // 
            this.menuItem_Context_SendMail.Name = "menuItem_Context_SendMail";
            resources.ApplyResources(this.menuItem_Context_SendMail, "menuItem_Context_SendMail");
            this.menuItem_Context_SendMail.Click += new System.EventHandler(this.menuItem_Context_SendMail_Click);
            // 
            // menuItem_Context_CreateDistributionList
            // 
            this.menuItem_Context_CreateDistributionList.Name = "menuItem_Context_CreateDistributionList";
            resources.ApplyResources(this.menuItem_Context_CreateDistributionList, "menuItem_Context_CreateDistributionList");
            this.menuItem_Context_CreateDistributionList.Click += new System.EventHandler(this.menuItem_Context_CreateDistributionList_Click);
            // 
            // menuItem_Context_Separator2
            // 
            this.menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
            resources.ApplyResources(this.menuItem_Context_Separator2, "menuItem_Context_Separator2");
            // 
            // menuItem_Context_Categorize
            // 
            this.menuItem_Context_Categorize.Name = "menuItem_Context_Categorize";
            resources.ApplyResources(this.menuItem_Context_Categorize, "menuItem_Context_Categorize");
            this.menuItem_Context_Categorize.UseActiveItems = false;
            // 
            // menuItem_Context_Separator3
            // 
            this.menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
            resources.ApplyResources(this.menuItem_Context_Separator3, "menuItem_Context_Separator3");
            // 
            // menuItem_Context_SaveAs
            // 
            this.menuItem_Context_SaveAs.Name = "menuItem_Context_SaveAs";
            resources.ApplyResources(this.menuItem_Context_SaveAs, "menuItem_Context_SaveAs");
            this.menuItem_Context_SaveAs.Click += new System.EventHandler(this.menuItem_Context_SaveAs_Click);
            // 
            // menuItem_Context_Delete
            // 
            this.menuItem_Context_Delete.Name = "menuItem_Context_Delete";
            resources.ApplyResources(this.menuItem_Context_Delete, "menuItem_Context_Delete");
            this.menuItem_Context_Delete.Click += new System.EventHandler(this.menuItem_Context_Delete_Click);
            // 
            // menuItem_Context_Separator4
            // 
            this.menuItem_Context_Separator4.Name = "menuItem_Context_Separator4";
            resources.ApplyResources(this.menuItem_Context_Separator4, "menuItem_Context_Separator4");
            // 
            // menuItem_Context_MoveToFolder
            // 
            this.menuItem_Context_MoveToFolder.Name = "menuItem_Context_MoveToFolder";
            resources.ApplyResources(this.menuItem_Context_MoveToFolder, "menuItem_Context_MoveToFolder");
            this.menuItem_Context_MoveToFolder.Click += new System.EventHandler(this.menuItem_Context_MoveToFolder_Click);
            // 
            // menuItem_Context_CopyToFolder
            // 
            this.menuItem_Context_CopyToFolder.Name = "menuItem_Context_CopyToFolder";
            resources.ApplyResources(this.menuItem_Context_CopyToFolder, "menuItem_Context_CopyToFolder");
            this.menuItem_Context_CopyToFolder.Click += new System.EventHandler(this.menuItem_Context_CopyToFolder_Click);
            // 
            // menuItem_Context_Separator5
            // 
            this.menuItem_Context_Separator5.Name = "menuItem_Context_Separator5";
            resources.ApplyResources(this.menuItem_Context_Separator5, "menuItem_Context_Separator5");
            // 
            // menuItem_Context_Print
            // 
            this.menuItem_Context_Print.Name = "menuItem_Context_Print";
            resources.ApplyResources(this.menuItem_Context_Print, "menuItem_Context_Print");
            this.menuItem_Context_Print.Click += new System.EventHandler(this.menuItem_Context_Print_Click);
            // 
            // menuItem_Context_PrintSelected
            // 
            this.menuItem_Context_PrintSelected.Name = "menuItem_Context_PrintSelected";
            resources.ApplyResources(this.menuItem_Context_PrintSelected, "menuItem_Context_PrintSelected");
            this.menuItem_Context_PrintSelected.Click += new System.EventHandler(this.menuItem_Context_PrintSelected_Click);
            // 
            // menuItem_Context_Separator6
            // 
            this.menuItem_Context_Separator6.Name = "menuItem_Context_Separator6";
            resources.ApplyResources(this.menuItem_Context_Separator6, "menuItem_Context_Separator6");
            // 
            // menuItem_Context_CommunicationHistory
            // 
            this.menuItem_Context_CommunicationHistory.Name = "menuItem_Context_CommunicationHistory";
            resources.ApplyResources(this.menuItem_Context_CommunicationHistory, "menuItem_Context_CommunicationHistory");
            this.menuItem_Context_CommunicationHistory.Click += new System.EventHandler(this.menuItem_Context_CommunicationHistory_Click);
            // 
            // menuItem_Context_AttachmentHistory
            // 
            this.menuItem_Context_AttachmentHistory.Name = "menuItem_Context_AttachmentHistory";
            resources.ApplyResources(this.menuItem_Context_AttachmentHistory, "menuItem_Context_AttachmentHistory");
            this.menuItem_Context_AttachmentHistory.Click += new System.EventHandler(this.menuItem_Context_AttachmentHistory_Click);
            // 
            // menuItem_Context_Separator7
            // 
            this.menuItem_Context_Separator7.Name = "menuItem_Context_Separator7";
            resources.ApplyResources(this.menuItem_Context_Separator7, "menuItem_Context_Separator7");
            // 
            // menuItem_Context_Export
            // 
            this.menuItem_Context_Export.AccessibleRole = System.Windows.Forms.AccessibleRole.Default;
            this.menuItem_Context_Export.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_Export_ExportToCSV,
            this.menuItem_Context_Export_ExportToHTML});
            this.menuItem_Context_Export.Name = "menuItem_Context_Export";
            resources.ApplyResources(this.menuItem_Context_Export, "menuItem_Context_Export");
            // 
            // menuItem_Context_Export_ExportToCSV
            // 
            this.menuItem_Context_Export_ExportToCSV.Name = "menuItem_Context_Export_ExportToCSV";
            resources.ApplyResources(this.menuItem_Context_Export_ExportToCSV, "menuItem_Context_Export_ExportToCSV");
            this.menuItem_Context_Export_ExportToCSV.Click += new System.EventHandler(this.menuItem_Context_Export_ExportToCSV_Click);
            // 
            // menuItem_Context_Export_ExportToHTML
            // 
            this.menuItem_Context_Export_ExportToHTML.Name = "menuItem_Context_Export_ExportToHTML";
            resources.ApplyResources(this.menuItem_Context_Export_ExportToHTML, "menuItem_Context_Export_ExportToHTML");
            this.menuItem_Context_Export_ExportToHTML.Click += new System.EventHandler(this.menuItem_Context_Export_ExportToHTML_Click);
            // 
            // menuItem_Context_Separator8
            // 
            this.menuItem_Context_Separator8.Name = "menuItem_Context_Separator8";
            resources.ApplyResources(this.menuItem_Context_Separator8, "menuItem_Context_Separator8");
            // 
            // menuItem_Context_ShowAsVCard
            // 
            this.menuItem_Context_ShowAsVCard.Name = "menuItem_Context_ShowAsVCard";
            resources.ApplyResources(this.menuItem_Context_ShowAsVCard, "menuItem_Context_ShowAsVCard");
            this.menuItem_Context_ShowAsVCard.Click += new System.EventHandler(this.menuItem_Context_ShowAsVCard_Click);
            // 
            // menuStripContextGroupHeader
            // 
            this.menuStripContextGroupHeader.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_GroupHeader_CollapseAll,
            this.menuItem_GroupHeader_ExpandAll,
            this.menuItem_GroupHeader_Separator1,
            this.menuItem_GroupHeader_SendMail,
            this.menuItem_GroupHeader_CreateDistributionList,
            this.menuItem_GroupHeader_Separator2,
            this.menuItem_GroupHeader_Categorize,
            this.menuItem_GroupHeader_Separator3,
            this.menuItem_GroupHeader_SaveAs,
            this.menuItem_GroupHeader_Delete,
            this.menuItem_GroupHeader_Separator4,
            this.menuItem_GroupHeader_MoveToFolder,
            this.menuItem_GroupHeader_Copy,
            this.menuItem_GroupHeader_Separator5,
            this.menuItem_GroupHeader_PrintSelected,
            this.menuItem_GroupHeader_Separator6,
            this.menuItem_GroupHeader_ExportList});
            this.menuStripContextGroupHeader.Name = "contextMenuMessages";
            resources.ApplyResources(this.menuStripContextGroupHeader, "menuStripContextGroupHeader");
            this.menuStripContextGroupHeader.Opening += new System.ComponentModel.CancelEventHandler(this.menuStripContext_Opening);
            // 
            // menuItem_GroupHeader_CollapseAll
            // 
            this.menuItem_GroupHeader_CollapseAll.Name = "menuItem_GroupHeader_CollapseAll";
            resources.ApplyResources(this.menuItem_GroupHeader_CollapseAll, "menuItem_GroupHeader_CollapseAll");
            this.menuItem_GroupHeader_CollapseAll.Click += new System.EventHandler(this.menuItem_GroupHeader_CollapseAll_Click);
            // 
            // menuItem_GroupHeader_ExpandAll
            // 
            this.menuItem_GroupHeader_ExpandAll.Name = "menuItem_GroupHeader_ExpandAll";
            resources.ApplyResources(this.menuItem_GroupHeader_ExpandAll, "menuItem_GroupHeader_ExpandAll");
            this.menuItem_GroupHeader_ExpandAll.Click += new System.EventHandler(this.menuItem_GroupHeader_ExpandAll_Click);
            // 
            // menuItem_GroupHeader_Separator1
            // 
            this.menuItem_GroupHeader_Separator1.Name = "menuItem_GroupHeader_Separator1";
            resources.ApplyResources(this.menuItem_GroupHeader_Separator1, "menuItem_GroupHeader_Separator1");
            // 
            // menuItem_GroupHeader_SendMail
            // 
            this.menuItem_GroupHeader_SendMail.Name = "menuItem_GroupHeader_SendMail";
            resources.ApplyResources(this.menuItem_GroupHeader_SendMail, "menuItem_GroupHeader_SendMail");
            this.menuItem_GroupHeader_SendMail.Click += new System.EventHandler(this.menuItem_GroupHeader_SendMail_Click);
            // 
            // menuItem_GroupHeader_CreateDistributionList
            // 
            this.menuItem_GroupHeader_CreateDistributionList.Name = "menuItem_GroupHeader_CreateDistributionList";
            resources.ApplyResources(this.menuItem_GroupHeader_CreateDistributionList, "menuItem_GroupHeader_CreateDistributionList");
            this.menuItem_GroupHeader_CreateDistributionList.Click += new System.EventHandler(this.menuItem_GroupHeader_CreateDistributionList_Click);
            // 
            // menuItem_GroupHeader_Separator2
            // 
            this.menuItem_GroupHeader_Separator2.Name = "menuItem_GroupHeader_Separator2";
            resources.ApplyResources(this.menuItem_GroupHeader_Separator2, "menuItem_GroupHeader_Separator2");
            // 
            // menuItem_GroupHeader_Categorize
            // 
            this.menuItem_GroupHeader_Categorize.Name = "menuItem_GroupHeader_Categorize";
            resources.ApplyResources(this.menuItem_GroupHeader_Categorize, "menuItem_GroupHeader_Categorize");
            this.menuItem_GroupHeader_Categorize.UseActiveItems = false;
            // 
            // menuItem_GroupHeader_Separator3
            // 
            this.menuItem_GroupHeader_Separator3.Name = "menuItem_GroupHeader_Separator3";
            resources.ApplyResources(this.menuItem_GroupHeader_Separator3, "menuItem_GroupHeader_Separator3");
            // 
            // menuItem_GroupHeader_SaveAs
            // 
            this.menuItem_GroupHeader_SaveAs.Name = "menuItem_GroupHeader_SaveAs";
            resources.ApplyResources(this.menuItem_GroupHeader_SaveAs, "menuItem_GroupHeader_SaveAs");
            this.menuItem_GroupHeader_SaveAs.Click += new System.EventHandler(this.menuItem_Context_SaveAs_Click);
            // 
            // menuItem_GroupHeader_Delete
            // 
            this.menuItem_GroupHeader_Delete.Name = "menuItem_GroupHeader_Delete";
            resources.ApplyResources(this.menuItem_GroupHeader_Delete, "menuItem_GroupHeader_Delete");
            this.menuItem_GroupHeader_Delete.Click += new System.EventHandler(this.menuItem_Context_Delete_Click);
            // 
            // menuItem_GroupHeader_Separator4
            // 
            this.menuItem_GroupHeader_Separator4.Name = "menuItem_GroupHeader_Separator4";
            resources.ApplyResources(this.menuItem_GroupHeader_Separator4, "menuItem_GroupHeader_Separator4");
            // 
            // menuItem_GroupHeader_MoveToFolder
            // 
            this.menuItem_GroupHeader_MoveToFolder.Name = "menuItem_GroupHeader_MoveToFolder";
            resources.ApplyResources(this.menuItem_GroupHeader_MoveToFolder, "menuItem_GroupHeader_MoveToFolder");
            this.menuItem_GroupHeader_MoveToFolder.Click += new System.EventHandler(this.menuItem_Context_MoveToFolder_Click);
            // 
            // menuItem_GroupHeader_Copy
            // 
            this.menuItem_GroupHeader_Copy.Name = "menuItem_GroupHeader_Copy";
            resources.ApplyResources(this.menuItem_GroupHeader_Copy, "menuItem_GroupHeader_Copy");
            this.menuItem_GroupHeader_Copy.Click += new System.EventHandler(this.menuItem_Context_CopyToFolder_Click);
            // 
            // menuItem_GroupHeader_Separator5
            // 
            this.menuItem_GroupHeader_Separator5.Name = "menuItem_GroupHeader_Separator5";
            resources.ApplyResources(this.menuItem_GroupHeader_Separator5, "menuItem_GroupHeader_Separator5");
            // 
            // menuItem_GroupHeader_PrintSelected
            // 
            this.menuItem_GroupHeader_PrintSelected.Name = "menuItem_GroupHeader_PrintSelected";
            resources.ApplyResources(this.menuItem_GroupHeader_PrintSelected, "menuItem_GroupHeader_PrintSelected");
            this.menuItem_GroupHeader_PrintSelected.Click += new System.EventHandler(this.menuItem_Context_PrintSelected_Click);
            // 
            // menuItem_GroupHeader_Separator6
            // 
            this.menuItem_GroupHeader_Separator6.Name = "menuItem_GroupHeader_Separator6";
            resources.ApplyResources(this.menuItem_GroupHeader_Separator6, "menuItem_GroupHeader_Separator6");
            // 
            // menuItem_GroupHeader_ExportList
            // 
            this.menuItem_GroupHeader_ExportList.AccessibleRole = System.Windows.Forms.AccessibleRole.Default;
            this.menuItem_GroupHeader_ExportList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_GroupHeader_ExportList_ExportToCSV,
            this.menuItem_GroupHeader_ExportList_ExportToHTML});
            this.menuItem_GroupHeader_ExportList.Name = "menuItem_GroupHeader_ExportList";
            resources.ApplyResources(this.menuItem_GroupHeader_ExportList, "menuItem_GroupHeader_ExportList");
            // 
            // menuItem_GroupHeader_ExportList_ExportToCSV
            // 
            this.menuItem_GroupHeader_ExportList_ExportToCSV.Name = "menuItem_GroupHeader_ExportList_ExportToCSV";
            resources.ApplyResources(this.menuItem_GroupHeader_ExportList_ExportToCSV, "menuItem_GroupHeader_ExportList_ExportToCSV");
            this.menuItem_GroupHeader_ExportList_ExportToCSV.Click += new System.EventHandler(this.toolStripGroupMenuItemExportToCSV_Click);
            // 
            // menuItem_GroupHeader_ExportList_ExportToHTML
            // 
            this.menuItem_GroupHeader_ExportList_ExportToHTML.Name = "menuItem_GroupHeader_ExportList_ExportToHTML";
            resources.ApplyResources(this.menuItem_GroupHeader_ExportList_ExportToHTML, "menuItem_GroupHeader_ExportList_ExportToHTML");
            this.menuItem_GroupHeader_ExportList_ExportToHTML.Click += new System.EventHandler(this.toolStripGroupMenuItemExportToHTML_Click);
            // 
            // ControlContacts
            // 
            this.AllowDrop = true;
            this.AutomaticallyResizeColumnsToFit = false;
            resources.ApplyResources(this, "$this");
            this.ContextMenuStrip = this.menuStripContext;
            this.GroupHeaderContextMenuStrip = this.menuStripContextGroupHeader;
            this.Name = "ControlContacts";
            this.NoDataContextMenuStrip = this.menuStripNoDataLocationContext;
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ControlContacts_DragDrop);
            this.menuStripNoDataLocationContext.ResumeLayout(false);
            this.menuStripContext.ResumeLayout(false);
            this.menuStripContextGroupHeader.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Designer container that owns the three context menu strips created in
		/// InitializeComponent, and is disposed with this control.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx2 menuStripNoDataLocationContext;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_NoData_NewContact;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx2 menuStripContext;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Open;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_SaveAs;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Print;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator1;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MoveToFolder;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_CopyToFolder;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Delete;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator4;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ShowAsVCard;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_CommunicationHistory;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_AttachmentHistory;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator5;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_NoData_NewDistributionList;
		private RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize menuItem_Context_Categorize;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_PrintSelected;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx2 menuStripContextGroupHeader;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_SaveAs;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_PrintSelected;
		private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator2;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_MoveToFolder;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_Copy;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_Delete;
		private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator5;
		private RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize menuItem_GroupHeader_Categorize;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_CollapseAll;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_ExpandAll;
		private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator1;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Export;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Export_ExportToCSV;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Export_ExportToHTML;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator8;
		private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator6;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_ExportList;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_ExportList_ExportToCSV;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_ExportList_ExportToHTML;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_SendContact;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_SendMail;
		private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator4;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_SendMail;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_GroupHeader_CreateDistributionList;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_CreateDistributionList;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator2;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator3;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator6;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator7;
		private System.Windows.Forms.ToolStripSeparator menuItem_GroupHeader_Separator3;
		#endregion
	}
}
