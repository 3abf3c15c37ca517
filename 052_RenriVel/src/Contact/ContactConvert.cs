/*
 * Converts contacts between vCard cards and IContact objects in both directions. ToContact reads a
 * card property by property into a ContactComposer, turning vendor-specific extensions (X-
 * properties, bare HOME/WORK parameters, labelled property groups) into purposes such as EMAIL or
 * WORK with a counter. UpdateCardFromContact goes the other way: it removes each affected property
 * from an existing card and writes it back in a 3.0 or 4.0 layout, chosen by the version and the
 * ContactConvertOptions flags. The Load/Get helpers serve the read side and the Set/Store helpers
 * serve the write side. They share GetGroup/SetGroup, GetPrefFromParam/SetPref and
 * GetGroupFromPurpose so that purposes and preferences survive a round trip, and two static
 * factories plus one UriKind field are shared by all calls.
 */
using Mapi = RenriVel.Mapi.Base;

using RenriVel.Mail;
using RenriVel.Utils.Text;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RenriVel.Contact {
    /// <summary>
    /// Provides static methods for converting contacts to/from other formats and vice versa.
    /// </summary>
    public static class ContactConvert {
        /// <summary>
        /// Converts a vCard card into a hierarchical <see cref="IContact"/> object.
        /// </summary>
        /// <param name="card">The vCard to convert.</param>
        /// <returns>A valid <see cref="IContact"/> object.</returns>
        public static IContact ToContact(VObject.Card card) {
            // The type starts as an ordinary contact and changes only when a KIND value matches
            // one of the two cases below.
            var type = ContactType.Contact;

            // Retrieve type
            var kindProperty = card.Properties.Find<VObject.Property>("KIND") ?? card.Properties.Find<VObject.Property>("X-KIND")
                               ?? card.Properties.Find<VObject.Property>("X-ADDRESSBOOKSERVER-KIND");
            // KIND is looked up first, then X-KIND, then X-ADDRESSBOOKSERVER-KIND, and only a text
            // value is read. ToLower makes the match case-insensitive, so KIND:Group gives a
            // distribution list, while any other text such as individual keeps the plain contact
            // type.
            if (kindProperty?.Value is VObject.Values.Text) {
                switch (((VObject.Values.Text)kindProperty.Value).Value.ToLower()) {
                    case "group":
                        type = ContactType.DistributionList;
                        break;
                    case "org":
                        type = ContactType.Organization;
                        break;
                }
            }

            var uid = card.Uid;
            // With no UID a fresh urn:uuid: GUID is made, a text UID such as 1234 becomes
            // urn:uuid:1234, and a URI UID is kept as is. When writing 3.0 cards,
            // UpdateCardFromContact strips the urn:uuid: prefix again, so the two sides round
            // trip.
            var contactUid = uid == null ? "urn:uuid:" + Guid.NewGuid() :
                uid.Value is VObject.Values.Text ? "urn:uuid:" + ((VObject.Values.Text)uid.Value).Value : ((VObject.Values.Uri)uid.Value).Value;
            // The composer is given the source card, and every later step in this method sets a
            // property on it.
            var contact = new ContactComposer(type, contactUid, card);

            // Retrieve comment
            var htmlNote = card.HtmlNote;
            // Comment always ends up as HTML. The HTML alternate note is used as is when present;
            // otherwise the plain NOTE is HTML-escaped, and a missing note gives an empty string.
            // UpdateCardFromContact later splits it back into a plain NOTE plus an HTML note.
            contact.Comment = htmlNote == null ? HtmlConversion.HtmlConversion.HtmlEscape((string)card.Note) ?? string.Empty : (string)htmlNote;

            // Retrieve Gender
            VObject.Property genderProperty = card.Properties.Find<VObject.Property>("GENDER");
            // Gender sources are tried in the order GENDER, SEX, X-WAB-GENDER, and the first one
            // present with the expected value type wins. If none is found, Gender is not assigned
            // here. For GENDER only the first value of the first component is checked, so
            // GENDER:F;woman gives Female.
            if (genderProperty?.Value is VObject.Values.StructuredText) {
                string genderString = ((VObject.Values.StructuredText)genderProperty.Value).Value?.FirstOrDefault()?.FirstOrDefault();
                switch (genderString) {
                    case "M":
                        contact.Gender = Gender.Male;
                        break;
                    case "F":
                        contact.Gender = Gender.Female;
                        break;
                    default:
                        contact.Gender = Gender.Unknown;
                        break;
                }
            } else {
                // SEX uses numeric text, where 1 is male and 2 is female; any other text gives
                // Unknown.
                genderProperty = card.Properties.Find<VObject.Property>("SEX");
                if (genderProperty?.Value is VObject.Values.Text) {
                    switch (((VObject.Values.Text)genderProperty.Value).Value) {
                        case "1":
                            contact.Gender = Gender.Male;
                            break;
                        case "2":
                            contact.Gender = Gender.Female;
                            break;
                        default:
                            contact.Gender = Gender.Unknown;
                            break;
                    }
                } else {
                    // X-WAB-GENDER uses the opposite numbering to SEX: 2 is male and 1 is female,
                    // which is also how the 3.0 writer emits it.
                    genderProperty = card.Properties.Find<VObject.Property>("X-WAB-GENDER");
                    if (genderProperty?.Value is VObject.Values.Text) {
                        switch (((VObject.Values.Text)genderProperty.Value).Value) {
                            case "2":
                                contact.Gender = Gender.Male;
                                break;
                            case "1":
                                contact.Gender = Gender.Female;
                                break;
                            default:
                                contact.Gender = Gender.Unknown;
                                break;
                        }
                    }
                }
            }


            var formattedName = (string)card.FormattedName;
            string[][] structName = card.StructuredName?.StructuredText;

            ContactName name;
            // A card with no VERSION is parsed as 4.0; the major version decides how TryParseName
            // splits the structured name.
            int majorVersion = (card.Version ?? VObject.CardProperties.Version.FourPointZero).ToVersion().Major;
            // Name sources are tried in order: the N property through TryParseName, then the FN
            // text through ContactName.TryParse. Failing both, the name's only filled part is the
            // FN text, placed in the fourth constructor argument (the last name), or empty strings
            // if FN is missing too. The empty branches keep the chain readable.
            if (structName != null && TryParseName(structName, out name, majorVersion)) {
                // Pass
            } else if (formattedName != null && ContactName.TryParse(formattedName, out name)) {
                // Pass
            } else {
                name = new ContactName(string.Empty, string.Empty, string.Empty, formattedName ?? string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            }

            // Retrieve name of person
            var salutation = GetTextXProperty(card, "X-SALUTATION");
            // The parsed name is rebuilt so that FN overrides the derived display name, the first
            // NICKNAME value overrides any parsed nickname, and X-SALUTATION overrides the parsed
            // salutation. Initials come only from the parsed name.
            contact.Name = new ContactName(
                name.Prefix,
                name.FirstName,
                name.MiddleName,
                name.LastName,
                name.Suffix,
                formattedName ?? name.DisplayName,
                card.Nickname?.Text.FirstOrDefault() ?? name.NickName,
                name.Initials,
                salutation ?? name.Salutation
                ) {
            };
            // Title and Role are never left null; a missing value becomes an empty string. Role
            // also feeds Description further down.
            contact.Title = card.Title ?? string.Empty;
            contact.Profession = card.Role ?? string.Empty;

            // Retrieve categories, aka contact groups
            foreach (VObject.CardProperties.Categories categories in card.Properties.FindAll<VObject.CardProperties.Categories>()) {
                // Empty category strings are skipped, so CATEGORIES:Friends,,Work adds only two
                // names; categories from every CATEGORIES property are merged into one list.
                foreach (string category in categories.Text.Where(c => c.Length > 0)) {
                    contact.CategoryNames.Add(category);
                }
            }

            // Retrieve contact privacy setting
            VObject.Property classProperty = card.Properties.Find<VObject.Property>("CLASS");
            // A text CLASS value is parsed by ContactClass.FromString; any other value type, or no
            // CLASS at all, gives ContactClass.None.
            contact.PrivacyClass = classProperty?.Value is VObject.Values.Text ? ContactClass.FromString(((VObject.Values.Text)classProperty.Value).Value) : ContactClass.None;

            // Retrieve email addresses
            LoadEmails(card, contact);

            // Retrieve instant messaging links
            foreach (ContactIM im in GetInstantMessengers(card)) {
                contact.InstantMessengers.Add(im);
            }

            // Retrieve addresses
            LoadAddresses(card, contact);


            // NormalizeDate turns a missing or text-only birthday into DateTime.MinValue and a
            // very early year into a yearless date.
            contact.Birthday = NormalizeDate(card.Birthday);
            contact.Description = card.Role ?? string.Empty;

            // The first ORG component becomes Organization and the second becomes Department, with
            // any later non-empty units appended. The values inside each component are joined with
            // a comma and a space, so ORG:Org;Sales;North gives Organization Org and Department
            // Sales, North.
            string[][] structOrg = card.Org?.StructuredText;
            if (structOrg != null && structOrg.Length != 0) {
                contact.Organization = string.Join(", ", structOrg[0]);
            }
            if (structOrg != null && structOrg.Length > 1) {
                contact.Department = string.Join(", ", structOrg[1]);
                for (int i = 2; i < structOrg.Length; i++) {
                    string dep = string.Join(", ", structOrg[i]).Trim();
                    if (!string.IsNullOrEmpty(dep)) {
                        contact.Department += ", " + dep;
                    }
                }
            }
            // The 4.0 SORT-AS parameter on N wins over the 3.0 SORT-STRING property; the writer
            // emits only one of them, depending on the version.
            string fileAs = (string)card.StructuredName?.SortAs;
            if (fileAs != null) {
                contact.FileAs = fileAs;
            } else {
                contact.FileAs = card.SortString ?? string.Empty;
            }

            // Set avatar
            contact.Avatar = TryExtractImageFromProperty(card, "PHOTO");
            if (contact.Avatar == null) {
                contact.Avatar = TryExtractImageFromProperty(card, "LOGO");
            }

            // URI-valued URL, FBURL, CALADRURI, CALURI and PHOTO properties are gathered into one
            // list, each tagged with its property name as its purpose. They are numbered further
            // down before being stored in URIs.
            var homepages = new List<ContactHomepage>();
            homepages.AddRange(GetHomepages(card, "URL"));
            homepages.AddRange(GetHomepages(card, "FBURL"));
            homepages.AddRange(GetHomepages(card, "CALADRURI"));
            homepages.AddRange(GetHomepages(card, "CALURI"));
            homepages.AddRange(GetHomepages(card, "PHOTO"));

            // Members are read only for distribution lists, and the list is cleared first so only
            // members found on this card remain.
            if (type == ContactType.DistributionList) {
                // Retrieve members
                contact.Members.Clear();
                // MEMBER and X-ADDRESSBOOKSERVER-MEMBER share one layout: the value may be a URI
                // or text, and the display name comes from the X-CN parameter. Text values are
                // parsed with UriKindRelativeOrAbsolute, so a bare identifier still yields a Uri.
                foreach (VObject.Property member in card.Properties.Where(p =>
                                                                           p.Name.Equals("MEMBER", StringComparison.OrdinalIgnoreCase) ||
                                                                           p.Name.Equals("X-ADDRESSBOOKSERVER-MEMBER", StringComparison.OrdinalIgnoreCase))) {
                    Uri uri = member.Value is VObject.Values.Uri ? ((VObject.Values.Uri)member.Value).Address :
                              member.Value is VObject.Values.Text ? new Uri(((VObject.Values.Text)member.Value).Value, UriKindRelativeOrAbsolute) : null;
                    if (uri != null) {
                        string commonName = member.Parameters.Find<VObject.Parameter>("X-CN")?.Value;

                        // Apple way to store email addresses
                        if (uri.IsAbsoluteUri && uri.Scheme == "mailto") {
                            string email = uri.OriginalString.Substring(7);
                            contact.Members.Add(new ContactMember(uri, email, commonName ?? string.Empty));

                            // Ice Warp way to store email addresses
                        } else {
                            string email = member.Parameters.Find<VObject.Parameter>("X-EMAIL")?.Value;
                            contact.Members.Add(new ContactMember(uri, email, commonName ?? string.Empty));
                        }
                    }
                }
                // X-MEMBER is the layout written under the IceWarpGroups option. Its display name
                // is in CN rather than X-CN, and a non-mailto URI carries no e-mail at all.
                foreach (VObject.Property member in card.Properties.Where(p =>
                                                                           p.Name.Equals("X-MEMBER", StringComparison.OrdinalIgnoreCase))) {
                    Uri uri = member.Value is VObject.Values.Uri ? ((VObject.Values.Uri)member.Value).Address :
                              member.Value is VObject.Values.Text ? new Uri(((VObject.Values.Text)member.Value).Value, UriKindRelativeOrAbsolute) : null;
                    if (uri != null) {
                        string commonName = member.Parameters.Find<VObject.Parameter>("CN")?.Value;

                        // Apple way to store email addresses
                        if (uri.IsAbsoluteUri && uri.Scheme == "mailto") {
                            contact.Members.Add(new ContactMember(uri, uri.OriginalString.Substring(7), commonName ?? string.Empty));
                        } else {
                            contact.Members.Add(new ContactMember(uri, null, commonName ?? string.Empty));
                        }
                    }
                }
            }

            // A URI-valued LOGO is added as a homepage with purpose LOGO. This happens after the
            // group members are read but before the homepages are numbered.
            VObject.CardProperties.Logo logo = card.Logo;
            if (logo?.Value is VObject.Values.Uri) {
                homepages.Add(new ContactHomepage(((VObject.Values.Uri)logo.Value).Value, "LOGO", string.Empty));
            }
            // Each homepage purpose is upper-cased, with an empty one becoming URL, and numbered
            // per purpose in list order. Two URL entries and one PHOTO give URL_1, URL_2 and
            // PHOTO_1, and each description carries over unchanged.
            var purposeCounter = new Dictionary<string, int>();
            foreach (ContactHomepage c in homepages) {
                string purpose = c.Purpose.ToUpper();
                if (purpose == string.Empty) {
                    purpose = "URL";
                }

                int counter;
                if (!purposeCounter.TryGetValue(purpose, out counter)) {
                    counter = 1;
                }
                // counter++ puts the current number into the string and stores the next one back,
                // so the first URL gets 1 and leaves 2 for the next.
                var counterPurpose = string.Format("{0}_{1}", purpose, counter++);
                purposeCounter[purpose] = counter;

                contact.URIs.Add(new ContactHomepage(c.Url, counterPurpose, c.Description));
            }

            // Retrieve telephones
            LoadTelephones(card, contact);

            // Retrieve attachments
            foreach (var attachment in GetAttachments(card)) {
                contact.Attachments.Add(attachment);
            }

            // Retrieve related persons
            contact.AssistantsName = GetRelated(card, "assistant", "X-MS-ASSISTANT") ?? string.Empty;
            contact.ManagersName = GetRelated(card, "manager", "X-MS-MANAGER") ?? string.Empty;
            contact.Spouse = GetRelated(card, "spouse", "X-MS-SPOUSE") ?? string.Empty;
            // The first call already falls back to X-MS-CHILD, so the children lookup matters only
            // when neither a child RELATED nor X-MS-CHILD is present. The 4.0 writer uses the
            // children type.
            contact.Children = GetRelated(card, "child", "X-MS-CHILD") ?? GetRelated(card, "children", "X-MS-CHILD") ?? string.Empty;

            // Retrieve anniversary
            contact.Anniversary = NormalizeDate(card.Anniversary ?? GetXAnniversary(card));
            // These X- properties are read only as text; any other value type counts as missing
            // and becomes an empty string.
            contact.Office = GetTextXProperty(card, "OFFICE") ?? string.Empty;
            contact.ReferredBy = GetTextXProperty(card, "X-EM-REFERREDBY") ?? string.Empty;
            contact.Hobbies = GetTextXProperty(card, "X-MS-INTERESTS") ?? string.Empty;
            contact.BankAccount = GetTextXProperty(card, "X-EM-BANKACCOUNT") ?? string.Empty;

            // Retrieve languages
            contact.LanguageList.Clear();
            // LANG values are kept whether they come as a language tag or as plain text; other
            // value types are ignored.
            foreach (VObject.Value value in card.Properties.FindAll<VObject.Property>("LANG").Select(p => p.Value)) {
                if (value is VObject.Values.LanguageTag) {
                    contact.LanguageList.Add(((VObject.Values.LanguageTag)value).Value);
                } else if (value is VObject.Values.Text) {
                    contact.LanguageList.Add(((VObject.Values.Text)value).Value);
                }
            }

            // Retrieve keys
            var keyCounter = new PurposeCounter();
            // Each KEY gets a purpose from its group, or KEY when it has none, numbered in card
            // order. The purpose is consumed even for a key that neither branch below stores.
            foreach (VObject.CardProperties.Key key in card.Properties.FindAll<VObject.CardProperties.Key>()) {
                string mediaType;
                // Inline keys, whether binary or a data: URI, give their bytes here. A non-data
                // URI gives null and is handled by the branch that stores its address instead.
                byte[] content = ExtractDataFromProperty(key, out mediaType);
                string purpose = keyCounter.GetPurposeWithCounter(GetGroup(card, key) ?? "KEY");
                if (content != null) {
                    // The media type is resolved in order: the data URI's own type, then the 3.0
                    // TYPE parameter (X509 or PGP), then a sniff of the bytes, which may still
                    // leave it null.
                    if (mediaType == null) {
                        VObject.CardParameters.Type typeParameter;
                        if ((typeParameter = key.Parameters.Find<VObject.CardParameters.Type>("TYPE")) != null) {
                            if (typeParameter.Value == "X509") {
                                mediaType = "application/pkcs7-mime";
                            } else if (typeParameter.Value == "PGP") {
                                mediaType = "application/pgp-keys";
                            }
                        }
                    }
                    if (mediaType == null) {
                        mediaType = GuessKeyMediaType(content);
                    }
                    contact.Keys.Add(new ContactKey(purpose, GetPrefFromParam(key.Parameters), mediaType, content));

                } else if (key.Value is VObject.Values.Uri uri) {
                    // A URI key that is not a data URI keeps its address and takes its media type
                    // only from a MEDIATYPE parameter.
                    VObject.Parameter mediaTypeParameter = key.Parameters.Find<VObject.Parameter>("MEDIATYPE");
                    mediaType = mediaTypeParameter?.Value;
                    contact.Keys.Add(new ContactKey(purpose, GetPrefFromParam(key.Parameters), mediaType, uri.Address));
                }
            }

            VObject.CardProperties.Rev rev = card.Revision;
            if (rev != null) {
                // REV is stored in UTC; without REV, Updated is not assigned here.
                contact.Updated = rev.DateTime.ToUniversalTime();
            }

            return contact;
        }

        /// <summary>
        /// Maps a date property to the DateTime stored on the contact. A missing property or a text
        /// value gives DateTime.MinValue, which CreateDate later treats as no date. A year before
        /// 1910 is taken to mean the year is unknown, so a date read as 1900-03-07 becomes a
        /// yearless March 7 through YearlessDateUtils.
        /// </summary>
        private static DateTime NormalizeDate(VObject.Properties.DateAndOrTimeOrTextProperty property) {
            if (property == null || property.Value is VObject.Values.Text) {
                return DateTime.MinValue;
            }
            var dateTime = property.DateTime;
            if (dateTime.Year < 1910) {
                return YearlessDateUtils.CreateYearlessDate(dateTime.Month, dateTime.Day);
            }
            return dateTime;
        }

        /// <summary>
        /// Falls back to the X-ANNIVERSARY extension when ANNIVERSARY is absent. Date and date-time
        /// values are wrapped into an Anniversary with the same parameters. A text value is
        /// re-parsed as an ANNIVERSARY line through CardReader, and text that does not parse, or
        /// any other value type, gives null.
        /// </summary>
        private static VObject.CardProperties.Anniversary GetXAnniversary(VObject.Card card) {
            var value = card.Properties.Find<VObject.Properties.XProperty>("X-ANNIVERSARY");
            VObject.CardProperties.Anniversary property = value?.Value switch {
                VObject.Values.Date => new VObject.CardProperties.Anniversary(value.Parameters, value.Value),
                VObject.Values.DateTime => new VObject.CardProperties.Anniversary(value.Parameters, value.Value),
                VObject.Values.Text text => VObject.CardReader.TryLoadProperty("ANNIVERSARY:" + text.Value) as VObject.CardProperties.Anniversary,
                _ => null,
            };
            return property;
        }

        /// <summary>
        /// Builds a date property for the writer through the supplied factory. DateTime.MinValue,
        /// the read side's marker for no date, gives null, so the card property is cleared. On 3.0
        /// cards a yearless date also gets an X-APPLE-OMIT-YEAR parameter with a fixed value; 4.0
        /// cards get no extra parameter.
        /// </summary>
        private static T CreateDate<T>(DateTime date, Version version, Func<VObject.ParameterCollection, VObject.Value, T> factory) where T : VObject.Properties.DateAndOrTimeOrTextProperty {
            if (date == DateTime.MinValue) {
                return default(T);
            }
            T result = factory(new VObject.ParameterCollection(), new VObject.Values.Date(date));
            if (version.Major == 3 && YearlessDateUtils.IsYearlessDate(date)) {
                result.Parameters.Add(new VObject.SharedParameters.XParameter("X-APPLE-OMIT-YEAR", "1604"));
            }
            return result;
        }

        /// <summary>
        /// Converts a contact into a card.
        /// </summary>
        /// <param name="contact">The contact to convert.</param>
        /// <returns>A <see cref="VObject.Card"/> object.</returns>
        public static VObject.Card ToCard(IContact contact) {
            // Returns the contact's own Card property as is; no conversion happens here, and
            // UpdateCardFromContact is the path that writes contact fields into a card.
            return contact.Card;
        }

        /// <summary>
        /// Merges the contact information into the specified card.
        /// </summary>
        /// <param name="card">An existing card object to update from the contact.</param>
        /// <param name="contact">The contact to convert.</param>
        public static void UpdateCardFromContact(ref VObject.Card card, IContact contact) {
            // Defaults to a 4.0 card with no options.
            UpdateCardFromContact(ref card, contact, new Version(4, 0));
        }

        /// <summary>
        /// Merges the contact information into the specified card.
        /// </summary>
        /// <param name="card">An existing card object to update from the contact.</param>
        /// <param name="contact">The contact to convert.</param>
        /// <param name="version">The vCard serialization <see cref="Version"/> of the card to create.</param>
        public static void UpdateCardFromContact(ref VObject.Card card, IContact contact, Version version) {
            // Defaults the options to ContactConvertOptions.None.
            UpdateCardFromContact(ref card, contact, version, ContactConvertOptions.None);
        }

        /// <summary>
        /// Merges the contact information into the specified card.
        /// </summary>
        /// <param name="card">An existing card object to update from the contact.</param>
        /// <param name="contact">The contact to convert.</param>
        /// <param name="version">The vCard serialization <see cref="Version"/> of the card to create.</param>
        /// <param name="options">Various conversion options.</param>
        public static void UpdateCardFromContact(ref VObject.Card card, IContact contact, Version version, ContactConvertOptions options) {
            // Only versions 3.0 and 4.0 are accepted; 2.1 or 4.1 throws
            // ArgumentOutOfRangeException before the card is touched.
            if (version.Major != 4 || version.Minor != 0) {
                if (version.Major != 3 || version.Minor != 0) {
                    throw new ArgumentOutOfRangeException(nameof(version));
                }
            }

            // A null card is replaced by a new one, and the ref parameter hands it back to the
            // caller.
            if (card == null) {
                card = new VObject.Card();
            }

            // With PreserveOptions, an X-KIND property already on the incoming card switches on
            // IceWarpGroups, so a 3.0 card keeps its X-KIND and X-MEMBER layout. This check must
            // run before the KIND properties are removed below.
            if ((options & ContactConvertOptions.PreserveOptions) != 0 &&
                card.Properties.Find<VObject.Property>("X-KIND") != null) {
                options |= ContactConvertOptions.IceWarpGroups;
            }

            card.ProductId = VObject.CardProperties.ProdId.RenriVelVObject;
            // 3.0 UIDs are written as text without the nine-character urn:uuid: prefix, so
            // urn:uuid:1234 becomes 1234. 4.0 UIDs are written as a URI holding the full component
            // UID.
            if (version.Major == 3) {
                card.Version = VObject.CardProperties.Version.ThreePointZero;
                card.Uid = contact.ComponentUid.StartsWith("urn:uuid:") ?
                    new VObject.CardProperties.Uid(contact.ComponentUid.Substring(9)) :
                    new VObject.CardProperties.Uid(contact.ComponentUid);
            } else {
                card.Version = VObject.CardProperties.Version.FourPointZero;
                card.Uid = new VObject.CardProperties.Uid(new Uri(contact.ComponentUid, UriKindRelativeOrAbsolute));
            }
            // REV is always rewritten from the contact's Updated value.
            card.Revision = new VObject.CardProperties.Rev(contact.Updated);

            // Set type
            card.Properties.RemoveAll("KIND");
            // All three KIND spellings are removed first so a changed type never leaves a stale
            // one behind; a plain contact writes none.
            card.Properties.RemoveAll("X-KIND");
            card.Properties.RemoveAll("X-ADDRESSBOOKSERVER-KIND");
            // Distribution lists become group, organizations org, and any other non-contact type
            // individual. 3.0 cards have no KIND property, so the value goes into X-KIND under
            // IceWarpGroups and into X-ADDRESSBOOKSERVER-KIND otherwise; ToContact reads all
            // three.
            if (contact.Type != ContactType.Contact) {
                string value = "individual";
                switch (contact.Type) {
                    case ContactType.DistributionList:
                        value = "group";
                        break;
                    case ContactType.Organization:
                        value = "org";
                        break;
                }
                if (version.Major < 4) {
                    if ((options & ContactConvertOptions.IceWarpGroups) != 0) {
                        card.Properties.Add(new VObject.Properties.XProperty("X-KIND", new VObject.Values.Text(value)));
                    } else {
                        card.Properties.Add(new VObject.Properties.XProperty("X-ADDRESSBOOKSERVER-KIND", new VObject.Values.Text(value)));
                    }
                } else {
                    card.Kind = new VObject.CardProperties.Kind(value);
                }
            }

            // Set categories (contact groups)
            card.Properties.Replace("CATEGORIES", contact.CategoryNames.Count > 0 ?
                new VObject.CardProperties.Categories(contact.CategoryNames.ToArray()) : null);

            // Set contact privacy setting
            if (contact.PrivacyClass.Class != StandardContactClass.Public && contact.PrivacyClass.Class != 0) {
                // CLASS is written only for a class other than public or the zero value, using
                // ContactClass's string form; otherwise any existing CLASS is removed.
                card.Properties.Replace("CLASS", new VObject.Properties.XProperty("CLASS", new VObject.Values.Text(contact.PrivacyClass.ToString())));
            } else {
                card.Properties.RemoveAll("CLASS");
            }

            // All three gender properties are removed before writing, and an unknown gender writes
            // none of them. 3.0 uses X-WAB-GENDER (2 male, 1 female) and 4.0 uses GENDER with M or
            // F, matching the read side.
            card.Properties.RemoveAll("SEX");
            card.Properties.RemoveAll("GENDER");
            card.Properties.RemoveAll("X-WAB-GENDER");
            // Set gender
            if (version.Major == 3) {
                switch (contact.Gender) {
                    case Gender.Male:
                        card.Properties.Add(new VObject.Properties.XProperty("X-WAB-GENDER", new VObject.Values.Text("2")));
                        break;
                    case Gender.Female:
                        card.Properties.Add(new VObject.Properties.XProperty("X-WAB-GENDER", new VObject.Values.Text("1")));
                        break;
                }
            } else {
                switch (contact.Gender) {
                    case Gender.Male:
                        card.Properties.Add(new VObject.CardProperties.Gender(new[] { new[] { "M" } }));
                        break;
                    case Gender.Female:
                        card.Properties.Add(new VObject.CardProperties.Gender(new[] { new[] { "F" } }));
                        break;
                }
            }


            // Set name of person
            card.StructuredName = new VObject.CardProperties.N(new[] {
                new[] { contact.Name.LastName },
                new[] { contact.Name.FirstName },
                new[] { contact.Name.MiddleName },
                new[] { contact.Name.Prefix },
                new[] { contact.Name.Suffix } });
            // The sort name goes to SORT-STRING on 3.0, and to SORT-AS on N for 4.0, where any
            // SORT-STRING is cleared. N must already be set just above so that SortAs attaches to
            // the new property.
            if (version.Major == 3) {
                card.SortString = string.IsNullOrEmpty(contact.FileAs) ? null : new VObject.CardProperties.SortString(contact.FileAs);
            } else {
                card.StructuredName.SortAs = string.IsNullOrEmpty(contact.FileAs) ? null : contact.FileAs;
                card.SortString = null;
            }
            // An empty nickname, salutation or title clears its property rather than writing an
            // empty value, whereas FN is always written, even when empty.
            card.Nickname = string.IsNullOrEmpty(contact.Name.NickName) ? null : new VObject.CardProperties.Nickname(contact.Name.NickName);
            card.Properties.RemoveAll("X-SALUTATION");
            if (!string.IsNullOrEmpty(contact.Name.Salutation)) {
                card.Properties.Add(new VObject.Properties.XProperty("X-SALUTATION", new VObject.Values.Text(contact.Name.Salutation)));
            }
            card.FormattedName = new VObject.CardProperties.Fn(contact.Name.DisplayName);
            card.Title = string.IsNullOrEmpty(contact.Title) ? null : new VObject.CardProperties.Title(contact.Title);

            // Set email addresses
            SetEmails(card, contact.Emails, version, options);

            // Set members
            card.Properties.RemoveAll("MEMBER");
            // Member properties of all three spellings are cleared for every contact type, so a
            // contact that is no longer a list loses its members.
            card.Properties.RemoveAll("X-MEMBER");
            card.Properties.RemoveAll("X-ADDRESSBOOKSERVER-MEMBER");
            if (contact.Type == ContactType.DistributionList) {
                // 3.0 cards write X-MEMBER under IceWarpGroups and X-ADDRESSBOOKSERVER-MEMBER
                // otherwise; 4.0 cards write MEMBER with a URI value.
                if (version.Major < 4) {
                    if ((options & ContactConvertOptions.IceWarpGroups) != 0) {
                        foreach (ContactMember member in contact.Members) {
                            string memberUri;
                            // X-MEMBER prefers a mailto form: a mailto address is written as is,
                            // otherwise mailto: plus the member's e-mail, and the raw address only
                            // when there is no e-mail. The display name goes in CN.
                            if (member.Address.IsAbsoluteUri && member.Address.Scheme == "mailto") {
                                memberUri = member.Address.OriginalString;
                            } else if (member.Email != null) {
                                memberUri = "mailto:" + member.Email;
                            } else {
                                memberUri = member.Address.OriginalString;
                            }
                            var property = new VObject.Properties.XProperty("X-MEMBER", new VObject.Values.Text(memberUri));
                            if (member.CommonName != null) {
                                property.Parameters.Add(new VObject.SharedParameters.XParameter("CN", member.CommonName));
                            }
                            card.Properties.Add(property);
                        }
                    } else {
                        foreach (ContactMember member in contact.Members) {
                            // Here the address is written as text, and the e-mail goes into
                            // X-EMAIL only when the address is not already a mailto URI, which is
                            // what ToContact looks for when reading this spelling.
                            var property = new VObject.Properties.XProperty("X-ADDRESSBOOKSERVER-MEMBER", new VObject.Values.Text(member.Address.OriginalString));
                            if (member.Email != null) {
                                if (!member.Address.IsAbsoluteUri || member.Address.Scheme != "mailto") {
                                    property.Parameters.Add(new VObject.SharedParameters.XParameter("X-EMAIL", member.Email));
                                }
                            }
                            if (member.CommonName != null) {
                                property.Parameters.Add(new VObject.SharedParameters.XParameter("X-CN", member.CommonName));
                            }
                            card.Properties.Add(property);
                        }
                    }
                } else {
                    foreach (ContactMember member in contact.Members) {
                        // Same parameters as the 3.0 form, but the address is written as a URI
                        // value.
                        var property = new VObject.Properties.XProperty("MEMBER", new VObject.Values.Uri(member.Address));
                        if (member.Email != null) {
                            if (!member.Address.IsAbsoluteUri || member.Address.Scheme != "mailto") {
                                property.Parameters.Add(new VObject.SharedParameters.XParameter("X-EMAIL", member.Email));
                            }
                        }
                        if (member.CommonName != null) {
                            property.Parameters.Add(new VObject.SharedParameters.XParameter("X-CN", member.CommonName));
                        }
                        card.Properties.Add(property);
                    }
                }
            }

            // Set telephones
            var telephoneList = new List<ContactTelephone>(contact.Telephones.Count);
            // A copy of the list is built so the assistant and manager phones can be appended as
            // ASSISTANT_1 and MANAGER_1 without touching contact.Telephones. LoadTelephones
            // compares against the same two purposes to move them back into the dedicated fields.
            telephoneList.AddRange(contact.Telephones);
            if (contact.AssistantsPhone != string.Empty) {
                telephoneList.Add(new ContactTelephone(
                    string.Empty,
                    contact.AssistantsPhone,
                    string.Empty,
                    "ASSISTANT_1",
                    string.Empty));
            }
            if (contact.ManagersPhone != string.Empty) {
                telephoneList.Add(new ContactTelephone(
                    string.Empty,
                    contact.ManagersPhone,
                    string.Empty,
                    "MANAGER_1",
                    string.Empty));
            }
            SetTelephones(card, telephoneList, version, options);

            // Set instant messaging links
            SetInstantMessengers(card, contact.InstantMessengers, options);

            // Set addresses
            SetAddresses(card, contact.Addresses, version, options);

            // CreateDate returns null for a MinValue birthday, which clears BDAY.
            card.Birthday = CreateDate(contact.Birthday, version, (param, value) => new VObject.CardProperties.Bday(param, value));
            card.Role = string.IsNullOrEmpty(contact.Profession) ? null : new VObject.CardProperties.Role(contact.Profession);
            // ORG is written when either part is set, as two components: organization first, then
            // department.
            if (!string.IsNullOrEmpty(contact.Organization) || !string.IsNullOrEmpty(contact.Department)) {
                card.Org = new VObject.CardProperties.Org(new[] { new[] { contact.Organization }, new[] { contact.Department ?? string.Empty } });
            } else {
                card.Org = null;
            }
            // The comment is treated as HTML. If its plain-text form equals it, only NOTE is
            // written; otherwise NOTE gets the plain text and the alternate note keeps the HTML,
            // which ToContact prefers when reading.
            if (!string.IsNullOrEmpty(contact.Comment)) {
                var plainComment = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(contact.Comment, false);
                if (plainComment == contact.Comment) {
                    card.Note = new VObject.CardProperties.Note(contact.Comment);
                    card.HtmlNote = null;
                } else {
                    card.Note = new VObject.CardProperties.Note(plainComment);
                    card.HtmlNote = new VObject.CardProperties.AlternateNote(contact.Comment);
                }
            } else {
                card.Note = null;
                card.HtmlNote = null;
            }

            // Set homepages, calendar and freebusy links
            SetHomepages(card, "CALADRURI", contact.CalendarRequestURIs);
            // Each SetHomepages call removes all properties of its name and rewrites them from the
            // list, restoring the parameters saved in each entry's description.
            SetHomepages(card, "CALURI", contact.CalendarURIs);
            SetHomepages(card, "FBURL", contact.FreeBusyURIs);
            SetHomepages(card, "URL", contact.HomePageURLs);

            // Set photos
            var photoList = contact.PhotoURIs.ToList();
            // Photo URIs take priority: PHOTO is rewritten from them, and the binary avatar is
            // stored only when there are none. If there is no avatar either, PHOTO is cleared. The
            // list is built once so it can be both written and counted.
            SetHomepages(card, "PHOTO", photoList);
            if (photoList.Count == 0) {
                var avatar = contact.Avatar;
                if (avatar != null) {
                    StoreImageToProperty(card, "PHOTO", avatar, version, (options & ContactConvertOptions.OnlyJpegPhotos) != 0);
                } else {
                    card.Properties.RemoveAll("PHOTO");
                }
            }

            // Set related persons
            card.Properties.RemoveAll("X-MS-ASSISTANT");
            card.Properties.RemoveAll("X-MS-MANAGER");
            card.Properties.RemoveAll("X-MS-SPOUSE");
            card.Properties.RemoveAll("X-MS-CHILD");
            // 3.0 cards carry related persons in X-MS-* text properties and drop RELATED, while
            // 4.0 cards update RELATED in place by type. The X-MS-* properties are removed for
            // both versions, so they never linger on a 4.0 card.
            if (version.Major < 4) {
                if (!string.IsNullOrEmpty(contact.AssistantsName)) {
                    card.Properties.Add(new VObject.Properties.XProperty("X-MS-ASSISTANT", new VObject.Values.Text(contact.AssistantsName)));
                }
                if (!string.IsNullOrEmpty(contact.ManagersName)) {
                    card.Properties.Add(new VObject.Properties.XProperty("X-MS-MANAGER", new VObject.Values.Text(contact.ManagersName)));
                }
                if (!string.IsNullOrEmpty(contact.Spouse)) {
                    card.Properties.Add(new VObject.Properties.XProperty("X-MS-SPOUSE", new VObject.Values.Text(contact.Spouse)));
                }
                if (!string.IsNullOrEmpty(contact.Children)) {
                    card.Properties.Add(new VObject.Properties.XProperty("X-MS-CHILD", new VObject.Values.Text(contact.Children)));
                }
                card.Properties.RemoveAll("RELATED");
            } else {
                SetRelatedV4(card, "assistant", contact.AssistantsName);
                SetRelatedV4(card, "manager", contact.ManagersName);
                SetRelatedV4(card, "spouse", contact.Spouse);
                SetRelatedV4(card, "children", contact.Children);
            }

            // Set attachments
            SetAttachments(card, version, contact.Attachments);

            // Set anniversary
            card.Anniversary = CreateDate(contact.Anniversary, version, (param, value) => new VObject.CardProperties.Anniversary(param, value));
            // The X-ANNIVERSARY fallback read by ToContact is removed, so the standard ANNIVERSARY
            // written above is the only source.
            card.Properties.RemoveAll("X-ANNIVERSARY");
            card.Properties.Replace(
                "OFFICE",
                string.IsNullOrEmpty(contact.Office) ? null : new VObject.Properties.XProperty("OFFICE", new VObject.Values.Text(contact.Office)));
            card.Properties.Replace(
                "X-MS-INTERESTS",
                string.IsNullOrEmpty(contact.Hobbies) ? null : new VObject.Properties.XProperty("X-MS-INTERESTS", new VObject.Values.Text(contact.Hobbies)));
            card.Properties.Replace(
                "X-EM-BANKACCOUNT",
                string.IsNullOrEmpty(contact.BankAccount) ? null : new VObject.Properties.XProperty("X-EM-BANKACCOUNT", new VObject.Values.Text(contact.BankAccount)));
            card.Properties.Replace(
                "X-EM-REFERREDBY",
                string.IsNullOrEmpty(contact.ReferredBy) ? null : new VObject.Properties.XProperty("X-EM-REFERREDBY", new VObject.Values.Text(contact.ReferredBy)));

            // Set languages
            card.Properties.RemoveAll("LANG");
            // LANG is rebuilt from the list, each entry as a language tag value.
            foreach (string lang in contact.LanguageList) {
                card.Properties.Add(propertyFactory.Create("LANG", new VObject.ParameterCollection(), new VObject.Values.LanguageTag(lang)));
            }

            // Set keys
            card.Properties.RemoveAll("KEY");
            // Keys with an address become URI keys with an optional MEDIATYPE. Inline keys become
            // a base64 data URI on 4.0, with the media type defaulting to
            // application/octet-stream, and a binary value on 3.0. On 3.0 the two known media
            // types map to TYPE=X509 or TYPE=PGP, the reverse of the read side.
            foreach (ContactKey key in contact.Keys) {
                VObject.CardProperties.Key keyProperty;
                if (key.Address != null) {
                    keyProperty = new VObject.CardProperties.Key(key.Address);
                    if (key.MediaType != null) {
                        keyProperty.Parameters.Add(new VObject.SharedParameters.XParameter("MEDIATYPE", key.MediaType));
                    }
                } else {
                    if (version.Major >= 4) {
                        var mediaType = key.MediaType ?? "application/octet-stream";
                        // Base64EncodeStream turns the key bytes into base64 text that the reader
                        // collects. The cached builder from Acquire must be handed back through
                        // GetStringAndRelease.
                        using (var reader = new StreamReader(new Streams.Base64EncodeStream(new MemoryStream(key.Content)))) {
                            var sb = Utils.Text.StringBuilderCache.Acquire(16);
                            sb.Append("data:").Append(mediaType).Append(";base64,").Append(reader.ReadToEnd());

                            keyProperty = new VObject.CardProperties.Key(
                                new VObject.ParameterCollection(),
                                new VObject.Values.Uri(Utils.Text.StringBuilderCache.GetStringAndRelease(sb))
                            );
                        }
                    } else {
                        keyProperty = new VObject.CardProperties.Key(key.Content);
                        if (key.MediaType == "application/pkcs7-mime") {
                            keyProperty.Parameters.Add(new VObject.SharedParameters.XParameter("TYPE", "X509"));
                        } else if (key.MediaType == "application/pgp-keys") {
                            keyProperty.Parameters.Add(new VObject.SharedParameters.XParameter("TYPE", "PGP"));
                        } else if (key.MediaType != null) {
                            keyProperty.Parameters.Add(new VObject.SharedParameters.XParameter("MEDIATYPE", key.MediaType));
                        }
                    }
                }
                // Purpose KEY_2 gives group KEY, the default, which is not written; any other
                // group is set as a parameter.
                string group = GetGroupFromPurpose(key.Purpose);
                if (!string.IsNullOrEmpty(group) && group != "KEY") {
                    SetGroup(keyProperty.Parameters, GetGroupFromPurpose(key.Purpose), options);
                }
                card.Properties.Add(keyProperty);
            }
        }

        /// <summary>
        /// Reads an image from the first property with the given name. Binary values and data URIs
        /// give bytes, while a non-data URI gives null because ExtractDataFromProperty returns no
        /// bytes for it. A data URI whose media type is neither JPEG nor PNG throws
        /// FormatException.
        /// </summary>
        private static byte[] ExtractImageFromProperty(VObject.Card card, string propertyName) {
            VObject.Property imageProp = card.Properties.Find<VObject.Property>(propertyName);
            if (imageProp == null) {
                return null;
            }
            byte[] imageData = ExtractDataFromProperty(imageProp, out var mediaType);
            if (mediaType != null && !mediaType.StartsWith("image/jpeg", StringComparison.OrdinalIgnoreCase) && !mediaType.StartsWith("image/png", StringComparison.OrdinalIgnoreCase)) {
                throw new FormatException(string.Format(Resources.Contact_base.InvalidImageFormat, "Unsupported data URI"));
            }
            return imageData;
        }

        /// <summary>
        /// Wraps ExtractImageFromProperty so that a malformed or unsupported image gives null,
        /// which lets ToContact fall through from PHOTO to LOGO.
        /// </summary>
        private static byte[] TryExtractImageFromProperty(VObject.Card card, string propertyName) {
                try {
                return ExtractImageFromProperty(card, propertyName);
                } catch (FormatException) {
                    return null;
                }
            }

        /// <summary>
        /// Returns the inline bytes of a property and reports a media type only for data URIs. A
        /// binary value is copied out in full with a null media type, and a URI that is not data:
        /// gives null bytes. For data:image/png;base64,AAAA the media type is image/png and the
        /// text after the last comma is base64-decoded; a malformed data URI throws
        /// FormatException.
        /// </summary>
        private static byte[] ExtractDataFromProperty(VObject.Property dataProp, out string mediaType) {
            if (dataProp.Values.FirstOrDefault() is VObject.Values.Binary binaryProp) {
                var ms = new Streams.ScatteredMemoryStream();
                Streams.StreamHelper.CopyStream(binaryProp.GetStream(), ms, default);
                mediaType = null;
                return ms.ToArray();
            }
            if (dataProp.Values.FirstOrDefault() is VObject.Values.Uri uriProp) {
                string url = uriProp.Value;
                if (!url.StartsWith("data:", StringComparison.OrdinalIgnoreCase)) {
                    mediaType = null;
                    return null;
                }
                // LastIndexOf finds the comma that starts the payload; a missing comma, or a
                // trailing comma with nothing after it, is rejected.
                int dataPos = url.LastIndexOf(',');
                if (dataPos == -1 || dataPos == url.Length - 1) {
                    throw new FormatException(string.Format(Resources.Contact_base.InvalidImageFormat, "Malformed data URI"));
                }
                string data = url.Substring(dataPos + 1);

                // The last semicolon must come before the data comma and be followed by base64,
                // compared case-insensitively. Earlier parameters therefore stay in the media
                // type: data:text/plain;charset=x;base64,AAAA gives text/plain;charset=x.
                int encodingPos = url.LastIndexOf(';');
                if (encodingPos == -1 || encodingPos > dataPos || string.Compare(url, encodingPos + 1, "base64,", 0, 7, true) != 0) {
                    throw new FormatException(string.Format(Resources.Contact_base.InvalidImageFormat, "Unsupported data URI"));
                }
                mediaType = url.Substring(5, encodingPos - 5);

                return Convert.FromBase64String(data);
            }
            mediaType = null;
            return null;
        }

        private static void StoreImageToProperty(VObject.Card card, string propertyName, byte[] image, Version version, bool forceJpeg) {
            VObject.Property imageProp;
            // The format is sniffed from the bytes: the PNG signature in the first four bytes, or
            // the JFIF marker at offsets 6 to 9 of a JPEG.
            bool isPng = image.Length >= 4 && image[0] == 0x89 && image[1] == 'P' && image[2] == 'N' && image[3] == 'G';
            bool isJpeg = image.Length >= 10 && image[6] == 'J' && image[7] == 'F' && image[8] == 'I' && image[9] == 'F';

            // 3.0 stores raw binary with a TYPE of PNG or JPEG when the format was recognized. 4.0
            // stores a base64 data URI, typed image/jpeg when the JFIF marker is found and
            // image/png in every other case.
            if (version.Major < 4) {
                imageProp = propertyFactory.Create(propertyName, new VObject.ParameterCollection(), new VObject.Values.Binary(image));
                if (isPng) {
                    imageProp.Parameters.Add(new VObject.CardParameters.Type("PNG"));
                } else if (isJpeg) {
                    imageProp.Parameters.Add(new VObject.CardParameters.Type("JPEG"));
                }
            } else {
                var mediaType = isJpeg ? "image/jpeg" : "image/png";
                using (var reader = new StreamReader(new Streams.Base64EncodeStream(new MemoryStream(image)))) {
                    var sb = Utils.Text.StringBuilderCache.Acquire(16);
                    sb.Append("data:").Append(mediaType).Append(";base64,").Append(reader.ReadToEnd());

                    imageProp = propertyFactory.Create(propertyName, new VObject.ParameterCollection(), new VObject.Values.Uri(Utils.Text.StringBuilderCache.GetStringAndRelease(sb)));
                }
            }

            card.Properties.Add(imageProp);
        }

        /// <summary>
        /// Uses the property name as the purpose.
        /// </summary>
        private static IEnumerable<ContactHomepage> GetHomepages(VObject.Card card, string name) {
            return GetHomepages(card, name, name);
        }

        /// <summary>
        /// Collects the URI-valued properties of one name, yielding those with a PREF parameter
        /// first and then the rest, each group in card order. The description is the whole property
        /// serialized by ComposeCard, so SetHomepages can parse its parameters back when writing.
        /// </summary>
        private static IEnumerable<ContactHomepage> GetHomepages(VObject.Card card, string purpose, string name) {
            var singletons = card.Properties.FindAll<VObject.Property>(name).Where((p) => p.Value is VObject.Values.Uri).ToList();
            foreach (VObject.Property s in singletons) {
                if (s.Parameters.Find<VObject.Parameter>("PREF") != null) {
                    yield return new ContactHomepage(((VObject.Values.Uri)s.Value).Value, purpose, VObject.ExtensionMethods.ComposeCard(s));
                }
            }
            foreach (VObject.Property s in singletons) {
                if (s.Parameters.Find<VObject.Parameter>("PREF") == null) {
                    yield return new ContactHomepage(((VObject.Values.Uri)s.Value).Value, purpose, VObject.ExtensionMethods.ComposeCard(s));
                }
            }
        }

        /// <summary>
        /// Recovers the parameters of a serialized property kept in a description. Empty text, or
        /// text that does not parse, gives an empty collection, so callers can always add to the
        /// result.
        /// </summary>
        private static VObject.ParameterCollection GetFakePropertyParameters(string value) {
            if (string.IsNullOrEmpty(value)) {
                return new VObject.ParameterCollection();
            }
            return VObject.CardReader.TryLoadProperty(value)?.Parameters ?? new VObject.ParameterCollection();
        }

        /// <summary>
        /// Replaces every property of the name with one per entry, carrying the entry's saved
        /// parameters and its URL as a URI value.
        /// </summary>
        private static void SetHomepages(VObject.Card card, string name, IEnumerable<ContactHomepage> urls) {
            card.Properties.RemoveAll(name);
            foreach (ContactHomepage c in urls) {
                VObject.Property property = propertyFactory.Create(name, GetFakePropertyParameters(c.Description), new VObject.Values.Uri(c.Url));
                card.Properties.Add(property);
            }
        }

        /// <summary>
        /// Reads EMAIL properties into the contact, with the X-CN parameter supplying the display
        /// name. Addresses that MailAddress rejects as invalid are skipped without using up a
        /// purpose number. The purpose comes from GetGroup, defaulting to EMAIL, and is numbered by
        /// a counter local to this call; a PREF marker gives preference 1 instead of 100.
        /// </summary>
        private static void LoadEmails(VObject.Card card, IContact contact) {
            var counter = new PurposeCounter();
            foreach (VObject.CardProperties.Email email in card.Properties.FindAll<VObject.CardProperties.Email>()) {
                string emailAddress = email.Text;
                var cardEmailAddress = MailAddress.Create(email.Parameters.Find<VObject.Parameter>("X-CN")?.Value ?? string.Empty, emailAddress);
                if (cardEmailAddress != MailAddress.Invalid) {
                    string emailGroup = GetGroup(card, email) ?? string.Empty;
                    if (emailGroup == string.Empty) {
                        emailGroup = "EMAIL"; // Preselected value for email addresses
                    }

                    var ce = new ContactEmail(
                        cardEmailAddress,
                        counter.GetPurposeWithCounter(emailGroup),
                        string.Empty,
                        GetPrefFromParam(email.Parameters));
                    contact.Emails.Add(ce);
                }
            }
        }

        /// <summary>
        /// Rewrites every EMAIL from the contact, removing double quotes from the display name
        /// before it goes into X-CN. The group is taken from the purpose, so WORK_2 gives WORK.
        /// </summary>
        private static void SetEmails(VObject.Card card, IEnumerable<ContactEmail> emails, Version cardVersion, ContactConvertOptions options) {
            card.Properties.RemoveAll("EMAIL");
            foreach (ContactEmail email in emails) {
                var emailProperty = new VObject.CardProperties.Email(email.Email.Address);
                if (!string.IsNullOrEmpty(email.Email.Name)) {
                    emailProperty.Parameters.Add(new VObject.SharedParameters.XParameter("X-CN", email.Email.Name.Replace("\"", "")));
                }
                string group = GetGroupFromPurpose(email.Purpose);
                if (group == "EMAIL") {
                    group = string.Empty;       // Convert 'EMAIL_1' => 'EMAIL' because otherwise the EMAIL would be written twice
                }

                // SetGroup runs before SetPref so that on 3.0 a PREF can be merged into the TYPE
                // parameter SetGroup has just written.
                SetGroup(emailProperty.Parameters, group, options);
                SetPref(emailProperty.Parameters, cardVersion, options, email.Preference);

                card.Properties.Add(emailProperty);
            }
        }

        /// <summary>
        /// Reads TEL properties, taking their text or URI value, and skips blank numbers. The
        /// purpose is worked out in order: TYPE values; with no TYPE, an X-GROUP value or else the
        /// names of valueless parameters; then an X-ABLabel in the same property group; and finally
        /// GetPhonePurposeFromGroups over the collected names.
        /// </summary>
        private static void LoadTelephones(VObject.Card card, IContact contact) {
            var counter = new PurposeCounter();
            foreach (VObject.CardProperties.Tel property in card.Properties.FindAll<VObject.CardProperties.Tel>()) {
                string telephone;
                if (property.Value is VObject.Values.Text) {
                    telephone = ((VObject.Values.Text)property.Value).Value;
                } else {
                    telephone = ((VObject.Values.Uri)property.Value).Value;
                }
                // tel:+15551234 becomes +15551234; the prefix check is case-sensitive.
                if (telephone.StartsWith("tel:")) {
                    telephone = telephone.Substring(4);
                }
                if (!string.IsNullOrWhiteSpace(telephone)) {
                    // Some (tel:) URIs might be purposeless
                    var purposes = new List<string>();
                    // The values of every TYPE parameter are gathered, so TYPE=WORK;TYPE=FAX and
                    // TYPE=WORK,FAX give the same list.
                    foreach (VObject.Parameter param in property.Parameters.FindAll(p => p.Name.Equals("TYPE", StringComparison.OrdinalIgnoreCase))) {
                        foreach (string value in ((VObject.CardParameters.Type)param).Values) {
                            purposes.Add(value);
                        }
                    }
                    string purpose = null;
                    if (purposes.Count == 0) {
                        VObject.Parameter xgroup;
                        if ((xgroup = property.Parameters.Find<VObject.Parameter>("X-GROUP")) != null) {
                            purpose = xgroup.Value;
                        } else {
                            // Bare parameters, as in TEL;WORK;FAX, join the list by name as if
                            // they were types.
                            foreach (VObject.Parameter param in property.Parameters) {
                                if (string.IsNullOrEmpty(param.Value)) {
                                    purposes.Add(param.Name);
                                }
                            }
                        }
                    }

                    if (string.IsNullOrEmpty(purpose) && purposes.Count == 0 && property.Group != null) {
                        // A label wrapped as _$!<Mobile>!$_ loses its four-character markers on
                        // each side and gives Mobile. A quoted label loses its quotes, and any
                        // other label is used as is.
                        if (card.Properties.Where(p => p.Name.Equals("X-ABLabel", StringComparison.OrdinalIgnoreCase) && Equals(p.Group, property.Group)).FirstOrDefault()?.Value is VObject.Values.Text labelValue) {
                            purpose = labelValue.Value.StartsWith("_$!<") && labelValue.Value.EndsWith(">!$_") ? labelValue.Value.Substring(4, labelValue.Value.Length - 8) :
                                      labelValue.Value.StartsWith("\"") && labelValue.Value.EndsWith("\"") && labelValue.Value.Length >= 2 ? labelValue.Value.Substring(1, labelValue.Value.Length - 2) : labelValue.Value;
                        }
                    }

                    // An explicit purpose from X-GROUP or a label wins; otherwise the collected
                    // type names decide. The preference is 1 when there is a PREF parameter or a
                    // PREF type, and 100 otherwise.
                    purpose = purpose ?? GetPhonePurposeFromGroups(purposes);
                    var telephoneObj = new ContactTelephone(
                        string.Empty,
                        telephone,
                        string.Empty,
                        counter.GetPurposeWithCounter(purpose),
                        string.Empty,
                        property.Parameters.Find<VObject.Parameter>("PREF") != null || purposes.Contains("PREF") ? 1 : 100);
                    // The assistant and manager numbers go to the dedicated fields instead of the
                    // list, mirroring how UpdateCardFromContact appends them.
                    switch (telephoneObj.Purpose) {
                        case "MANAGER_1":
                            contact.ManagersPhone = telephoneObj.Telephone ?? string.Empty;
                            break;
                        case "ASSISTANT_1":
                            contact.AssistantsPhone = telephoneObj.Telephone ?? string.Empty;
                            break;
                        default:
                            contact.Telephones.Add(telephoneObj);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Maps vCard telephone types to a purpose in a fixed order, matching case-insensitively.
        /// WORK with FAX, VOICE or CELL gives FAXWORK, WORK or CELL, and WORK alone gives COMPANY;
        /// HOME gives FAXHOME or HOME. Then SECR, FAX, CAR, ISDN, CELL and PAGER are tried in turn.
        /// Otherwise the first name that is neither PREF nor VOICE is returned as is, so MANAGER
        /// stays MANAGER; a list holding only VOICE or PREF, or nothing at all, gives OTHER.
        /// </summary>
        private static string GetPhonePurposeFromGroups(System.Collections.Generic.List<string> groups) {
            if (groups.Contains("WORK", StringComparer.OrdinalIgnoreCase)) {
                if (groups.Contains("FAX", StringComparer.OrdinalIgnoreCase)) {
                    return "FAXWORK";
                } else if (groups.Contains("VOICE", StringComparer.OrdinalIgnoreCase)) {
                    return "WORK";
                } else if (groups.Contains("CELL", StringComparer.OrdinalIgnoreCase)) {
                    return "CELL";
                } else {
                    return "COMPANY";
                }
            } else if (groups.Contains("HOME", StringComparer.OrdinalIgnoreCase)) {
                if (groups.Contains("FAX", StringComparer.OrdinalIgnoreCase)) {
                    return "FAXHOME";
                } else {
                    return "HOME";
                }
            } else if (groups.Contains("SECR", StringComparer.OrdinalIgnoreCase)) {
                return "ASSISTANT";
            } else if (groups.Contains("FAX", StringComparer.OrdinalIgnoreCase)) {
                return "FAXOTHER";
            } else if (groups.Contains("CAR", StringComparer.OrdinalIgnoreCase)) {
                return "CAR";
            } else if (groups.Contains("ISDN", StringComparer.OrdinalIgnoreCase)) {
                return "ISDN";
            } else if (groups.Contains("CELL", StringComparer.OrdinalIgnoreCase)) {
                return "CELL";
            } else if (groups.Contains("PAGER", StringComparer.OrdinalIgnoreCase)) {
                return "PAGER";
            } else {
                foreach (string purpose in groups) {
                    if (!purpose.Equals("PREF", StringComparison.OrdinalIgnoreCase) && !purpose.Equals("VOICE", StringComparison.OrdinalIgnoreCase)) {
                        return purpose;
                    }
                }
                return "OTHER";
            }
        }

        /// <summary>
        /// Rewrites every TEL. Parameters saved in the description are restored, except TYPE,
        /// X-GROUP and valueless ones, because those are rebuilt from the purpose here.
        /// </summary>
        private static void SetTelephones(VObject.Card card, IEnumerable<ContactTelephone> telephones, Version cardVersion, ContactConvertOptions options) {
            card.Properties.RemoveAll("TEL");
            foreach (ContactTelephone tel in telephones) {
                var property = new VObject.CardProperties.Tel(tel.Telephone);
                if (!string.IsNullOrEmpty(tel.Description)) {
                    foreach (VObject.Parameter param in GetFakePropertyParameters(tel.Description)) {
                        if (param.Name != "TYPE" && param.Name != "X-GROUP" && !string.IsNullOrEmpty(param.Value)) {
                            property.Parameters.Add(param);
                        }
                    }
                }

                string group = GetGroupFromPurpose(tel.Purpose);
                // Known purposes expand to their standard types, so FAXWORK gives WORK and FAX.
                // IceWarpTypes writes each type as a bare parameter, ICloudTypes writes one TYPE
                // parameter per value, and the default writes a single multi-valued TYPE. Unknown
                // purposes such as MANAGER go out as X-GROUP or TYPE, which the reader turns back
                // into the same purpose.
                string[] types = GetStandardTelTypes(group);
                if (types != null) {
                    if ((options & ContactConvertOptions.IceWarpTypes) != 0) {
                        foreach (string value in types) {
                            property.Parameters.Add(new VObject.SharedParameters.XParameter(value));
                        }
                    } else if ((options & ContactConvertOptions.ICloudTypes) != 0) {
                        foreach (string value in types) {
                            property.Parameters.Add(new VObject.CardParameters.Type(value));
                        }
                    } else {
                        property.Parameters.Add(new VObject.CardParameters.Type(types));
                    }
                } else if (group != null) {
                    if ((options & ContactConvertOptions.IceWarpTypes) != 0) {
                        property.Parameters.Add(new VObject.SharedParameters.XParameter("X-GROUP", group));
                    } else {
                        property.Parameters.Add(new VObject.SharedParameters.XParameter("TYPE", group));
                    }
                }
                SetPref(property.Parameters, cardVersion, options, tel.Preference);

                card.Properties.Add(property);
            }
        }

        /// <summary>
        /// Inverse of GetPhonePurposeFromGroups for the known purposes. COMPANY writes WORK without
        /// VOICE, so reading it back gives COMPANY rather than WORK. Any other group, including
        /// null, gives null.
        /// </summary>
        private static string[] GetStandardTelTypes(string group) {
            switch (group) {
                case "HOME":
                    return new[] { "HOME", "VOICE" };
                case "ASSISTANT":
                    return new[] { "SECR" };
                case "WORK":
                    return new[] { "WORK", "VOICE" };
                case "COMPANY":
                    return new[] { "WORK" };
                case "FAXWORK":
                    return new[] { "WORK", "FAX" };
                case "FAXHOME":
                    return new[] { "HOME", "FAX" };
                case "FAXOTHER":
                    return new[] { "FAX" };
                case "CAR":
                    return new[] { "CAR" };
                case "ISDN":
                    return new[] { "ISDN" };
                case "CELL":
                    return new[] { "CELL" };
                case "PAGER":
                    return new[] { "PAGER" };
                default:
                    return null;
            }
        }

        /// <summary>
        /// Yields IMs from IMPP, X-JABBER and X-AIM, in that order, numbered by one counter shared
        /// by all three. IMPP URIs that ContactIM cannot parse become an Unknown IM that uses the
        /// URI for every text field. Jabber and AIM text values get xmpp: and aim: URIs, and their
        /// purpose is the property group or an empty string, while IMPP defaults to IM.
        /// </summary>
        private static IEnumerable<ContactIM> GetInstantMessengers(VObject.Card card) {
            var purposeCounter = new PurposeCounter();
            foreach (VObject.CardProperties.Impp p in card.Properties.FindAll<VObject.CardProperties.Impp>()) {
                string url = p.Address?.OriginalString;
                if (url == null) {
                    continue;
                }
                string purpose = purposeCounter.GetPurposeWithCounter(GetGroup(card, p) ?? "IM");

                if (ContactIM.TryParseUri(url, purpose, out ContactIM im)) {
                    yield return im;
                } else {
                    yield return new ContactIM(url, IMType.Unknown, url, url, url, purpose);
                }
            }

            foreach (VObject.Property jabberUri in card.Properties.FindAll<VObject.Property>("X-JABBER").Where(p => p.Value is VObject.Values.Text)) {
                string uin = ((VObject.Values.Text)jabberUri.Value).Value;
                string jabberGroup = GetGroup(card, jabberUri) ?? string.Empty;
                yield return new ContactIM(uin, IMType.Jabber, uin, "xmpp:" + uin, uin, purposeCounter.GetPurposeWithCounter(jabberGroup));
            }

            foreach (VObject.Property property in card.Properties.FindAll<VObject.Property>("X-AIM").Where(p => p.Value is VObject.Values.Text)) {
                string uin = ((VObject.Values.Text)property.Value).Value;
                string group = GetGroup(card, property) ?? string.Empty;
                yield return new ContactIM(uin, IMType.AIM, uin, "aim:" + uin, uin, purposeCounter.GetPurposeWithCounter(group));
            }
        }

        /// <summary>
        /// Writes every IM as IMPP and drops the X-AIM and X-JABBER spellings, so a round trip
        /// turns them into IMPP. An IM with no URI gets one generated from its type and identifier.
        /// </summary>
        private static void SetInstantMessengers(VObject.Card card, IEnumerable<ContactIM> ims, ContactConvertOptions options) {
            card.Properties.RemoveAll("IMPP");
            card.Properties.RemoveAll("X-AIM");
            card.Properties.RemoveAll("X-JABBER");
            foreach (ContactIM im in ims) {
                string uri = im.Uri;
                if (string.IsNullOrEmpty(uri)) {
                    uri = ContactIM.GenerateURI(im.IMType, im.Uin);
                }
                var p = new VObject.CardProperties.Impp(new Uri(uri, UriKindRelativeOrAbsolute));
                SetGroup(p.Parameters, GetGroupFromPurpose(im.Purpose), options);
                card.Properties.Add(p);
            }
        }

        /// <summary>
        /// Reads ADR properties first, then LABEL properties as a fallback. The group of each
        /// parsed ADR (OTHER when missing) is remembered in a sorted list. A LABEL is used only
        /// when its text parses as an address and no ADR shares its group, compared
        /// case-insensitively. A GEO parameter loses its geo: prefix, and all entries share one
        /// purpose counter.
        /// </summary>
        private static void LoadAddresses(VObject.Card card, IContact contact) {
            var groups = new Collections.SortedList<string>(Comparer<string>.Default);
            var counter = new PurposeCounter();
            foreach (VObject.CardProperties.Adr address in card.Properties.FindAll<VObject.CardProperties.Adr>()) {
                string[][] parts = address.StructuredText;
                string group = GetGroup(card, address);
                if (string.IsNullOrEmpty(group)) {
                    group = "OTHER";
                }

                if (TryParseAddress(parts, out ContactAddress temp)) {
                    groups.Add(group);
                    string geo = address.Parameters.Find<VObject.Parameter>("GEO")?.Value;

                    if (!string.IsNullOrEmpty(geo) && geo.StartsWith("geo:")) {
                        geo = geo.Substring(4);
                    }

                    var ca = new ContactAddress(
                        temp.MailingName,
                        temp.Street,
                        temp.City,
                        temp.County,
                        temp.Country,
                        temp.Zip,
                        counter.GetPurposeWithCounter(group),
                        temp.Description,
                        geo ?? string.Empty,
                        GetPrefFromParam(address.Parameters));

                    contact.Addresses.Add(ca);
                }
            }

            foreach (VObject.Property property in card.Properties.FindAll<VObject.Property>("LABEL").Where((p) => p.Value is VObject.Values.Text)) {
                string value = ((VObject.Values.Text)property.Value).Value;
                string group = GetGroup(card, property) ?? "OTHER";
                if (!groups.Any(up => up.Equals(group, StringComparison.OrdinalIgnoreCase)) && ContactAddress.TryParse(value, out ContactAddress temp)) {
                    // Escaped label. Use it only if no address exists in the same group
                    string geo = property.Parameters.Find<VObject.Parameter>("GEO")?.Value;

                    if (!string.IsNullOrEmpty(geo) && geo.StartsWith("geo:")) {
                        geo = geo.Substring(4);
                    }

                    var ca = new ContactAddress(
                        temp.MailingName,
                        temp.Street,
                        temp.City,
                        temp.County,
                        temp.Country,
                        temp.Zip,
                        counter.GetPurposeWithCounter(group),
                        temp.Description,
                        geo ?? string.Empty,
                        GetPrefFromParam(property.Parameters));

                    contact.Addresses.Add(ca);
                }
            }
        }

        /// <summary>
        /// Rewrites ADR and LABEL. On 3.0, an address with only a mailing name is written as LABEL
        /// text. Otherwise an ADR is written with an empty first component and the mailing name
        /// second, which TryParseAddress joins back with a space and trims. GEO gets its geo:
        /// prefix back.
        /// </summary>
        private static void SetAddresses(VObject.Card card, IEnumerable<ContactAddress> addresses, Version cardVersion, ContactConvertOptions options) {
            card.Properties.RemoveAll("ADR");
            card.Properties.RemoveAll("LABEL");
            foreach (ContactAddress a in addresses) {
                VObject.Property property;
                if (cardVersion.Major < 4 && string.IsNullOrEmpty(a.City) && string.IsNullOrEmpty(a.Country) && string.IsNullOrEmpty(a.County) && string.IsNullOrEmpty(a.Zip) && string.IsNullOrEmpty(a.Street)) {
                    property = propertyFactory.Create("LABEL", new VObject.ParameterCollection(), new VObject.Values.Text(a.MailingName));
                } else {
                    property = new VObject.CardProperties.Adr(
                        new[] {
                            new[] { string.Empty },
                            new[] { a.MailingName },
                            new[] { a.Street },
                            new[] { a.City },
                            new[] { a.County },
                            new[] { a.Zip },
                            new[] { a.Country }
                        });
                }
                if (!string.IsNullOrEmpty(a.GEO)) {
                    property.Parameters.Add(parameterFactory.Create("GEO", "geo:" + a.GEO));
                }

                SetGroup(property.Parameters, GetGroupFromPurpose(a.Purpose), options);
                SetPref(property.Parameters, cardVersion, options, a.Preference);

                card.Properties.Add(property);
            }
        }

        /// <summary>
        /// Flattens structured ADR text into a ContactAddress, joining each component's values with
        /// newlines. The first two components are joined with a space to form the mailing name. The
        /// later ones map by position to street, locality, region, postal code and country, and any
        /// missing one is empty. Only an empty component array fails.
        /// </summary>
        private static bool TryParseAddress(string[][] parts, out ContactAddress address) {
            if (parts.Length < 1) {
                address = null;
                return false;
            }

            var comps = new string[parts.Length];
            for (int i = 0; i < parts.Length; i++) {
                comps[i] = string.Join("\n", parts[i]);
            }

            address = new ContactAddress(
                (comps[0] + " " + (comps.Length > 1 ? comps[1] : string.Empty)).Trim(),
                comps.Length > 2 ? comps[2] : string.Empty,
                comps.Length > 3 ? comps[3] : string.Empty,
                comps.Length > 4 ? comps[4] : string.Empty,
                comps.Length > 6 ? comps[6] : string.Empty,
                comps.Length > 5 ? comps[5] : string.Empty,
                string.Empty,
                string.Empty,
                string.Empty);

            return true;
        }

        /// <summary>
        /// Strips the counter suffix from a purpose by cutting at the last underscore: EMAIL_2
        /// gives EMAIL and FAX_HOME_1 gives FAX_HOME, while a purpose with no underscore comes back
        /// unchanged.
        /// </summary>
        private static string GetGroupFromPurpose(string purpose) {
            int suffixPos = purpose.LastIndexOf('_');
            if (suffixPos != -1) {
                return purpose.Substring(0, suffixPos);
            }

            return purpose;
        }

        /// <summary>
        /// Finds the group for a property. Bare HOME or WORK parameters and a non-empty X-GROUP set
        /// the value, the last one seen winning. The first TYPE value other than INTERNET or PREF
        /// returns at once, so TYPE=INTERNET,WORK gives WORK. With no value and a property group,
        /// the X-ABLabel of that group is used with its markers or quotes stripped; without such a
        /// label the result is null.
        /// </summary>
        private static string GetGroup(VObject.Card card, VObject.Property property) {
            string value = null;
            foreach (VObject.Parameter param in property.Parameters) {
                switch (param.Name.ToUpper()) {
                    case "HOME":
                    case "WORK":
                        value = param.Name.ToUpper();
                        continue;
                    case "X-GROUP":
                        if (string.IsNullOrEmpty(param.Value)) {
                            continue;
                        }
                        value = param.Value;
                        continue;
                    case "TYPE":
                        var typeValues = ((VObject.CardParameters.Type)param).Values;
                        for (int i = 0; i < typeValues.Length; i++) {
                            string type = typeValues[i];
                            if (!type.Equals("INTERNET", StringComparison.OrdinalIgnoreCase) && !type.Equals("PREF", StringComparison.OrdinalIgnoreCase)) {
                                return type;
                            }
                        }
                        break;
                }
            }
            if (string.IsNullOrEmpty(value) && property.Group != null) {
                if (card.Properties.Where(p => p.Name.Equals("X-ABLabel", StringComparison.OrdinalIgnoreCase) && Equals(p.Group, property.Group)).FirstOrDefault()?.Value is VObject.Values.Text labelValue) {
                    value = labelValue.Value.StartsWith("_$!<") && labelValue.Value.EndsWith(">!$_") ? labelValue.Value.Substring(4, labelValue.Value.Length - 8) :
                                labelValue.Value.StartsWith("\"") && labelValue.Value.EndsWith("\"") && labelValue.Value.Length >= 2 ? labelValue.Value.Substring(1, labelValue.Value.Length - 2) : labelValue.Value;
                } else {
                    return null;
                }
            }

            return value;
        }

        /// <summary>
        /// Clears every group form first, then writes the name: with IceWarpTypes as a bare HOME or
        /// WORK parameter or else an X-GROUP, otherwise as TYPE. An empty name only clears.
        /// </summary>
        private static void SetGroup(VObject.ParameterCollection parameters, string name, ContactConvertOptions options) {
            parameters.RemoveAll("HOME");
            parameters.RemoveAll("WORK");
            parameters.RemoveAll("X-GROUP");
            parameters.RemoveAll("TYPE");
            if (!string.IsNullOrEmpty(name)) {
                if ((options & ContactConvertOptions.IceWarpTypes) != 0) {
                    if (name.Equals("HOME", StringComparison.Ordinal) || name.Equals("WORK", StringComparison.Ordinal)) {
                        parameters.Add(new VObject.SharedParameters.XParameter(name));
                    } else {
                        parameters.Add(new VObject.SharedParameters.XParameter("X-GROUP", name));
                    }
                } else {
                    parameters.Add(new VObject.CardParameters.Type(name));
                }
            }
        }

        /// <summary>
        /// Writes a preference only when it differs from the default 100. On 3.0 it becomes a PREF
        /// type: a separate TYPE=PREF for ICloudTypes, a bare PREF parameter for IceWarpTypes, and
        /// otherwise merged into the existing TYPE values with Union so it appears once. On 4.0
        /// PREF carries the number itself, so preference 1 gives PREF=1.
        /// </summary>
        private static void SetPref(VObject.ParameterCollection parameters, Version cardVersion, ContactConvertOptions options, int preference) {
            if (preference != 100) {
                if (cardVersion.Major == 3) {
                    if ((options & ContactConvertOptions.ICloudTypes) != 0) {
                        parameters.Add(new VObject.CardParameters.Type("PREF"));
                    } else if ((options & ContactConvertOptions.IceWarpTypes) != 0) {
                        parameters.Add(new VObject.SharedParameters.XParameter("PREF"));
                    } else {
                        var type = parameters.Find<VObject.CardParameters.Type>("TYPE");
                        if (type == null) {
                            parameters.Add(new VObject.CardParameters.Type("PREF"));
                        } else {
                            parameters.Replace("TYPE", new VObject.CardParameters.Type(
                                type.Values.Union(new[] { "PREF" }).ToArray()));
                        }
                    }
                } else {
                    parameters.Replace("PREF", parameterFactory.Create("PREF", preference.ToString()));
                }
            }
        }

        /// <summary>
        /// Returns 1 when the property is marked preferred, by a PREF parameter of any value or by
        /// PREF among the TYPE values, and 100 otherwise, so any PREF number such as PREF=5
        /// collapses to 1.
        /// </summary>
        private static int GetPrefFromParam(VObject.ParameterCollection parameters) {
            foreach (VObject.Parameter param in parameters) {
                if (param.Name.Equals("PREF", StringComparison.OrdinalIgnoreCase)) {
                    return 1;
                } else if (param.Name.Equals("TYPE", StringComparison.OrdinalIgnoreCase) && ((VObject.CardParameters.Type)param).Values.Contains("PREF", StringComparer.OrdinalIgnoreCase)) {
                    return 1;
                }
            }
            return 100;
        }

        /// <summary>
        /// Returns the text of the first property with that name, or null when it is missing or its
        /// value is not text.
        /// </summary>
        private static string GetTextXProperty(VObject.Card card, string propertyName) {
            return (card.Properties.Find<VObject.Property>(propertyName)?.Value as VObject.Values.Text)?.Value;
        }

        /// <summary>
        /// Looks first for a RELATED whose TYPE matches the 4.0 name case-insensitively, then for
        /// the 3.0 X-MS-* property. Only text values are returned, so a URI-valued RELATED gives
        /// null without trying the 3.0 property.
        /// </summary>
        private static string GetRelated(VObject.Card card, string ver4Param, string ver3Name) {
            VObject.Property relatedProperty = card.Properties
                .FindAll<VObject.CardProperties.Related>()
                .Where(r => string.Equals((string)r.Type, ver4Param, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault() ?? card.Properties.Find<VObject.Property>(ver3Name);
            return (relatedProperty?.Value as VObject.Values.Text)?.Value;
        }

        /// <summary>
        /// Updates the first RELATED of the given type in place, or removes it when the value is
        /// empty. When none exists and the value is set, a new text RELATED with that TYPE is
        /// added. Further RELATED entries of the same type are left as they are.
        /// </summary>
        private static void SetRelatedV4(VObject.Card card, string ver4Param, string value) {
            VObject.CardProperties.Related relatedProperty = card.Properties
                .FindAll<VObject.CardProperties.Related>()
                .Where(r => string.Equals((string)r.Type, ver4Param, StringComparison.OrdinalIgnoreCase))
                .FirstOrDefault();
            if (relatedProperty != null) {
                if (string.IsNullOrEmpty(value)) {
                    card.Properties.Remove(relatedProperty);
                } else {
                    relatedProperty.Value = new VObject.Values.Text(value);
                }
            } else if (!string.IsNullOrEmpty(value)) {
                card.Properties.Add(new VObject.CardProperties.Related(value) {
                    Type = (VObject.CardParameters.Type)ver4Param
                });
            }
        }

        /// <summary>
        /// Yields one attachment per ATTACH property. The filename comes from X-ORACLE-FILENAME or
        /// X-FILENAME, and an application/octet-stream FMTTYPE counts as no content type. Binary
        /// values and data URIs become local attachments. Other URIs become references, named after
        /// the last URI segment when no filename is given, with a size from X-SIZE or 0. The
        /// unknown counter numbers unnamed attachments and advances only for local ones.
        /// </summary>
        private static IEnumerable<Attachments.IAttachment> GetAttachments(VObject.Card card) {
            int unknown = 1;
            foreach (VObject.Property property in card.Properties.FindAll<VObject.Property>("ATTACH")) {
                string filename = property.Parameters.Find<VObject.Parameter>("X-ORACLE-FILENAME")?.Value ??
                                  property.Parameters.Find<VObject.Parameter>("X-FILENAME")?.Value;
                string contentType = property.Parameters.Find<VObject.SharedParameters.FmtType>()?.Value;
                if (contentType == "application/octet-stream") {
                    contentType = null;
                }
                if (property.Value is VObject.Values.Binary binaryValue) {
                    if (filename == null) {
                        filename = string.Format(Resources.iCalendar_base.Attachment, unknown);
                    }
                    yield return new Attachments.AttachmentComposer(
                        Attachments.AttachmentType.Local,
                        filename,
                        string.Empty,
                        binaryValue.GetStream(),
                        null,
                        contentType);
                    unknown++;
                } else if (property.Value is VObject.Values.Uri uriValue) {
                    byte[] content = ExtractDataFromProperty(property, out string mediaType);
                    if (content != null) {
                        if (filename == null) {
                            filename = string.Format(Resources.iCalendar_base.Attachment, unknown);
                        }
                        yield return new Attachments.AttachmentComposer(
                            Attachments.AttachmentType.Local,
                            filename,
                            string.Empty,
                            new Streams.ScatteredMemoryStream(content),
                            null,
                            contentType);
                        unknown++;
                    } else {
                        if (filename == null && uriValue.IsValid && uriValue.Address.IsAbsoluteUri && uriValue.Address.Segments.Length > 0) {
                            filename = uriValue.Address.Segments[uriValue.Address.Segments.Length - 1];
                        }
                        if (filename == null) {
                            filename = "Attachment " + unknown;
                        }

                        var lengthParam = property.Parameters.Find<VObject.SharedParameters.XParameter>("X-SIZE");
                        long length = 0;
                        if (lengthParam != null) {
                            // A missing or unparsable X-SIZE leaves the length at 0.
                            long.TryParse(lengthParam.Value, out length);
                        }
                        yield return new Attachments.AttachmentComposer(
                            Attachments.AttachmentType.Reference,
                            filename,
                            string.Empty,
                            uriValue.Value,
                            null,
                            contentType,
                            length);
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites ATTACH. Local attachments become a base64 data URI on 4.0 and a binary value on
        /// 3.0, while references become a URI. The filename goes to X-ORACLE-FILENAME, the first
        /// name GetAttachments checks, and the content type goes to FMTTYPE.
        /// </summary>
        private static void SetAttachments(VObject.Card card, Version version, IEnumerable<Attachments.IAttachment> attachments) {
            card.Properties.RemoveAll("ATTACH");
            foreach (Attachments.IAttachment att in attachments) {
                VObject.Property attachmentProperty;
                if (att.AttachmentType == Attachments.AttachmentType.Local) {
                    if (version.Major == 4) {
                        using (var reader = new StreamReader(new Streams.Base64EncodeStream(att.ContentStream))) {
                            var sb = Utils.Text.StringBuilderCache.Acquire(16);
                            sb.Append("data:").Append(att.ContentType ?? "application/octet-stream").Append(";base64,").Append(reader.ReadToEnd());

                            attachmentProperty = propertyFactory.Create("ATTACH", new VObject.ParameterCollection(), new VObject.Values.Uri(Utils.Text.StringBuilderCache.GetStringAndRelease(sb)));
                        }
                    } else {
                        var stream = att.ContentStream;
                        byte[] contentData;
                        // Stream.Null gives empty content. A ScatteredMemoryStream is read
                        // directly, and any other stream is first copied into one, presized to its
                        // length when the stream can seek.
                        if (stream == Stream.Null) {
                            contentData = Array.Empty<byte>();
                        } else {
                            if (!(stream is Streams.ScatteredMemoryStream ms)) {
                                ms = new Streams.ScatteredMemoryStream(stream.CanSeek ? (int)stream.Length : 0);
                                Streams.StreamHelper.CopyStream(stream, ms, default);
                            }
                            contentData = ms.ToArray();
                        }
                        attachmentProperty = new VObject.Properties.XProperty("ATTACH", new VObject.Values.Binary(contentData));
                    }
                } else {
                    attachmentProperty = new VObject.Properties.XProperty("ATTACH", new VObject.Values.Uri(att.ReferenceUri));
                }

                if (att.Filename != null) {
                    attachmentProperty.Parameters.Add(new VObject.SharedParameters.XParameter("X-ORACLE-FILENAME", att.Filename));
                }
                if (att.ContentType != null) {
                    attachmentProperty.Parameters.Add(new VObject.SharedParameters.FmtType(att.ContentType));
                }
                card.Properties.Add(attachmentProperty);
            }
        }

        /// <summary>
        /// Splits N components into name parts, with the last name always taken from the first
        /// component. On 4.0 cards with at most four components, the second component's first value
        /// is the first name and any further values form the middle name, so [Doe], [John, Paul],
        /// [Dr.] gives John, Paul, Doe with prefix Dr. Otherwise components two to five are first
        /// name, middle name, prefix and suffix. The display name is the first name plus the last
        /// name, trimmed.
        /// </summary>
        private static bool TryParseName(string[][] parts, out ContactName name, int majorVersion) {
            string displayName;
            string prefix = string.Empty;
            string firstName = string.Empty;
            string middleName = string.Empty;
            string lastName = string.Empty;
            string suffix = string.Empty;
            int i = 0;

            // LastName
            if (parts.Length > i) {
                lastName = string.Join(" ", parts[i++]);
            }
            // FirstName
            if (parts.Length > i) {
                if (parts.Length > 4 || majorVersion != 4) {
                    if (parts.Length > i) {
                        firstName = string.Join(" ", parts[i++]);
                    }
                    if (parts.Length > i) {
                        middleName = string.Join(" ", parts[i++]);
                    }
                } else {
                    string[] firstMiddleName = parts[i++];
                    firstName = firstMiddleName[0];
                    if (firstMiddleName.Length > 1) {
                        middleName = string.Join(" ", firstMiddleName, 1, firstMiddleName.Length - 1);
                    }
                }
            }
            // Prefix
            if (parts.Length > i) {
                prefix = string.Join(" ", parts[i++]);
            }
            // Suffix
            if (parts.Length > i) {
                suffix = string.Join(" ", parts[i]);
            }

            // Construct display name
            displayName = firstName + " " + lastName;

            if (parts.Length > 0) {
                name = new ContactName(
                    prefix,
                    firstName,
                    middleName,
                    lastName,
                    suffix,
                    displayName.Trim(),
                    string.Empty,
                    string.Empty,
                    string.Empty);

                return true;
            }
            name = null;
            return false;
        }

        /// <summary>
        /// UriKind used for every Uri built from card text in this class: RelativeOrAbsolute
        /// normally, and a different numeric kind when the Mono.Runtime type exists.
        /// </summary>
        private static readonly UriKind UriKindRelativeOrAbsolute =
            (Type.GetType("Mono.Runtime") == null ? UriKind.RelativeOrAbsolute : (UriKind)300);

        /// <summary>
        /// Shared factories that build properties and parameters by name; they are created once for
        /// the class.
        /// </summary>
        private static VObject.CardPropertyFactory propertyFactory = new VObject.CardPropertyFactory();
        private static VObject.CardParameterFactory parameterFactory = new VObject.CardParameterFactory();

        /// <summary>
        /// Sniffs DER bytes for a PKCS #7 signed-data object, which must start with a SEQUENCE tag.
        /// When the length byte has its high bit set, its low seven bits count extra length bytes
        /// to skip, so 0x30 0x82 puts the next tag at index 4. If that tag is an OID, the bytes
        /// after it must equal oidData to return application/pkcs7-mime; any mismatch or running
        /// past the end gives null.
        /// </summary>
        static string GuessKeyMediaType(byte[] data) {
            if (data.Length > 2 && data[0] == 0x30) {   //SEQUENCE
                int lenPos = 2;
                if ((data[1] & 0x80) != 0) {
                    lenPos += data[1] & 0x7f;
                }
                if (lenPos >= data.Length) {
                    return null;
                }
                if (data[lenPos] == 0x06) { //OID
                    lenPos++;
                    byte[] oidData = {
                        0x09,                                       // Length: 9 bytes
                        0x2A,                                       //ISO, member body
                        0x86, 0x48,                                 //  US (U.S.A.)
                        0x86, 0xF7, 0x0D,                           //    RSA Data Security, Inc.
                        0x01,                                       //      PKCS
                        0x07,                                       //        #7
                        0x02                                        //          Signed data
                    };
                    // The bounds check runs before the comparison so the loop never reads past the
                    // end of data.
                    if (lenPos + oidData.Length >= data.Length) {
                        return null;
                    }
                    for (int i = 0; i < oidData.Length; i++) {
                        if (data[i + lenPos] != oidData[i]) {
                            return null;
                        }
                    }
                    return "application/pkcs7-mime";
                }
            }
            return null;
        }
    }
}
