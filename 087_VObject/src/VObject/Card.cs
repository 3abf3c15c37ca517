namespace VObject
{
    using System;
    using System.IO;
    using VObject.CardParameters;
    using VObject.CardProperties;
    using Version = VObject.CardProperties.Version;

    /// <summary>
    /// Represents a vCard component.
    /// </summary>
    /// <remarks>
    /// Corresponds to RFC 2426
    /// </remarks>
    /// <seealso cref="Component"/>
    public class Card : Component
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Card()
            : base("VCARD")
        {
            // A new card always starts with VERSION 4.0 and the default PRODID; the
            // PropertyCollection and TextReader constructors do not add these.
            Version = Version.FourPointZero;
            ProductId = ProdId.RenriVelVObject;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Card" /> class.
        /// </summary>
        /// <param name="properties">The properties.</param>
        public Card(PropertyCollection properties)
            : base("VCARD", properties)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Card" /> class.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public Card(TextReader reader)
            : base("VCARD")
        {
            // The reader fills this instance in place, so whatever properties the base constructor
            // set up come before the parsed ones.
            var parameterFactory = new CardParameterFactory();
            var cardReader = new CardReader(reader, new CardPropertyFactory(), parameterFactory);
            cardReader.LoadCard(this);
        }

        #endregion

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>Clone of this instance</returns>
        protected override Component CloneComponent()
        {
            // Starts from a default card and then empties it, so the clone holds no properties,
            // not even the VERSION and PRODID the constructor adds; the base clone logic is left
            // to copy properties in.
            var end = new Card();
            end.Properties.Clear();
            return end;
        }

        #region Instance properties

        /// <summary>
        /// Gets or sets the product id (PRODID).
        /// </summary>
        /// <value>The <see cref="ProdId"/>.</value>
        public ProdId ProductId
        {
            // Each getter returns the property of that type found in the collection, or whatever
            // Find gives when none is present; each setter replaces by the property name, so the
            // name string must match the one the type is read under.
            get { return Properties.Find<ProdId>(); }
            set { Properties.Replace("PRODID", value); }
        }

        /// <summary>
        /// Gets or sets the vCard version.
        /// </summary>
        /// <value>The version.</value>
        public Version Version
        {
            get { return Properties.Find<Version>(); }
            set { Properties.Replace("VERSION", value); }
        }

        /// <summary>
        /// Gets or sets the birthday (BDAY).
        /// </summary>
        /// <value>The birthday.</value>
        public Bday Birthday
        {
            get { return Properties.Find<Bday>(); }
            set { Properties.Replace("BDAY", value); }
        }
        /// <summary>
        /// Gets or sets the wedding anniversary (ANNIVERSARY).
        /// </summary>
        /// <value>The anniversary.</value>
        public Anniversary Anniversary
        {
            get { return Properties.Find<Anniversary>(); }
            set { Properties.Replace("ANNIVERSARY", value); }
        }

        /// <summary>
        /// Gets or sets the unique identifier (UID).
        /// </summary>
        /// <value>The UID.</value>
        public Uid Uid
        {
            get { return Properties.Find<Uid>(); }
            set { Properties.Replace("UID", value); }
        }

        /// <summary>
        /// Gets or sets a note (NOTE).
        /// </summary>
        /// <value>The note.</value>
        public Note Note
        {
            get { return Properties.Find<Note>(); }
            set { Properties.Replace("NOTE", value); }
        }

        /// <summary>
        /// Gets or sets the HTML note.
        /// </summary>
        /// <value>The HTML note.</value>
        public AlternateNote HtmlNote
        {
            get
            {
                var altNote = Properties.Find<AlternateNote>();
                if (altNote != null)
                {
                    // Only an X-ALT-NOTE whose FMTTYPE is "text/html" counts as the HTML note; one
                    // with another format type or none reads as null here, even though it is still
                    // in the collection.
                    var fmtType = altNote.Parameters.Find<FmtType>();
                    if (fmtType != null && fmtType.Value.Equals("text/html", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return altNote;
                    }
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    // The FMTTYPE parameter is added to the value passed in, so the caller's
                    // object is changed, and setting the same instance twice adds a second
                    // FMTTYPE. A null value skips this and goes to Replace as null.
                    value.Parameters.Add(new FmtType("text/html"));
                }

                // Stored under the X-ALT-NOTE name, which is the property the getter finds as an
                // AlternateNote.
                Properties.Replace("X-ALT-NOTE", value);
            }
        }

        /// <summary>
        /// Gets or sets the structured name parts (N)
        /// </summary>
        /// <value>The structured name</value>
        public N StructuredName
        {
            get { return Properties.Find<N>(); }
            set { Properties.Replace("N", value); }
        }

        /// <summary>
        /// Gets or sets the formatted name (FN)
        /// </summary>
        /// <value>The formatted name.</value>
        public Fn FormattedName
        {
            get { return Properties.Find<Fn>(); }
            set { Properties.Replace("FN", value); }
        }

        /// <summary>
        /// Gets or sets the nickname (NICKNAME).
        /// </summary>
        /// <value>The (nick) name.</value>
        public Nickname Nickname
        {
            get { return Properties.Find<Nickname>(); }
            set { Properties.Replace("NICKNAME", value); }
        }

        /// <summary>
        /// Gets or sets the job title (TITLE),
        /// </summary>
        /// <value>The title.</value>
        public Title Title
        {
            get { return Properties.Find<Title>(); }
            set { Properties.Replace("TITLE", value); }
        }

        /// <summary>
        /// Gets or sets the job role (ROLE)
        /// </summary>
        /// <value>The role.</value>
        public Role Role
        {
            get { return Properties.Find<Role>(); }
            set { Properties.Replace("ROLE", value); }
        }

        /// <summary>
        /// Gets or sets the organization (ORG).
        /// </summary>
        /// <value>The organization.</value>
        public Org Org
        {
            get { return Properties.Find<Org>(); }
            set { Properties.Replace("ORG", value); }
        }

        /// <summary>
        /// Gets or sets the vCard type (KIND).
        /// </summary>
        /// <value>The kind.</value>
        public Kind Kind
        {
            get { return Properties.Find<Kind>(); }
            set { Properties.Replace("KIND", value); }
        }

        /// <summary>
        /// Gets or sets the sort string (SORT-STRING)
        /// </summary>
        /// <value>The sort string.</value>
        public SortString SortString
        {
            get { return Properties.Find<SortString>(); }
            set { Properties.Replace("SORT-STRING", value); }
        }

        /// <summary>
        /// Gets or sets the logo (LOGO).
        /// </summary>
        /// <value>The logo.</value>
        public Logo Logo
        {
            get { return Properties.Find<Logo>(); }
            set { Properties.Replace("LOGO", value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes this instance to <see cref="TextWriter"/>.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Write(TextWriter writer)
        {
            // Writing goes through a new CardWriter on every call; the writer given is not closed
            // or flushed here.
            var cardWriter = new CardWriter(writer);
            cardWriter.WriteCard(this);
        }

        #endregion
    }
}
