/*
 * Wraps an existing validation error and exposes its message translated through localized format
 * strings chosen by the error's Res key, with placeholders filled from Args; an absent or
 * unrecognised key falls back to the original Message.
 */
using RenriVel.Resources.Importers;
using RenriVel.Settings;
using System;

namespace RenriVel
{
    public class LocalizedXmlValidationError : XmlValidationError
    {
        public bool AlwaysTrue => true;
        public string TranslatedMessage
        {
            get
            {
                // With no key there is nothing to look up, so the untranslated text is returned.
                if (Res is null)
                    return Message;

                // The plain and detailed data-type keys share one format that uses only the first
                // argument.
                if (Res.Equals("Sch_ElementValueDataType") || Res.Equals("Sch_ElementValueDataTypeDetailed"))
                {
                    return string.Format(Resources.Importers.Settings.SchemaError_ElementValueDataType, Args[0]);
                }

                if (Res.Equals("Sch_InvalidElementContentExpecting")) 
                {
                    // This format fills three placeholders from the first three arguments.
                    return string.Format(Resources.Importers.Settings.SchemaError_InvalidElementContentExpecting2, Args[0], Args[1], Args[2]);
                }

                if (Res.Equals("Sch_MissRequiredAttribute")) 
                {
                    return string.Format(Resources.Importers.Settings.SchemaError_MissRequiredAttribute, Args[0]);
                }

                if (Res.Equals("Sch_AttributeValueDataType"))
                {
                    return string.Format(Resources.Importers.Settings.SchemaError_AttributeValueDataType, Args[0]);
                }

                // Any other key keeps the original text.
                return Message;
            }
        }

        /// <summary>
        /// Takes an existing error and passes it to the base constructor.
        /// </summary>
        public LocalizedXmlValidationError(XmlValidationError error) 
            : base(error)
        {

        }
    }
}
