using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Attachments;
using RenriVel.Contact;
using RenriVel.Storage.Application.Attachment;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.VObject;

namespace RenriVel.Storage.Application.Contact
{
	/// <summary>
	/// A contact, distribution list or chat channel stored in a folder. Its fields are those of the
	/// stored contact record; every change is written back through the item's update cycle
	/// (BeginUpdate, the changed field names, EndUpdate).
	/// </summary>
	public class ContactItem : Item<ContactItem, IContactRepositoryItem>, IContact, IItemCreation<ContactItem, IContactRepositoryItem>, ITodoItem
	{
		// In the to-do list a contact stands for its birthday; it is never completed.
		string ITodoItem.Summary { get => Name.DisplayName; set => throw new NotSupportedException(); }
		DateTime ITodoItem.Due => Birthday;
		DateTime ITodoItem.Date2 => DateTime.MinValue;
		bool ITodoItem.DateOnly => true;
		bool ITodoItem.IsCompleted { get => false; set { } }

		private const string MemberGroup = "MEMBER";

		private AttachmentItemCollection<ContactItem, IContactRepositoryItem>? attachments;
		private ContactMemberCollection? members;

		/// <summary>Wraps a stored contact of folder.</summary>
		internal ContactItem(Folder folder, IContactRepositoryItem storageItem)
			: base(folder, storageItem)
		{
		}

		/// <summary>A new, empty contact.</summary>
		public ContactItem()
			: this(new ContactComposer(ContactType.Contact))
		{
		}

		/// <summary>A new contact copied from contact, with its attachments.</summary>
		public ContactItem(IContact contact)
			: this(contact, null!, null!)
		{
		}

		/// <summary>A new contact copied from contact, carrying the server's unique and version ids.</summary>
		public ContactItem(IContact contact, UniqueId uniqueId, VersionId versionId)
		{
			var categoryNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			if (contact.CategoryNames != null)
				categoryNames.UnionWith(contact.CategoryNames);

			DateTime now = DateTime.UtcNow;
			dataObject = new ContactRepositoryItem(
				default(ItemFlags), contact.Type, contact.Gender, contact.Birthday, contact.Name ?? new ContactName(), contact.FileAs ?? string.Empty,
				contact.ListSubscribe ?? string.Empty, contact.ListUnsubscribe ?? string.Empty, contact.ListHelp ?? string.Empty,
				new List<ContactEmail>(contact.Emails ?? Enumerable.Empty<ContactEmail>()),
				// Members are kept as MEMBER links; they are added back through Members below.
				new List<ContactHomepage>((contact.URIs ?? Enumerable.Empty<ContactHomepage>()).Where(u => !GetGroupFromPurpose(u.Purpose).Equals(MemberGroup, StringComparison.OrdinalIgnoreCase))),
				new List<ContactTelephone>(contact.Telephones ?? Enumerable.Empty<ContactTelephone>()),
				new List<ContactAddress>(contact.Addresses ?? Enumerable.Empty<ContactAddress>()),
				new List<ContactIM>(contact.InstantMessengers ?? Enumerable.Empty<ContactIM>()),
				new List<ContactKey>(contact.Keys ?? Enumerable.Empty<ContactKey>()),
				contact.Comment ?? string.Empty, contact.Description ?? string.Empty, contact.Organization ?? string.Empty, contact.Title ?? string.Empty,
				new List<string>(contact.LanguageList ?? Enumerable.Empty<string>()),
				contact.Avatar, contact.AvatarHash, string.IsNullOrEmpty(contact.ComponentUid) ? Guid.NewGuid().ToString() : contact.ComponentUid,
				contact.OriginalCard,
				contact.AssistantsName ?? string.Empty, contact.AssistantsPhone ?? string.Empty, contact.ManagersName ?? string.Empty, contact.ManagersPhone ?? string.Empty,
				contact.ReferredBy ?? string.Empty, contact.Spouse ?? string.Empty, contact.Children ?? string.Empty, contact.Anniversary,
				contact.Hobbies ?? string.Empty, contact.Department ?? string.Empty,
				contact.Created == DateTime.MinValue ? now : contact.Created,
				contact.Updated == DateTime.MinValue ? now : contact.Updated,
				contact.Profession ?? string.Empty, contact.Office ?? string.Empty, contact.BankAccount ?? string.Empty,
				contact.UserPreferenceMessage ?? string.Empty, contact.UserPreferenceCall ?? string.Empty, contact.UserPreferenceVideo ?? string.Empty, contact.UserPreferenceMail ?? string.Empty,
				0, uniqueId, versionId, 0, 0, contact.PrivacyClass ?? ContactClass.None, categoryNames,
				(contact as ContactItem)?.dataObject.LastSend ?? DateTime.MinValue, (contact as ContactItem)?.dataObject.SendCount ?? 0);

			if (contact.Members != null)
			{
				foreach (ContactMember member in contact.Members)
					Members.Add(member);
			}

			if (contact.Attachments != null)
			{
				foreach (IAttachment attachment in contact.Attachments)
					Attachments.Add(attachment);
			}
		}

