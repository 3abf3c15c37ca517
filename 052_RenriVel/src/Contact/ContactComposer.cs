/*
 * Holds one editable contact record and turns it into a Card for output. The record is filled
 * either from a full set of field values or from blank defaults that may carry a caller's UID and
 * original Card. Incoming collections and byte arrays are copied on the way in, and string
 * properties refuse null. GetCard clones the stored original Card and hands it, together with this
 * object and a version, to ContactConvert.UpdateCardFromContact. Caption and the URL views are
 * computed on each read from the current fields, so they track later edits.
 */
namespace RenriVel.Contact;

/// <summary>
/// Implements both IContact and IAttachmentsItem, so the same object serves contact code and
/// attachment code.
/// </summary>
public sealed class ContactComposer : IContact, RenriVel.Attachments.IAttachmentsItem {
  /// <summary>
  /// Null checks on the text parameters all run before any field is assigned, so a rejected call
  /// builds nothing. Collection, avatar and preference arguments are not checked here. Null
  /// collections become empty lists.
  /// </summary>
  public ContactComposer(
    ContactType type,
    Gender gender,
    DateTime birthday,
    ContactName name,
    string fileAs,
    string listSubscribe,
    string listUnsubscribe,
    string listHelp,
    ICollection<ContactEmail> emails,
    ICollection<ContactHomepage> homePages,
    ICollection<ContactTelephone> telephones,
    ICollection<ContactAddress> addresses,
    ICollection<ContactIM> instantMessengers,
    string comment,
    string description,
    string organization,
    string title,
    ICollection<string> languageList,
    ICollection<RenriVel.Attachments.IAttachment> attachments,
    ICollection<string> categoryNames,
    byte[] avatar,
    string assistantsName,
    string assistantsPhone,
    string managersName,
    string managersPhone,
    string referredBy,
    string spouse,
    string children,
    DateTime anniversary,
    string hobbies,
    string department,
    DateTime created,
    DateTime updated,
    string profession,
    string office,
    string bankAccount,
    string userPreferenceMessage,
    string userPreferenceCall,
    string userPreferenceVideo,
    string userPreferenceMail,
    ContactClass privacyClass
  )
  {
    if (name == null)
      throw new ArgumentNullException(nameof(name));
    if (fileAs == null)
      throw new ArgumentNullException(nameof(fileAs));
    if (listSubscribe == null)
      throw new ArgumentNullException(nameof(listSubscribe));
    if (listUnsubscribe == null)
      throw new ArgumentNullException(nameof(listUnsubscribe));
    if (listHelp == null)
      throw new ArgumentNullException(nameof(listHelp));
    if (comment == null)
      throw new ArgumentNullException(nameof(comment));
    if (description == null)
      throw new ArgumentNullException(nameof(description));
    if (organization == null)
      throw new ArgumentNullException(nameof(organization));
    if (title == null)
      throw new ArgumentNullException(nameof(title));
    if (assistantsName == null)
      throw new ArgumentNullException(nameof(assistantsName));
    if (assistantsPhone == null)
      throw new ArgumentNullException(nameof(assistantsPhone));
    if (managersName == null)
      throw new ArgumentNullException(nameof(managersName));
    if (managersPhone == null)
      throw new ArgumentNullException(nameof(managersPhone));
    if (referredBy == null)
      throw new ArgumentNullException(nameof(referredBy));
    if (spouse == null)
      throw new ArgumentNullException(nameof(spouse));
    if (children == null)
      throw new ArgumentNullException(nameof(children));
    if (hobbies == null)
      throw new ArgumentNullException(nameof(hobbies));
    if (department == null)
      throw new ArgumentNullException(nameof(department));
    if (profession == null)
      throw new ArgumentNullException(nameof(profession));
    if (office == null)
      throw new ArgumentNullException(nameof(office));
    if (bankAccount == null)
      throw new ArgumentNullException(nameof(bankAccount));

    this.type = type;
    // A fresh UID is generated on every call to this constructor. No original Card can be passed
    // here, so the card field stays null and GetCard starts without a base card.
    this.componentUid = "urn:uuid:" + Guid.NewGuid().ToString();
    this.gender = gender;
    this.birthday = birthday;
    this.name = name;
    this.fileAs = fileAs;
    this.listSubscribe = listSubscribe;
    this.listUnsubscribe = listUnsubscribe;
    this.listHelp = listHelp;
    // The entries are copied into a new list, so adding to or removing from the caller's
    // collection afterwards does not change this contact.
    this.emails = emails != null
      ? new List<ContactEmail>(emails)
      : [];
    this.homePages = homePages != null
      ? new List<ContactHomepage>(homePages)
      : [];
    this.telephones = telephones != null
      ? new List<ContactTelephone>(telephones)
      : [];
    this.addresses = addresses != null
      ? new List<ContactAddress>(addresses)
      : [];
    this.instantMessengers = instantMessengers != null
      ? new List<ContactIM>(instantMessengers)
      : [];
    // No parameter exists for members or keys, so both start empty and are filled only through the
    // Members and Keys properties.
    this.members = [];
    this.keys = [];
    this.comment = comment;
    this.description = description;
    this.organization = organization;
    this.title = title;
    this.languageList = languageList != null
      ? new List<string>(languageList)
      : [];
    this.avatar = avatar;

    // The hash is the Base64 form of a 20-byte SHA-1 digest, which is always 28 characters long. A
    // null avatar leaves avatarHash null.
    if (avatar != null) {
      using var sha = System.Security.Cryptography.SHA1.Create();

      var hash = sha.ComputeHash(avatar);

      this.avatarHash = Convert.ToBase64String(hash);
    }

    if (attachments != null) {
      // Capacity is preset to the source count. Each attachment is wrapped in a new
      // AttachmentComposer built from it rather than stored as given.
      this.attachments = new List<RenriVel.Attachments.IAttachment>(attachments.Count);

      foreach (var attachment in attachments) {
        this.attachments.Add(new RenriVel.Attachments.AttachmentComposer(attachment));
      }
    }
    else {
      this.attachments = [];
    }

    // An ISynchronizedSet is copied through its ToHashSet call. Both copy paths compare names
    // ignoring case, so "Work" and "work" become one entry.
    if (categoryNames is RenriVel.Collections.ISynchronizedSet<string> synch) {
      this.categoryNames = synch.ToHashSet(StringComparer.OrdinalIgnoreCase);
    }
    else if (categoryNames != null) {
      this.categoryNames = new(categoryNames, StringComparer.OrdinalIgnoreCase);
    }
    else {
      this.categoryNames = new(StringComparer.OrdinalIgnoreCase);
    }

    this.assistantsName = assistantsName;
    this.assistantsPhone = assistantsPhone;
    this.managersName = managersName;
    this.managersPhone = managersPhone;
    this.referredBy = referredBy;
    this.spouse = spouse;
    this.children = children;
    this.anniversary = anniversary;
    this.hobbies = hobbies;
    this.department = department;
    // ToUniversalTime treats a DateTime of Unspecified kind as local time. The Created and Updated
    // setters store values without this conversion.
    this.created = created.ToUniversalTime();
    this.updated = updated.ToUniversalTime();
    this.profession = profession;
    this.office = office;
    this.bankAccount = bankAccount;
    this.userPreferenceMessage = userPreferenceMessage;
    this.userPreferenceCall = userPreferenceCall;
    this.userPreferenceVideo = userPreferenceVideo;
    this.userPreferenceMail = userPreferenceMail;
    // A null privacy class is stored as ContactClass.None, so PrivacyClass never starts out null
    // from this constructor.
    this.privacyClass = privacyClass ?? ContactClass.None;
  }

