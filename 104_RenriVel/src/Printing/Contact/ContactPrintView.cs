/*
 * Provides the shared base for contact print views. SortBy re-sorts Values in place, and getGroup
 * derives the matching group label for each contact. The default ComposePrintMessage writes one
 * table per contact, made of rows from PrintFieldNameWithValue plus an optional embedded avatar.
 * Subclasses can override the composition and reuse the sorting, grouping and row helpers.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Contact;
using RenriVel.HtmlConversion;
using RenriVel.UI;
using RenriVel.UI.Contacts;
using RenriVel.Utils;
using RenriVel.Utils.Buffers;
using RenriVel.Utils.Text;
using System.IO;
using System.Text;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Printing.Contact
{
	/// <summary>
	/// The printview for contacts.
	/// </summary>
	public abstract class ContactPrintView : BrowserPrintView<IContact>
	{
		/// <summary>
		/// Margin between printed items
		/// </summary>
		protected const int ITEM_MARGIN = 3;
		/// <summary>
		/// Padding between the printed items and their borders in layout for each item.
		/// </summary>
		protected const int INNER_PADDING = 15;
		/// <summary>
		/// Padding between the outer layout parts and their borders in contact views.
		/// </summary>
		protected const int OUTER_PADDING = 5;

		/// <summary>
		/// Width and height in pixels of the square avatar image.
		/// </summary>
		private const int AVATAR_SIZE = 64;

		/// <summary>
		/// Assigning this field directly does not sort; only the SortBy setter reorders Values.
		/// </summary>
		protected SortParameter sortParam = SortParameter.FiledAs;

		protected Brush blackBrush = Brushes.Black;

		public ContactPrintView()
		{
				
		}

		public ContactPrintView(List<IContact> values) : base(values)
		{
				
		}

		/// <summary>
		/// Sorts the contacts by the given parameter
		/// </summary>
		public override SortParameter SortBy
		{
			get => sortParam;
			// Sorts only at assignment time, so Values has to be in place before SortBy is set,
			// and later changes to Values stay unsorted. For company, department, office and
			// profession, the list is sorted by name and then by that field, and the final sort
			// keeps equal field values adjacent for the group labels.
			set
			{
				sortParam = value;
				switch (value)
				{ 
					case SortParameter.FiledAs:
						ContactSorting.SortByFileAs(Values);
						break;
					case SortParameter.Name:
						ContactSorting.SortByName(Values);
						break;
					case SortParameter.Company:
						ContactSorting.SortByName(Values);
						ContactSorting.SortByCompany(Values);
						break;
					case SortParameter.Department:
						ContactSorting.SortByName(Values);
						ContactSorting.SortByDepartment(Values);
						break;
					case SortParameter.Office:
						ContactSorting.SortByName(Values);
						ContactSorting.SortByOffice(Values);
						break;
					case SortParameter.Profession:
						ContactSorting.SortByName(Values);
						ContactSorting.SortByProfession(Values);
						break;
				}
			}
		}

		/// <summary>
		/// Gets the actual group name (e.g. parameter specified group)
		/// </summary>
		/// <param name="contact">A contact</param>
		protected string getGroup(IContact contact)
		{
			// Returns an empty string for an unlisted sort mode or an empty FileAs or DisplayName.
			// In letter modes it gives one uppercase letter, for example FileAs "lee, ann" gives
			// "L", and in field modes it gives the whole field text.
			var sig = string.Empty;
			switch (sortParam)
			{
				case SortParameter.FiledAs:
					if (!string.IsNullOrEmpty(contact.FileAs))
						sig = contact.FileAs.GetFirstLetter().ToUpper();
					break;
				case SortParameter.Name:
					if (!string.IsNullOrEmpty(contact.Name.DisplayName))
						sig = contact.Name.DisplayName.GetFirstLetter().ToUpper();
					break;
				case SortParameter.Company:
					sig = contact.Organization;
					break;
				case SortParameter.Department:
					sig = contact.Department;
					break;
				case SortParameter.Office:
					sig = contact.Office;
					break;
				case SortParameter.Profession:
					sig = contact.Profession;
					break;
			}

			return sig;
		}

		/// <summary>
		/// Contacts shouldn't have links
		/// </summary>
		public override bool NoLinks()
		{
			return true;
		}

		public override bool PlainText()
		{
			return false;
		}

		/// <summary>
		/// Each contact as a table of its fields, its picture first, one after another.
		/// </summary>
		public override void ComposePrintMessage(StreamWriter bodyWriter, StreamWriter styleWriter)
		{
			// With the constants this yields "margin-bottom: 3px" on each contact table and
			// "padding-right: 15px" on the field-name cells.
			styleWriter.Write("table.contact { width: 100%; margin-bottom: " + ITEM_MARGIN + "px; } td.fieldName { font-weight: bold; width: 30%; vertical-align: top; padding-right: " + INNER_PADDING + "px; }");

			foreach (IContact contact in Values)
			{
				bodyWriter.Write("<table class=\"contact\">");
				WriteAvatarHTML(contact, bodyWriter);
				// Blank or null values yield no row, so missing fields simply vanish from the
				// table.
				PrintFieldNameWithValue(bodyWriter, "Name", contact.Name?.DisplayName);
				PrintFieldNameWithValue(bodyWriter, "File as", contact.FileAs);
				PrintFieldNameWithValue(bodyWriter, "Company", contact.Organization);
				PrintFieldNameWithValue(bodyWriter, "Department", contact.Department);
				PrintFieldNameWithValue(bodyWriter, "Office", contact.Office);
				PrintFieldNameWithValue(bodyWriter, "Job title", contact.Title);
				PrintFieldNameWithValue(bodyWriter, "Profession", contact.Profession);
				foreach (var email in contact.Emails)
					PrintFieldNameWithValue(bodyWriter, Resources.Printing_base.Email, email.Email?.Address);
				foreach (var telephone in contact.Telephones)
					PrintFieldNameWithValue(bodyWriter, CommonOperations.GetPhoneTypeNameFromPurpose(telephone.Purpose), telephone.Telephone);
				foreach (var address in contact.Addresses)
					PrintFieldNameWithValue(bodyWriter, CommonOperations.GetAddressTypeNameFromPurpose(address.Purpose), address.ToString(true));
				// DateTime.MinValue marks an unset birthday, which is therefore left out.
				if (contact.Birthday != DateTime.MinValue)
					PrintFieldNameWithValue(bodyWriter, Resources.Contact_base.Birthday, contact.Birthday.ToShortDateString());
				PrintFieldNameWithValue(bodyWriter, "Notes", contact.Description);
				bodyWriter.WriteLine("</table>");
			}
		}

		protected void WriteAvatarHTML(IContact contactItem, StreamWriter bodyWriter)
		{
			if (contactItem.Avatar != null)
			{
				UIAvatar avatar = UIAvatar.FromContactAvatar(contactItem.ComponentUid, contactItem.Avatar);
				Image scaledAvatar = null;
				// The scaled image is produced through Marshalling.SafeInvoke with InvokeForm
				// rather than directly on the current thread.
				Marshalling.SafeInvoke(Marshalling.InvokeForm, () => scaledAvatar = avatar.GetImage(new Size(AVATAR_SIZE, AVATAR_SIZE)));
				StringBuilder gpBuilder = StringBuilderCache.Acquire(16);
				// Fills the cached builder with a base64 image source so the picture is embedded
				// in the HTML itself.
				RenriVel.HtmlOperations.StringBuilderImageExtensions.GetBase64EncodedImageSource(gpBuilder, scaledAvatar, -1);

				bodyWriter.Write("<tr>");
				bodyWriter.Write("<td colspan=\"2\">");
				bodyWriter.Write("<img style=\"margin-bottom: 5px\" src=\"");
				bodyWriter.Write(gpBuilder);
				// The builder goes back to the cache right after its text is written and must not
				// be touched afterwards.
				StringBuilderCache.Release(gpBuilder);
				bodyWriter.Write("\"/>");
				bodyWriter.Write("</td>");
				bodyWriter.Write("</tr>");
			}
		}

		/// <summary>
		/// Writes a two-cell row only for a non-blank value. The title has its mnemonic removed and
		/// gets a colon unless it already ends with one, so "Job title" becomes "Job title:". An
		/// empty title stays empty, and a non-empty trStyle becomes the row's style attribute.
		/// </summary>
		protected static void PrintFieldNameWithValue(StreamWriter bodyWriter, string title, string value, string trStyle = "")
		{
			if (!string.IsNullOrWhiteSpace(value))
			{
				var caption = title.RemoveMnemonic();
				if (caption.Length > 0 && caption[caption.Length - 1] != ':')
					caption += ":";
				if (trStyle != string.Empty)
					bodyWriter.Write("<tr style=\"" + trStyle + "\">");
				else
					bodyWriter.Write("<tr>");
				bodyWriter.Write("<td class=\"fieldName\">");
				HtmlConversion.HtmlConversion.WriteAsHtmlEscapedString(bodyWriter, caption.AsSpan());
				bodyWriter.Write("</td>");
				bodyWriter.Write("<td>");
				HtmlConversion.HtmlConversion.WriteAsHtmlEscapedString(bodyWriter, value.AsSpan());
				bodyWriter.WriteLine("</td>");
				bodyWriter.WriteLine("</tr>");
			}
		}
	}
}
