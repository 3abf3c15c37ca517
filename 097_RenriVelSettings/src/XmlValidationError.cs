/*
 * Holds one validation problem as row, column and message. For schema exceptions it replaces the
 * framework message with a localized application message when it can identify the kind of error.
 * It reads the exception's non-public resource key and arguments, and the framework's resource
 * lookup, through reflection held in static fields; if any of these cannot be found, the framework
 * message is kept. Resolved resource strings are cached per UI culture.
 */
using RenriVel.Resources;
using System;
using System.Globalization;
using System.Reflection;
using System.Xml.Schema;

namespace RenriVel.Settings
{
    public class XmlValidationError
    {
        public int Row { get; }

        public int Col { get; }

        public string Message { get; }

        /// <summary>
        /// For example, row 3, column 14 and message "x" give "3:14 - x".
        /// </summary>
        public string MessageWithCoords => $"{Row}:{Col} - {Message}";

        /// <summary>
        /// Used with the defaults for errors that have no position, which then show as 0:0.
        /// </summary>
        public XmlValidationError(int row = 0, int col = 0, string message = "")
        {
            Row = row;
            Col = col;
            Message = message;
        }

        public XmlValidationError(XmlSchemaException ex)
        {
            Row = ex.LineNumber;
            Col = ex.LinePosition;
            Message = ex.Message;

            if (getResProperty != null && argsProperty != null && getResourceString != null)
            {
                string res = (string)getResProperty.GetValue(ex);
                string[] args = (string[])argsProperty.GetValue(ex);

                if (res != null)
                {
                    RefreshResourceStrings();

                    // The key is compared both with the text resolved for the current culture and
                    // with the resource name itself, so either form selects the same localized
                    // message.
                    if (res.Equals(Sch_ElementValueDataType) || res.Equals("Sch_ElementValueDataType")
                     || res.Equals(Sch_ElementValueDataTypeDetailed) || res.Equals("Sch_ElementValueDataTypeDetailed"))
                    {
                        Message = string.Format(ImportExport.SchemaError_ElementValueDataType, args[0]);
                        // Returning here after the first match keeps the later checks from
                        // overwriting the message.
                        return;
                    }

                    if (res.Equals(Sch_InvalidElementContentExpecting) || res.Equals("Sch_InvalidElementContentExpecting"))
                    {
                        Message = string.Format(ImportExport.SchemaError_InvalidElementContentExpecting2, args[0], args[1], args[2]);
                        return;
                    }

                    if (res.Equals(Sch_MissRequiredAttribute) || res.Equals("Sch_MissRequiredAttribute"))
                    {
                        Message = string.Format(ImportExport.SchemaError_MissRequiredAttribute, args[0]);
                        return;
                    }

                    if (res.Equals(Sch_AttributeValueDataType) || res.Equals("Sch_AttributeValueDataType")
                     || res.Equals(Sch_AttributeValueDataTypeDetailed) || res.Equals("Sch_AttributeValueDataTypeDetailed"))
                    {
                        Message = string.Format(ImportExport.SchemaError_AttributeValueDataType, args[0]);
                        return;
                    }
                }
            }
        }

        public override string ToString()
        {
            return "XmlValidationError: " + MessageWithCoords;
        }

        private static readonly PropertyInfo getResProperty = typeof(XmlSchemaException).GetProperty("GetRes", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly PropertyInfo argsProperty = typeof(XmlSchemaException).GetProperty("Args", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Turns the framework's internal resource lookup into a delegate; if the type or method is
        /// absent, the field stays null and localization is skipped.
        /// </summary>
        private static readonly Func<string, string> getResourceString = (Func<string, string>)Type.GetType("System.SR, System.Private.Xml")
            ?.GetMethod("GetResourceString", BindingFlags.NonPublic | BindingFlags.Static)?.CreateDelegate(typeof(Func<string, string>));

        private static CultureInfo cachedCulture;
        private static string Sch_ElementValueDataType;
        private static string Sch_ElementValueDataTypeDetailed;
        private static string Sch_InvalidElementContentExpecting;
        private static string Sch_MissRequiredAttribute;
        private static string Sch_AttributeValueDataType;
        private static string Sch_AttributeValueDataTypeDetailed;

        /// <summary>
        /// Reloads the six resource strings only when the current UI culture differs from the one
        /// last cached; the first call always loads them because the cached culture starts null.
        /// </summary>
        private static void RefreshResourceStrings()
        {
            if (getResourceString != null && cachedCulture != CultureInfo.CurrentUICulture)
            {
                Sch_ElementValueDataType = getResourceString(nameof(Sch_ElementValueDataType));
                Sch_ElementValueDataTypeDetailed = getResourceString(nameof(Sch_ElementValueDataTypeDetailed));
                Sch_InvalidElementContentExpecting = getResourceString(nameof(Sch_InvalidElementContentExpecting));
                Sch_MissRequiredAttribute = getResourceString(nameof(Sch_MissRequiredAttribute));
                Sch_AttributeValueDataType = getResourceString(nameof(Sch_AttributeValueDataType));
                Sch_AttributeValueDataTypeDetailed = getResourceString(nameof(Sch_AttributeValueDataTypeDetailed));
                cachedCulture = CultureInfo.CurrentUICulture;
            }
        }
    }
}
