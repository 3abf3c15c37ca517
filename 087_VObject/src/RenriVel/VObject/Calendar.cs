using System.IO;
using System.Xml;


namespace RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarProperties;

/// <summary>
///   Represents the "VCALENDAR" object.
/// </summary>
public class Calendar :
    Component
{
    #region Constructors

    ///<summary>
    /// Creates a new instance of <see cref="Calendar"/>.
    ///</summary>
    public Calendar()
        : base("VCALENDAR")
    {
        // Create a new VCALENDAR with a
        // minimum required set of properties
        Version = VObject.CalendarProperties.Version.TwoPointZero;
        // A calendar built this way always starts with VERSION and PRODID set, so it can be
        // written without the caller adding them.
        ProductId = VObject.CalendarProperties.ProdId.RenriVelVObject;
    }

    ///<summary>
    /// Creates a new instance of <see cref="Calendar"/>.
    ///</summary>
    ///<param name="properties"></param>
    public Calendar(PropertyCollection properties)
        : base("VCALENDAR", properties)
    {
    }

    ///<summary>
    /// Creates a new instance of <see cref="Calendar"/>.
    ///</summary>
    ///<param name="reader"></param>
    public Calendar(TextReader reader)
        : base("VCALENDAR")
    {
        // Parsing fills this same instance, which the base constructor has already set up with no
        // properties.
        CalendarReader r =
            new CalendarReader(reader,
                               new CalendarPropertyFactory(),
                               new CalendarParameterFactory());
        r.LoadCalendar(this);
    }

    #endregion

    #region Component Overrides

    /// <summary>
    ///   Creates a new, empty calendar to be used as a clone.
    /// </summary>
    /// <returns>
    ///   A calendar without properties.
    /// </returns>
    protected override Component CloneComponent()
    {
        var c = new Calendar();
        // The parameterless constructor adds VERSION and PRODID; clearing them lets cloning copy
        // only the source calendar's own properties, so none end up twice.
        c.Properties.Clear();
        return c;
    }

    /// <summary>
    ///   Writes a calendar object with proper calendaring property names.
    /// </summary>
    ///<param name="writer"></param>
    public void Write(TextWriter writer)
    {
        CalendarWriter w = new CalendarWriter(writer);
        w.WriteCalendar(this);
    }

    /// <summary>
    ///   Writes an XML calendar object with proper calendaring property names.
    /// </summary>
    ///<param name="writer"></param>
    public void WriteXml(TextWriter writer)
    {
        XmlCalendarWriter w = new XmlCalendarWriter(writer);
        w.WriteCalendar(this);
    }

    /// <summary>
    ///   Writes an XML calendar object with proper calendaring property names.
    /// </summary>
    ///<param name="writer"></param>
    public void WriteXml(XmlWriter writer)
    {
        XmlCalendarWriter w = new XmlCalendarWriter(writer);
        w.WriteCalendar(this);
    }

    #endregion

    /// <summary>
    /// Retrieves a timezone by Id.
    /// </summary>
    /// <param name="tzId">
    /// The Tzid of the timezone to retrieve.
    /// </param>
    /// <returns>
    /// A <see cref="TimeZone"/> instance.
    /// </returns>
    public TimeZone GetTimeZone(string tzId)
    {
        foreach (TimeZone tz in Components.FindAll<TimeZone>())
        {
            // Ids are compared as strings with exact, case-sensitive equality. The first match
            // wins, and null is returned when no timezone has the Id.
            if ((string)tz.Id == tzId)
            {
                return tz;
            }
        }
        return null;
    }

    /// <summary>
    /// Adds a <see cref="TimeZone"/> to the collection.
    /// </summary>
    /// <param name="newTimeZone">
    /// An <see cref="TimeZone"/> instance.
    /// </param>
    public void AddTimeZone(TimeZone newTimeZone)
    {
        foreach (TimeZone tz in Components.FindAll<TimeZone>())
        {
            // A timezone whose Id is already present is ignored, so the first one added for an Id
            // is the one kept.
            if ((string)tz.Id == (string)newTimeZone.Id)
            {
                return;
            }
        }
        // New timezones go in at index 0, ahead of every component already in the collection.
        Components.Insert(0, newTimeZone);
    }

    /// <summary>
    /// The PRODID property.
    /// </summary>
    public ProdId ProductId
    {
        get => Properties.Find<ProdId>();
        // Setting replaces by property name, while getting finds by property type.
        set => Properties.Replace("PRODID", value);
    }

    /// <summary>
    /// The VERSION property.
    /// </summary>
    public Version Version
    {
        get => Properties.Find<Version>();
        set => Properties.Replace("VERSION", value);
    }

    /// <summary>
    /// The METHOD property.
    /// </summary>
    public Method Method
    {
        get => Properties.Find<Method>();
        set => Properties.Replace("METHOD", value);
    }
}