		/// <summary>
		/// A new contact copied from contact for an account's server ids. The item takes its account
		/// from the folder it is added to.
		/// </summary>
		public ContactItem(IContact contact, Accounts.IAccount account, string uniqueId, string versionId)
			: this(contact, uniqueId, versionId)
		{
		}

		public static ContactItem Create(Folder folder, IContactRepositoryItem storageItem) => new ContactItem(folder, storageItem);

		public static ContactItem CreatePlaceholder() => new ContactItem();

		#region Fields

		public ItemFlags Flags => dataObject.Flags;

		public ContactType Type => dataObject.Type;

		public ContactClass PrivacyClass
		{
			get => dataObject.Class;
			set => SetField(PrivacyClass, value, v => dataObject.Class = v, "class");
		}

		public Gender Gender
		{
			get => dataObject.Gender;
			set => SetField(Gender, value, v => dataObject.Gender = v, "gender");
		}

		public DateTime Birthday
		{
			get => dataObject.Birthday;
			set => SetField(Birthday, value, v => dataObject.Birthday = v, "birthday");
		}

		public ContactName Name
		{
			get => dataObject.Name;
			set => SetField(Name, value, v => dataObject.Name = v, "name");
		}

		public string FileAs
		{
			get => dataObject.FileAs;
			set => SetField(FileAs, value, v => dataObject.FileAs = v, "fileAs");
		}

		public string ListSubscribe
		{
			get => dataObject.ListSubscribe;
			set => SetField(ListSubscribe, value, v => dataObject.ListSubscribe = v, "listSubscribe");
		}

		public string ListUnsubscribe
		{
			get => dataObject.ListUnsubscribe;
			set => SetField(ListUnsubscribe, value, v => dataObject.ListUnsubscribe = v, "listUnsubscribe");
		}

		public string ListHelp
		{
			get => dataObject.ListHelp;
			set => SetField(ListHelp, value, v => dataObject.ListHelp = v, "listHelp");
		}

		public ICollection<ContactHomepage> URIs => new DependentImmutableValueCollection<ContactHomepage>(this, "homePages", dataObject.HomePages);

		public IEnumerable<ContactHomepage> HomePageURLs => getURLsByGroup("URL");

		public IEnumerable<ContactHomepage> FreeBusyURIs => getURLsByGroup("FBURL");

		public IEnumerable<ContactHomepage> CalendarRequestURIs => getURLsByGroup("CALADRURI");

		public IEnumerable<ContactHomepage> CalendarURIs => getURLsByGroup("CALURI");

		public IEnumerable<ContactHomepage> PhotoURIs => getURLsByGroup("PHOTO");

		public ICollection<ContactTelephone> Telephones => new DependentImmutableValueCollection<ContactTelephone>(this, "telephones", dataObject.Telephones);

		// The single fields of the contact forms and synchronizers, each kept as the telephone,
		// address or homepage of one purpose.
		public string HomePhone { get => GetTelephone("HOME_1"); set => SetTelephone("HOME_1", value); }

