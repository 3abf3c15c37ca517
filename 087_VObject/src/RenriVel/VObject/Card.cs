/*
 * Models a vCard as a component named VCARD whose named accessors are typed views over the
 * inherited property collection. Each getter calls Properties.Find for its property class, and
 * each setter calls Properties.Replace under the property's name. The parameterless constructor
 * seeds VERSION 4.0 and a PRODID. The TextReader constructor fills the card by parsing it through
 * CardReader, and Write serializes the card through CardWriter.
 */
using System.IO;
using RenriVel.VObject.SharedParameters;

namespace RenriVel.VObject;
using RenriVel.VObject.CardProperties;

public class Card : Component
{
    public Card() : base("VCARD")
    {
        // Only this constructor adds defaults; the collection and reader constructors start
        // without VERSION or PRODID unless those are supplied or parsed.
        Version = Version.FourPointZero;
        ProductId = ProdId.RenriVelVObject;
    }
    
    public Card(PropertyCollection properties) : base("VCARD", properties)
    {
    }

    public Card(TextReader reader) : base("VCARD")
    {
        var cardReader = new CardReader(reader);
        // LoadCard fills this instance in place, so any failure while reading surfaces from the
        // constructor.
        cardReader.LoadCard(this);
    }

    protected override Component CloneComponent()
    {
        // Clears the VERSION and PRODID that the parameterless constructor adds, so the returned
        // card starts with no properties.
        var card = new Card();
        card.Properties.Clear();
        return card;
    }

    public void Write(TextWriter writer)
    {
        var calendarWriter = new CardWriter(writer);
        calendarWriter.WriteCard(this);
    }

    #region Properties

    public ProdId ProductId
    {
        get
        {
            return Properties.Find<ProdId>();
        }
        set
        {
            // The key is the class name upper-cased, so nameof(ProdId) gives PRODID; the same
            // pattern gives BDAY for Birthday and REV for Revision.
            Properties.Replace(nameof(ProdId).ToUpperInvariant(), value);
        }
    }

    public Version Version
    {
        get
        {
            return Properties.Find<Version>();
        }
        set
        {
            Properties.Replace(nameof(Version).ToUpperInvariant(), value);
        }
    }

    #region Calendar Information

    public Bday Birthday
    {
        get
        {
            return Properties.Find<Bday>();
        }
        set
        {
            Properties.Replace(nameof(Bday).ToUpperInvariant(), value);
        }
    }

    public Anniversary Anniversary
    {
        get
        {
            return Properties.Find<Anniversary>();
        }
        set
        {
            Properties.Replace(nameof(Anniversary).ToUpperInvariant(), value);
        }
    }

    public Uid Uid
    {
        get
        {
            return Properties.Find<Uid>();
        }
        set
        {
            Properties.Replace(nameof(Uid).ToUpperInvariant(), value);
        }
    }

    public CardProperties.Note Note
    {
        get
        {
            return Properties.Find<CardProperties.Note>();
        }
        set
        {
            Properties.Replace(nameof(Note).ToUpperInvariant(), value);
        }
    }

    public AlternateNote HtmlNote
    {
        get
        {
            // Returns the alternate note only when it is marked as HTML, and null otherwise, even
            // if an alternate note exists.
            var note = Properties.Find<AlternateNote>();
            if (note != null)
            {
                // A missing FMTTYPE parameter makes the ?. chain yield null, which ?? false treats
                // as no match; the comparison with text/html ignores case.
                var fmtType = note.Parameters.Find<FmtType>()?.Value.Equals("text/html", System.StringComparison.InvariantCultureIgnoreCase);
                if (fmtType ?? false)
                {
                    return note;
                }
            }

            return null;
        }
        set
        {
            // Tags the note as text/html before storing it under the XAltNote name so that the
            // getter recognizes it; a null value reaches Replace with no parameter added.
            value?.Parameters.Add(new FmtType("text/html"));
            Properties.Replace(_Property.XAltNote, value);
        }
    }

    #endregion Calendar Information

    #region Identification Information

    public N StructuredName
    {
        get
        {
            return Properties.Find<N>();
        }
        set
        {
            Properties.Replace(nameof(N).ToUpperInvariant(), value);
        }
    }

    public Fn FormattedName
    {
        get
        {
            return Properties.Find<Fn>();
        }
        set
        {
            Properties.Replace(nameof(Fn).ToUpperInvariant(), value);
        }
    }

    public Nickname Nickname
    {
        get
        {
            return Properties.Find<Nickname>();
        }
        set
        {
            Properties.Replace(nameof(Nickname).ToUpperInvariant(), value);
        }
    }

    /// <summary>
    /// Writes or reads the title property for this <see cref="Card"/>.
    /// </summary>
    public Title Title
    {
        get
        {
            return Properties.Find<Title>();
        }
        set
        {
            Properties.Replace(nameof(Title).ToUpperInvariant(), value);
        }
    }

    /// <summary>
    /// Writes or reads the role at the organization property for this <see cref="Card"/>.
    /// </summary>
    public Role Role
    {
        get
        {
            return Properties.Find<Role>();
        }
        set
        {
            Properties.Replace(nameof(Role).ToUpperInvariant(), value);
        }
    }

    /// <summary>
    /// Writes or reads the organization property for this <see cref="Card"/>.
    /// </summary>
    public Org Org
    {
        get
        {
            return Properties.Find<Org>();
        }
        set
        {
            Properties.Replace(nameof(Org).ToUpperInvariant(), value);
        }
    }

    public Kind Kind
    {
        get
        {
            return Properties.Find<Kind>();
        }
        set
        {
            Properties.Replace(nameof(Kind).ToUpperInvariant(), value);
        }
    }

    public SortString SortString
    {
        get
        {
            return Properties.Find<SortString>();
        }
        set
        {
            // Uses the _Property.SortString constant as the key instead of the nameof pattern used
            // by the other setters.
            Properties.Replace(_Property.SortString, value);
        }
    }

    public Logo Logo
    {
        get
        {
            return Properties.Find<Logo>();
        }
        set
        {
            Properties.Replace(nameof(Logo).ToUpperInvariant(), value);
        }
    }

    public Rev Revision
    {
        get
        {
            return Properties.Find<Rev>();
        }
        set
        {
            Properties.Replace(nameof(Rev).ToUpperInvariant(), value);
        }
    }
    #endregion Identification Information

    #endregion Properties
}
