/*
 * Reads the local contacts of one account from a GalleFen database and feeds each one, converted
 * to a ContactItem, into the contact import queue of the target. Import loads the contact list
 * once, then for each contact reads its fields, avatar, categories and postal addresses through
 * the same open database and fills a ContactComposer in a fixed order. Field values go by category
 * to helpers that map source types and free-text labels to purpose strings such as HOME, WORK or
 * CELL, with a separate PurposeCounter for each kind. Each finished item is queued with a rough
 * size estimate, and progress is reported after every contact.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Contact;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.Import.GalleFen {

sealed class GalleFenContactImporter: Importer {

	/// <summary>
	/// Only the path and account id are kept, so each public call opens and disposes its own
	/// database, and no connection is held between calls.
	/// </summary>
	private string databasePath;
	private long localContactAccountId;

	public GalleFenContactImporter(string databasePath, long localContactAccountId) {
		this.databasePath = databasePath;
		this.localContactAccountId = localContactAccountId;
	}
	
	/// <summary>
	/// Counts on a connection of its own, separate from the one Import later opens.
	/// </summary>
	public override long GetCountEstimate() {
		using var db = new GalleFenDatabase(databasePath);
		return db.GetLocalContactCount(localContactAccountId);
	}

	public override void Import(System.Threading.CancellationToken cancellationToken, IImportTarget target, IImportProgress progress) {
		using var db = new GalleFenDatabase(databasePath);
		// The whole list is read before the queue is requested, and its Count is the total passed
		// to every progress report.
		var contacts = db.GetLocalContacts(localContactAccountId);
		using var queue = target.GetImportQueue(RenriVel.Storage.Application.FolderType.Contact);
		// With no queue the method returns before any contact is processed, so no progress is
		// reported at all.
		if( queue == null )
			return;
		long processed = 0;
		int total = contacts.Count;
		
		foreach( var mbContact in contacts ) {
			// Checked before each contact, so cancellation throws OperationCanceledException and
			// leaves the earlier contacts already added to the queue.
			cancellationToken.ThrowIfCancellationRequested();
			
			var contact = CreateContactItem(db, mbContact);
			int estimatedSize = EstimateContactSize(contact);
			queue.Add(contact, estimatedSize);
			
			processed++;
			// Reported after the add, so without cancellation the last report is processed equal
			// to total.
			progress.Report(processed, total);
		}
	}
	
	private static ContactItem CreateContactItem(GalleFenDatabase db, GalleFenLocalContact mbContact) {
		// Fields are read once and shared by the type check and PopulateFields.
		var fields = db.GetLocalContactFields(mbContact.Id);
		// Only the Classic schema variant derives the type from Kind fields; every other variant
		// imports as a plain contact.
		var contactType = db.Variant == GalleFenSchemaVariant.Classic
			? GetContactType(fields)
			: ContactType.Contact;
		
		// The type is fixed here, before PopulateFields runs, because AddEmailOrMember reads
		// composer.Type to choose between members and emails.
		var composer = new ContactComposer(contactType);
		PopulateName(composer, mbContact);
		PopulateAvatar(composer, db, mbContact);
		PopulateCategories(composer, db, mbContact);
		PopulateFields(composer, fields);
		PopulateAddresses(composer, db.GetLocalContactPostalAddresses(mbContact.Id));
		
		return new ContactItem(composer);
	}
	
	private static void PopulateName(ContactComposer composer, GalleFenLocalContact mbContact) {
		// The source nickname is stored as nickName. The display name, initials and salutation
		// stay empty, and null parts become empty strings.
		var name = new ContactName(
			prefix: mbContact.NamePrefix ?? string.Empty,
			firstName: mbContact.FirstName ?? string.Empty,
			middleName: mbContact.MiddleName ?? string.Empty,
			lastName: mbContact.LastName ?? string.Empty,
			suffix: mbContact.NameSuffix ?? string.Empty,
			displayName: string.Empty,
			nickName: mbContact.NickName ?? string.Empty,
			initials: string.Empty,
			salutation: string.Empty);
		
		composer.Name = name.WithDefaultDisplayName();
	}
	
	private static void PopulateAvatar(ContactComposer composer, GalleFenDatabase db, GalleFenLocalContact mbContact) {
		// Without the modified flag the avatar is not read at all and stays unset on the composer.
		if( !mbContact.IsAvatarModified )
			return;
		
		composer.Avatar = db.GetLocalContactAvatar(mbContact.Id);
	}
	
	private static void PopulateCategories(ContactComposer composer, GalleFenDatabase db, GalleFenLocalContact mbContact) {
		// Names are appended in the order the database returns them, with no duplicate check here.
		foreach( var category in db.GetLocalContactCategoryNames(mbContact.Id) )
			composer.CategoryNames.Add(category);
	}
	
	private static void PopulateFields(ContactComposer composer, IEnumerable<GalleFenLocalContactField> fields) {
		// Separate counters keep each kind's purposes independent of the others; addresses get
		// their own counter in PopulateAddresses.
		var emailPurposes = new PurposeCounter();
		var phonePurposes = new PurposeCounter();
		var urlPurposes = new PurposeCounter();
		var imPurposes = new PurposeCounter();
		
		foreach( var field in fields ) {
			switch( field.Category ) {
				case GalleFenLocalContactFieldCategory.Email:
					AddEmailOrMember(composer, field, emailPurposes);
					break;
				
				case GalleFenLocalContactFieldCategory.Phone:
					AddTelephone(composer, field, phonePurposes);
					break;
				
				case GalleFenLocalContactFieldCategory.Url:
					AddUrl(composer, field, urlPurposes);
					break;
				
				case GalleFenLocalContactFieldCategory.Relation:
					ApplyRelation(composer, field);
					break;
				
				case GalleFenLocalContactFieldCategory.InstantMessenger:
					AddInstantMessenger(composer, field, imPurposes);
					break;
				
				case GalleFenLocalContactFieldCategory.Organization:
					// Only the first non-blank organization is kept; a blank earlier value leaves
					// the slot open for the next one.
					if( string.IsNullOrWhiteSpace(composer.Organization) )
						composer.Organization = field.Value;
					break;
				
				case GalleFenLocalContactFieldCategory.Title:
					// Same first-non-blank rule as Organization.
					if( string.IsNullOrWhiteSpace(composer.Title) )
						composer.Title = field.Value;
					break;
				
				case GalleFenLocalContactFieldCategory.Birthday:
					// Unlike the text fields, each parseable birthday overwrites the previous one,
					// so the last valid date wins; unparseable values are skipped.
					if( TryParseContactDate(field.Value, out var birthday) )
						composer.Birthday = birthday;
					break;
				
				case GalleFenLocalContactFieldCategory.Notes:
					// Same first-non-blank rule as Organization.
					if( string.IsNullOrWhiteSpace(composer.Comment) )
						composer.Comment = field.Value;
					break;
				
				case GalleFenLocalContactFieldCategory.Kind:
					// Contact type is already determined from the field value.
					break;
			}
		}
	}
	
	private static void PopulateAddresses(ContactComposer composer, IEnumerable<GalleFenLocalContactPostalAddress> addresses) {
		var addressPurposes = new PurposeCounter();
		
		foreach( var address in addresses ) {
			// The label is tried before the type; for example a CustomLabel of "Work office" gives
			// WORK whatever the address type.
			string baseAddressPurpose = GetAddressBasePurpose(address.Type, address.CustomLabel);
			string addressPurpose = addressPurposes.GetPurposeWithCounter(baseAddressPurpose);
			
			// Region is mapped to county, and the raw label is kept as the description even when
			// it also chose the purpose.
			composer.Addresses.Add(new ContactAddress(
				mailingName: string.Empty,
				street: address.Street ?? string.Empty,
				city: address.City ?? string.Empty,
				county: address.Region ?? string.Empty,
				country: address.Country ?? string.Empty,
				zip: address.Postcode ?? string.Empty,
				purpose: addressPurpose,
				description: address.CustomLabel ?? string.Empty,
				geo: string.Empty));
		}
	}
	
	private static void AddEmailOrMember(ContactComposer composer, GalleFenLocalContactField field, PurposeCounter purposes) {
		// Blank values are skipped before any parsing or counter use.
		if( string.IsNullOrWhiteSpace(field.Value) )
			return;
		
		// For a distribution list every value becomes a member with a mailto URI; values that fail
		// to parse are dropped rather than kept as emails, and the purpose counter is not touched.
		if( composer.Type == ContactType.DistributionList ) {
			if( RenriVel.Mail.MailAddress.TryCreate(field.Value, out var member) && Uri.TryCreate($"mailto:{member.Address}", UriKind.Absolute, out var uri) )
				composer.Members.Add(new ContactMember(uri, member.Address, member.Name));
			return;
		}
		
		// An unparseable address is dropped before the purpose is computed, so it never advances
		// the email counter.
		if( !RenriVel.Mail.MailAddress.TryCreate(field.Value, out var address) )
			return;
		
		string baseEmailPurpose = GetEmailBasePurpose(field.Type, field.CustomLabel);
		string emailPurpose = purposes.GetPurposeWithCounter(baseEmailPurpose);
		composer.Emails.Add(new ContactEmail(address, emailPurpose, field.CustomLabel ?? string.Empty));
	}
	
	private static void AddTelephone(ContactComposer composer, GalleFenLocalContactField field, PurposeCounter purposes) {
		if( string.IsNullOrWhiteSpace(field.Value) )
			return;
		
		string baseTelephonePurpose = GetPhoneBasePurpose(field.Type, field.CustomLabel);
		string telephonePurpose = purposes.GetPurposeWithCounter(baseTelephonePurpose);
		// The number is stored verbatim in telephone, with no normalisation.
		composer.Telephones.Add(new ContactTelephone(
			prefix: string.Empty,
			telephone: field.Value,
			suffix: string.Empty,
			purpose: telephonePurpose,
			description: field.CustomLabel ?? string.Empty));
	}
	
	private static void AddUrl(ContactComposer composer, GalleFenLocalContactField field, PurposeCounter purposes) {
		if( string.IsNullOrWhiteSpace(field.Value) )
			return;
		
		// The purpose comes from the label alone; the field type is not consulted for URLs.
		string baseUrlPurpose = GetUrlBasePurpose(field.CustomLabel);
		string urlPurpose = purposes.GetPurposeWithCounter(baseUrlPurpose);
		composer.URIs.Add(new ContactHomepage(
			url: field.Value,
			purpose: urlPurpose,
			description: field.CustomLabel ?? string.Empty));
	}
	
	private static void AddInstantMessenger(ContactComposer composer, GalleFenLocalContactField field, PurposeCounter purposes) {
		if( string.IsNullOrWhiteSpace(field.Value) )
			return;
		
		// The purpose is taken before parsing, so every non-blank value advances the counter
		// whichever branch runs, always from the base IM.
		string imPurpose = purposes.GetPurposeWithCounter("IM");
		if( ContactIM.TryParseUri(field.Value, imPurpose, out var parsedImUri) ) {
			// Only a non-blank label replaces the parsed item's description.
			if( !string.IsNullOrWhiteSpace(field.CustomLabel) )
				parsedImUri = parsedImUri.WithDescription(field.CustomLabel);
			
			composer.InstantMessengers.Add(parsedImUri);
		}
		else {
			// Not a recognisable IM URI: the service is taken from the label, and a URI is
			// generated only for a known type, otherwise left empty.
			var imType = GetImType(field.CustomLabel);
			
			string uri = imType != IMType.Unknown
				? ContactIM.GenerateURI(imType, field.Value)
				: string.Empty;
			
			composer.InstantMessengers.Add(new ContactIM(
				displayName: field.Value,
				iMType: imType,
				uin: field.Value,
				uri: uri,
				specificUin: field.Value,
				purpose: imPurpose,
				description: field.CustomLabel ?? string.Empty,
				group: string.Empty,
				lastMessage: string.Empty));
		}
	}
	
	private static void ApplyRelation(ContactComposer composer, GalleFenLocalContactField field) {
		// A null type means the relation kind is unknown, and the field is skipped.
		var relationType = field.Type is null ? ( GalleFenLocalContactRelationType?)null : ( GalleFenLocalContactRelationType)field.Type.Value;
		if( !relationType.HasValue )
			return;
		
		// Other relation types are ignored, and a later field of the same type overwrites the
		// earlier value.
		switch( relationType.Value ) {
			case GalleFenLocalContactRelationType.Spouse:
				composer.Spouse = field.Value;
				break;
			
			case GalleFenLocalContactRelationType.Manager:
				composer.ManagersName = field.Value;
				break;
			
			case GalleFenLocalContactRelationType.Assistant:
				composer.AssistantsName = field.Value;
				break;
		}
	}
	
	private static ContactType GetContactType(IEnumerable<GalleFenLocalContactField> fields) {
		// Kind fields are checked in order, and the first one naming DistributionList or
		// Organization, compared case-insensitively, decides; anything else falls through to
		// Contact.
		foreach( var field in fields.Where(f => f.Category == GalleFenLocalContactFieldCategory.Kind) ) {
			if( field.Value.Equals("DistributionList", StringComparison.OrdinalIgnoreCase) )
				return ContactType.DistributionList;
			
			if( field.Value.Equals("Organization", StringComparison.OrdinalIgnoreCase) )
				return ContactType.Organization;
		}
		
		return ContactType.Contact;
	}
	
	private static string GetEmailBasePurpose(byte? type, string? customLabel) {
		// A recognised label overrides the type; for example "Other mail" gives OTHER, while
		// "Personal" gives OTHER only with type 2 and EMAIL with any other type.
		if( GetStandardPurposeFromLabel(customLabel) is { } labelPurpose )
			return labelPurpose;

		return type is 2
			? "OTHER"
			: "EMAIL";
	}
	
	private static string GetPhoneBasePurpose(byte? type, string? customLabel) {
		// The label wins over the type; FAXOTHER can only come from a label, since no type maps to
		// it.
		if( GetPhonePurposeFromLabel(customLabel) is { } labelPurpose )
			return labelPurpose;

		// A null type and an unmapped value both end as OTHER.
		return (GalleFenLocalContactPhoneType?)type switch {
			GalleFenLocalContactPhoneType.Mobile => "CELL",
			GalleFenLocalContactPhoneType.Home => "HOME",
			GalleFenLocalContactPhoneType.Work => "WORK",
			GalleFenLocalContactPhoneType.HomeFax => "FAXHOME",
			GalleFenLocalContactPhoneType.WorkFax => "FAXWORK",
			GalleFenLocalContactPhoneType.Pager => "PAGER",
			GalleFenLocalContactPhoneType.Other => "OTHER",
			_ => "OTHER"
		};
	}
	
	private static string GetAddressBasePurpose(byte? type, string? customLabel) {
		if( GetStandardPurposeFromLabel(customLabel) is { } labelPurpose )
			return labelPurpose;

		return (GalleFenLocalContactAddressType?)type switch {
			GalleFenLocalContactAddressType.Home => "HOME",
			GalleFenLocalContactAddressType.Work => "WORK",
			GalleFenLocalContactAddressType.Other => "OTHER",
			_ => "OTHER"
		};
	}

	/// <summary>
	/// Blank and unmatched labels both give URL; for example "Blog (travel)" gives BLOG and
	/// "Portfolio" gives URL.
	/// </summary>
	private static string GetUrlBasePurpose(string? customLabel) {
		if( string.IsNullOrWhiteSpace(customLabel) )
			return "URL";

		string normalized = customLabel.Trim().ToLowerInvariant();

		if( normalized.StartsWith("home") )
			return "HOME";

		if( normalized.StartsWith("work") )
			return "WORK";

		if( normalized.StartsWith("blog") )
			return "BLOG";

		if( normalized.StartsWith("profile") )
			return "PROFILE";

		if( normalized.StartsWith("homepage") )
			return "HOMEPAGE";

		if( normalized.StartsWith("url") )
			return "URL";

		if( normalized.StartsWith("other") )
			return "OTHER";

		return "URL";
	}

	private static string? GetStandardPurposeFromLabel(string? customLabel) {
		if( string.IsNullOrWhiteSpace(customLabel) )
			return null;

		// Matching is by prefix after trimming and lowercasing, so "Home office" gives HOME, but
		// "My home" gives null and the caller falls back to the type.
		string normalized = customLabel.Trim().ToLowerInvariant();

		if( normalized.StartsWith("home") )
			return "HOME";

		if( normalized.StartsWith("work") )
			return "WORK";

		if( normalized.StartsWith("other") )
			return "OTHER";

		if( normalized.StartsWith("email") )
			return "EMAIL";

		return null;
	}

	private static string? GetPhonePurposeFromLabel(string? customLabel) {
		if( string.IsNullOrWhiteSpace(customLabel) )
			return null;

		string normalized = customLabel.Trim().ToLowerInvariant();

		// Substring matching in this order lets the fax checks win over their plain words; for
		// example "Home Fax" gives FAXHOME, not HOME, and "Company main" gives WORK.
		if( normalized.Contains("home fax", StringComparison.Ordinal) )
			return "FAXHOME";

		if( normalized.Contains("work fax", StringComparison.Ordinal) )
			return "FAXWORK";

		if( normalized.Contains("other fax", StringComparison.Ordinal) )
			return "FAXOTHER";

		if( normalized.Contains("pager", StringComparison.Ordinal) )
			return "PAGER";

		if( normalized.Contains("mobile", StringComparison.Ordinal) )
			return "CELL";

		if( normalized.Contains("home", StringComparison.Ordinal) )
			return "HOME";

		if( normalized.Contains("work", StringComparison.Ordinal) )
			return "WORK";

		if( normalized.Contains("company", StringComparison.Ordinal) )
			return "WORK";

		if( normalized.Contains("other", StringComparison.Ordinal) )
			return "OTHER";

		return null;
	}
	
	/// <summary>
	/// The label must equal a known name after trimming and lowercasing; "Skype " matches, but
	/// "skype id" does not.
	/// </summary>
	private static IMType GetImType(string? customLabel) {
		// A null label yields Unknown, just like an unknown one.
		return customLabel?.Trim().ToLowerInvariant() switch {
			"aim" => IMType.AIM,
			"icq" => IMType.ICQ,
			"irc" => IMType.IRC,
			"jabber" => IMType.Jabber,
			"msn" => IMType.MSN,
			"skype" => IMType.Skype,
			"yahoo" or "ymsgr" => IMType.Yahoo,
			"google" or "googletalk" => IMType.GoogleTalk,
			"gadu" or "gadugadu" => IMType.GaduGadu,
			_ => IMType.Unknown
		};
	}
	
	/// <summary>
	/// Formats tried first, in exact mode: day-first dotted dates, optionally with a time, and ISO
	/// dates; for example "5.3.1990" parses as 5 March 1990.
	/// </summary>
	private static readonly string[] supportedDateFormats = {
		"d.M.yyyy",
		"dd.MM.yyyy",
		"d.M.yyyy H:mm:ss",
		"dd.MM.yyyy H:mm:ss",
		"yyyy-MM-dd",
		"yyyy-MM-ddTHH:mm:ss",
		"yyyy-MM-ddTHH:mm:ssZ"
	};
	
	private static bool TryParseContactDate(string value, out DateTime date) {
		// When no exact format matches, the general invariant-culture parse is tried, which reads
		// slashed dates month first, so "03/04/2001" becomes 4 March 2001; if both fail the result
		// is false.
		return DateTime.TryParseExact(
			value,
			supportedDateFormats,
			System.Globalization.CultureInfo.InvariantCulture,
			System.Globalization.DateTimeStyles.AllowWhiteSpaces,
			out date) || DateTime.TryParse(
			value,
			System.Globalization.CultureInfo.InvariantCulture,
			System.Globalization.DateTimeStyles.AllowWhiteSpaces,
			out date);
	}
	
	/// <summary>
	/// A rough size built from text lengths plus a fixed 100; for example an avatar of length 2000,
	/// one email of 6 characters, one phone of 9 and an empty comment with nothing else give 100 +
	/// 2000 + 6 + 9 = 2115.
	/// </summary>
	private static int EstimateContactSize(ContactItem item) {
		int avatarSize = item.Avatar?.Length ?? 0;
		int emailSize = item.Emails.Sum(e => e.Email.Address.Length);
		int telephoneSize = item.Telephones.Sum(t => t.Telephone.Length);
		int addressSize = item.Addresses.Sum(a => a.ToString(true).Length);
		int uriSize = item.URIs.Sum(u => u.Url.Length);
		int imSize = item.InstantMessengers.Sum(im => im.Uin.Length);
		
		return 100 + avatarSize + emailSize + telephoneSize + addressSize + uriSize + imSize + item.Comment.Length;
	}
}

}