		public string WorkPhone { get => GetTelephone("WORK_1"); set => SetTelephone("WORK_1", value); }

		public string MobilePhone { get => GetTelephone("CELL_1"); set => SetTelephone("CELL_1", value); }

		public string HomePhone2 { get => GetTelephone("HOME_2"); set => SetTelephone("HOME_2", value); }

		public string WorkPhone2 { get => GetTelephone("WORK_2"); set => SetTelephone("WORK_2", value); }

		public string CarPhone { get => GetTelephone("CAR_1"); set => SetTelephone("CAR_1", value); }

		public string OtherPhone { get => GetTelephone("OTHER_1"); set => SetTelephone("OTHER_1", value); }

		public string FaxWork { get => GetTelephone("FAXWORK_1"); set => SetTelephone("FAXWORK_1", value); }

		public string HomeFax { get => GetTelephone("FAXHOME_1"); set => SetTelephone("FAXHOME_1", value); }

		public string WebPage { get => GetHomepage("URL_1"); set => SetHomepage("URL_1", value); }

		public string FreeBusyURL { get => GetHomepage("FBURL_1"); set => SetHomepage("FBURL_1", value); }

		public string WebPage2 { get => GetHomepage("URL_2"); set => SetHomepage("URL_2", value); }

		public string WebPage3 { get => GetHomepage("URL_3"); set => SetHomepage("URL_3", value); }

		public string CalendarURI { get => GetHomepage("CALURI_1"); set => SetHomepage("CALURI_1", value); }

		public string CalendarRequestURI { get => GetHomepage("CALADRURI_1"); set => SetHomepage("CALADRURI_1", value); }

		public string CompanyPhone { get => GetTelephone("COMPANY_1"); set => SetTelephone("COMPANY_1", value); }

		public string WorkEmailAddress => dataObject.Emails.FirstOrDefault(e => e.Purpose == "WORK_1")?.Email?.Address ?? string.Empty;

		public string HomeEmailAddress => dataObject.Emails.FirstOrDefault(e => e.Purpose == "HOME_1")?.Email?.Address ?? string.Empty;

		/// <summary>The "display as" text (description) of the primary, that is the first, e-mail address.</summary>
		public string PrimaryEmailDisplayAs { get => GetEmailByRank(0)?.Description ?? string.Empty; set => SetEmailByRank(0, null, value); }

		/// <summary>The second and third addresses in preference order (as the primary one is first);
		/// setting one with no such address adds it under the first free EMAIL_n purpose.</summary>
		public string SecondaryEmailAddress { get => GetEmailByRank(1)?.Email?.Address ?? string.Empty; set => SetEmailByRank(1, value, null); }

		public string SecondaryEmailDisplayAs { get => GetEmailByRank(1)?.Description ?? string.Empty; set => SetEmailByRank(1, null, value); }

		public string TertiaryEmailAddress { get => GetEmailByRank(2)?.Email?.Address ?? string.Empty; set => SetEmailByRank(2, value, null); }

		public string TertiaryEmailDisplayAs { get => GetEmailByRank(2)?.Description ?? string.Empty; set => SetEmailByRank(2, null, value); }

		// The user id of the contact's messenger of each network; OtherIM is the one of unknown network.
		public string AIM { get => GetIMUin(IMType.AIM); set => SetIMUin(IMType.AIM, value); }

		public string GaduGadu { get => GetIMUin(IMType.GaduGadu); set => SetIMUin(IMType.GaduGadu, value); }

		public string GoogleTalk { get => GetIMUin(IMType.GoogleTalk); set => SetIMUin(IMType.GoogleTalk, value); }

		public string IRC { get => GetIMUin(IMType.IRC); set => SetIMUin(IMType.IRC, value); }

		public string Jabber { get => GetIMUin(IMType.Jabber); set => SetIMUin(IMType.Jabber, value); }

		public string MSN { get => GetIMUin(IMType.MSN); set => SetIMUin(IMType.MSN, value); }

		public string Skype { get => GetIMUin(IMType.Skype); set => SetIMUin(IMType.Skype, value); }

