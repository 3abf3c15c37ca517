/*
 * Reads and writes AirSync item data as namespaced XML, and keeps track of which occurrence a
 * calendar recurrence exception refers to. CalendarException stores that identifier in one of two
 * fields chosen by protocol major version, and ExceptionId reads it back, preferring the
 * version-16 field. Contact turns an AirSync ApplicationData element into typed fields and back,
 * choosing each child by namespace and then local name. It hands nested Categories, Children and
 * AirSyncBase Body elements to their own ReadXml and WriteXml. Location does the same for an
 * AirSyncBase Location element and can also build or render a one-line display string. Each
 * ReadXml shown here expects the reader on its own element and leaves it just past that element,
 * so the outer loops can move on to the next sibling.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RenriVel.Protocols.AirSync.ApplicationData
{

    /*
     * This class represents an exception of a recurring event.
     */
    public class CalendarException : CalendarBase
    {
        public byte Deleted;

        // For Exceptions (15.0)
        internal DateTime exceptionStartTime;

        // For Exceptions16.0
        internal DateTime instanceId;

        // This provides easy access to the correct ID, preferring instanceId
        public DateTime ExceptionId => this.instanceId != default ? this.instanceId : this.exceptionStartTime;

        /// <summary>
        /// The wire form of the exception start time (15.0): UTC, as "yyyyMMddTHHmmssZ".
        /// </summary>
        public string XmlExceptionStartTime => this.exceptionStartTime.ToUniversalTime().ToString("yyyyMMddTHHmmss'Z'", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// Stores the identifier in the field that the given protocol version uses and leaves the
        /// other field untouched. Calling it once with 16.0 and once with 14.1 therefore leaves
        /// both fields set, and ExceptionId then returns the 16.0 value because it prefers
        /// instanceId whenever that is not default. XmlExceptionStartTime formats only
        /// exceptionStartTime, so an ID set for 16.0 or later does not show up there.
        /// </summary>
        public void SetExceptionId(DateTime id, Version version)
        {
            // Only Major is compared, so 16.0 and 16.1 both take this branch while 14.1 takes the
            // else branch; a null version throws NullReferenceException here.
            if (version.Major >= 16)
            {
                this.instanceId = id;
            }
            else
            {
                // This is the value XmlExceptionStartTime converts to UTC, so its Kind matters.
                // ToUniversalTime treats Local and Unspecified values as local time and returns
                // Utc values unchanged.
                this.exceptionStartTime = id;
            }
        }
    }

    /// <summary>
    /// Holds the exceptions of a recurring event in a shape that XmlSerializer maps through
    /// attributes rather than through hand-written ReadXml and WriteXml.
    /// </summary>
    public class CalendarExceptions
    {
        /// <summary>
        /// XmlElement on an array tells XmlSerializer to write each item as its own Exception
        /// element in the Calendar: namespace, directly under the parent and with no extra element
        /// wrapped around the array.
        /// </summary>
        [XmlElement(ElementName = "Exception", Namespace = "Calendar:")]
        public CalendarException[] Exceptions;
    }


    /*
     * Represents a contact in the contacts folder. Method ReadXml deserializes the ApplicationData
     * element of a Sync command into a Contact instance. Method WriteXml serializes a contact instance
     * into an ApplicationData element.
     */
    public class Contact : IXmlSerializable
    {
        /// <summary>
        /// WriteXml omits any field left null here. AccountName, CompanyMainPhone, CustomerId,
        /// GovernmentId, IMAddress, IMAddress2, IMAddress3, ManagerName, MMS and NickName travel in
        /// the Contacts2: namespace; every other plain string field travels in Contacts:.
        /// </summary>
        public string AccountName;
        public string Alias;
        /// <summary>
        /// default(DateTime) stands for "not set": WriteXml skips it, and ReadXml assigns it only
        /// when the element is present, always as a UTC value.
        /// </summary>
        public DateTime Anniversary;
        public string AssistantName;
        public string AssistantPhoneNumber;
        /// <summary>
        /// Same absent-as-default rule and UTC parsing as Anniversary.
        /// </summary>
        public DateTime Birthday;
        public string BodyOld; // XML: Contacts:Body
        public Body Body; // XML: AirSyncBase:Body
        public string BusinessAddressCity;
        public string BusinessAddressCountry;
        public string BusinessAddressPostalCode;
        public string BusinessAddressState;
        public string BusinessAddressStreet;
        public string BusinessFaxNumber;
        public string BusinessPhoneNumber;
        public string Business2PhoneNumber;
        public string CarPhoneNumber;
        /// <summary>
        /// null means the contact has no Categories element. A non-null holder is always written,
        /// even when it holds no categories.
        /// </summary>
        public ContactCategories Categories;
        public ContactChildren Children;
        public string CompanyMainPhone;
        public string CompanyName;
        public string CustomerId;
        public string Department;
        public string Email1Address;
        public string Email2Address;
        public string Email3Address;
        public string FileAs;
        public string FirstName;
        public string GovernmentId;
        public string HomeAddressCity;
        public string HomeAddressCountry;
        public string HomeAddressPostalCode;
        public string HomeAddressState;
        public string HomeAddressStreet;
        public string HomeFaxNumber;
        public string HomePhoneNumber;
        public string Home2PhoneNumber;
        public string IMAddress;
        public string IMAddress2;
        public string IMAddress3;
        public string JobTitle;
        public string LastName;
        public string ManagerName;
        public string MiddleName;
        public string MMS;
        public string MobilePhoneNumber;
        public string NickName;
        public string OfficeLocation;
        public string OtherAddressCity;
        public string OtherAddressCountry;
        public string OtherAddressPostalCode;
        public string OtherAddressState;
        public string OtherAddressStreet;
        public string PagerNumber;
        /// <summary>
        /// Kept as the element text exactly as read; no decoding or validation happens in this
        /// class.
        /// </summary>
        public string Picture;
        public string RadioPhoneNumber;
        public string Spouse;
        public string Suffix;
        public string Title;
        public string WebPage;
        /// <summary>
        /// Zero doubles as "not set": WriteXml omits it, so a rank of 0 read from XML is not
        /// written back out.
        /// </summary>
        public int WeightedRank;
        public string YomiCompanyName;
        public string YomiFirstName;
        public string YomiLastName;

        /// <summary>
        /// No schema is offered; all parsing rules live in ReadXml.
        /// </summary>
        public XmlSchema GetSchema() => null;

        /// <summary>
        /// Fills this contact from an ApplicationData element in the AirSync: namespace. Fields
        /// whose elements are absent keep their current values, so reading into a reused instance
        /// mixes old and new data. A repeated element simply overwrites the earlier value. Unknown
        /// names inside the three accepted namespaces are skipped, while a child in any other
        /// namespace stops the read with XmlException.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // MoveToContent skips whitespace, comments and the XML declaration, so IsEmptyElement
            // below is asked of the ApplicationData element itself.
            reader.MoveToContent();
            // Captured before ReadStartElement because that call moves the reader off the element.
            // For a self-closing ApplicationData it consumes the whole element and there is no end
            // tag, so neither the loop nor ReadEndElement may run.
            bool isEmpty = reader.IsEmptyElement;
            // Throws XmlException if the current element is not ApplicationData in the AirSync:
            // namespace.
            reader.ReadStartElement("ApplicationData", "AirSync:");

            if (!isEmpty)
            {
                // IsStartElement moves past whitespace and returns false at the closing tag, which
                // ends the loop. Every branch below must consume exactly one whole child element,
                // by reading its content or by Skip; otherwise the loop would see the same node
                // again and never finish.
                while (reader.IsStartElement())
                {
                    // The namespace picks the property family first, so the same local name can
                    // mean different things. Contacts:Body becomes the plain BodyOld string, while
                    // AirSyncBase:Body becomes the structured Body.
                    switch (reader.NamespaceURI)
                    {
                        case "Contacts:":
                            switch (reader.LocalName)
                            {
                                case "Alias":
                                    // ReadElementContentAsString returns the text and moves past
                                    // the end tag. It throws XmlException if the element holds
                                    // child elements.
                                    this.Alias = reader.ReadElementContentAsString();
                                    break;
                                case "Anniversary":
                                    // The pattern requires a four-digit year, then two-digit
                                    // month, day, hour, minute and second, then exactly three
                                    // fractional digits and a literal trailing Z; any other text
                                    // throws FormatException. Because Z is quoted as a literal,
                                    // AssumeUniversal marks the time as UTC, and AdjustToUniversal
                                    // makes the result's Kind Utc.
                                    this.Anniversary = DateTime.ParseExact(reader.ReadElementContentAsString(),
                                        "yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture,
                                        DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                                    break;
                                case "AssistantName":
                                    this.AssistantName = reader.ReadElementContentAsString();
                                    break;
                                case "AssistantPhoneNumber":
                                    this.AssistantPhoneNumber = reader.ReadElementContentAsString();
                                    break;
                                case "Birthday":
                                    // Same pattern and UTC handling as Anniversary.
                                    this.Birthday = DateTime.ParseExact(reader.ReadElementContentAsString(),
                                        "yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture,
                                        DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                                    break;
                                case "Body":
                                    this.BodyOld = reader.ReadElementContentAsString();
                                    break;
                                case "BusinessAddressCity":
                                    this.BusinessAddressCity = reader.ReadElementContentAsString();
                                    break;
                                case "BusinessAddressCountry":
                                    this.BusinessAddressCountry = reader.ReadElementContentAsString();
                                    break;
                                case "BusinessAddressPostalCode":
                                    this.BusinessAddressPostalCode = reader.ReadElementContentAsString();
                                    break;
                                case "BusinessAddressState":
                                    this.BusinessAddressState = reader.ReadElementContentAsString();
                                    break;
                                case "BusinessAddressStreet":
                                    this.BusinessAddressStreet = reader.ReadElementContentAsString();
                                    break;
                                case "BusinessFaxNumber":
                                    this.BusinessFaxNumber = reader.ReadElementContentAsString();
                                    break;
                                case "BusinessPhoneNumber":
                                    this.BusinessPhoneNumber = reader.ReadElementContentAsString();
                                    break;
                                case "Business2PhoneNumber":
                                    this.Business2PhoneNumber = reader.ReadElementContentAsString();
                                    break;
                                case "CarPhoneNumber":
                                    this.CarPhoneNumber = reader.ReadElementContentAsString();
                                    break;
                                case "Categories":
                                    // Categories and Children are parsed by their own classes,
                                    // which expect the reader on their element and consume it
                                    // through its end tag, keeping this loop in step. A second
                                    // Categories element replaces the first rather than merging
                                    // with it.
                                    this.Categories = new ContactCategories();
                                    this.Categories.ReadXml(reader);
                                    break;
                                case "Children":
                                    this.Children = new ContactChildren();
                                    this.Children.ReadXml(reader);
                                    break;
                                case "CompanyName":
                                    this.CompanyName = reader.ReadElementContentAsString();
                                    break;
                                case "Department":
                                    this.Department = reader.ReadElementContentAsString();
                                    break;
                                case "Email1Address":
                                    this.Email1Address = reader.ReadElementContentAsString();
                                    break;
                                case "Email2Address":
                                    this.Email2Address = reader.ReadElementContentAsString();
                                    break;
                                case "Email3Address":
                                    this.Email3Address = reader.ReadElementContentAsString();
                                    break;
                                case "FileAs":
                                    this.FileAs = reader.ReadElementContentAsString();
                                    break;
                                case "FirstName":
                                    this.FirstName = reader.ReadElementContentAsString();
                                    break;
                                case "HomeAddressCity":
                                    this.HomeAddressCity = reader.ReadElementContentAsString();
                                    break;
                                case "HomeAddressCountry":
                                    this.HomeAddressCountry = reader.ReadElementContentAsString();
                                    break;
                                case "HomeAddressPostalCode":
                                    this.HomeAddressPostalCode = reader.ReadElementContentAsString();
                                    break;
                                case "HomeAddressState":
                                    this.HomeAddressState = reader.ReadElementContentAsString();
                                    break;
                                case "HomeAddressStreet":
                                    this.HomeAddressStreet = reader.ReadElementContentAsString();
                                    break;
                                case "HomeFaxNumber":
                                    this.HomeFaxNumber = reader.ReadElementContentAsString();
                                    break;
                                case "HomePhoneNumber":
                                    this.HomePhoneNumber = reader.ReadElementContentAsString();
                                    break;
                                case "Home2PhoneNumber":
                                    this.Home2PhoneNumber = reader.ReadElementContentAsString();
                                    break;
                                case "JobTitle":
                                    this.JobTitle = reader.ReadElementContentAsString();
                                    break;
                                case "LastName":
                                    this.LastName = reader.ReadElementContentAsString();
                                    break;
                                case "MiddleName":
                                    this.MiddleName = reader.ReadElementContentAsString();
                                    break;
                                case "MobilePhoneNumber":
                                    this.MobilePhoneNumber = reader.ReadElementContentAsString();
                                    break;
                                case "OfficeLocation":
                                    this.OfficeLocation = reader.ReadElementContentAsString();
                                    break;
                                case "OtherAddressCity":
                                    this.OtherAddressCity = reader.ReadElementContentAsString();
                                    break;
                                case "OtherAddressCountry":
                                    this.OtherAddressCountry = reader.ReadElementContentAsString();
                                    break;
                                case "OtherAddressPostalCode":
                                    this.OtherAddressPostalCode = reader.ReadElementContentAsString();
                                    break;
                                case "OtherAddressState":
                                    this.OtherAddressState = reader.ReadElementContentAsString();
                                    break;
                                case "OtherAddressStreet":
                                    this.OtherAddressStreet = reader.ReadElementContentAsString();
                                    break;
                                case "PagerNumber":
                                    this.PagerNumber = reader.ReadElementContentAsString();
                                    break;
                                case "Picture":
                                    this.Picture = reader.ReadElementContentAsString();
                                    break;
                                case "RadioPhoneNumber":
                                    this.RadioPhoneNumber = reader.ReadElementContentAsString();
                                    break;
                                case "Spouse":
                                    this.Spouse = reader.ReadElementContentAsString();
                                    break;
                                case "Suffix":
                                    this.Suffix = reader.ReadElementContentAsString();
                                    break;
                                case "Title":
                                    this.Title = reader.ReadElementContentAsString();
                                    break;
                                case "WebPage":
                                    this.WebPage = reader.ReadElementContentAsString();
                                    break;
                                case "WeightedRank":
                                    // ReadElementContentAsInt throws if the text is not a valid
                                    // integer, which aborts the whole contact read.
                                    this.WeightedRank = reader.ReadElementContentAsInt();
                                    break;
                                case "YomiCompanyName":
                                    this.YomiCompanyName = reader.ReadElementContentAsString();
                                    break;
                                case "YomiFirstName":
                                    this.YomiFirstName = reader.ReadElementContentAsString();
                                    break;
                                case "YomiLastName":
                                    this.YomiLastName = reader.ReadElementContentAsString();
                                    break;
                                // Unrecognized Contacts: elements are skipped whole, including any
                                // children, so unknown properties are dropped rather than
                                // rejected.
                                default:
                                    reader.Skip();
                                    break;
                            }

                            break;
                        // Contacts2: carries the second set of contact properties; unknown names
                        // here are skipped the same way.
                        case "Contacts2:":
                            switch (reader.LocalName)
                            {
                                case "AccountName":
                                    this.AccountName = reader.ReadElementContentAsString();
                                    break;
                                case "CompanyMainPhone":
                                    this.CompanyMainPhone = reader.ReadElementContentAsString();
                                    break;
                                case "CustomerId":
                                    this.CustomerId = reader.ReadElementContentAsString();
                                    break;
                                case "GovernmentId":
                                    this.GovernmentId = reader.ReadElementContentAsString();
                                    break;
                                case "IMAddress":
                                    this.IMAddress = reader.ReadElementContentAsString();
                                    break;
                                case "IMAddress2":
                                    this.IMAddress2 = reader.ReadElementContentAsString();
                                    break;
                                case "IMAddress3":
                                    this.IMAddress3 = reader.ReadElementContentAsString();
                                    break;
                                case "ManagerName":
                                    this.ManagerName = reader.ReadElementContentAsString();
                                    break;
                                case "MMS":
                                    this.MMS = reader.ReadElementContentAsString();
                                    break;
                                case "NickName":
                                    this.NickName = reader.ReadElementContentAsString();
                                    break;
                                default:
                                    reader.Skip();
                                    break;
                            }

                            break;
                        // Only Body is taken from AirSyncBase:. It is handed to Body.ReadXml with
                        // the reader on the Body element, and that call must consume the element
                        // for the loop to advance.
                        case "AirSyncBase:":
                            if (reader.LocalName == "Body")
                            {
                                this.Body = new Body();
                                this.Body.ReadXml(reader);
                            }
                            else
                            {
                                // Other AirSyncBase: elements are skipped whole.
                                reader.Skip();
                            }

                            break;
                        // Any other namespace, including an element with no namespace, is rejected
                        // here instead of skipped, unlike unknown names inside the accepted
                        // namespaces.
                        default:
                            throw new XmlException("Invalid namespace " + reader.NamespaceURI);
                    }
                }

                // Consumes the closing ApplicationData tag so the caller resumes at the next
                // sibling.
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Writes the ApplicationData element itself, not just its contents, and emits only fields
        /// that are set. A null string, a null sub-object, a default DateTime or a zero
        /// WeightedRank produces no element, while an empty string still produces an empty element.
        /// Elements come out in alphabetical order of element name, with Contacts: and Contacts2:
        /// interleaved rather than grouped by namespace.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ApplicationData", "AirSync:");

            if (this.AccountName != null)
            {
                writer.WriteElementString("AccountName", "Contacts2:", this.AccountName);
            }

            if (this.Alias != null)
            {
                writer.WriteElementString("Alias", "Contacts:", this.Alias);
            }

            // The digits are written exactly as stored and the Z is a literal, using the same
            // pattern ReadXml parses. A value read by ReadXml, which is UTC, therefore writes back
            // as the same text.
            if (this.Anniversary != default(DateTime))
            {
                writer.WriteElementString("Anniversary", "Contacts:", this.Anniversary.ToString(
                    "yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture));
            }

            if (this.AssistantName != null)
            {
                writer.WriteElementString("AssistantName", "Contacts:", this.AssistantName);
            }

            if (this.AssistantPhoneNumber != null)
            {
                writer.WriteElementString("AssistantPhoneNumber", "Contacts:", this.AssistantPhoneNumber);
            }

            // Same rule and pattern as Anniversary.
            if (this.Birthday != default(DateTime))
            {
                writer.WriteElementString("Birthday", "Contacts:", this.Birthday.ToString(
                    "yyyy'-'MM'-'ddTHH':'mm':'ss'.'fff'Z'", CultureInfo.InvariantCulture));
            }

            // When both body forms are set, both are written: Contacts:Body as plain text first,
            // then AirSyncBase:Body through Body.WriteXml.
            if (this.BodyOld != null)
            {
                writer.WriteElementString("Body", "Contacts:", this.BodyOld);
            }

            if (this.Body != null)
            {
                this.Body.WriteXml(writer);
            }

            if (this.BusinessAddressCity != null)
            {
                writer.WriteElementString("BusinessAddressCity", "Contacts:", this.BusinessAddressCity);
            }

            if (this.BusinessAddressCountry != null)
            {
                writer.WriteElementString("BusinessAddressCountry", "Contacts:", this.BusinessAddressCountry);
            }

            if (this.BusinessAddressPostalCode != null)
            {
                writer.WriteElementString("BusinessAddressPostalCode", "Contacts:", this.BusinessAddressPostalCode);
            }

            if (this.BusinessAddressState != null)
            {
                writer.WriteElementString("BusinessAddressState", "Contacts:", this.BusinessAddressState);
            }

            if (this.BusinessAddressStreet != null)
            {
                writer.WriteElementString("BusinessAddressStreet", "Contacts:", this.BusinessAddressStreet);
            }

            if (this.BusinessFaxNumber != null)
            {
                writer.WriteElementString("BusinessFaxNumber", "Contacts:", this.BusinessFaxNumber);
            }

            if (this.BusinessPhoneNumber != null)
            {
                writer.WriteElementString("BusinessPhoneNumber", "Contacts:", this.BusinessPhoneNumber);
            }

            if (this.Business2PhoneNumber != null)
            {
                writer.WriteElementString("Business2PhoneNumber", "Contacts:", this.Business2PhoneNumber);
            }

            if (this.CarPhoneNumber != null)
            {
                writer.WriteElementString("CarPhoneNumber", "Contacts:", this.CarPhoneNumber);
            }

            // Categories and Children write their own wrapper elements, so only the holder's
            // presence is checked here and not the contents of its array.
            if (this.Categories != null)
            {
                this.Categories.WriteXml(writer);
            }

            if (this.Children != null)
            {
                this.Children.WriteXml(writer);
            }

            if (this.CompanyMainPhone != null)
            {
                writer.WriteElementString("CompanyMainPhone", "Contacts2:", this.CompanyMainPhone);
            }

            if (this.CompanyName != null)
            {
                writer.WriteElementString("CompanyName", "Contacts:", this.CompanyName);
            }

            if (this.CustomerId != null)
            {
                writer.WriteElementString("CustomerId", "Contacts2:", this.CustomerId);
            }

            if (this.Department != null)
            {
                writer.WriteElementString("Department", "Contacts:", this.Department);
            }

            if (this.Email1Address != null)
            {
                writer.WriteElementString("Email1Address", "Contacts:", this.Email1Address);
            }

            if (this.Email2Address != null)
            {
                writer.WriteElementString("Email2Address", "Contacts:", this.Email2Address);
            }

            if (this.Email3Address != null)
            {
                writer.WriteElementString("Email3Address", "Contacts:", this.Email3Address);
            }

            if (this.FileAs != null)
            {
                writer.WriteElementString("FileAs", "Contacts:", this.FileAs);
            }

            if (this.FirstName != null)
            {
                writer.WriteElementString("FirstName", "Contacts:", this.FirstName);
            }

            if (this.GovernmentId != null)
            {
                writer.WriteElementString("GovernmentId", "Contacts2:", this.GovernmentId);
            }

            if (this.HomeAddressCity != null)
            {
                writer.WriteElementString("HomeAddressCity", "Contacts:", this.HomeAddressCity);
            }

            if (this.HomeAddressCountry != null)
            {
                writer.WriteElementString("HomeAddressCountry", "Contacts:", this.HomeAddressCountry);
            }

            if (this.HomeAddressPostalCode != null)
            {
                writer.WriteElementString("HomeAddressPostalCode", "Contacts:", this.HomeAddressPostalCode);
            }

            if (this.HomeAddressState != null)
            {
                writer.WriteElementString("HomeAddressState", "Contacts:", this.HomeAddressState);
            }

            if (this.HomeAddressStreet != null)
            {
                writer.WriteElementString("HomeAddressStreet", "Contacts:", this.HomeAddressStreet);
            }

            if (this.HomeFaxNumber != null)
            {
                writer.WriteElementString("HomeFaxNumber", "Contacts:", this.HomeFaxNumber);
            }

            if (this.HomePhoneNumber != null)
            {
                writer.WriteElementString("HomePhoneNumber", "Contacts:", this.HomePhoneNumber);
            }

            if (this.Home2PhoneNumber != null)
            {
                writer.WriteElementString("Home2PhoneNumber", "Contacts:", this.Home2PhoneNumber);
            }

            if (this.IMAddress != null)
            {
                writer.WriteElementString("IMAddress", "Contacts2:", this.IMAddress);
            }

            if (this.IMAddress2 != null)
            {
                writer.WriteElementString("IMAddress2", "Contacts2:", this.IMAddress2);
            }

            if (this.IMAddress3 != null)
            {
                writer.WriteElementString("IMAddress3", "Contacts2:", this.IMAddress3);
            }

            if (this.JobTitle != null)
            {
                writer.WriteElementString("JobTitle", "Contacts:", this.JobTitle);
            }

            if (this.LastName != null)
            {
                writer.WriteElementString("LastName", "Contacts:", this.LastName);
            }

            if (this.ManagerName != null)
            {
                writer.WriteElementString("ManagerName", "Contacts2:", this.ManagerName);
            }

            if (this.MiddleName != null)
            {
                writer.WriteElementString("MiddleName", "Contacts:", this.MiddleName);
            }

            if (this.MMS != null)
            {
                writer.WriteElementString("MMS", "Contacts2:", this.MMS);
            }

            if (this.MobilePhoneNumber != null)
            {
                writer.WriteElementString("MobilePhoneNumber", "Contacts:", this.MobilePhoneNumber);
            }

            if (this.NickName != null)
            {
                writer.WriteElementString("NickName", "Contacts2:", this.NickName);
            }

            if (this.OfficeLocation != null)
            {
                writer.WriteElementString("OfficeLocation", "Contacts:", this.OfficeLocation);
            }

            if (this.OtherAddressCity != null)
            {
                writer.WriteElementString("OtherAddressCity", "Contacts:", this.OtherAddressCity);
            }

            if (this.OtherAddressCountry != null)
            {
                writer.WriteElementString("OtherAddressCountry", "Contacts:", this.OtherAddressCountry);
            }

            if (this.OtherAddressPostalCode != null)
            {
                writer.WriteElementString("OtherAddressPostalCode", "Contacts:", this.OtherAddressPostalCode);
            }

            if (this.OtherAddressState != null)
            {
                writer.WriteElementString("OtherAddressState", "Contacts:", this.OtherAddressState);
            }

            if (this.OtherAddressStreet != null)
            {
                writer.WriteElementString("OtherAddressStreet", "Contacts:", this.OtherAddressStreet);
            }

            if (this.PagerNumber != null)
            {
                writer.WriteElementString("PagerNumber", "Contacts:", this.PagerNumber);
            }

            if (this.Picture != null)
            {
                writer.WriteElementString("Picture", "Contacts:", this.Picture);
            }

            if (this.RadioPhoneNumber != null)
            {
                writer.WriteElementString("RadioPhoneNumber", "Contacts:", this.RadioPhoneNumber);
            }

            if (this.Spouse != null)
            {
                writer.WriteElementString("Spouse", "Contacts:", this.Spouse);
            }

            if (this.Suffix != null)
            {
                writer.WriteElementString("Suffix", "Contacts:", this.Suffix);
            }

            if (this.Title != null)
            {
                writer.WriteElementString("Title", "Contacts:", this.Title);
            }

            if (this.WebPage != null)
            {
                writer.WriteElementString("WebPage", "Contacts:", this.WebPage);
            }

            // XmlConvert gives culture-independent digits, for example -3 becomes "-3", which
            // ReadElementContentAsInt reads back.
            if (this.WeightedRank != default)
            {
                writer.WriteElementString("WeightedRank", "Contacts:", XmlConvert.ToString(this.WeightedRank));
            }

            if (this.YomiCompanyName != null)
            {
                writer.WriteElementString("YomiCompanyName", "Contacts:", this.YomiCompanyName);
            }

            if (this.YomiFirstName != null)
            {
                writer.WriteElementString("YomiFirstName", "Contacts:", this.YomiFirstName);
            }

            if (this.YomiLastName != null)
            {
                writer.WriteElementString("YomiLastName", "Contacts:", this.YomiLastName);
            }

            writer.WriteEndElement();
        }
    }

    /*
     * This class represents contact categories.
     */
    public class ContactCategories : IXmlSerializable
    {
        /// <summary>
        /// Stays null until a Categories element with a separate end tag is read; a self-closing
        /// element never assigns it.
        /// </summary>
        public string[] Categories;

        public XmlSchema GetSchema() => null;

        /// <summary>
        /// Expects the reader on a Contacts:Categories element. A self-closing Categories leaves
        /// the array untouched, while an open-and-close pair with nothing inside sets it to an
        /// empty array, because the empty-element check decides whether the list is built at all.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement("Categories", "Contacts:");

            if (!isEmpty)
            {
                List<string> categories = [];
                while (reader.IsStartElement())
                {
                    // Each child must be Category in Contacts:, or ReadElementContentAsString
                    // throws XmlException. The call reads the text and moves past the child's end
                    // tag, so the loop advances. Duplicates and empty strings are kept as given.
                    categories.Add(reader.ReadElementContentAsString("Category", "Contacts:"));
                }

                // The new array replaces any earlier one instead of appending to it.
                this.Categories = categories.ToArray();
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Always writes the Categories element, with one Category per array item in array order. A
        /// null or zero-length array produces an element with no content, which XmlWriter closes in
        /// short form. ReadXml on a fresh instance then leaves Categories null, so an empty array
        /// does not come back as an empty array.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Categories", "Contacts:");

            if (this.Categories != null)
            {
                foreach (string category in this.Categories)
                {
                    writer.WriteElementString("Category", "Contacts:", category);
                }
            }

            writer.WriteEndElement();
        }
    }

    /*
     * Represents a contact's children.
     */
    public class ContactChildren
    {
        /// <summary>
        /// Stays null until a Children element with a separate end tag is read. Contact.WriteXml
        /// writes the Children element whenever this holder object exists.
        /// </summary>
        public string[] Children;

        /// <summary>
        /// Contact calls ReadXml and WriteXml on this class directly; the class itself does not
        /// declare IXmlSerializable.
        /// </summary>
        public XmlSchema GetSchema() => null;

        /// <summary>
        /// Expects a Contacts:Children element. As with categories, a self-closing Children leaves
        /// the array unchanged, and an open-and-close pair with nothing inside gives an empty
        /// array.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement("Children", "Contacts:");

            if (!isEmpty)
            {
                List<string> children = [];
                while (reader.IsStartElement())
                {
                    // Every child must be Child in Contacts:, or XmlException is thrown; order and
                    // duplicates are preserved.
                    children.Add(reader.ReadElementContentAsString("Child", "Contacts:"));
                }

                this.Children = children.ToArray();
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Writes Children with one Child per item in array order; a null or empty array yields an
        /// empty Children element.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Children", "Contacts:");

            if (this.Children != null)
            {
                foreach (string child in this.Children)
                {
                    writer.WriteElementString("Child", "Contacts:", child);
                }
            }

            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Structured location in the AirSyncBase: namespace. Coordinates and accuracies are nullable
    /// so that a missing value stays distinct from 0, and strings use null for missing.
    /// </summary>
    public class Location : IXmlSerializable
    {
        public double? Accuracy;
        public double? Altitude;
        public double? AltitudeAccuracy;
        public string Annotation;
        public string City;
        public string Country;
        public string DisplayName;
        public double? Latitude;
        public string LocationUri;
        public double? Longitude;
        public string PostalCode;
        public string State;
        public string Street;

        public XmlSchema GetSchema() => null;

        /// <summary>
        /// Fills fields from a Location element, and missing children keep their current values.
        /// Children in other namespaces or with unknown names are skipped rather than rejected,
        /// which makes this more lenient than Contact.ReadXml.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            // An empty element has no children and no end tag, so a single Read consumes it and
            // nothing changes. The element's name is not checked on this path, so the caller must
            // already be on a Location element; the non-empty path is checked by ReadStartElement.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            reader.ReadStartElement("Location", "AirSyncBase:");

            while (reader.IsStartElement())
            {
                // Foreign-namespace children are skipped together with their whole subtree.
                if (reader.NamespaceURI != "AirSyncBase:")
                {
                    reader.Skip();
                    continue;
                }

                switch (reader.LocalName)
                {
                    case "Accuracy":
                        // ReadElementContentAsDouble parses the XML double form with a dot as the
                        // decimal separator whatever the current culture, so "47.25" reads as
                        // 47.25 and "47,25" throws.
                        this.Accuracy = reader.ReadElementContentAsDouble();
                        break;
                    case "Altitude":
                        this.Altitude = reader.ReadElementContentAsDouble();
                        break;
                    case "AltitudeAccuracy":
                        this.AltitudeAccuracy = reader.ReadElementContentAsDouble();
                        break;
                    case "Annotation":
                        this.Annotation = reader.ReadElementContentAsString();
                        break;
                    case "City":
                        this.City = reader.ReadElementContentAsString();
                        break;
                    case "Country":
                        this.Country = reader.ReadElementContentAsString();
                        break;
                    case "DisplayName":
                        this.DisplayName = reader.ReadElementContentAsString();
                        break;
                    case "Latitude":
                        this.Latitude = reader.ReadElementContentAsDouble();
                        break;
                    case "LocationUri":
                        this.LocationUri = reader.ReadElementContentAsString();
                        break;
                    case "Longitude":
                        this.Longitude = reader.ReadElementContentAsDouble();
                        break;
                    case "PostalCode":
                        this.PostalCode = reader.ReadElementContentAsString();
                        break;
                    case "State":
                        this.State = reader.ReadElementContentAsString();
                        break;
                    case "Street":
                        this.Street = reader.ReadElementContentAsString();
                        break;
                    // Unknown AirSyncBase: names are skipped as well.
                    default:
                        reader.Skip();
                        break;

                }
            }

            // Consumes the Location end tag so the caller can continue with the next sibling.
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes only set values, in a fixed order: the text fields first (DisplayName,
        /// Annotation, then the address parts), then coordinates and accuracies, then LocationUri.
        /// ReadXml does not depend on this order.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Location", "AirSyncBase:");

            if (this.DisplayName != null)
            {
                writer.WriteElementString("DisplayName", "AirSyncBase:", this.DisplayName);
            }

            if (this.Annotation != null)
            {
                writer.WriteElementString("Annotation", "AirSyncBase:", this.Annotation);
            }

            if (this.Street != null)
            {
                writer.WriteElementString("Street", "AirSyncBase:", this.Street);
            }

            if (this.City != null)
            {
                writer.WriteElementString("City", "AirSyncBase:", this.City);
            }

            if (this.State != null)
            {
                writer.WriteElementString("State", "AirSyncBase:", this.State);
            }

            if (this.Country != null)
            {
                writer.WriteElementString("Country", "AirSyncBase:", this.Country);
            }

            if (this.PostalCode != null)
            {
                writer.WriteElementString("PostalCode", "AirSyncBase:", this.PostalCode);
            }

            if (this.Latitude.HasValue)
            {
                // InvariantCulture keeps a dot as the decimal separator so ReadXml's XML double
                // parsing reads the value back; 47.25 writes as "47.25" under any current culture.
                writer.WriteElementString("Latitude", "AirSyncBase:",
                    this.Latitude.Value.ToString(CultureInfo.InvariantCulture));
            }

            if (this.Longitude.HasValue)
            {
                writer.WriteElementString("Longitude", "AirSyncBase:",
                    this.Longitude.Value.ToString(CultureInfo.InvariantCulture));
            }

            if (this.Accuracy.HasValue)
            {
                writer.WriteElementString("Accuracy", "AirSyncBase:",
                    this.Accuracy.Value.ToString(CultureInfo.InvariantCulture));
            }

            if (this.Altitude.HasValue)
            {
                writer.WriteElementString("Altitude", "AirSyncBase:",
                    this.Altitude.Value.ToString(CultureInfo.InvariantCulture));
            }

            if (this.AltitudeAccuracy.HasValue)
            {
                writer.WriteElementString("AltitudeAccuracy", "AirSyncBase:",
                    this.AltitudeAccuracy.Value.ToString(CultureInfo.InvariantCulture));
            }

            if (this.LocationUri != null)
            {
                writer.WriteElementString("LocationUri", "AirSyncBase:", this.LocationUri);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Returns DisplayName when it has text. Otherwise it joins the non-empty address parts
        /// with ", " in the order Street, City, State, PostalCode, Country. With City "A", State ""
        /// and PostalCode "B" and the rest null, the result is "A, B". With nothing set it returns
        /// an empty string, never null.
        /// </summary>
        public string ToDisplayString()
        {
            if (!string.IsNullOrEmpty(this.DisplayName))
            {
                return this.DisplayName;
            }

            var sb = new System.Text.StringBuilder();
            AppendPart(sb, this.Street);
            AppendPart(sb, this.City);
            AppendPart(sb, this.State);
            AppendPart(sb, this.PostalCode);
            AppendPart(sb, this.Country);
            return sb.ToString();
        }

        /// <summary>
        /// Builds a location holding only DisplayName, so ToDisplayString returns the same text for
        /// any non-empty input. A null or empty input gives back an empty string there, and for
        /// null WriteXml would write an empty Location element.
        /// </summary>
        public static Location FromDisplayString(string displayName) =>
            new Location { DisplayName = displayName };

        /// <summary>
        /// Adds a part only when it has text, putting ", " in front when the builder already holds
        /// something, so the result never has a leading or doubled separator.
        /// </summary>
        private static void AppendPart(System.Text.StringBuilder sb, string part)
        {
            if (string.IsNullOrEmpty(part))
            {
                return;
            }
            if (sb.Length > 0)
            {
                sb.Append(", ");
            }
            sb.Append(part);
        }
    }
}
