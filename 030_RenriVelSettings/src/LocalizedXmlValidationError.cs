/*
 * Turns a validation error into a user-facing message: known resource keys in Res are looked up in
 * the ImportExport resources and formatted with the error's Args, and anything else falls back to
 * the plain Message.
 */
using System;

namespace RenriVel.Settings
{
    public class LocalizedXmlValidationError : RenriVel.XmlValidationError
    {
        public bool AlwaysTrue
        {
            get { return true; }
        }

        public string TranslatedMessage
        {
            // Each recognised key reads fixed positions of Args (the expecting-content key reads
            // Args[0] through Args[2]), so Args must hold that many entries or the lookup throws.
            get
            {
                // With no resource key there is nothing to match, so the stored Message is used
                // unchanged.
                if (this.Res == null) return this.Message;

                else if (this.Res.Equals("Sch_ElementValueDataType") || this.Res.Equals("Sch_ElementValueDataTypeDetailed"))
                    return string.Format(Resources.ImportExport.SchemaError_ElementValueDataType, this.Args[0]);

                else if (this.Res.Equals("Sch_InvalidElementContentExpecting"))
                    return string.Format(Resources.ImportExport.SchemaError_InvalidElementContentExpecting2,
                        this.Args[0], this.Args[1], this.Args[2]);

                else if (this.Res.Equals("Sch_MissRequiredAttribute"))
                    return string.Format(Resources.ImportExport.SchemaError_MissRequiredAttribute, this.Args[0]);

                else if (this.Res.Equals("Sch_AttributeValueDataType"))
                    return string.Format(Resources.ImportExport.SchemaError_AttributeValueDataType, this.Args[0]);

                else
                {
                    // Unrecognised keys keep the untranslated Message rather than failing.
                    return this.Message;
                }
            }
        }

        public LocalizedXmlValidationError(RenriVel.XmlValidationError error) : base(error) { }
    }
}