		public string Yahoo { get => GetIMUin(IMType.Yahoo); set => SetIMUin(IMType.Yahoo, value); }

		public string OtherIM { get => GetIMUin(IMType.Unknown); set => SetIMUin(IMType.Unknown, value); }

		/// <summary>The languages joined with ", "; setting splits the text at commas.</summary>
		public string Languages
		{
			get => string.Join(", ", dataObject.LanguageList);
			set
			{
				var list = LanguageList;
				list.Clear();
				foreach (var language in (value ?? string.Empty).Split(',').Select(l => l.Trim()).Where(l => l.Length > 0))
					list.Add(language);
			}
		}

		/// <summary>The address of the purpose, or an empty one of that purpose when the contact has none.</summary>
		public ContactAddress WorkAddress { get => GetAddress("WORK_1"); set => SetAddress("WORK_1", value); }

		public ContactAddress HomeAddress { get => GetAddress("HOME_1"); set => SetAddress("HOME_1", value); }

		public ContactAddress OtherAddress { get => GetAddress("OTHER_1"); set => SetAddress("OTHER_1", value); }

		public string Email1Address
		{
			get => dataObject.Emails.FirstOrDefault(e => e.Purpose == "EMAIL_1")?.Email?.Address ?? string.Empty;
			set
			{
				var emails = Emails;
				var existing = emails.FirstOrDefault(e => e.Purpose == "EMAIL_1");
				if (existing != null)
					emails.Remove(existing);
				if (!string.IsNullOrEmpty(value))
					emails.Add(new ContactEmail(new RenriVel.Mail.MailAddress(value), "EMAIL_1", string.Empty));
			}
		}

		public string Email2Address
		{
			get => dataObject.Emails.FirstOrDefault(e => e.Purpose == "EMAIL_2")?.Email?.Address ?? string.Empty;
			set
			{
				var emails = Emails;
				var existing = emails.FirstOrDefault(e => e.Purpose == "EMAIL_2");
				if (existing != null)
					emails.Remove(existing);
				if (!string.IsNullOrEmpty(value))
					emails.Add(new ContactEmail(new RenriVel.Mail.MailAddress(value), "EMAIL_2", string.Empty));
			}
		}

		public string Email3Address => dataObject.Emails.FirstOrDefault(e => e.Purpose == "EMAIL_3")?.Email?.Address ?? string.Empty;

		/// <summary>The roster group of the primary instant messenger; setting it regroups that messenger.</summary>
		public string PrimaryIMGroup
		{
			get => PrimaryIM?.Group ?? string.Empty;
			set
			{
				if (PrimaryIM is ContactIM im)
					UpdatePrimaryIM(im.WithGroup(value));
			}
		}

		private string GetTelephone(string purpose) => dataObject.Telephones.FirstOrDefault(t => t.Purpose == purpose)?.Telephone ?? string.Empty;

		/// <summary>A non-empty number replaces the entry of that purpose; an empty one removes it.</summary>
		private void SetTelephone(string purpose, string telephone)
		{
			var telephones = Telephones;
			var existing = telephones.FirstOrDefault(t => t.Purpose == purpose);
			if (existing != null)
				telephones.Remove(existing);
			if (!string.IsNullOrEmpty(telephone))
				telephones.Add(new ContactTelephone(string.Empty, telephone, string.Empty, purpose, string.Empty));
		}

		private string GetHomepage(string purpose) => dataObject.HomePages.FirstOrDefault(h => h.Purpose == purpose)?.Url ?? string.Empty;

		private void SetHomepage(string purpose, string url)
		{
			var homepages = URIs;
			var existing = homepages.FirstOrDefault(h => h.Purpose == purpose);
			if (existing != null)
				homepages.Remove(existing);
			if (!string.IsNullOrEmpty(url))
				homepages.Add(new ContactHomepage(url, purpose, string.Empty));
		}

		private ContactAddress GetAddress(string purpose)
			=> dataObject.Addresses.FirstOrDefault(a => a.Purpose == purpose)
				?? new ContactAddress(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, purpose, string.Empty, string.Empty);

