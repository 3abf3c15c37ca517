/*
 * Defines how contacts appear in the contact grid of ControlContacts and how edits made in that
 * grid reach the contacts. CreateDataGridColumn turns a column name into a DataGridColumn with its
 * header text, width, edit mode, grouping, and a getter and setter on ContactItem; SetColumnImages
 * then adds images, and GetSortField maps the same names to ContactSort fields for ordering.
 * Edited cell values pass through GetContactStringValue or GetGenderValue, and name and address
 * parts are written by replacing the whole Name or address value. The remaining overrides read
 * parentControl and avatarCache to supply cell avatars, drag data, the detail pane's contact and
 * new rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.QuickActions;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Contact.Query;
using RenriVel.UI.Categories;
using RenriVel.Utils;
using RenriVel.Interop;
using GroupInterval = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridGroupInterval;

namespace RenriVel.UI.Controls.Contact
{
    /// <summary>
    /// Control for contact module.
    /// </summary>
    public partial class ControlContacts : ControlContactsNonGenericParent,
        ICategoryGroupEditable, IControlWithPopup
    {

        /// <summary>
        /// Plays the saved-contact popup animation with the given text. Undo defaults to false and
        /// is passed on unchanged, so callers that only show a confirmation can leave it out. The
        /// control itself draws nothing; contactSavedPopup does the work.
        /// </summary>
        public void RunAnimation(string text, bool undo = false)
        {
            contactSavedPopup.RunAnimation(text, undo);
        }

        /// <summary>
        /// Overload taking a prepared AnimationSetup. The whole setup goes to the same
        /// contactSavedPopup that the text overload uses, so both overloads drive one popup and a
        /// newer call reaches the same instance as an earlier one.
        /// </summary>
        public void RunAnimation(ControlAnimatedPopUp.AnimationSetup setup)
        {
            contactSavedPopup.RunAnimation(setup);
        }

        #region ContactItemBehaviour

        protected partial class ContactItemBehaviour : ItemBehaviour
        {
            /// <summary>
            /// Gives the text of an edited cell value; an empty cell gives an empty string.
            /// </summary>
            private static string GetContactStringValue(object value) => value as string ?? string.Empty;

            /// <summary>
            /// Creates data grid column for specified name.
            /// </summary>
            public override DataGridColumn CreateDataGridColumn(string name)
            {
                // Every case in the switch either assigns result and breaks, returns null at once,
                // or throws. Because of this, result always holds a column when SetColumnImages
                // runs after the switch, and the compiler accepts the read of result there.
                DataGridColumn result;

                // Names are matched exactly and case-sensitively, because a C# switch on strings
                // compares ordinally. A localized header text, or a name with different casing,
                // matches no case and ends in the default branch, which throws.
                switch (name)
                {
                    // The item-type icon column shows only an image, centred both horizontally and
                    // vertically, with a fixed width of IMAGE_COLUMN_SIZE. AllowSelection is false
                    // for it, as for the attachment column. No binding is set here, and
                    // GetSortField sorts this column by ContactSort.Type.
                    case "Icon":
                        result = new DataGridColumn(
                            name, UI_base.Icon, IMAGE_COLUMN_SIZE)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,
                            UseFixedWidth = true,
                            AllowSelection = false,
                        };
                        break;

                    // The details column is 120 wide, is not grouped, and has UseCustomBinding
                    // set. No SetBinding call is made for it in this method, and GetSortField has
                    // no case for it, so it returns null and this column has no sort field of its
                    // own.
                    case DetailColumnName:
                        result = new DataGridColumn(
                            name, Controls_base.Details, 120)
                        {
                            UseGroups = false,
                            UseCustomBinding = true,
                        };
                        break;

                    // The attachment column is image-only, centred, and fixed at 24 wide.
                    // GetSortField sorts it by ContactSort.HasAttachments, and SetColumnImages
                    // gives it both its header image and its row image once the switch has
                    // finished.
                    case AttachmentColumnName:
                        result = new DataGridColumn(
                            name, UI_base.Attachment, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,
                            UseFixedWidth = true,
                            AllowSelection = false
                        };
                        // Grouping splits rows into two buckets. The first interval holds the
                        // value 0 and is labelled as having no attachments; the second holds null
                        // instead of a value and is labelled as having attachments. Writing 0L
                        // makes the literal a long rather than an int.
                        result.GroupIntervals = new List<GroupInterval>()
                        {
                            new GroupInterval(
                                0L, Controls_base.NoAttachments),
                            new GroupInterval(
                                null, Controls_base.WithAtachments)
                        };
                        // ExactValues is used for this column. The date columns use Intervals
                        // instead, and the folder, category and account columns use FromToString.
                        result.GroupTextType = 
                            DataGridGroupTextType.ExactValues;
                        break;

                    // Full name, like Comment and Gender, sets UseCustomBinding and also gets an
                    // explicit getter and setter below. Unlike Prefix, given name, middle name,
                    // surname and suffix, it sets UseGroups to false. It is 120 wide.
                    case FullNameColumnName:
                        result = new DataGridColumn(
                            name, UI_base.FullName, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                            UseCustomBinding = true,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                // Reads DisplayName from the contact's current Name value. Sorting
                                // by this column uses ContactSort.DisplayName, not the text
                                // returned here.
                                return item.Name.DisplayName;
                            },
                            delegate(ContactItem item, object value)
                            {
                                // Name is replaced rather than changed in place. WithDisplayName
                                // returns a new name value, and assigning that value back through
                                // the Name setter is what stores the edit. A null cell value is
                                // stored as string.Empty rather than null.
                                item.Name = item.Name.WithDisplayName(
                                    GetContactStringValue(value));
                            });
                        break;

                    // Prefix, like the given name, middle name, surname and suffix columns after
                    // it, does not set UseGroups, so it keeps whatever default DataGridColumn
                    // gives. It is 70 wide and edited in a synchronous text box.
                    case PrefixColumnName:
                        result = new DataGridColumn(
                            name, UI_base.Prefix, 70)
                        {
                            EditMode = EditModeType.TextBoxSync
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                // Reads Prefix from the current Name; the column sorts by
                                // ContactSort.Prefix.
                                return item.Name.Prefix;
                            },
                            delegate(ContactItem item, object value)
                            {
                                // Uses the same read, copy and assign sequence as the full name.
                                // If the grid hands over a value that is not a string, for example
                                // a boxed int 5, the `as string` in GetContactStringValue gives
                                // null, and an empty prefix is stored.
                                item.Name = item.Name.WithPrefix(
                                    GetContactStringValue(value));
                            });
                        break;

                    // Given name maps to Name.FirstName and sorts by ContactSort.FirstName. Its
                    // case constant is GivenNameColumn, without the ColumnName suffix that most of
                    // the other constants carry. It is 100 wide.
                    case GivenNameColumn:
                        result = new DataGridColumn(
                            name, UI_base.GivenName, 100)
                        {
                            EditMode = EditModeType.TextBoxSync
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Name.FirstName;
                            },
                            delegate(ContactItem item, object value)
                            {
                                // Every name-part setter here reads Name, calls one With method
                                // and assigns the result back. When two edits are applied one
                                // after the other, each starts from the Name left behind by the
                                // previous one.
                                item.Name = item.Name.WithFirstName(
                                    GetContactStringValue(value));
                            });
                        break;

                    // Middle name is 100 wide, like given name and surname, and sorts by
                    // ContactSort.MiddleName.
                    case MiddleNameColumn:
                        result = new DataGridColumn(
                            name, UI_base.MiddleName, 100)
                        {
                            EditMode = EditModeType.TextBoxSync
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Name.MiddleName;
                            },
                            delegate(ContactItem item, object value)
                            {
                                // Writes the edited middle name through WithMiddleName and assigns
                                // the result back to Name.
                                item.Name = item.Name.WithMiddleName(
                                    GetContactStringValue(value));
                            });
                        break;

                    // Surname reads Name.LastName. Its header comes from UI_base.Surname, while
                    // its sort field is ContactSort.LastName.
                    case SurnameColumnName:
                        result = new DataGridColumn(
                            name, UI_base.Surname, 100)
                        {
                            EditMode = EditModeType.TextBoxSync
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Name.LastName;
                            },
                            delegate(ContactItem item, object value)
                            {
                                // Writes the edited surname through WithLastName; a null cell
                                // value stores an empty last name.
                                item.Name = item.Name.WithLastName(
                                    GetContactStringValue(value));
                            });
                        break;

                    // Suffix mirrors Prefix: it is 70 wide, uses text box editing, keeps the
                    // default grouping, and has a setter that goes through WithSuffix.
                    case SuffixColumnName:
                        result = new DataGridColumn(
                            name, UI_base.Suffix, 70)
                        {
                            EditMode = EditModeType.TextBoxSync
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Name.Suffix;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.Name = item.Name.WithSuffix(
                                    GetContactStringValue(value));
                            });
                        break;

                    // File-as is a plain string property on the contact, so its setter assigns it
                    // directly with no copy step. Grouping is turned off, and the column is 120
                    // wide.
                    case FileAsColumnName:
                        result = new DataGridColumn(
                            name, UI_base.FileAs, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.FileAs;
                            },
                            delegate(ContactItem item, object value)
                            {
                                // A null or non-string value becomes an empty FileAs, so this
                                // setter never writes null.
                                item.FileAs = GetContactStringValue(value);
                            });
                        break;

                    // Job title reads and writes ContactItem.Title and sorts by ContactSort.Title.
                    // It is 80 wide and, like Company, keeps the default grouping.
                    case JobTitleColumnName:
                        result = new DataGridColumn(
                            name, UI_base.JobTitle, 80)
                        {
                            EditMode = EditModeType.TextBoxSync
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Title;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.Title = GetContactStringValue(value);
                            });
                        break;

                    // Company writes Organization and sorts by ContactSort.Organization. It is
                    // separate from the Company phone column further down, which writes
                    // CompanyPhone.
                    case CompanyColumnName:
                        result = new DataGridColumn(
                            name, UI_base.Company, 120)
                        {
                            EditMode = EditModeType.TextBoxSync
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Organization;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.Organization = GetContactStringValue(value);
                            });
                        break;

                    // Categories use a custom edit control and custom binding, with no SetBinding
                    // call here. Groups take each value's ToString text, sorting goes through
                    // CommonOperations.LocalizeCategories as the sort field callback, and
                    // GetSortField returns ContactSort.Category. CellSpacing adds 2 pixels on the
                    // left and right and 1 on the top and bottom, in the Left, Top, Right, Bottom
                    // order of Padding.
                    case CATEGORY_COLUMN_NAME:
                        result = new DataGridColumn(
                            name, UI_base.Tag, 60)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            GroupTextType = DataGridGroupTextType.FromToString,
                            SortFieldCallback = CommonOperations.LocalizeCategories,
                            UseGroups = true,
                            UseCustomEditControl = true,
                            CellSpacing = new Padding(2, 1, 2, 1),
                            UseCustomBinding = true,
                        };
                        break;

                    // The phone columns from here through Other phone share one shape: 80 wide,
                    // text box editing, no grouping, and a setter that stores the edited text
                    // directly on the matching ContactItem property.
                    case MobilePhoneColumnName:
                        result = new DataGridColumn(
                            name, UI_base.MobilePhone, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.MobilePhone;
                            },
                            delegate(ContactItem item, object value)
                            {
                                // A non-string edit value, for example a boxed long, is stored as
                                // an empty string, because GetContactStringValue never returns
                                // null.
                                item.MobilePhone = GetContactStringValue(value);
                            });
                        break;

                    // Work phone sorts by ContactSort.WorkPhone. Work phone 2 below has its own
                    // property and its own sort field.
                    case WorkPhoneColumnName:
                        result = new DataGridColumn(
                            name, UI_base.WorkPhone, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.WorkPhone;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.WorkPhone = GetContactStringValue(value);
                            });
                        break;

                    // Second work number, stored in the WorkPhone2 property and sorted by
                    // ContactSort.WorkPhone2.
                    case WorkPhone2ColumnName:
                        result = new DataGridColumn(
                            name, UI_base.WorkPhone2, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.WorkPhone2;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.WorkPhone2 = GetContactStringValue(value);
                            });
                        break;


                    // The fax column reads and writes FaxWork, while its sort field is
                    // ContactSort.Fax. Home fax is a separate column with its own property.
                    case FaxColumnName:
                        result = new DataGridColumn(
                            name, UI_base.Fax, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.FaxWork;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.FaxWork = GetContactStringValue(value);
                            });
                        break;

                    // Car phone is stored in CarPhone and sorted by ContactSort.CarPhone.
                    case CarPhoneColumnName:
                        result = new DataGridColumn(
                            name, UI_base.CarPhone, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.CarPhone;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.CarPhone = GetContactStringValue(value);
                            });
                        break;

                    // Company phone is stored in CompanyPhone. It is separate from the Company
                    // column, which edits Organization.
                    case CompanyPhoneColumnName:
                        result = new DataGridColumn(
                            name, UI_base.CompanyPhone, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.CompanyPhone;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.CompanyPhone = GetContactStringValue(value);
                            });
                        break;

                    // Home phone and Home phone 2 each have their own property and their own sort
                    // field.
                    case HomePhoneColumnName:
                        result = new DataGridColumn(
                            name, UI_base.HomePhone, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.HomePhone;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.HomePhone = GetContactStringValue(value);
                            });
                        break;

                    // Second home number, stored in HomePhone2.
                    case HomePhone2ColumnName:
                        result = new DataGridColumn(
                            name, UI_base.HomePhone2, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.HomePhone2;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.HomePhone2 = GetContactStringValue(value);
                            });
                        break;

                    // Home fax is stored in HomeFax, a different property from the FaxWork used by
                    // the fax column above.
                    case HomeFaxColumnName:
                        result = new DataGridColumn(
                            name, UI_base.HomeFax, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.HomeFax;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.HomeFax = GetContactStringValue(value);
                            });
                        break;

                    // Other phone is the last of the 80-wide phone columns.
                    case OtherPhoneColumnName:
                        result = new DataGridColumn(
                            name, UI_base.OtherPhone, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.OtherPhone;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.OtherPhone = GetContactStringValue(value);
                            });
                        break;

                    // The six email columns map the address and display-as text of the primary,
                    // secondary and tertiary email to the Email1, Email2 and Email3 sort fields.
                    // All six are 100 wide and are not grouped.
                    case EmailColumnName:
                        result = new DataGridColumn(
                            name, UI_base.Email, 100)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.PrimaryEmailAddress;
                            },
                            delegate(ContactItem item, object value)
                            {
                                // The text goes straight to PrimaryEmailAddress; this delegate
                                // performs no format check on it.
                                item.PrimaryEmailAddress = GetContactStringValue(value);
                            });
                        break;

                    // Display-as text for the primary email, sorted by
                    // ContactSort.Email1DisplayAs.
                    case EmailDisplayAsColumnName:
                        result = new DataGridColumn(
                            name, UI_base.EmailDisplayAs, 100)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.PrimaryEmailDisplayAs;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.PrimaryEmailDisplayAs = GetContactStringValue(value);
                            });
                        break;

                    // Email 2 edits SecondaryEmailAddress. Its constant is Email2ColumnName, while
                    // its sort field is ContactSort.Email2Address.
                    case Email2ColumnName:
                        result = new DataGridColumn(
                            name, UI_base.Email2, 100)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.SecondaryEmailAddress;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.SecondaryEmailAddress = GetContactStringValue(value);
                            });
                        break;

                    // Display-as text for the secondary email, stored in SecondaryEmailDisplayAs.
                    case Email2DisplayAsColumnName:
                        result = new DataGridColumn(
                            name, UI_base.Email2DisplayAs, 100)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.SecondaryEmailDisplayAs;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.SecondaryEmailDisplayAs = GetContactStringValue(value);
                            });
                        break;

                    // Email 3 maps to TertiaryEmailAddress and sorts by ContactSort.Email3Address.
                    case Email3ColumnName:
                        result = new DataGridColumn(
                            name, UI_base.Email3, 100)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.TertiaryEmailAddress;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.TertiaryEmailAddress = GetContactStringValue(value);
                            });
                        break;

                    // Display-as text for the tertiary email, sorted by
                    // ContactSort.Email3DisplayAs.
                    case Email3DisplayAsColumnName:
                        result = new DataGridColumn(
                            name, UI_base.Email3DisplayAs, 100)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.TertiaryEmailDisplayAs;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.TertiaryEmailDisplayAs = GetContactStringValue(value);
                            });
                        break;

                    // The three mailing-name columns are matched by literal strings, while the
                    // other address parts use named constants. GetSortField uses the same
                    // literals, so both switches must be changed together if one of these names is
                    // renamed.
                    case "Work Address Mailing Name":
                        result = new DataGridColumn(
                            name, UI_base.WorkAddressMailingName, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                // Reads MailingName from the contact's current WorkAddress value.
                                return item.WorkAddress.MailingName;
                            },
                            delegate(ContactItem item, object value)
                            {
                                // The address is immutable: a changed copy replaces it.
                                item.WorkAddress = item.WorkAddress.With(mailingName: GetContactStringValue(value));
                            });
                        break;

                    // Work street, city, zip, county and country are all 120-wide, ungrouped text
                    // columns. Each writes back by calling WorkAddress.With with a single named
                    // argument.
                    case WorkAddressStreetColumnName:
                        result = new DataGridColumn(
                            name, UI_base.WorkAddressStreet, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.WorkAddress.Street;
                            },
                            delegate(ContactItem item, object value)
                            {
                                // Only street is passed by name to With, and the returned address
                                // is assigned back to WorkAddress in the same statement.
                                item.WorkAddress = item.WorkAddress.With(street: GetContactStringValue(value));
                            });
                        break;

                    // Work city, sorted by ContactSort.WorkAddressCity.
                    case WorkAddressCityColumnName:
                        result = new DataGridColumn(
                            name, UI_base.WorkAddressCity, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.WorkAddress.City;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.WorkAddress = item.WorkAddress.With(city: GetContactStringValue(value));
                            });
                        break;

                    // Zip is a text column, so postal codes containing letters or leading zeros
                    // keep their exact text.
                    case WorkAddressZipColumnName:
                        result = new DataGridColumn(
                            name, UI_base.WorkAddressZip, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.WorkAddress.Zip;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.WorkAddress = item.WorkAddress.With(zip: GetContactStringValue(value));
                            });
                        break;

                    // County and country are separate parts of the address, each with its own sort
                    // field.
                    case WorkAddressCountyColumnName:
                        result = new DataGridColumn(
                            name, UI_base.WorkAddressCounty, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.WorkAddress.County;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.WorkAddress = item.WorkAddress.With(county: GetContactStringValue(value));
                            });
                        break;

                    // Work country, written through With(country:) and sorted by
                    // ContactSort.WorkAddressCountry.
                    case WorkAddressCountryColumnName:
                        result = new DataGridColumn(
                            name, UI_base.WorkAddressCountry, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.WorkAddress.Country;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.WorkAddress = item.WorkAddress.With(country: GetContactStringValue(value));
                            });
                        break;

                    // The home address columns repeat the work address set against HomeAddress and
                    // use the HomeAddress sort fields.
                    case "Home Address Mailing Name":
                        result = new DataGridColumn(
                            name, UI_base.HomeAddressMailingName, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.HomeAddress.MailingName;
                            },
                            delegate(ContactItem item, object value)
                            {
                                // Uses the same copy-and-assign step as the work mailing name,
                                // applied to HomeAddress.
                                item.HomeAddress = item.HomeAddress.With(mailingName: GetContactStringValue(value));
                            });
                        break;

                    // Home street, written through HomeAddress.With(street:).
                    case HomeAddressStreetColumnName:
                        result = new DataGridColumn(
                            name, UI_base.HomeAddressStreet, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.HomeAddress.Street;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.HomeAddress = item.HomeAddress.With(street: GetContactStringValue(value));
                            });
                        break;

                    // Home city, sorted by ContactSort.HomeAddressCity.
                    case HomeAddressCityColumnName:
                        result = new DataGridColumn(
                            name, UI_base.HomeAddressCity, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.HomeAddress.City;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.HomeAddress = item.HomeAddress.With(city: GetContactStringValue(value));
                            });
                        break;

                    // Home zip, kept as text like the work zip.
                    case HomeAddressZipColumnName:
                        result = new DataGridColumn(
                            name, UI_base.HomeAddressZip, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.HomeAddress.Zip;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.HomeAddress = item.HomeAddress.With(zip: GetContactStringValue(value));
                            });
                        break;

                    // Home county, written through With(county:).
                    case HomeAddressCountyColumnName:
                        result = new DataGridColumn(
                            name, UI_base.HomeAddressCounty, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.HomeAddress.County;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.HomeAddress = item.HomeAddress.With(county: GetContactStringValue(value));
                            });
                        break;

                    // Home country, the last home address part.
                    case HomeAddressCountryColumnName:
                        result = new DataGridColumn(
                            name, UI_base.HomeAddressCountry, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.HomeAddress.Country;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.HomeAddress = item.HomeAddress.With(country: GetContactStringValue(value));
                            });
                        break;

                    // The other-address columns repeat the same set once more, this time against
                    // OtherAddress.
                    case "Other Address Mailing Name":
                        result = new DataGridColumn(
                            name, UI_base.OtherAddressMailingName, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.OtherAddress.MailingName;
                            },
                            delegate(ContactItem item, object value)
                            {
                                // The edited mailing name replaces OtherAddress with the copy
                                // returned by With; null becomes empty text.
                                item.OtherAddress = item.OtherAddress.With(mailingName: GetContactStringValue(value));
                            });
                        break;

                    // Other street, sorted by ContactSort.OtherAddressStreet.
                    case OtherAddressStreetColumnName:
                        result = new DataGridColumn(
                            name, UI_base.OtherAddressStreet, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.OtherAddress.Street;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.OtherAddress = item.OtherAddress.With(street: GetContactStringValue(value));
                            });
                        break;

                    // Other city, written through OtherAddress.With(city:).
                    case OtherAddressCityColumnName:
                        result = new DataGridColumn(
                            name, UI_base.OtherAddressCity, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.OtherAddress.City;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.OtherAddress = item.OtherAddress.With(city: GetContactStringValue(value));
                            });
                        break;

                    // Other zip, stored as text.
                    case OtherAddressZipColumnName:
                        result = new DataGridColumn(
                            name, UI_base.OtherAddressZip, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.OtherAddress.Zip;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.OtherAddress = item.OtherAddress.With(zip: GetContactStringValue(value));
                            });
                        break;

                    // Other county, with its own sort field.
                    case OtherAddressCountyColumnName:
                        result = new DataGridColumn(
                            name, UI_base.OtherAddressCounty, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.OtherAddress.County;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.OtherAddress = item.OtherAddress.With(county: GetContactStringValue(value));
                            });
                        break;

                    // Other country, the last address column.
                    case OtherAddressCountryColumnName:
                        result = new DataGridColumn(
                            name, UI_base.OtherAddressCountry, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.OtherAddress.Country;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.OtherAddress = item.OtherAddress.With(country: GetContactStringValue(value));
                            });
                        break;

                    // IM columns use the column name itself as header text instead of a UI_base
                    // resource; only Other IM below takes a UI_base header. Each IM column is 80
                    // wide and not grouped.
                    case IMAIMColumnName:
                        result = new DataGridColumn(
                            name, name, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.AIM;
                            },
                            delegate(ContactItem item, object value)
                            {
                                // Stores the edited handle in the AIM property; a null value
                                // becomes empty text.
                                item.AIM = GetContactStringValue(value);
                            });
                        break;

                    // Gadu-Gadu handle, stored in GaduGadu.
                    case IMGaduGaduColumnName:
                        result = new DataGridColumn(
                            name, name, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.GaduGadu;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.GaduGadu = GetContactStringValue(value);
                            });
                        break;

                    // Google Talk handle, stored in GoogleTalk.
                    case IMGoogleTalkColumnName:
                        result = new DataGridColumn(
                            name, name, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.GoogleTalk;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.GoogleTalk = GetContactStringValue(value);
                            });
                        break;

                    // ICQ produces no column: the method returns null here without reaching
                    // SetColumnImages, so callers receive null for this name.
                    case "ICQ":
                        return null;

                    // IRC handle, stored in IRC and sorted by ContactSort.IRC.
                    case IMIRCColumnName:
                        result = new DataGridColumn(
                            name, name, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.IRC;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.IRC = GetContactStringValue(value);
                            });
                        break;

                    // Jabber handle, stored in Jabber.
                    case IMJabberColumnName:
                        result = new DataGridColumn(
                            name, name, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Jabber;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.Jabber = GetContactStringValue(value);
                            });
                        break;

                    // MSN handle, stored in MSN.
                    case IMMSNColumnName:
                        result = new DataGridColumn(
                            name, name, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.MSN;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.MSN = GetContactStringValue(value);
                            });
                        break;

                    // Skype handle, stored in Skype.
                    case IMSkypeColumnName:
                        result = new DataGridColumn(
                            name, name, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Skype;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.Skype = GetContactStringValue(value);
                            });
                        break;

                    // Yahoo handle, stored in Yahoo.
                    case IMYahooColumnName:
                        result = new DataGridColumn(
                            name, name, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Yahoo;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.Yahoo = GetContactStringValue(value);
                            });
                        break;

                    // Other IM is the only IM column whose header comes from UI_base.
                    case IMOtherIMColumnName:
                        result = new DataGridColumn(
                            name, UI_base.OtherIM, 80)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.OtherIM;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.OtherIM = GetContactStringValue(value);
                            });
                        break;

                    // Comment is 120 wide, has custom binding switched on, and also gets an
                    // explicit getter and setter. It is not grouped.
                    case CommentColumnName:
                        result = new DataGridColumn(
                            name, UI_base.Comment, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                            UseCustomBinding = true,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Comment;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.Comment = GetContactStringValue(value);
                            });
                        break;

                    // Languages ends up ReadOnly through the assignment after the initializer.
                    case "Languages":
                        result = new DataGridColumn(
                            name, UI_base.Languages, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false
                        };
                        // This assignment overrides the TextBoxSync value set in the initializer.
                        result.EditMode = EditModeType.ReadOnly;
                        // The setter passed is null, so the grid only displays Languages and never
                        // writes it.
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Languages;
                            },
                            null);
                        break;

                    // The assistant, manager, referral and family columns are 120-wide, ungrouped
                    // text columns matched by literal names, which must agree with the literals in
                    // GetSortField.
                    case "Assistant's Name":
                        result = new DataGridColumn(
                            name, UI_base.AssistantsName, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.AssistantsName;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.AssistantsName = GetContactStringValue(value);
                            });
                        break;

                    // Assistant's phone, stored in AssistantsPhone.
                    case "Assistant's Phone":
                        result = new DataGridColumn(
                            name, UI_base.AssistantsPhone, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.AssistantsPhone;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.AssistantsPhone = GetContactStringValue(value);
                            });
                        break;

                    // Manager's name, stored in ManagersName.
                    case "Manager's Name":
                        result = new DataGridColumn(
                            name, UI_base.ManagersName, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.ManagersName;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.ManagersName = GetContactStringValue(value);
                            });
                        break;

                    // Manager's phone, stored in ManagersPhone.
                    case "Manager's Phone":
                        result = new DataGridColumn(
                            name, UI_base.ManagersPhone, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.ManagersPhone;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.ManagersPhone = GetContactStringValue(value);
                            });
                        break;

                    // Referred-by text, stored in ReferredBy.
                    case "Referred By":
                        result = new DataGridColumn(
                            name, UI_base.ReferredBy, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.ReferredBy;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.ReferredBy = GetContactStringValue(value);
                            });
                        break;

                    // Spouse is plain text, stored in Spouse.
                    case "Spouse":
                        result = new DataGridColumn(
                            name, UI_base.Spouse, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Spouse;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.Spouse = GetContactStringValue(value);
                            });
                        break;

                    // Children is a single text value, stored in Children.
                    case "Children":
                        result = new DataGridColumn(
                            name, UI_base.Children, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Children;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.Children = GetContactStringValue(value);
                            });
                        break;

                    // Birthday shows dates with the "d" standard format, which is the short date
                    // pattern of the current culture.
                    case "Birthday":
                        result = new DataGridColumn(
                            name, UI_base.Birthday, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                            DateTimeFormat = "d"
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Birthday;
                            },
                            delegate(ContactItem item, object value)
                            {
                                // A null value, or any value that is not a DateTime, becomes
                                // default(DateTime), which is DateTime.MinValue. The old date is
                                // therefore replaced, not kept.
                                item.Birthday = (value as DateTime?).GetValueOrDefault();
                            });
                        break;

                    // Anniversary is set up like Birthday, but its sort field is the plain
                    // ContactSort.Anniversary rather than one built from today's date.
                    case "Anniversary":
                        result = new DataGridColumn(
                            name, UI_base.Anniversary, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                            DateTimeFormat = "d"
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Anniversary;
                            },
                            delegate(ContactItem item, object value)
                            {
                                // The same DateTime handling as Birthday applies: a non-DateTime
                                // value stores DateTime.MinValue.
                                item.Anniversary = (value as DateTime?).GetValueOrDefault();
                            });
                        break;

                    // Hobbies, stored as plain text.
                    case HobbiesColumnName:
                        result = new DataGridColumn(
                            name, UI_base.Hobbies, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Hobbies;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.Hobbies = GetContactStringValue(value);
                            });
                        break;

                    // Department, a 120-wide, ungrouped text column.
                    case DepartmentColumnName:
                        result = new DataGridColumn(
                            name, UI_base.Department, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Department;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.Department = GetContactStringValue(value);
                            });
                        break;

                    // Profession and Office leave grouping at the default, unlike most of the
                    // 120-wide text columns.
                    case ProfessionColumnName:
                        result = new DataGridColumn(
                            name, UI_base.Profession, 120)
                        {
                            EditMode = EditModeType.TextBoxSync
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Profession;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.Profession = GetContactStringValue(value);
                            });
                        break;

                    // Office, stored in Office and sorted by ContactSort.Office.
                    case OfficeColumnName:
                        result = new DataGridColumn(
                            name, UI_base.Office, 120)
                        {
                            EditMode = EditModeType.TextBoxSync
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Office;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.Office = GetContactStringValue(value);
                            });
                        break;

                    // Bank account is plain text; this delegate does no formatting or checking on
                    // it.
                    case "Bank Account":
                        result = new DataGridColumn(
                            name, UI_base.BankAccount, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.BankAccount;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.BankAccount = GetContactStringValue(value);
                            });
                        break;

                    // Salutation and nickname live on Name like the other name parts, and are
                    // written through WithSalutation and WithNickName.
                    case "Salutation":
                        result = new DataGridColumn(
                            name, UI_base.Salutation, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Name.Salutation;
                            },
                            delegate(ContactItem item, object value)
                            {
                                // The new salutation goes into a copy of Name, which is then
                                // assigned back.
                                item.Name = item.Name.WithSalutation(GetContactStringValue(value));
                            });
                        break;

                    // Nickname reads Name.NickName and sorts by ContactSort.NickName.
                    case NicknameColumnName:
                        result = new DataGridColumn(
                            name, UI_base.Nickname, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Name.NickName;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.Name = item.Name.WithNickName(GetContactStringValue(value));
                            });
                        break;

                    // Gender uses a master-detail editor. masterDetailColumnsInfo holds one
                    // 200-wide column that lists each UIGender by its Caption.
                    case "Gender":
                        List<DataGridColumn> masterDetailColumnsInfo = 
                            new List<DataGridColumn>();
                        DataGridColumn gColumn = 
                            new DataGridColumn("Gender", 200);
                        // The caption getter has a null setter, so the entries in the choice list
                        // cannot be edited.
                        gColumn.SetBinding<UIGender>(
                            delegate(UIGender item)
                            {
                                return item.Caption;
                            },
                            null);
                        masterDetailColumnsInfo.Add(gColumn);

                        // The gender cell itself is 120 wide, not grouped, and has custom binding.
                        result = new DataGridColumn(
                            name, UI_base.Gender, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                            UseCustomBinding = true,
                        };
                        // EditMode is assigned TextBoxSync again after the initializer, which
                        // leaves the gender cell editable through the master-detail list.
                        result.EditMode = EditModeType.TextBoxSync;
                        // Both strings are property names on UIGender: a chosen row gives its
                        // Gender, and a contact shows the Caption of its Gender (Male and Female
                        // have their own captions; any other value is Unspecified).
                        result.SetMasterDetailMode(masterDetailColumnsInfo, "Gender", "Caption");
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Gender;
                            },
                            delegate(ContactItem item, object value)
                            {
                                // For example, a typed string is neither a UIGender nor a Gender,
                                // so Gender.Unknown is stored.
                                item.Gender = GetGenderValue(value);
                            });
                        break;

                    // Web page, Web page 2 and Web page 3 each map to their own property and sort
                    // field.
                    case "Web page":
                        result = new DataGridColumn(
                            name, UI_base.WebPage, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.WebPage;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.WebPage = GetContactStringValue(value);
                            });
                        break;

                    case "Web page 2":
                        result = new DataGridColumn(
                            name, UI_base.WebPage2, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.WebPage2;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.WebPage2 = GetContactStringValue(value);
                            });
                        break;

                    case "Web page 3":
                        result = new DataGridColumn(
                            name, UI_base.WebPage3, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.WebPage3;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.WebPage3 = GetContactStringValue(value);
                            });
                        break;

                    // The free/busy and calendar URIs are stored as plain text; no URI parsing
                    // happens in these setters.
                    case "Freebusy URL":
                        result = new DataGridColumn(
                            name, UI_base.FreebusyURL, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.FreeBusyURL;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.FreeBusyURL = GetContactStringValue(value);
                            });
                        break;

                    case "Calendar URI":
                        result = new DataGridColumn(
                            name, UI_base.CalendarURI, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.CalendarURI;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.CalendarURI = GetContactStringValue(value);
                            });
                        break;

                    case "Calendar Request URI":
                        result = new DataGridColumn(
                            name, UI_base.CalendarRequestURI, 120)
                        {
                            EditMode = EditModeType.TextBoxSync,
                            UseGroups = false,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.CalendarRequestURI;
                            },
                            delegate(ContactItem item, object value)
                            {
                                item.CalendarRequestURI = GetContactStringValue(value);
                            });
                        break;

                    // Created shows values in the "g" general short date and time format. It is
                    // read-only with no setter, and its groups come from
                    // GetGroupIntervalsForUniversalDate, with Intervals as the group text type.
                    case "Created":
                        result = new DataGridColumn(
                            name, UI_base.Created, 120)
                        {
                            DateTimeFormat = "g",
                            EditMode = EditModeType.ReadOnly,
                            GroupIntervalsGenerator =
                                DataGridGroup.GetGroupIntervalsForUniversalDate,
                            GroupTextType = 
                                DataGridGroupTextType.Intervals,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Created;
                            },
                            null);
                        break;

                    // Updated is configured the same way as Created.
                    case "Updated":
                        result = new DataGridColumn(
                            name, UI_base.Updated, 120)
                        {
                            DateTimeFormat = "g",
                            EditMode = EditModeType.ReadOnly,
                            GroupIntervalsGenerator =
                                DataGridGroup.GetGroupIntervalsForUniversalDate,
                            GroupTextType =
                                DataGridGroupTextType.Intervals,
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                return item.Updated;
                            },
                            null);
                        break;

                    // Folder shows the folder's DisplayName. A contact with no folder gives a null
                    // cell through the ?. operator, and groups use the ToString text of each
                    // value.
                    case "Folder":
                        result = new DataGridColumn(
                            name, UI_base.Folder, 150)
                        {
                            GroupTextType =
                                DataGridGroupTextType.FromToString
                        };
                        result.SetBinding<ContactItem>(
                            delegate(ContactItem item)
                            {
                                // The setter is null and no EditMode is set here.
                                return item.Folder?.DisplayName;
                            },
                            null);
                        break;

                    // AccountName is read-only and grouped by ToString text; no binding is set on
                    // it in this method.
                    case "AccountName":
                        result = new DataGridColumn(
                            name, UI_base.AccountName, 90)
                        {
                            EditMode = EditModeType.ReadOnly,
                            GroupTextType =
                                DataGridGroupTextType.FromToString,
                        };
                        break;

                    // The account column shows images only, with UseBindingImages switched on.
                    // GetCellImage supplies the avatar for this column name, and the column is
                    // fixed at 24 wide.
                    case AccountColumnName:
                        result = new DataGridColumn(
                            name, UI_base.AccountIcon, 24)
                        {
                            GroupTextType =
                                DataGridGroupTextType.FromToString,
                            EditMode = EditModeType.ReadOnly,
                            UseFixedWidth = true,
                            DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
                            UseBindingImages = true,
                            ContentVerticalAlign =
                                VerticalAlignment.Center,
                        };
                        break;

                    default:
                        // An unknown name throws, with the name passed as the exception's
                        // parameter name. For example, "Web Page" with a capital P ends up here,
                        // because matching is exact.
                        throw new ArgumentOutOfRangeException(name);
                }

                // Runs for every column created above, but it changes only the attachment column.
                SetColumnImages(result);

                return result;
            }

            /// <summary>
            /// The sort of each column; a column without one (Detail, the account columns) gives
            /// null, which leaves the order to the default.
            /// </summary>
            public override Storage.Query.SortField GetSortField(string columnName)
            {
                // Uses the same names as CreateDataGridColumn. A new column needs a case in both
                // switches; without one here, it gets null.
                switch (columnName)
                {
                    // The icon column sorts by item type.
                    case "Icon": return ContactSort.Type;
                    case AttachmentColumnName: return ContactSort.HasAttachments;
                    case FullNameColumnName: return ContactSort.DisplayName;
                    case PrefixColumnName: return ContactSort.Prefix;
                    case GivenNameColumn: return ContactSort.FirstName;
                    case MiddleNameColumn: return ContactSort.MiddleName;
                    case SurnameColumnName: return ContactSort.LastName;
                    case SuffixColumnName: return ContactSort.Suffix;
                    case FileAsColumnName: return ContactSort.FileAs;
                    case JobTitleColumnName: return ContactSort.Title;
                    case CompanyColumnName: return ContactSort.Organization;
                    case NicknameColumnName: return ContactSort.NickName;
                    case MobilePhoneColumnName: return ContactSort.MobilePhone;
                    case WorkPhoneColumnName: return ContactSort.WorkPhone;
                    case WorkPhone2ColumnName: return ContactSort.WorkPhone2;
                    case FaxColumnName: return ContactSort.Fax;
                    case CarPhoneColumnName: return ContactSort.CarPhone;
                    case CompanyPhoneColumnName: return ContactSort.CompanyPhone;
                    case HomePhoneColumnName: return ContactSort.HomePhone;
                    case HomePhone2ColumnName: return ContactSort.HomePhone2;
                    case HomeFaxColumnName: return ContactSort.HomeFax;
                    case OtherPhoneColumnName: return ContactSort.OtherPhone;
                    case EmailColumnName: return ContactSort.Email1Address;
                    case EmailDisplayAsColumnName: return ContactSort.Email1DisplayAs;
                    case Email2ColumnName: return ContactSort.Email2Address;
                    case Email2DisplayAsColumnName: return ContactSort.Email2DisplayAs;
                    case Email3ColumnName: return ContactSort.Email3Address;
                    case Email3DisplayAsColumnName: return ContactSort.Email3DisplayAs;
                    // The mailing-name literals here must match the ones in CreateDataGridColumn
                    // exactly.
                    case "Work Address Mailing Name": return ContactSort.WorkAddressMailingName;
                    case WorkAddressStreetColumnName: return ContactSort.WorkAddressStreet;
                    case WorkAddressCityColumnName: return ContactSort.WorkAddressCity;
                    case WorkAddressZipColumnName: return ContactSort.WorkAddressZip;
                    case WorkAddressCountyColumnName: return ContactSort.WorkAddressCounty;
                    case WorkAddressCountryColumnName: return ContactSort.WorkAddressCountry;
                    case "Home Address Mailing Name": return ContactSort.HomeAddressMailingName;
                    case HomeAddressStreetColumnName: return ContactSort.HomeAddressStreet;
                    case HomeAddressCityColumnName: return ContactSort.HomeAddressCity;
                    case HomeAddressZipColumnName: return ContactSort.HomeAddressZip;
                    case HomeAddressCountyColumnName: return ContactSort.HomeAddressCounty;
                    case HomeAddressCountryColumnName: return ContactSort.HomeAddressCountry;
                    case "Other Address Mailing Name": return ContactSort.OtherAddressMailingName;
                    case OtherAddressStreetColumnName: return ContactSort.OtherAddressStreet;
                    case OtherAddressCityColumnName: return ContactSort.OtherAddressCity;
                    case OtherAddressZipColumnName: return ContactSort.OtherAddressZip;
                    case OtherAddressCountyColumnName: return ContactSort.OtherAddressCounty;
                    case OtherAddressCountryColumnName: return ContactSort.OtherAddressCountry;
                    case IMAIMColumnName: return ContactSort.AIM;
                    case IMGaduGaduColumnName: return ContactSort.GaduGadu;
                    case IMGoogleTalkColumnName: return ContactSort.GoogleTalk;
                    case "ICQ": return ContactSort.ICQ;
                    case IMIRCColumnName: return ContactSort.IRC;
                    case IMJabberColumnName: return ContactSort.Jabber;
                    case IMMSNColumnName: return ContactSort.MSN;
                    case IMSkypeColumnName: return ContactSort.Skype;
                    case IMYahooColumnName: return ContactSort.Yahoo;
                    case IMOtherIMColumnName: return ContactSort.OtherIM;
                    case CommentColumnName: return ContactSort.Comment;
                    case "Languages": return ContactSort.Languages;
                    case "Assistant's Name": return ContactSort.AssistantsName;
                    case "Assistant's Phone": return ContactSort.AssistantsPhone;
                    case "Manager's Name": return ContactSort.ManagersName;
                    case "Manager's Phone": return ContactSort.ManagersPhone;
                    case "Referred By": return ContactSort.ReferredBy;
                    case "Spouse": return ContactSort.Spouse;
                    case "Children": return ContactSort.Children;
                    // Birthday's sort field is built from DateTime.Today at the moment of the
                    // call, so the result depends on the day. No other case depends on the date.
                    case "Birthday": return ContactSort.GetBirthdaySortfield(DateTime.Today);
                    case "Anniversary": return ContactSort.Anniversary;
                    case HobbiesColumnName: return ContactSort.Hobbies;
                    case DepartmentColumnName: return ContactSort.Department;
                    case ProfessionColumnName: return ContactSort.Profession;
                    case OfficeColumnName: return ContactSort.Office;
                    case "Bank Account": return ContactSort.BankAccount;
                    case "Salutation": return ContactSort.Salutation;
                    case "Gender": return ContactSort.Gender;
                    case "Web page": return ContactSort.WebPage;
                    case "Web page 2": return ContactSort.WebPage2;
                    case "Web page 3": return ContactSort.WebPage3;
                    case "Freebusy URL": return ContactSort.FreeBusyURL;
                    case "Calendar URI": return ContactSort.CalendarURI;
                    case "Calendar Request URI": return ContactSort.CalendarRequestURI;
                    case "Created": return ContactSort.Created;
                    case "Updated": return ContactSort.Updated;
                    case "Folder": return ContactSort.Folder;
                    // Category sort field. The column also has LocalizeCategories set as its
                    // SortFieldCallback.
                    case CATEGORY_COLUMN_NAME: return ContactSort.Category;
                    // null! only silences the nullable warning. The method does return null for
                    // Detail, AccountName, the account icon column and any unknown name.
                    default: return null!;
                }
            }

            /// <summary>The account column shows the avatar of the contact's account; no other column has a cell image.</summary>
            public override Image GetCellImage(int rowIndex, DataGridColumn column, ContactItem contact)
            {
                // The avatar size passed is 16×16 run through ScaleUtils.Scale with parentControl,
                // and the same size expression is used for the attachment images.
                if (column.Name == AccountColumnName)
                    return DesktopAccountUtils.GetAccountAvatar(contact, RenriVel.Common.UI.ScaleUtils.Scale(parentControl, new Size(16, 16)))!;
                // Every other column gets null; the ! only suppresses the nullable warning.
                return null!;
            }

            /// <summary>Contacts use one font for every row.</summary>
            public override string GetFontSelectionBindingProperty()
            {
                return string.Empty;
            }

            public override RenriVel.UI.DataObjects.BaseDataObject GetDataObject(IEnumerable<ContactItem> items)
            {
                // The data object takes the items and a folder: parentControl.Folder when it is a
                // Folder, otherwise FolderNew, which may itself be null.
                return RenriVel.UI.DataObjects.ContactDataObject.Create(items, parentControl.Folder as Folder ?? parentControl.FolderNew);
            }

            /// <summary>
            /// Selection changes push the current contact into the bound detail pane; nothing is
            /// done while no pane is bound.
            /// </summary>
            protected override void UpdateSelectedItem()
            {
                if (parentControl.BoundContactDetail != null)
                {
                    // The pane receives CurrentItem as it is; no filtering or copy is done here.
                    parentControl.BoundContactDetail.Contact = parentControl.CurrentItem;
                }
            }

            /// <summary>Drops the cached avatars of the contact.</summary>
            public void RemoveCachedAvatar(ContactItem contact)
            {
                // The call with a null address comes first, and then one call per email address
                // follows. If avatarCache is null, the ?. calls do nothing, but contact.Emails is
                // still walked.
                avatarCache?.RemoveFromCache(contact, null);
                foreach (var email in contact.Emails)
                {
                    avatarCache?.RemoveFromCache(contact, email.Email.Address);
                }
            }

            /// <summary>A blank contact for the add-item row.</summary>
            public override object OnNeedItemToAdd()
            {
                // A fresh ContactItem is created on every call. It is stored nowhere until
                // OnAddingNewItem puts it into FolderNew.
                return new ContactItem();
            }

            /// <summary>
            /// Without FolderNew the new item is returned but stored in no folder (the add-item row
            /// shows only when FolderNew is set).
            /// </summary>
            public override object OnAddingNewItem(object itemToAdd)
            {
                // When FolderNew is null, the item is added to no folder and is still returned.
                if (parentControl.FolderNew != null)
                {
                    // The cast throws InvalidCastException if anything other than a ContactItem is
                    // passed in.
                    parentControl.FolderNew.ContactItems.Add((ContactItem)itemToAdd);
                }

                return itemToAdd;
            }

            /// <summary>
            /// The edited gender arrives from the master-detail editor as the chosen UIGender or as
            /// the Gender itself; anything else is Unspecified.
            /// </summary>
            private static Gender GetGenderValue(object value) => value switch
            {
                UIGender uiGender => uiGender.Gender,
                Gender gender => gender,
                _ => Gender.Unknown,
            };

            /// <summary>
            /// Only the Attachment column has images: the header image and the image of the rows
            /// bound to HasAttachments, both 16×16 scaled to the control.
            /// </summary>
            private void SetColumnImages(DataGridColumn column)
            {
                // Compares against AttachmentColumnName, the same constant used by the attachment
                // case, so a name not shown there gets no images.
                if (column.Name == AttachmentColumnName)
                {
                    // The header image is the gray attachment icon, chosen for the scaled 16×16
                    // size and cast to Bitmap.
                    column.Image = (Bitmap)MultiResImageResources.AttachmentGray.GetSuitableImageForSize(RenriVel.Common.UI.ScaleUtils.Scale(parentControl, new Size(16, 16)));
                    // The HasAttachments binding image comes from a second GetSuitableImageForSize
                    // call with the same size.
                    column.SetBindingImage("HasAttachments", (Bitmap)MultiResImageResources.AttachmentGray.GetSuitableImageForSize(RenriVel.Common.UI.ScaleUtils.Scale(parentControl, new Size(16, 16))));
                }
            }

        }

        #endregion



    }

}