  public ContactComposer(ContactType type)
    : this(type, null, null)
  {
  }

  /// <summary>
  /// Builds a blank contact: strings are empty, collections are empty, and Birthday and Anniversary
  /// keep default(DateTime). A null componentUid is replaced with a generated "urn:uuid:" value.
  /// </summary>
  public ContactComposer(ContactType type, string? componentUid, RenriVel.VObject.Card? originalCard)
  {
    created = DateTime.UtcNow;
    // Updated is set from created instead of reading the clock a second time, so a new contact
    // starts with both stamps exactly equal.
    updated = created;
    this.componentUid = componentUid ?? "urn:uuid:" + Guid.NewGuid().ToString();
    this.type = type;
    gender = Gender.Unknown;
    name = new();
    fileAs = string.Empty;
    listSubscribe = string.Empty;
    listUnsubscribe = string.Empty;
    listHelp = string.Empty;
    emails = [];
    homePages = [];
    telephones = [];
    addresses = [];
    instantMessengers = [];
    members = [];
    keys = [];
    comment = string.Empty;
    description = string.Empty;
    organization = string.Empty;
    title = string.Empty;
    languageList = [];
    attachments = [];
    categoryNames = new(StringComparer.OrdinalIgnoreCase);
    assistantsName = string.Empty;
    assistantsPhone = string.Empty;
    managersName = string.Empty;
    managersPhone = string.Empty;
    referredBy = string.Empty;
    spouse = string.Empty;
    children = string.Empty;
    hobbies = string.Empty;
    department = string.Empty;
    profession = string.Empty;
    office = string.Empty;
    bankAccount = string.Empty;
    userPreferenceMessage = string.Empty;
    userPreferenceCall = string.Empty;
    userPreferenceVideo = string.Empty;
    userPreferenceMail = string.Empty;
    privacyClass = ContactClass.None;
    // The original is cloned, so later changes to the caller's Card do not alter OriginalCard or
    // what GetCard starts from.
    card = originalCard is null ? null : (RenriVel.VObject.Card)originalCard.Clone();
  }