		/// <summary>An empty address removes the entry of that purpose; any other replaces it.</summary>
		private void SetAddress(string purpose, ContactAddress address)
		{
			var addresses = Addresses;
			var existing = addresses.FirstOrDefault(a => a.Purpose == purpose);
			if (existing != null)
				addresses.Remove(existing);
			if (!address.IsEmpty())
				addresses.Add(address.WithPurpose(purpose));
		}

		private ContactEmail? GetEmailByRank(int rank) => dataObject.Emails.OrderBy(e => e, ContactEmailComparer.Descending).Skip(rank).FirstOrDefault();

		/// <summary>Changes the address or the description of the e-mail of that rank, keeping the other part;
		/// an empty address removes the entry.</summary>
		private void SetEmailByRank(int rank, string? address, string? description)
		{
			var existing = GetEmailByRank(rank);
			var emails = Emails;
			string purpose = existing?.Purpose ?? Enumerable.Range(1, int.MaxValue - 1).Select(n => "EMAIL_" + n).First(p => !dataObject.Emails.Any(e => e.Purpose == p));
			address ??= existing?.Email?.Address ?? string.Empty;
			description ??= existing?.Description ?? string.Empty;
			if (existing != null)
				emails.Remove(existing);
			if (!string.IsNullOrEmpty(address))
				emails.Add(existing != null
					? new ContactEmail(new RenriVel.Mail.MailAddress(existing.Email.Name, address), purpose, description, existing.Preference)
					: new ContactEmail(new RenriVel.Mail.MailAddress(address), purpose, description));
		}

		private string GetIMUin(IMType imType) => dataObject.InstantMessengers.FirstOrDefault(i => i.IMType == imType)?.Uin ?? string.Empty;

		/// <summary>A non-empty id replaces the messenger of that network (a new one is named by its id); an empty one removes it.</summary>
		private void SetIMUin(IMType imType, string uin)
		{
			var messengers = InstantMessengers;
			var existing = messengers.FirstOrDefault(i => i.IMType == imType);
			if (existing != null)
				messengers.Remove(existing);
			if (!string.IsNullOrEmpty(uin))
				messengers.Add(new ContactIM(existing?.DisplayName ?? uin, imType, uin));
		}

		public ICollection<ContactAddress> Addresses => new DependentImmutableValueCollection<ContactAddress>(this, "addresses", dataObject.Addresses);

		public ICollection<ContactEmail> Emails => new DependentImmutableValueCollection<ContactEmail>(this, "emails", dataObject.Emails);

		public ICollection<ContactIM> InstantMessengers => new DependentImmutableValueCollection<ContactIM>(this, "instantMessengers", dataObject.InstantMessengers);

		/// <summary>The members of a distribution list or channel, kept as MEMBER links.</summary>
		public ICollection<ContactMember> Members => members ??= new ContactMemberCollection(this);

		public ICollection<ContactKey> Keys => new DependentImmutableValueCollection<ContactKey>(this, "keys", dataObject.Keys);

		public string Comment
		{
			get => dataObject.Comment;
			set => SetField(Comment, value, v => dataObject.Comment = v, "comment");
		}

		public string Description
		{
			get => dataObject.Description;
			set => SetField(Description, value, v => dataObject.Description = v, "description");
		}

		public string Organization
		{
			get => dataObject.Organization;
			set => SetField(Organization, value, v => dataObject.Organization = v, "organization");
		}

		public string Title
		{
			get => dataObject.Title;
			set => SetField(Title, value, v => dataObject.Title = v, "title");
		}

		public ICollection<string> LanguageList => new DependentImmutableValueCollection<string>(this, "languageList", dataObject.LanguageList);

		/// <summary>
		/// The picture of the contact. Setting it also sets <see cref="AvatarHash"/> to the SHA-1 of
		/// the picture (null with no picture), as the composer does.
		/// </summary>
		public byte[] Avatar
		{
			get => dataObject.Avatar;
			set
			{
				byte[]? avatar = value == null ? null : (byte[])value.Clone();
				string? hash = null;
				if (avatar != null)
				{
					using var sha = System.Security.Cryptography.SHA1.Create();
					hash = Convert.ToBase64String(sha.ComputeHash(avatar));
				}

				BeginUpdate();
				dataObject.Avatar = avatar!;
				dataObject.AvatarHash = hash!;
				UpdateField("avatar", "avatarHash");
				EndUpdate();
			}
		}

