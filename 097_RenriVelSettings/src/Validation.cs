/*
 * Checks a settings document against the server-settings schema set and reports every problem as
 * an XmlValidationError instead of throwing; the document is first rewritten as indented text, so
 * rows and columns refer to that text.
 */
using RenriVel.Settings.Schema;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace RenriVel.Settings
{
    public static class Validation
    {
        private static StreamingContext context = new StreamingContext(StreamingContextStates.All);

        public static bool IsValid(XmlDocument settingsXml, out XmlValidationError[] errors)
        {
            var validationErrors = new List<XmlValidationError>();

            try 
            {
                string formattedSettingsXml = RenriVel.Settings.XmlFormatter.FormatXML(settingsXml);

                using XmlTextReader text = new XmlTextReader(new System.IO.StringReader(formattedSettingsXml));
                XmlReaderSettings xmlSchema = new XmlReaderSettings();
                xmlSchema.Schemas.XmlResolver = null;
                xmlSchema.ValidationType = ValidationType.Schema;
                xmlSchema.Schemas.Add(Schema.ServerSettings.SchemaSet);
                // Schema violations are collected here rather than thrown, so reading goes on and
                // all of them are reported.
                xmlSchema.ValidationEventHandler += (sender, args) =>
                {
                    validationErrors.Add(new XmlValidationError(args.Exception));
                };

                XmlReader reader = XmlReader.Create(text, xmlSchema);
                // Validation happens only as the reader advances, so the whole document must be
                // read.
                while (reader.Read()) { }
            }
            catch (Exception e) 
            {
                // A failure outside schema checking, such as malformed XML, becomes one extra
                // error at 0:0 after any errors already collected.
                validationErrors.Add(new XmlValidationError(0, 0, e.Message));
            }

            errors = validationErrors.ToArray();

            return errors.Length == 0;
        }
    }
}