  public ContactType Type => type;

  public Gender Gender {
    get => gender;
    set => gender = value;
  }

  public DateTime Birthday {
    get => birthday;
    set => birthday = value;
  }

  /// <summary>
  /// Null is rejected here as in the constructor. Every non-null string property below follows the
  /// same rule, so readers can rely on never getting null.
  /// </summary>
  public ContactName Name {
    get => name;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      name = value;
    }
  }

  public string FileAs {
    get => fileAs;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      fileAs = value;
    }
  }

  public string ListSubscribe {
    get => listSubscribe;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      listSubscribe = value;
    }
  }

  public string ListUnsubscribe {
    get => listUnsubscribe;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      listUnsubscribe = value;
    }
  }

  public string ListHelp {
    get => listHelp;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      listHelp = value;
    }
  }

  /// <summary>
  /// These collection properties return the live internal lists. Edits made through them change
  /// this contact directly.
  /// </summary>
  public ICollection<ContactEmail> Emails => emails;

  public ICollection<ContactMember> Members => members;

  public ICollection<ContactHomepage> URIs => homePages;

  /// <summary>
  /// Each view is lazy and filters URIs again on every enumeration, so it reflects entries added or
  /// removed after the view was obtained.
  /// </summary>
  public IEnumerable<ContactHomepage> HomePageURLs => GetUrlsByGroup("URL");

  public IEnumerable<ContactHomepage> FreeBusyURIs => GetUrlsByGroup("FBURL");

  public IEnumerable<ContactHomepage> CalendarRequestURIs => GetUrlsByGroup("CALADRURI");

  public IEnumerable<ContactHomepage> CalendarURIs => GetUrlsByGroup("CALURI");

  public IEnumerable<ContactHomepage> PhotoURIs => GetUrlsByGroup("PHOTO");

  public ICollection<ContactTelephone> Telephones => telephones;

  public ICollection<ContactAddress> Addresses => addresses;

  public ICollection<ContactIM> InstantMessengers => instantMessengers;

  public ICollection<ContactKey> Keys => keys;

  public string Comment {
    get => comment;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      comment = value;
    }
  }

  public string Description {
    get => description;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      description = value;
    }
  }

  public string Organization {
    get => organization;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      organization = value;
    }
  }

  public string Title {
    get => title;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      title = value;
    }
  }

  public ICollection<string> LanguageList => languageList;

  /// <summary>
  /// The incoming array is cloned before hashing, so changes the caller makes later cannot leave
  /// avatar and avatarHash out of step. Setting null clears both.
  /// </summary>
  public byte[]? Avatar {
    get => avatar;
    set {
      if (value != null) {
        var tmp = (byte[])value.Clone();

        using var sha = System.Security.Cryptography.SHA1.Create();

        var hash = sha.ComputeHash(tmp);

        avatarHash = Convert.ToBase64String(hash);
        avatar = tmp;
      }
      else {
        avatarHash = null;
        avatar = null;
      }
    }
  }

  /// <summary>
  /// Setting AvatarHash does not touch the avatar bytes, so the two can disagree until Avatar is
  /// assigned again.
  /// </summary>
  public string? AvatarHash {
    get => avatarHash;
    set => avatarHash = value;
  }

  public static string UnnamedContactCaption => RenriVel.Resources.Contact_base.NoName;

  /// <summary>
  /// Returns the first value that is not blank, trimmed, in this order: display name, FileAs,
  /// Organization. For example, DisplayName "  " with FileAs " Doe, Jane " yields "Doe, Jane". When
  /// all three are blank it returns null.
  /// </summary>
  public string? BaseCaption {
    get {
      if (!string.IsNullOrWhiteSpace(Name.DisplayName))
        return Name.DisplayName.Trim();

      if (!string.IsNullOrWhiteSpace(FileAs))
        return FileAs.Trim();

      if (!string.IsNullOrWhiteSpace(Organization))
        return Organization.Trim();

      return null;
    }
  }

  /// <summary>
  /// Falls back to the name part of the first email in list order when BaseCaption is null. If
  /// there are no emails it uses the localized unnamed caption, so the result is not null whenever
  /// those values are not.
  /// </summary>
  public string Caption {
    get {
      var baseCaption = BaseCaption;

      if (baseCaption is not null)
        return baseCaption;

      var email = Emails.FirstOrDefault();

      if (email is not null)
        return email.Email.Name;

      return UnnamedContactCaption;
    }
  }

  public RenriVel.VObject.Card? OriginalCard => card;

  public string? ComponentUid => componentUid;

  /// <summary>
  /// Always renders with version 4.0. Call GetCard to choose another version.
  /// </summary>
  public RenriVel.VObject.Card Card => GetCard(new Version(4, 0));

  public RenriVel.VObject.Card GetCard(Version version)
  {
    // The stored original is cloned so the conversion can change its input without altering
    // OriginalCard, and repeated calls always start from the same base. Passing the variable by
    // ref lets the conversion assign a card to it, and whatever it holds afterwards is returned.
    var card = this.card is null ? null : (RenriVel.VObject.Card)this.card.Clone();

    ContactConvert.UpdateCardFromContact(ref card, this, version);

    return card;
  }

  public string AssistantsName {
    get => assistantsName;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      assistantsName = value;
    }
  }

  public string AssistantsPhone {
    get => assistantsPhone;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      assistantsPhone = value;
    }
  }

  public string ManagersName {
    get => managersName;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      managersName = value;
    }
  }

  public string ManagersPhone {
    get => managersPhone;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      managersPhone = value;
    }
  }

  public string ReferredBy {
    get => referredBy;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      referredBy = value;
    }
  }

  public string Spouse {
    get => spouse;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      spouse = value;
    }
  }

  public string Children {
    get => children;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      children = value;
    }
  }

  public DateTime Anniversary {
    get => anniversary;
    set => anniversary = value;
  }

  public string Hobbies {
    get => hobbies;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      hobbies = value;
    }
  }

  public string Department {
    get => department;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      department = value;
    }
  }

  /// <summary>
  /// Unlike the constructor, these setters store the value exactly as given, including its Kind.
  /// </summary>
  public DateTime Created {
    get => created;
    set => created = value;
  }

  public DateTime Updated {
    get => updated;
    set => updated = value;
  }

  public string Profession {
    get => profession;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      profession = value;
    }
  }

  public string Office {
    get => office;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      office = value;
    }
  }

  public string BankAccount {
    get => bankAccount;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      bankAccount = value;
    }
  }

  public string UserPreferenceMessage {
    get => userPreferenceMessage;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      userPreferenceMessage = value;
    }
  }

  public string UserPreferenceCall {
    get => userPreferenceCall;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      userPreferenceCall = value;
    }
  }

  public string UserPreferenceVideo {
    get => userPreferenceVideo;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      userPreferenceVideo = value;
    }
  }

  public string UserPreferenceMail {
    get => userPreferenceMail;
    set {
      if (value == null)
        throw new ArgumentNullException(nameof(value));
      userPreferenceMail = value;
    }
  }

  /// <summary>
  /// True only when at least one attachment is held.
  /// </summary>
  public bool HasAttachments {
    get {
      if (attachments != null && attachments.Count != 0)
        return true;
      else
        return false;
    }
  }

  public ContactClass PrivacyClass {
    get => privacyClass;
    set => privacyClass = value;
  }

  public ISet<string> CategoryNames => categoryNames;

  /// <summary>
  /// Takes the first entry in list order, so reordering InstantMessengers changes the primary.
  /// Returns null when the list is empty.
  /// </summary>
  public ContactIM? PrimaryIM => InstantMessengers.FirstOrDefault();

  public ICollection<RenriVel.Attachments.IAttachment> Attachments => attachments;

  /// <summary>
  /// Matches the group part of each URI's purpose against the name, ignoring case, and returns
  /// items in list order.
  /// </summary>
  private IEnumerable<ContactHomepage> GetUrlsByGroup(string group)
  {
    foreach (var item in URIs) {
      if (GetGroupFromPurpose(item.Purpose).Equals(group, StringComparison.InvariantCultureIgnoreCase))
        yield return item;
    }
  }

  /// <summary>
  /// Cuts the purpose at its last underscore. "FBURL_work" gives "FBURL", "CAL_ADR_x" gives
  /// "CAL_ADR", and "URL" with no underscore comes back unchanged.
  /// </summary>
  private static string GetGroupFromPurpose(string purpose)
  {
    var groupSeparatorIndex = purpose.LastIndexOf('_');

    if (groupSeparatorIndex != -1)
      purpose = purpose.Substring(0, groupSeparatorIndex);

    return purpose;
  }

  /*
   * instance members
   */
  private readonly ContactType type;
  private Gender gender;
  private DateTime birthday;
  private ContactName name;
  private string fileAs;
  private string listSubscribe;
  private string listUnsubscribe;
  private string listHelp;
  private readonly List<ContactEmail> emails;
  /// <summary>
  /// Backs URIs and every grouped URL view.
  /// </summary>
  private readonly List<ContactHomepage> homePages;
  private readonly List<ContactTelephone> telephones;
  private readonly List<ContactAddress> addresses;
  private readonly List<ContactIM> instantMessengers;
  private readonly List<ContactMember> members;
  private readonly List<ContactKey> keys;
  private string comment;
  private string description;
  private string organization;
  private string title;
  private readonly List<string> languageList;
  /// <summary>
  /// The Avatar setter keeps these two fields in step, and the full constructor sets them together.
  /// AvatarHash can still be written on its own.
  /// </summary>
  private byte[]? avatar;
  private string? avatarHash;
  /// <summary>
  /// Fixed at construction and never regenerated, so the contact keeps one identity for the life of
  /// the object.
  /// </summary>
  private readonly string? componentUid;
  /// <summary>
  /// A private clone of the Card the contact came from. It is null when the full-field constructor
  /// is used or when no original was given.
  /// </summary>
  private readonly RenriVel.VObject.Card? card;

  private readonly List<RenriVel.Attachments.IAttachment> attachments;

  /// <summary>
  /// Compares case-insensitively in every constructor path, so lookups through CategoryNames ignore
  /// case.
  /// </summary>
  private readonly HashSet<string> categoryNames;

  private string assistantsName;
  private string assistantsPhone;
  private string managersName;
  private string managersPhone;
  private string referredBy;
  private string spouse;
  private string children;
  private DateTime anniversary;
  private string hobbies;
  private string department;
  private DateTime created;
  private DateTime updated;
  private string profession;
  private string office;
  private string bankAccount;
  private string userPreferenceMessage;
  private string userPreferenceCall;
  private string userPreferenceVideo;
  private string userPreferenceMail;
  private ContactClass privacyClass;
}