		public string AvatarHash
		{
			get => dataObject.AvatarHash;
			set => SetField(AvatarHash, value, v => dataObject.AvatarHash = v, "avatarHash");
		}

		/// <summary>
		/// The first non-blank of display name, file-as name and organization, trimmed; null when all
		/// three are blank.
		/// </summary>
		public string BaseCaption
		{
			get
			{
				if (!string.IsNullOrWhiteSpace(Name?.DisplayName))
					return Name!.DisplayName.Trim();

				if (!string.IsNullOrWhiteSpace(FileAs))
					return FileAs.Trim();

				if (!string.IsNullOrWhiteSpace(Organization))
					return Organization.Trim();

				return null!;
			}
		}

		/// <summary>
		/// <see cref="BaseCaption"/>, else the name part of the first e-mail address, else the
		/// shared no-name text; never null.
		/// </summary>
		public string Caption
		{
			get
			{
				var baseCaption = BaseCaption;
				if (baseCaption is not null)
					return baseCaption;

				var email = dataObject.Emails.FirstOrDefault();
				if (email is not null)
					return email.Email.Name;

				return ContactComposer.UnnamedContactCaption;
			}
		}

		public string ComponentUid => dataObject.ComponentUid;

		/// <summary>The vCard the contact was read from.</summary>
		public Card OriginalCard => dataObject.Card;

		/// <summary>A vCard 4.0 made from the current values, each read anew.</summary>
		public Card Card => GetCard(new Version(4, 0));

		/// <summary>
		/// A vCard of the version made from the current values, over a copy of the card the contact
		/// was read from (so properties the contact does not know are kept).
		/// </summary>
		public Card GetCard(Version version)
		{
			var card = dataObject.Card is null ? null : (Card)dataObject.Card.Clone();
			ContactConvert.UpdateCardFromContact(ref card, this, version);
			return card!;
		}

		public string AssistantsName
		{
			get => dataObject.AssistantsName;
			set => SetField(AssistantsName, value, v => dataObject.AssistantsName = v, "assistantsName");
		}

		public string AssistantsPhone
		{
			get => dataObject.AssistantsPhone;
			set => SetField(AssistantsPhone, value, v => dataObject.AssistantsPhone = v, "assistantsPhone");
		}

		public string ManagersName
		{
			get => dataObject.ManagersName;
			set => SetField(ManagersName, value, v => dataObject.ManagersName = v, "managersName");
		}

		public string ManagersPhone
		{
			get => dataObject.ManagersPhone;
			set => SetField(ManagersPhone, value, v => dataObject.ManagersPhone = v, "managersPhone");
		}

		public string ReferredBy
		{
			get => dataObject.ReferredBy;
			set => SetField(ReferredBy, value, v => dataObject.ReferredBy = v, "referredBy");
		}

		public string Spouse
		{
			get => dataObject.Spouse;
			set => SetField(Spouse, value, v => dataObject.Spouse = v, "spouse");
		}

		public string Children
		{
			get => dataObject.Children;
			set => SetField(Children, value, v => dataObject.Children = v, "children");
		}

		public DateTime Anniversary
		{
			get => dataObject.Anniversary;
			set => SetField(Anniversary, value, v => dataObject.Anniversary = v, "anniversary");
		}

		public string Hobbies
		{
			get => dataObject.Hobbies;
			set => SetField(Hobbies, value, v => dataObject.Hobbies = v, "hobbies");
		}

		public string Department
		{
			get => dataObject.Department;
			set => SetField(Department, value, v => dataObject.Department = v, "department");
		}

		public DateTime Created
		{
			get => dataObject.Created;
			set => SetField(Created, value, v => dataObject.Created = v, "created");
		}

		/// <summary>When the contact was last changed; stamped on every committed change.</summary>
		public DateTime Updated => dataObject.Updated;

