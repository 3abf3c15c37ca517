/*
 * Maps one CSV header caption to a canonical contact field type name, such as "Work Phone" to
 * "WorkPhone", by checking it against a fixed table of known captions. The constructor walks the
 * table in order and stops at the first caption that matches, either exactly or followed by a
 * numeric suffix. When nothing matches, or the header is null or empty, Type stays null. Type has
 * a public setter, so a caller can reassign the detected type afterwards.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Import.Csv;

public class CsvFieldDefinition {
	/// <summary>
	/// Pairs one canonical type name with every header spelling that should resolve to it.
	/// </summary>
	private class FieldCaptions {
		public readonly string Type;

		public readonly string[] Captions;

		public FieldCaptions(string type, params string[] captions) {
			Type = type;
			Captions = captions;
		}
	}

	/// <summary>
	/// Entries are searched top to bottom and the first match wins, so order decides ties. For
	/// example, "Phone_Work" is tested against "Phone" first and fails, because "_Work" is not a
	/// number. It then matches the "WorkPhone" entry exactly.
	/// </summary>
	private static readonly List<FieldCaptions> fieldsCaptions = new List<FieldCaptions>() {
			new FieldCaptions("FirstName", new string[] { "FirstName", "First Name", "GivenName", "Given Name" }),
			new FieldCaptions("DisplayName", new string[] { "DisplayName", "Display Name", "FullName", "Full Name", "Contact Name", "ContactName", "Name" }),
			new FieldCaptions("LastName", new string[] { "LastName", "Last Name", "Surname" }),
			new FieldCaptions("MiddleName", new string[] { "MiddleName", "Middle Name" }),
			new FieldCaptions("Prefix", new string[] { "Prefix", "Title" }),
			new FieldCaptions("Suffix", new string[] { "Suffix" }),
			new FieldCaptions("FileAs", new string[] { "FileAs", "File As" }),
			new FieldCaptions("Gender", new string[] { "Gender", "Sex" }),
			new FieldCaptions("Email", new string[] { "Email", "E-mail", "E-mail Address" }),
			new FieldCaptions("EmailDisplayAs", new string[] { "Email Display As", "E-mail Display As", "Mail DisplayA s" }),
			new FieldCaptions("Phone", new string[] { "Phone", "Telephone" }),
			new FieldCaptions("WorkPhone", new string[] { "WorkPhone", "Work Phone", "Phone_Work", "Business Phone" }),
			new FieldCaptions("HomePhone", new string[] { "HomePhone", "Home Phone", "Phone_Home" }),
			new FieldCaptions("MobilePhone", new string[] { "MobilePhone", "Mobile Phone", "Mobile", "Phone_Mobile" }),
			new FieldCaptions("Fax", new string[] { "Fax", "Fax", "Phone_Fax", "OtherFax", "Other Fax", "Phone_Fax_Other" }),
			new FieldCaptions("WorkFax", new string[] { "WorkFax", "Work Fax", "Phone_Fax_Work", "Business Fax" }),
			new FieldCaptions("HomeFax", new string[] { "HomeFax", "Home Fax", "Phone_Fax_Home" }),
			new FieldCaptions("Address", new string[] { "Address" }),
			new FieldCaptions("HomeAddress", new string[] { "HomeAddress", "Home Address" }),
			new FieldCaptions("HomeAddressStreet", new string[] { "Street", "Home Street", "Home_Street" }),
			new FieldCaptions("HomeAddressCity", new string[] { "City", "Home City", "Home_City" }),
			new FieldCaptions("HomeAddressZip", new string[] { "Zip", "Home Zip", "Home_Zip", "Home Postal Code" }),
			new FieldCaptions("HomeAddressState", new string[] { "State", "Home State", "Home_State", "County", "Home County", "Home_County" }),
			new FieldCaptions("HomeAddressCountry", new string[] { "Country", "Home Country", "Home_Country", "Home Country/Region" }),
			new FieldCaptions("WorkAddress", new string[] { "WorkAddress", "Work Address" }),
			new FieldCaptions("WorkAddressStreet", new string[] { "Work Street", "Work_Street", "Business Street" }),
			new FieldCaptions("WorkAddressCity", new string[] { "Work City", "Work_City", "Business City" }),
			new FieldCaptions("WorkAddressZip", new string[] { "Work Zip", "Work_Zip", "Business Postal Code" }),
			new FieldCaptions("WorkAddressState", new string[] { "Work State", "Work_State", "Work County", "Work_County", "Business State" }),
			new FieldCaptions("WorkAddressCountry", new string[] { "Work Country", "Work_Country", "Business Country/Region" }),
			new FieldCaptions("JobTitle", new string[] { "Job title", "Job Title" }),
			new FieldCaptions("Company", new string[] { "Company", "Organization" }),
			new FieldCaptions("Birthday", new string[] { "Birthday" }),
			new FieldCaptions("Nickname", new string[] { "Nickname", "Nick" }),
			new FieldCaptions("Freebusy", new string[] { "Freebusy", "freebusyurl", "freebusy url", "Free/busy URL" }),
			new FieldCaptions("Webpage", new string[] { "Webpage", "Homepage", "url", "Personal Web Page" }),
			new FieldCaptions("WorkWebpage", new string[] { "Business Web Page" }),
			new FieldCaptions("IM", new string[] { "IM", "Instant messenger", "Instant messaging", "ICQ", "Skype", "AIM", "Jabber", "MSN" }),
			new FieldCaptions("Tag", new string[] { "Tag", "Tags", "Category", "Categories" }),
			new FieldCaptions("Notes", new string[] { "Notes", "Note", "Description" }),
			new FieldCaptions("Salutation", new string[] { "Salutation" }),
			new FieldCaptions("Spouse", new string[] { "Spouse" }),
			new FieldCaptions("Children", new string[] { "Children" }),
			new FieldCaptions("Anniversary", new string[] { "Anniversary" }),
			new FieldCaptions("Hobbies", new string[] { "Hobbies" }),
			new FieldCaptions("Languages", new string[] { "Languages" }),
			new FieldCaptions("Department", new string[] { "Department" }),
			new FieldCaptions("Office", new string[] { "Office", "Office Location" }),
			new FieldCaptions("Profession", new string[] { "Profession" }),
			new FieldCaptions("ManagersName", new string[] { "Manager's Name", "ManagersName" }),
			new FieldCaptions("ManagersPhone", new string[] { "Manager's Phone", "ManagersPhone" }),
			new FieldCaptions("AssistantsName", new string[] { "Assistant's Name", "AssistantsName" }),
			new FieldCaptions("AssistantsPhone", new string[] { "Assistant's Phone", "AssistantsPhone" }),
			new FieldCaptions("ReferredBy", new string[] { "Referred by", "ReferredBy" }),
			new FieldCaptions("BankAccount", new string[] { "Bank account", "BankAccount" }),
			new FieldCaptions("CalendarURI", new string[] { "Calendar URI", "CalendarURI" }),
			new FieldCaptions("CalendarRequestURI", new string[] { "Calendar request URI", "CalendarRequestURI" })
		};

	/// <summary>
	/// Holds the canonical type name of the matched entry, or null when no caption matched.
	/// </summary>
	private string type;

	public string Type {
		get => type;
		set => type = value;
	}

	/// <summary>
	/// Resolves the header text passed in by scanning every caption of every entry until one
	/// matches.
	/// </summary>
	public CsvFieldDefinition(string field) {
		// Null or empty headers skip the search, which is how padding columns get a definition
		// with a null Type.
		if (string.IsNullOrEmpty(field)) {
			return;
		}
		bool found = false;
		foreach (FieldCaptions def in fieldsCaptions) {
			foreach (string caption in def.Captions) {
				int number;
				// A caption matches if it equals the header, ignoring case under the current
				// culture, or if the header is longer, starts with it and the rest trims to an
				// integer. For example, "Email 2" gives "Email" plus " 2", which parses as 2, so
				// the type is Email. "E-mail Address" matches its own caption exactly and is never
				// treated as "E-mail" plus a suffix.
				if (caption.Equals(field, StringComparison.CurrentCultureIgnoreCase)
					|| (field.Length > caption.Length
						&& field.StartsWith(caption, StringComparison.CurrentCultureIgnoreCase)
						&& int.TryParse(field.Substring(caption.Length).Trim(), out number))) {
					type = def.Type;
					found = true;
					break;
				}
			}
			// The inner break only leaves the caption loop, so this flag also stops the outer loop
			// after the first match.
			if (found) {
				break;
			}
		}
	}
}
