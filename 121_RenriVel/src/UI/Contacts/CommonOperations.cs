/*
 * Gives the UI static contact helpers that forward to BaseCommonOperations and fill in the
 * app-wide dependencies themselves: the settings, the account manager, and one shared set of fixed
 * English label formats. Callers pass only the contact data. Each wrapper returns whatever the
 * base method returns, unchanged. The nested resource class supplies the label text with a {0}
 * placeholder that the base code fills in.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenriVel.Contact;
using RenriVel.Mobile;
using RenriVel.Mobile.Resources.UI;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Mail;

namespace RenriVel.UI.Contacts
{
    public static class CommonOperations
    {
        /// <summary>
        /// A single shared instance serves all three purpose-to-label lookups below.
        /// </summary>
        private static readonly BaseResources baseResources = new BaseResources();

        /// <summary>
        /// Type.GetType returns null when no type named Mono.Runtime is loaded, so outside Mono
        /// this is UriKind.RelativeOrAbsolute; under Mono it holds the numeric value 300 cast to
        /// UriKind.
        /// </summary>
        public static readonly UriKind UriKindRelativeOrAbsolute =
            Type.GetType("Mono.Runtime") == null ? UriKind.RelativeOrAbsolute : (UriKind)300;

        /// <summary>
        /// Each of these one-line wrappers is marked for aggressive inlining, so the call should
        /// cost about the same as calling BaseCommonOperations directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string ComposeAlias(ContactName name, string companyName)
        {
            return BaseCommonOperations.ComposeAlias(name, companyName, App.Settings);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ContactComposer CreateMergedContact(ContactItem mainItem, IEnumerable<ContactItem> toMerge)
        {
            return BaseCommonOperations.CreateMergedContact(mainItem, toMerge);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasMailAddress(IContact item)
        {
            return BaseCommonOperations.HasMailAddress(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetEmailTypeNameFromPurpose(string purpose)
        {
            return BaseCommonOperations.GetEmailTypeNameFromPurpose(purpose, baseResources);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetURLTypeNameFromPurpose(string purpose)
        {
            return BaseCommonOperations.GetURLTypeNameFromPurpose(purpose, baseResources);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetPhoneTypeNameFromPurpose(string purpose)
        {
            return BaseCommonOperations.GetPhoneTypeNameFromPurpose(purpose, baseResources);
        }

        /// <summary>
        /// Whether a contact counts as a recipients-history contact is decided against the app-wide
        /// account manager.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsRecipientsHistoryContact(ContactItem contact)
        {
            return BaseCommonOperations.IsRecipientsHistoryContact(contact, App.AccountManager);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsRelevantContactChange(IReadOnlyList<string> propertyNames)
        {
            return BaseCommonOperations.IsRelevantContactChange(propertyNames);
        }

        /// <summary>
        /// A maxCount of -1, the default, is passed through unchanged, and null is passed as the
        /// third argument.
        /// </summary>
        public static IEnumerable<DistributionMember> GetDistributionMembers(IContact contact, int maxCount = -1)
        {
            return BaseCommonOperations.GetDistributionMembers(contact, App.AccountManager, null, maxCount);
        }

        /// <summary>
        /// These are the label formats the base purpose lookups format with; most carry a {0}
        /// placeholder for a value added later.
        /// </summary>
        private class BaseResources : BaseCommonOperations.IResources
        {
            public string Email => "Email {0}";

            public string EmailHome => "Home {0}";

            public string EmailWork => "Work {0}";

            /// <summary>
            /// The doubled braces survive one formatting pass: string.Format(FormatGeneral,
            /// "Pager") gives "Pager {0}", which is ready for a second format.
            /// </summary>
            public string FormatGeneral => "{0} {{0}}";

            public string URLWebPage => "WebPage {0}";

            public string URLFreeBusy => "Free/Busy {0}";

            public string URICalendar => "Calendar {0}";

            public string URICalendarRequest => "Calendar Request {0}";

            public string PhoneWork => "Work {0}";

            public string PhoneFaxWork => "Fax {0}";

            public string PhoneCar => "Car {0}";

            public string PhoneCompany => "Company {0}";

            public string PhoneHome => "Home {0}";

            public string PhoneFaxHome => "Fax Home {0}";

            public string PhoneFaxOther => "Fax Other {0}";

            public string PhoneOther => "Other {0}";

            public string PhonePrimary => "Primary {0}";

            public string PhoneCell => "Mobile {0}";

            public string PhoneAssistant => "Assistant {0}";

            public string PhoneISDN => "ISDN {0}";

            /// <summary>
            /// The four Uri labels have no placeholder, so formatting them leaves the text
            /// unchanged.
            /// </summary>
            public string UriHomepage => "Homepage";

            public string UriWork => "Work";

            public string UriProfile => "Profile";

            public string UriOther => "Other";

            /// <summary>
            /// The address labels follow the same "{0}" pattern as the email and phone labels.
            /// </summary>
            public string AddressHome => "Home {0}";

            public string AddressWork => "Work {0}";

            public string AddressDefault => "Address {0}";
        }
    }
}