		public string Profession
		{
			get => dataObject.Profession;
			set => SetField(Profession, value, v => dataObject.Profession = v, "profession");
		}

		public string Office
		{
			get => dataObject.Office;
			set => SetField(Office, value, v => dataObject.Office = v, "office");
		}

		public string BankAccount
		{
			get => dataObject.BankAccount;
			set => SetField(BankAccount, value, v => dataObject.BankAccount = v, "bankAccount");
		}

		public string UserPreferenceMessage
		{
			get => dataObject.UserPreferenceMessage;
			set => SetField(UserPreferenceMessage, value, v => dataObject.UserPreferenceMessage = v, "userPreferenceMessage");
		}

		public string UserPreferenceCall
		{
			get => dataObject.UserPreferenceCall;
			set => SetField(UserPreferenceCall, value, v => dataObject.UserPreferenceCall = v, "userPreferenceCall");
		}

		public string UserPreferenceVideo
		{
			get => dataObject.UserPreferenceVideo;
			set => SetField(UserPreferenceVideo, value, v => dataObject.UserPreferenceVideo = v, "userPreferenceVideo");
		}

		public string UserPreferenceMail
		{
			get => dataObject.UserPreferenceMail;
			set => SetField(UserPreferenceMail, value, v => dataObject.UserPreferenceMail = v, "userPreferenceMail");
		}

		public bool HasAttachments => (Flags & ItemFlags.HasAttachments) != 0;

		public ICollection<IAttachment> Attachments => attachments ??= new(this);

		ISet<string> IContact.CategoryNames => CategoryNames;

		/// <summary>When mail was last sent to the contact (kept for the address completion order).</summary>
		public DateTime LastSend
		{
			get => dataObject.LastSend;
			set => SetField(LastSend, value, v => dataObject.LastSend = v, "lastSend");
		}

		/// <summary>How often mail was sent to the contact.</summary>
		public int SendCount
		{
			get => dataObject.SendCount;
			set => SetField(SendCount, value, v => dataObject.SendCount = v, "sendCount");
		}

		/// <summary>The e-mail address of highest preference, or null when there is none.</summary>
		public ContactEmail PrimaryEmail => dataObject.Emails.OrderBy(e => e, ContactEmailComparer.Descending).FirstOrDefault()!;

		/// <summary>
		/// The address of <see cref="PrimaryEmail"/>, empty when there is none. Setting it replaces
		/// that address (an empty value removes it), or adds the address as EMAIL_1.
		/// </summary>
		public string PrimaryEmailAddress
		{
			get => PrimaryEmail?.Email.Address ?? string.Empty;
			set
			{
				var primary = PrimaryEmail;
				if (primary != null && primary.Email.Address == value)
					return;
				if (primary == null && string.IsNullOrEmpty(value))
					return;

				BeginUpdate();
				if (primary != null)
					dataObject.Emails.Remove(primary);
				if (!string.IsNullOrEmpty(value))
				{
					dataObject.Emails.Add(primary != null
						? new ContactEmail(new RenriVel.Mail.MailAddress(primary.Email.Name, value), primary.Purpose, primary.Description, primary.Preference)
						: new ContactEmail(new RenriVel.Mail.MailAddress(value), "EMAIL_1", string.Empty));
				}
				UpdateField("emails");
				EndUpdate();
			}
		}

		/// <summary>The first instant-messenger entry, or null when there is none.</summary>
		public ContactIM PrimaryIM => dataObject.InstantMessengers.FirstOrDefault()!;

		/// <summary>Replaces the first instant-messenger entry (or adds one when there is none).</summary>
		public void UpdatePrimaryIM(ContactIM im)
		{
			var current = dataObject.InstantMessengers.ToList();

			BeginUpdate();
			dataObject.InstantMessengers.Clear();
			dataObject.InstantMessengers.Add(im);
			foreach (var other in current.Skip(1))
				dataObject.InstantMessengers.Add(other);
			UpdateField("instantMessengers");
			EndUpdate();
		}

