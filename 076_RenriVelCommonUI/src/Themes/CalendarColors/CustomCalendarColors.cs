using RenriVel.Common.UI.Themes;
using System;
using System.Drawing;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Themes.CalendarColors
{
    /// <summary>
    /// Represents colors used in the <see cref="Control.CalendarControl"/>.
    /// </summary>
    public class CustomCalendarColors : ICalendarColors, IXmlSerializable
    {
        /// <summary>
        /// Gets or sets color of the background for all-day text in a calendar on the left-side bar
        /// in a week or day view.
        /// </summary>
        public virtual Color AllDayBackground { get; set; }

        /// <summary>
        /// Gets or sets starting color of the gradient used as the background for header with days
        /// in a calendar.
        /// </summary>
        public virtual Color HeaderBackgroundStart { get; set; }

        /// <summary>
        /// Gets or sets ending color of the gradient used as the background for header with days
        /// in a calendar.
        /// </summary>
        public virtual Color HeaderBackgroundEnd { get; set; }

        /// <summary>
        /// Gets or sets starting color of the gradient used as the background for header for a current day.
        /// </summary>
        public virtual Color TodayHeaderBackgroundStart { get; set; }

        /// <summary>
        /// Gets or sets ending color of the gradient used as the background for header for a current day.
        /// </summary>
        public virtual Color TodayHeaderBackgroundEnd { get; set; }

        /// <summary>
        /// Gets or sets background color of a left-side bar with hours in a week or day view.
        /// </summary>
        public virtual Color HoursBackground { get; set; }

        /// <summary>
        /// Gets or sets background color of the topmost space of the calendar where date and
        /// navigation arrows are present.
        /// </summary>
        public virtual Color MainNavigationBackground { get; set; }

        /// <summary>
        /// Gets or sets font color of the topmost space of the calendar where date and navigation
        /// arrows are present.
        /// </summary>
        public virtual Color MainNavigationForeground { get; set; }

        /// <summary>
        /// Gets or sets color of the text in a header with days in a calendar.
        /// </summary>
        public virtual Color HeaderFontColor { get; set; }

        /// <summary>
        /// Gets or sets color of the text for a current day in a header with days in a calendar.
        /// </summary>
        public virtual Color TodayHeaderFontColor { get; set; }

        /// <summary>
        /// Gets or sets color of week numbers in a month calendar view.
        /// </summary>
        public virtual Color MonthViewHeaderWeekNumbersColor { get; set; }

        /// <summary>
        /// Gets or sets background color of a space between the header with days and the main calendar
        /// view (week or day calendar view).
        /// </summary>
        public virtual Color SubheaderBackground { get; set; }

        /// <summary>
        /// Gets or sets background color of a calendar.
        /// </summary>
        public virtual Color Background { get; set; }

        /// <summary>
        /// Gets or sets background color of a calendar for the time which is inside the working time
        /// (week or day view).
        /// </summary>
        public virtual Color WorkingHoursBackground { get; set; }

        /// <summary>
        /// Gets or sets background color of a calendar for the time which is outside the working time
        /// (week or day view).
        /// </summary>
        public virtual Color NonWorkingHoursBackground { get; set; }

        /// <summary>
        /// Gets or sets color of the all-day text in a calendar on the left-side bar in a week or day
        /// view.
        /// </summary>
        public virtual Color AllDayFontColor { get; set; }

        /// <summary>
        /// Gets or sets color of the text a left-side bar with hours in a week or day view.
        /// </summary>
        public virtual Color HoursFontColor { get; set; }

        /// <summary>
        /// Gets or sets background color of an currently selected day in a calendar.
        /// </summary>
        public virtual Color SelectedDayBackground { get; set; }

        /// <summary>
        /// Gets or sets color of vertical lines in a month view.
        /// </summary>
        public virtual Color GridStrongLine { get; set; }

        /// <summary>
        /// Gets or sets color of horizontal lines in a week view.
        /// </summary>
        public virtual Color GridLightLine { get; set; }

        /// <summary>
        /// Gets or sets color of a top line in a week view.
        /// </summary>
        public virtual Color GridVeryLightLine { get; set; }

        /// <summary>
        /// Gets or sets color of vertical lines and several horizontal lines in a week view.
        /// </summary>
        public virtual Color GridDarkLine { get; set; }

        /// <summary>
        /// Gets or sets color of a border arround current day in month calendar view.
        /// </summary>
        public virtual Color MonthViewTodayBorder { get; set; }

        /// <summary>
        /// Gets or sets color of the text for each day (day number) in month calendar view.
        /// </summary>
        public virtual Color MonthViewDayHeaderFontColor { get; set; }

        /// <summary>
        /// Gets or sets color of the text for each day (day number, month name) in not current month
        /// calendar view.
        /// </summary>
        public virtual Color MonthViewDayHeaderEvenFontColor { get; set; }

        /// <summary>
        /// Gets or sets starting color of the gradient used as the background for header for each day
        /// in a month calendar view.
        /// </summary>
        public virtual Color MonthViewDayHeaderStart { get; set; }

        /// <summary>
        /// Gets or sets ending color of the gradient used as the background for header for each day
        /// in a month calendar view.
        /// </summary>
        public virtual Color MonthViewDayHeaderEnd { get; set; }

        /// <summary>
        /// Gets or sets alternating background color for even months in a calendar (month view).
        /// </summary>
        public virtual Color EvenMonthBackground { get; set; }

        /// <summary>
        /// Gets or sets border line color around calendar header.
        /// </summary>
        public virtual Color HeaderBorder { get; set; }

        /// <summary>
        /// Gets or sets color of a line displaying current time in a week view.
        /// </summary>
        public virtual Color CurrentTimeLine { get; set; }

        /// <summary>
        /// Gets or sets color of a border line for selected events.
        /// </summary>
        public virtual Color SelectedEventBorder { get; set; }

        /// <summary>
        /// Gets or sets color of a border line for for invitations.
        /// </summary>
        public virtual Color InvitationBorder { get; set; }

        /// <summary>
        /// Gets or sets whether borders for event invitations are rendered or not.
        /// </summary>
        public virtual bool RenderEventInvitationsBorders { get; set; }

        /// <summary>
        /// Gets or sets whether borders for events are rendered or not.
        /// </summary>
        public virtual bool RenderEventBorders { get; set; }

        /// <summary>
        /// Gets or sets color of the text inside ellipse around days.
        /// </summary>
        public virtual Color HeaderTodayCircleFontColor { get; set; }

        /// <summary>
        /// Gets or sets color of the ellipse around days.
        /// </summary>
        public virtual Color HeaderTodayCircleColor { get; set; }

        /// <summary>
        /// Gets or sets color of the today link.
        /// </summary>
        public virtual Color TodayLinkColor { get; set; }

        /// <summary>
        /// Gets or sets color of the more events link inside month calendar event.
        /// </summary>
        public virtual Color MoreEventsLinkColor { get; set; }

        /// <summary>
        /// Gets or sets whether unselected events in calendar are drawn transparent.
        /// </summary>
        public virtual bool UseTransparencyForUnselectedEvents { get; set; }
        /// <summary>
        /// Gets or sets whether events' background is solid or a linear gradient is used.
        /// </summary>
        public virtual bool UseLinearGradientsForEvents { get; set; }

        /// <summary>
        /// Background for the All Attendees header in scheduling.
        /// </summary>
        public virtual Color AllAttendeesFreebusyBackground { get; set; }

        /// <summary>
        /// Color of the All Attendees header text in scheduling.
        /// </summary>
        public virtual Color AllAttendeesFreebusyFontColor { get; set; }

        /// <summary>
        /// Reads current theme from another theme.
        /// </summary>
        /// <param name="other">Theme to read color settings from.</param>
        public void ReadFrom(ICalendarColors other)
        {
            // Copies every setting, both colours and flags, so afterwards this scheme draws
            // exactly like the source. Color is a value type, so later changes to either scheme do
            // not affect the other. A null other throws NullReferenceException on this first line,
            // before anything is assigned. A new property must be added here, in ReadPropertyXml
            // and in WriteKnownXml, or it will be lost on copy, load or save.
            AllDayBackground = other.AllDayBackground;
            HeaderBackgroundStart = other.HeaderBackgroundStart;
            HeaderBackgroundEnd = other.HeaderBackgroundEnd;
            TodayHeaderBackgroundStart = other.TodayHeaderBackgroundStart;
            TodayHeaderBackgroundEnd = other.TodayHeaderBackgroundEnd;
            HoursBackground = other.HoursBackground;
            MainNavigationBackground = other.MainNavigationBackground;
            MainNavigationForeground = other.MainNavigationForeground;
            HeaderFontColor = other.HeaderFontColor;
            TodayHeaderFontColor = other.TodayHeaderFontColor;
            MonthViewHeaderWeekNumbersColor = other.MonthViewHeaderWeekNumbersColor;
            SubheaderBackground = other.SubheaderBackground;
            Background = other.Background;
            WorkingHoursBackground = other.WorkingHoursBackground;
            NonWorkingHoursBackground = other.NonWorkingHoursBackground;
            AllDayFontColor = other.AllDayFontColor;
            HoursFontColor = other.HoursFontColor;
            SelectedDayBackground = other.SelectedDayBackground;
            GridStrongLine = other.GridStrongLine;
            GridLightLine = other.GridLightLine;
            GridVeryLightLine = other.GridVeryLightLine;
            GridDarkLine = other.GridDarkLine;
            MonthViewTodayBorder = other.MonthViewTodayBorder;
            MonthViewDayHeaderFontColor = other.MonthViewDayHeaderFontColor;
            MonthViewDayHeaderEvenFontColor = other.MonthViewDayHeaderEvenFontColor;
            MonthViewDayHeaderStart = other.MonthViewDayHeaderStart;
            MonthViewDayHeaderEnd = other.MonthViewDayHeaderEnd;
            EvenMonthBackground = other.EvenMonthBackground;
            HeaderBorder = other.HeaderBorder;
            CurrentTimeLine = other.CurrentTimeLine;
            SelectedEventBorder = other.SelectedEventBorder;
            InvitationBorder = other.InvitationBorder;
            // The drawing flags are copied along with the colours, so a copied scheme also takes
            // over the source's border, transparency and gradient choices.
            RenderEventInvitationsBorders = other.RenderEventInvitationsBorders;
            RenderEventBorders = other.RenderEventBorders;
            HeaderTodayCircleFontColor = other.HeaderTodayCircleFontColor;
            HeaderTodayCircleColor = other.HeaderTodayCircleColor;
            TodayLinkColor = other.TodayLinkColor;
            MoreEventsLinkColor = other.MoreEventsLinkColor;
            UseTransparencyForUnselectedEvents = other.UseTransparencyForUnselectedEvents;
            UseLinearGradientsForEvents = other.UseLinearGradientsForEvents;
            AllAttendeesFreebusyBackground = other.AllAttendeesFreebusyBackground;
            AllAttendeesFreebusyFontColor = other.AllAttendeesFreebusyFontColor;
        }

        /// <summary>
        /// Schema for XML serialization of the object.
        /// </summary>
        /// <returns>Schema.</returns>
        public XmlSchema GetSchema()
        {
            // The IXmlSerializable contract expects null here when no schema is supplied. Element
            // names and formats are fixed by ReadPropertyXml and WriteKnownXml instead.
            return null;
        }

        /// <summary>
        /// Loads theme from XML.
        /// </summary>
        /// <param name="reader">Xml reader.</param>
        /// <exception cref="FormatException">
        /// Thrown when serialized bool value cannot be parsed.
        /// </exception>
        public virtual void ReadXml(XmlReader reader)
        {
            // The reader is expected to be on the wrapper element that holds the theme entries.
            // Its depth marks where this object's content ends. For example, with the wrapper at
            // depth 1, the colour elements are at depth 2, and reaching the wrapper's end tag at
            // depth 1 stops the loop.
            int level = reader.Depth;
            // Only properties whose elements appear in the XML are changed. Anything missing keeps
            // its current value, so a load lays the stored entries over whatever the object
            // already holds.
            while (reader.Read())
            {
                // Stops at the wrapper's end tag, or at the next sibling when the wrapper was an
                // empty element, so reading never runs into data that belongs to the enclosing
                // document.
                if (reader.Depth <= level)
                    break;
                // Comments, such as the "Calendar" comment written by WriteKnownXml, whitespace
                // and text nodes are skipped. Only element names are dispatched.
                if (reader.NodeType == XmlNodeType.Element)
                {
                    string property = reader.Name;
                    // The element name alone picks the property. The description attribute written
                    // with each entry plays no part in loading.
                    ReadPropertyXml(property, reader);
                }
            }
        }
        
        /// <summary>
        /// Reads a concrete property from XML.
        /// </summary>
        /// <param name="property">Property name.</param>
        /// <param name="reader">XML reader to use.</param>
        /// <exception cref="FormatException">
        /// Thrown when serialized bool value cannot be parsed.
        /// </exception>
        protected virtual void ReadPropertyXml(string property, XmlReader reader)
        {
            // Element names must match the property names exactly, with case taken into account. A
            // name with no case here falls through without consuming its element, so the loop in
            // ReadXml moves through its content and dispatches any nested elements by name as
            // well. ReadXml does not catch exceptions, so if a value fails to parse, the
            // properties read before it stay assigned and the rest keep their old values.
            switch (property)
            {
                // Colour values are trimmed first because indented XML can leave whitespace or
                // line breaks around the text. ReadElementContentAsString moves the reader past
                // the end tag of the element it reads.
                case "AllDayBackground":
                    AllDayBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "HeaderBackgroundStart":
                    HeaderBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "HeaderBackgroundEnd":
                    HeaderBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "TodayHeaderBackgroundStart":
                    TodayHeaderBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "TodayHeaderBackgroundEnd":
                    TodayHeaderBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "HoursBackground":
                    HoursBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "MainNavigationBackground":
                    MainNavigationBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "MainNavigationForeground":
                    MainNavigationForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "HeaderFontColor":
                    HeaderFontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "TodayHeaderFontColor":
                    TodayHeaderFontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "MonthViewHeaderWeekNumbersColor":
                    MonthViewHeaderWeekNumbersColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "SubheaderBackground":
                    SubheaderBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "Background":
                    Background = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "WorkingHoursBackground":
                    WorkingHoursBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "NonWorkingHoursBackground":
                    NonWorkingHoursBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "AllDayFontColor":
                    AllDayFontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "HoursFontColor":
                    HoursFontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "SelectedDayBackground":
                    SelectedDayBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "GridStrongLine":
                    GridStrongLine = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "GridLightLine":
                    GridLightLine = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "GridVeryLightLine":
                    GridVeryLightLine = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "GridDarkLine":
                    GridDarkLine = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "MonthViewTodayBorder":
                    MonthViewTodayBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "MonthViewDayHeaderFontColor":
                    MonthViewDayHeaderFontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "MonthViewDayHeaderEvenFontColor":
                    MonthViewDayHeaderEvenFontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "MonthViewDayHeaderStart":
                    MonthViewDayHeaderStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "MonthViewDayHeaderEnd":
                    MonthViewDayHeaderEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "EvenMonthBackground":
                    EvenMonthBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "HeaderBorder":
                    HeaderBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "CurrentTimeLine":
                    CurrentTimeLine = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "SelectedEventBorder":
                    SelectedEventBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "InvitationBorder":
                    InvitationBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                // Boolean values are not trimmed here because ParseBooleanFast trims its input
                // itself. Text it does not recognise throws FormatException out of ReadXml.
                case "RenderEventInvitationsBorders":
                    RenderEventInvitationsBorders = ParseBooleanFast(reader.ReadElementContentAsString().AsSpan());
                    break;

                case "RenderEventBorders":
                    RenderEventBorders = ParseBooleanFast(reader.ReadElementContentAsString().AsSpan());
                    break;

                case "HeaderTodayCircleFontColor":
                    HeaderTodayCircleFontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "HeaderTodayCircleColor":
                    HeaderTodayCircleColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "TodayLinkColor":
                    TodayLinkColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "MoreEventsLinkColor":
                    MoreEventsLinkColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "UseTransparencyForUnselectedEvents":
                    UseTransparencyForUnselectedEvents = ParseBooleanFast(reader.ReadElementContentAsString().AsSpan());
                    break;

                case "UseLinearGradientsForEvents":
                    UseLinearGradientsForEvents = ParseBooleanFast(reader.ReadElementContentAsString().AsSpan());
                    break;

                case "AllAttendeesFreebusyBackground":
                    AllAttendeesFreebusyBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;

                case "AllAttendeesFreebusyFontColor":
                    AllAttendeesFreebusyFontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim().AsSpan());
                    break;
            }
        }

        /// <summary>
        /// Writes theme to xml file.
        /// </summary>
        /// <param name="writer">Xml writer.</param>
        public virtual void WriteXml(XmlWriter writer)
        {
            // Writes only the inner entries and no wrapper element. Under IXmlSerializable the
            // caller writes the enclosing start and end tags, and ReadXml relies on that wrapper
            // to know where to stop.
            WriteKnownXml(writer);
        }

        /// <summary>
        /// Writes theme to xml file.
        /// </summary>
        /// <param name="writer">Xml writer.</param>
        public virtual void WriteKnownXml(XmlWriter writer)
        {
            // This comment only labels the group for anyone editing the file by hand. ReadXml
            // skips it because it acts only on elements.
            writer.WriteComment("Calendar");
            writer.WriteStartElement("AllDayBackground");
            writer.WriteAttributeString("description", "Color of the background for all-day text in a calendar on the left-side bar in a week or day view");
            // Each entry is a child element whose text is the colour and whose description
            // attribute repeats the property's documentation for hand editing. The text must stay
            // in a form that CommonPaintUtils.ColorFromHtml can read back, or the saved theme will
            // not load the same.
            writer.WriteString(ColorExtensions.ToHtml(AllDayBackground));
            writer.WriteEndElement();
            writer.WriteStartElement("HeaderBackgroundStart");
            writer.WriteAttributeString("description", "Starting color of the gradient used as the background for header with days in a calendar");
            writer.WriteString(ColorExtensions.ToHtml(HeaderBackgroundStart));
            writer.WriteEndElement();
            writer.WriteStartElement("HeaderBackgroundEnd");
            writer.WriteAttributeString("description", "Ending color of the gradient used as the background for header with days in a calendar");
            writer.WriteString(ColorExtensions.ToHtml(HeaderBackgroundEnd));
            writer.WriteEndElement();
            writer.WriteStartElement("TodayHeaderBackgroundStart");
            writer.WriteAttributeString("description", "Starting color of the gradient used as the background for header for a current day");
            writer.WriteString(ColorExtensions.ToHtml(TodayHeaderBackgroundStart));
            writer.WriteEndElement();
            writer.WriteStartElement("TodayHeaderBackgroundEnd");
            writer.WriteAttributeString("description", "Ending color of the gradient used as the background for header for a current day");
            writer.WriteString(ColorExtensions.ToHtml(TodayHeaderBackgroundEnd));
            writer.WriteEndElement();
            writer.WriteStartElement("HoursBackground");
            writer.WriteAttributeString("description", "Background color of a left-side bar with hours in a week or day view");
            writer.WriteString(ColorExtensions.ToHtml(HoursBackground));
            writer.WriteEndElement();
            writer.WriteStartElement("MainNavigationBackground");
            writer.WriteAttributeString("description", "Background color of the topmost space of the calendar where date and navigation arrows are present");
            writer.WriteString(ColorExtensions.ToHtml(MainNavigationBackground));
            writer.WriteEndElement();
            writer.WriteStartElement("MainNavigationForeground");
            writer.WriteAttributeString("description", "Font color of the topmost space of the calendar where date and navigation arrows are present");
            writer.WriteString(ColorExtensions.ToHtml(MainNavigationForeground));
            writer.WriteEndElement();
            writer.WriteStartElement("HeaderFontColor");
            writer.WriteAttributeString("description", "Color of the text in a header with days in a calendar");
            writer.WriteString(ColorExtensions.ToHtml(HeaderFontColor));
            writer.WriteEndElement();
            writer.WriteStartElement("TodayHeaderFontColor");
            writer.WriteAttributeString("description", "Color of the text for a current day in a header with days in a calendar");
            writer.WriteString(ColorExtensions.ToHtml(TodayHeaderFontColor));
            writer.WriteEndElement();
            writer.WriteStartElement("SubheaderBackground");
            writer.WriteAttributeString("description", "Background color of a space between the header with days and the main calendar view (week or day calendar view)");
            writer.WriteString(ColorExtensions.ToHtml(SubheaderBackground));
            writer.WriteEndElement();
            writer.WriteStartElement("Background");
            writer.WriteAttributeString("description", "Background color of a calendar");
            writer.WriteString(ColorExtensions.ToHtml(Background));
            writer.WriteEndElement();
            writer.WriteStartElement("WorkingHoursBackground");
            writer.WriteAttributeString("description", "Background color of a calendar for the time which is inside the working time (week or day view)");
            writer.WriteString(ColorExtensions.ToHtml(WorkingHoursBackground));
            writer.WriteEndElement();
            writer.WriteStartElement("NonWorkingHoursBackground");
            writer.WriteAttributeString("description", "Background color of a calendar for the time which is outside the working time (week or day view)");
            writer.WriteString(ColorExtensions.ToHtml(NonWorkingHoursBackground));
            writer.WriteEndElement();
            writer.WriteStartElement("AllDayFontColor");
            writer.WriteAttributeString("description", "Color of the all-day text in a calendar on the left-side bar in a week or day view");
            writer.WriteString(ColorExtensions.ToHtml(AllDayFontColor));
            writer.WriteEndElement();
            writer.WriteStartElement("HoursFontColor");
            writer.WriteAttributeString("description", "Color of the text a left-side bar with hours in a week or day view");
            writer.WriteString(ColorExtensions.ToHtml(HoursFontColor));
            writer.WriteEndElement();
            writer.WriteStartElement("SelectedDayBackground");
            writer.WriteAttributeString("description", "Background color of an currently selected day in a calendar");
            writer.WriteString(ColorExtensions.ToHtml(SelectedDayBackground));
            writer.WriteEndElement();
            writer.WriteStartElement("GridStrongLine");
            writer.WriteAttributeString("description", "Color of vertical lines in a month view");
            writer.WriteString(ColorExtensions.ToHtml(GridStrongLine));
            writer.WriteEndElement();
            writer.WriteStartElement("GridLightLine");
            writer.WriteAttributeString("description", "Color of horizontal lines in a week view");
            writer.WriteString(ColorExtensions.ToHtml(GridLightLine));
            writer.WriteEndElement();
            writer.WriteStartElement("GridVeryLightLine");
            writer.WriteAttributeString("description", "Color of a top line in a week view");
            writer.WriteString(ColorExtensions.ToHtml(GridVeryLightLine));
            writer.WriteEndElement();
            writer.WriteStartElement("GridDarkLine");
            writer.WriteAttributeString("description", "Color of vertical lines and several horizontal lines in a week view");
            writer.WriteString(ColorExtensions.ToHtml(GridDarkLine));
            writer.WriteEndElement();
            // The write order differs from the order of the properties and of ReadFrom. Loading
            // matches entries by name, so the order of elements in the file does not matter.
            writer.WriteStartElement("MonthViewHeaderWeekNumbersColor");
            writer.WriteAttributeString("description", "Color of week numbers in a month calendar view");
            writer.WriteString(ColorExtensions.ToHtml(MonthViewHeaderWeekNumbersColor));
            writer.WriteEndElement();
            writer.WriteStartElement("MonthViewTodayBorder");
            writer.WriteAttributeString("description", "Color of a border arround current day in month calendar view");
            writer.WriteString(ColorExtensions.ToHtml(MonthViewTodayBorder));
            writer.WriteEndElement();
            writer.WriteStartElement("MonthViewDayHeaderFontColor");
            writer.WriteAttributeString("description", "Color of the text for each day (day number) in month calendar view");
            writer.WriteString(ColorExtensions.ToHtml(MonthViewDayHeaderFontColor));
            writer.WriteEndElement();
            writer.WriteStartElement("MonthViewDayHeaderEvenFontColor");
            writer.WriteAttributeString("description", "Color of the text for each day (day number, month name) in not current month calendar view");
            writer.WriteString(ColorExtensions.ToHtml(MonthViewDayHeaderEvenFontColor));
            writer.WriteEndElement();
            writer.WriteStartElement("MonthViewDayHeaderStart");
            writer.WriteAttributeString("description", "Starting color of the gradient used as the background for header for each day in a month calendar view");
            writer.WriteString(ColorExtensions.ToHtml(MonthViewDayHeaderStart));
            writer.WriteEndElement();
            writer.WriteStartElement("MonthViewDayHeaderEnd");
            writer.WriteAttributeString("description", "Ending color of the gradient used as the background for header for each day in a month calendar view");
            writer.WriteString(ColorExtensions.ToHtml(MonthViewDayHeaderEnd));
            writer.WriteEndElement();
            writer.WriteStartElement("EvenMonthBackground");
            writer.WriteAttributeString("description", "Alternating background color for even months in a calendar (month view)");
            writer.WriteString(ColorExtensions.ToHtml(EvenMonthBackground));
            writer.WriteEndElement();
            writer.WriteStartElement("HeaderBorder");
            writer.WriteAttributeString("description", "Border line color around calendar header");
            writer.WriteString(ColorExtensions.ToHtml(HeaderBorder));
            writer.WriteEndElement();
            writer.WriteStartElement("CurrentTimeLine");
            writer.WriteAttributeString("description", "Color of a line displaying current time in a week view");
            writer.WriteString(ColorExtensions.ToHtml(CurrentTimeLine));
            writer.WriteEndElement();
            writer.WriteStartElement("SelectedEventBorder");
            writer.WriteAttributeString("description", "Color of a border line for selected events");
            writer.WriteString(ColorExtensions.ToHtml(SelectedEventBorder));
            writer.WriteEndElement();
            writer.WriteStartElement("InvitationBorder");
            writer.WriteAttributeString("description", "Color of a border line for for invitations");
            writer.WriteString(ColorExtensions.ToHtml(InvitationBorder));
            writer.WriteEndElement();
            writer.WriteStartElement("RenderEventInvitationsBorders");
            writer.WriteAttributeString("description", "Specifies whether borders for event invitations are rendered or not");
            // bool.ToString() writes "True" or "False" with a capital letter. ParseBooleanFast
            // compares without regard to case, so these values load back unchanged.
            writer.WriteString(RenderEventInvitationsBorders.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("RenderEventBorders");
            writer.WriteAttributeString("description", "Specifies whether borders for events are rendered or not");
            writer.WriteString(RenderEventBorders.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("HeaderTodayCircleFontColor");
            writer.WriteAttributeString("description", "Color of the text inside ellipse around days");
            writer.WriteString(ColorExtensions.ToHtml(HeaderTodayCircleFontColor));
            writer.WriteEndElement();
            writer.WriteStartElement("HeaderTodayCircleColor");
            writer.WriteAttributeString("description", "Color of the ellipse around days");
            writer.WriteString(ColorExtensions.ToHtml(HeaderTodayCircleColor));
            writer.WriteEndElement();
            writer.WriteStartElement("TodayLinkColor");
            writer.WriteAttributeString("description", "Color of the today link");
            writer.WriteString(ColorExtensions.ToHtml(TodayLinkColor));
            writer.WriteEndElement();
            writer.WriteStartElement("MoreEventsLinkColor");
            writer.WriteAttributeString("description", "Color of the more events link inside month calendar event");
            writer.WriteString(ColorExtensions.ToHtml(MoreEventsLinkColor));
            writer.WriteEndElement();
            writer.WriteStartElement("UseTransparencyForUnselectedEvents");
            writer.WriteAttributeString("description", "Specifies whether unselected events in calendar are drawn transparent");
            writer.WriteString(UseTransparencyForUnselectedEvents.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("UseLinearGradientsForEvents");
            writer.WriteAttributeString("description", "Specifies whether events' background is solid or a linear gradient is used");
            writer.WriteString(UseLinearGradientsForEvents.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("AllAttendeesFreebusyBackground");
            writer.WriteAttributeString("description", "Background for the All Attendees header in scheduling");
            writer.WriteString(ColorExtensions.ToHtml(AllAttendeesFreebusyBackground));
            writer.WriteEndElement();
            writer.WriteStartElement("AllAttendeesFreebusyFontColor");
            writer.WriteAttributeString("description", "Color of the All Attendees header text in scheduling");
            writer.WriteString(ColorExtensions.ToHtml(AllAttendeesFreebusyFontColor));
            writer.WriteEndElement();
        }
        
        /// <summary>
        /// Converts a stored flag to bool. It accepts "true" or "false" in any case and "1" or "0",
        /// with surrounding whitespace allowed. For example, " True\n" gives true and "0" gives
        /// false, while "yes", "2" and an empty or all-whitespace value throw FormatException. It
        /// is internal and static, so other code in the assembly can use the same rules.
        /// </summary>
        internal static bool ParseBooleanFast(ReadOnlySpan<char> s)
        {
            // Trimming makes hand-indented values such as "\n  false\n" parse the same as "false".
            s = s.Trim();
            // Ordinal comparison does not depend on the current culture, so the same text parses
            // the same way on every machine.
            if (s.Equals("true".AsSpan(), StringComparison.OrdinalIgnoreCase)) return true;
            if (s.Equals("false".AsSpan(), StringComparison.OrdinalIgnoreCase)) return false;
            // Numeric forms are accepted as well, so files that store flags as 1 or 0 also load.
            // Ignoring case has no effect on these two checks.
            if (s.Equals("1".AsSpan(), StringComparison.OrdinalIgnoreCase)) return true;
            if (s.Equals("0".AsSpan(), StringComparison.OrdinalIgnoreCase)) return false;

            // The message shows the trimmed text, so surrounding whitespace in the file does not
            // appear in it.
            throw new FormatException($"Value \"{s.ToString()}\" is not of type Boolean");
        }
    }
}
