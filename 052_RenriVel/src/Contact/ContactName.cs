/*
 * Holds a person's name as an immutable value of nine non-null strings: prefix, first, middle and
 * last name, suffix, display name, nickname, initials and salutation. TryParse builds an instance
 * from free text by splitting on blanks and taking dotted tokens at either end as prefix and
 * suffix. ComposeDisplayName joins the five name parts, and WithDefaultDisplayName stores that
 * result as the display name. Equality covers all nine fields, while EqualsExceptDisplayName skips
 * the display name.
 */
using System;

namespace RenriVel.Contact
{
    public sealed class ContactName
    {
        #region Member Variables

        private readonly string firstName;
        private readonly string middleName;
        private readonly string lastName;
        private readonly string prefix;
        private readonly string suffix;
        private readonly string displayName;
        private readonly string nickName;
        private readonly string initials;
        private readonly string salutation;

        #endregion

        #region Constructor

        /// <summary>
        /// Every part is an empty string rather than null, so the same non-null rule as the other
        /// constructor holds.
        /// </summary>
        public ContactName()
        {
            prefix = string.Empty;
            firstName = string.Empty;
            middleName = string.Empty;
            lastName = string.Empty;
            suffix = string.Empty;
            displayName = string.Empty;
            nickName = string.Empty;
            initials = string.Empty;
            salutation = string.Empty;
        }

        /// <summary>
        /// A null value for any of the nine parts throws ArgumentNullException; empty strings are
        /// accepted.
        /// </summary>
        public ContactName(string prefix, string firstName, string middleName, string lastName, string suffix, string displayName, string nickName, string initials, string salutation)
        {
            if (prefix == null)
            {
                throw new ArgumentNullException("prefix");
            }

            if (firstName == null)
            {
                throw new ArgumentNullException("firstName");
            }

            if (middleName == null)
            {
                throw new ArgumentNullException("middleName");
            }

            if (lastName == null)
            {
                throw new ArgumentNullException("lastName");
            }

            if (suffix == null)
            {
                throw new ArgumentNullException("suffix");
            }

            if (displayName == null)
            {
                throw new ArgumentNullException("displayName");
            }

            if (nickName == null)
            {
                throw new ArgumentNullException("nickName");
            }

            if (initials == null)
            {
                throw new ArgumentNullException("initials");
            }

            if (salutation == null)
            {
                throw new ArgumentNullException("salutation");
            }

            this.prefix = prefix;
            this.firstName = firstName;
            this.middleName = middleName;
            this.lastName = lastName;
            this.suffix = suffix;
            this.displayName = displayName;
            this.nickName = nickName;
            this.initials = initials;
            this.salutation = salutation;
        }

        #endregion

        #region Properties

        public string Prefix
        {
            get { return prefix; }
        }

        public string FirstName
        {
            get { return firstName; }
        }

        public string MiddleName
        {
            get { return middleName; }
        }

        public string LastName
        {
            get { return lastName; }
        }

        public string Suffix
        {
            get { return suffix; }
        }

        public string DisplayName
        {
            get { return displayName; }
        }

        public string NickName
        {
            get { return nickName; }
        }

        public string Initials
        {
            get { return initials; }
        }

        public string Salutation
        {
            get { return salutation; }
        }

        #endregion

        #region WithXXX

        /// <summary>
        /// Always builds a new instance, even when the composed display name equals the current
        /// one.
        /// </summary>
        public ContactName WithDefaultDisplayName()
        {
            string computed = ComposeDisplayName();
            return new ContactName(Prefix, FirstName, MiddleName, LastName, Suffix, computed, NickName, Initials, Salutation);
        }

        /// <summary>
        /// An unchanged value returns this instance, and a null prefix throws from the constructor;
        /// the other With methods follow the same pattern.
        /// </summary>
        public ContactName WithPrefix(string prefix)
        {
            if (string.Equals(prefix, Prefix))
            {
                return this;
            }

            return new ContactName(prefix, FirstName, MiddleName, LastName, Suffix, DisplayName, NickName, Initials, Salutation);
        }