		/// <summary>
		/// Gives the contact a new component uid and forgets its server ids, so a copy is stored and
		/// uploaded as a contact of its own.
		/// </summary>
		public void ResetUid()
		{
			BeginUpdate();
			dataObject.ComponentUid = Guid.NewGuid().ToString();
			dataObject.UniqueId = null!;
			dataObject.VersionId = null!;
			UpdateField("componentUid", "uniqueId", "versionId");
			EndUpdate();
		}

		#endregion

		#region Helpers

		/// <summary>The links whose purpose belongs to group (group names compared ignoring case).</summary>
		internal IEnumerable<ContactHomepage> getURLsByGroup(string group)
		{
			foreach (var item in dataObject.HomePages.ToList())
			{
				if (GetGroupFromPurpose(item.Purpose).Equals(group, StringComparison.InvariantCultureIgnoreCase))
					yield return item;
			}
		}

		/// <summary>The purpose up to its last underscore: "FBURL_2" gives "FBURL", "URL" stays "URL".</summary>
		private static string GetGroupFromPurpose(string purpose)
		{
			if (purpose == null)
				return string.Empty;

			var groupSeparatorIndex = purpose.LastIndexOf('_');
			return groupSeparatorIndex != -1 ? purpose.Substring(0, groupSeparatorIndex) : purpose;
		}

		private void SetField<T>(T current, T value, Action<T> set, string fieldName)
		{
			if (EqualityComparer<T>.Default.Equals(current, value))
				return;

			BeginUpdate();
			set(value);
			UpdateField(fieldName);
			EndUpdate();
		}

		#endregion

		/// <summary>
		/// Runs on every committed update: Updated is stamped unless the caller set it, and the
		/// attachment flag follows the attachment list.
		/// </summary>
		protected override void Modify(ItemUpdateAction action)
		{
			if (!action.Fields.Contains("updated"))
			{
				dataObject.Updated = DateTime.UtcNow;
				UpdateField("updated");
			}

			if (action.Fields.Contains("attachments"))
			{
				var flags = attachments != null && attachments.Count > 0
					? dataObject.Flags | ItemFlags.HasAttachments
					: dataObject.Flags & ~ItemFlags.HasAttachments;
				if (flags != dataObject.Flags)
				{
					dataObject.Flags = flags;
					UpdateField("flags");
				}
			}

			base.Modify(action);
		}

		public override string ToString() => Caption;

		/// <summary>The value a view sorts the contact by, for the contact fields the views sort on.</summary>
		public override IComparable GetKeyFromObject(SortField field)
		{
			if (field == null)
				return Caption;

			switch (field.Expression)
			{
				case "fileAs": return FileAs ?? string.Empty;
				case "displayName": return Name?.DisplayName ?? string.Empty;
				case "firstName": return Name?.FirstName ?? string.Empty;
				case "middleName": return Name?.MiddleName ?? string.Empty;
				case "lastName": return Name?.LastName ?? string.Empty;
				case "nickName": return Name?.NickName ?? string.Empty;
				case "organization": return Organization ?? string.Empty;
				case "title": return Title ?? string.Empty;
				case "department": return Department ?? string.Empty;
				case "office": return Office ?? string.Empty;
				case "profession": return Profession ?? string.Empty;
				case "comment": return Comment ?? string.Empty;
				case "birthday": return Birthday;
				case "anniversary": return Anniversary;
				case "created": return Created;
				case "updated": return Updated;
				case "type": return (int)Type;
				case "gender": return (int)Gender;
				default: return Caption;
			}
		}

	/// <summary>
	/// The next anniversary of a date that falls on or after today. For today 2024-03-10,
	/// 1990-05-01 gives 2024-05-01 and 1990-01-05 gives 2025-01-05. A 29 February date becomes
	/// 28 February in years without one.
	/// </summary>
	public static DateTime GetNextDate(DateTime today, DateTime date)
	{
		DateTime next = date.AddYears(today.Year - date.Year);
		// Only the date parts are compared, so an occurrence falling today counts as next.
		if (next.Date < today.Date)
			next = date.AddYears(today.Year - date.Year + 1);
		return next;
	}
}
}