        public ContactName WithFirstName(string firstName)
        {
            if (string.Equals(firstName, FirstName))
            {
                return this;
            }

            return new ContactName(Prefix, firstName, MiddleName, LastName, Suffix, DisplayName, NickName, Initials, Salutation);
        }

        public ContactName WithMiddleName(string middleName)
        {
            if (string.Equals(middleName, MiddleName))
            {
                return this;
            }

            return new ContactName(Prefix, FirstName, middleName, LastName, Suffix, DisplayName, NickName, Initials, Salutation);
        }

        public ContactName WithLastName(string lastName)
        {
            if (string.Equals(lastName, LastName))
            {
                return this;
            }

            return new ContactName(Prefix, FirstName, MiddleName, lastName, Suffix, DisplayName, NickName, Initials, Salutation);
        }

        public ContactName WithSuffix(string suffix)
        {
            if (string.Equals(suffix, Suffix))
            {
                return this;
            }

            return new ContactName(Prefix, FirstName, MiddleName, LastName, suffix, DisplayName, NickName, Initials, Salutation);
        }

        /// <summary>
        /// Stores the display name as given, without recomposing it from the parts;
        /// WithDefaultDisplayName does that.
        /// </summary>
        public ContactName WithDisplayName(string displayName)
        {
            if (string.Equals(displayName, DisplayName))
            {
                return this;
            }

            return new ContactName(Prefix, FirstName, MiddleName, LastName, Suffix, displayName, NickName, Initials, Salutation);
        }

        public ContactName WithNickName(string nickName)
        {
            if (string.Equals(nickName, NickName))
            {
                return this;
            }

            return new ContactName(Prefix, FirstName, MiddleName, LastName, Suffix, DisplayName, nickName, Initials, Salutation);
        }

        public ContactName WithInitials(string initials)
        {
            if (string.Equals(initials, Initials))
            {
                return this;
            }

            return new ContactName(Prefix, FirstName, MiddleName, LastName, Suffix, DisplayName, NickName, initials, Salutation);
        }

        public ContactName WithSalutation(string salutation)
        {
            if (string.Equals(salutation, Salutation))
            {
                return this;
            }

            return new ContactName(Prefix, FirstName, MiddleName, LastName, Suffix, DisplayName, NickName, Initials, salutation);
        }

        #endregion

        #region TryParse

        /// <summary>
        /// Tokens ending in a dot are peeled from the front as prefix and from the back as suffix.
        /// Of the rest, one token is the last name, two are first and last, and three or more give
        /// first, middle and the remainder joined as last. "Dr. First Middle Last Jr." gives prefix
        /// "Dr.", first "First", middle "Middle", last "Last" and suffix "Jr.". Null or blank text,
        /// and text made only of dotted tokens, return false with a null name.
        /// </summary>
        public static bool TryParse(string text, out ContactName name)
        {
            char[] c = { ' ', '\t' };
            // Splits on spaces and tabs with empty entries dropped, so runs of blanks count as one
            // separator; null is treated as empty text.
            string[] e = (text ?? string.Empty).Split(c, StringSplitOptions.RemoveEmptyEntries);

            Func<string, bool> f = (s) =>
            {
                return s.EndsWith(".", StringComparison.OrdinalIgnoreCase);
            };

            string prefix = string.Empty;
            string suffix = string.Empty;

            string firstName = string.Empty;
            string middleName = string.Empty;
            string lastName;

            int i = 0;

            // Stops at the first token without a dot, so "Dr. J. Last" gives prefix "Dr. J." and
            // leaves only "Last".
            for (; i < e.Length && f(e[i]); i++) { }
            if (i >= 0)
            {
                prefix = string.Join(" ", e, 0, i);
            }

            int i1 = e.Length - 1;
            // Scans back from the end; when every token is dotted, i1 ends at -1.
            for (; i1 >= 0 && f(e[i1]); i1--) { }
            if (i1 < e.Length - 1)
            {
                // Joins the tokens from i1 + 1 to the end: for five tokens with i1 = 3, that is
                // the single token at index 4.
                suffix = string.Join(" ", e, i1 + 1, e.Length - i1 - 1);
            }

            // Counts the undotted tokens between prefix and suffix. When every token is dotted,
            // prefix and suffix overlap and n is negative: "Jr." gives i = 1, i1 = -1, n = -1.
            int n = i1 + 1 - i;
            if (n <= 0)
            {
                name = null;
                return false;
            }

            if (n == 1)
            {
                lastName = e[i];
            }
            else
            {
                firstName = e[i++];

                if (n > 2)
                {
                    middleName = e[i++];
                }

                // Takes every remaining token up to i1, so "First Middle von Last" gives last name
                // "von Last".
                lastName = string.Join(" ", e, i, (i1 + 1) - i);
            }

            // The display name is the whole input text, blanks and dotted tokens included, not a
            // recomposed name; nickname, initials and salutation stay empty.
            name = new ContactName(prefix, firstName, middleName, lastName, suffix, text ?? string.Empty, string.Empty, string.Empty, string.Empty);
            return true;
        }

        #endregion

        #region GetHashCode

        /// <summary>
        /// Uses four of the nine fields, all of which Equals also compares, so equal names hash
        /// alike. Because the fields are concatenated, first "AB" with last "C" and first "A" with
        /// last "BC" hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            return (firstName + middleName + lastName + displayName).GetHashCode();
        }

        #endregion

        #region Equals

        /// <summary>
        /// Compares all nine fields by string value; a null or non-ContactName argument gives
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            ContactName name = obj as ContactName;
            if (name == null)
            {
                return false;
            }

            if (!Equals(FirstName, name.FirstName))
            {
                return false;
            }

            if (!Equals(MiddleName, name.MiddleName))
            {
                return false;
            }

            if (!Equals(LastName, name.LastName))
            {
                return false;
            }

            if (!Equals(Prefix, name.Prefix))
            {
                return false;
            }

            if (!Equals(Suffix, name.Suffix))
            {
                return false;
            }

            if (!Equals(DisplayName, name.DisplayName))
            {
                return false;
            }

            if (!Equals(NickName, name.NickName))
            {
                return false;
            }

            if (!Equals(Initials, name.Initials))
            {
                return false;
            }

            if (!Equals(Salutation, name.Salutation))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the same fields as Equals except DisplayName, so a name changed only by
        /// WithDisplayName or WithDefaultDisplayName still matches.
        /// </summary>
        public bool EqualsExceptDisplayName(ContactName other)
        {
            if (other == null)
            {
                return false;
            }

            if (!Equals(FirstName, other.FirstName))
            {
                return false;
            }

            if (!Equals(MiddleName, other.MiddleName))
            {
                return false;
            }

            if (!Equals(LastName, other.LastName))
            {
                return false;
            }

            if (!Equals(Prefix, other.Prefix))
            {
                return false;
            }

            if (!Equals(Suffix, other.Suffix))
            {
                return false;
            }

            if (!Equals(NickName, other.NickName))
            {
                return false;
            }

            if (!Equals(Initials, other.Initials))
            {
                return false;
            }

            if (!Equals(Salutation, other.Salutation))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region ComposeDisplayName

        public string ComposeDisplayName()
        {
            // Adds each non-empty part followed by a space, then trims, so empty parts leave no
            // double blanks: prefix "Dr.", first "First", empty middle, last "Last" and empty
            // suffix give "Dr. First Last". When all parts are empty the result is an empty
            // string.
            return $"{(string.IsNullOrEmpty(Prefix) ? "" : Prefix + " ")}{(string.IsNullOrEmpty(FirstName) ? "" : FirstName + " ")}{(string.IsNullOrEmpty(MiddleName) ? "" : MiddleName + " ")}{(string.IsNullOrEmpty(LastName) ? "" : LastName + " ")}{(string.IsNullOrEmpty(Suffix) ? "" : Suffix + " ")}".Trim();
        }

        #endregion

        #region ToString

        /// <summary>
        /// Returns the name composed from the parts, not the stored DisplayName, so the two can
        /// differ, for example after TryParse has kept the raw text.
        /// </summary>
        public override string ToString()
        {
            return ComposeDisplayName();
        }

        #endregion
    }
}
