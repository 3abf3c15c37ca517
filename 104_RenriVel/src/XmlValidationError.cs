/*
 * Holds one XML schema validation error and maps known resource ids to localized messages, falling
 * back to the raw Message.
 */
using System;

namespace RenriVel {
    public class XmlValidationError {
        public bool AlwaysTrue {
            get { return true; }
        }
        public string Res { get; set; }
        public string[] Args { get; set; }
        public int Line { get; set; }
        public int Row { get; set; }
        public string Message { get; set; }

        public XmlValidationError() { }
        /// <summary>
        /// Copies each property in turn. The Args array reference is shared, not cloned.
        /// </summary>
        public XmlValidationError(XmlValidationError error) {
            Res = error.Res; Args = error.Args; Line = error.Line; Row = error.Row; Message = error.Message;
        }

        public string TranslatedMessage {
            get {
                // When there is no resource id, or the id is not listed below, Message is returned
                // as is.
                if (Res == null) return Message;
                // The formatted cases read Args[0], so Args must hold at least one element. For
                // example, Res "Sch_MissRequiredAttribute" with Args {"id"} puts "id" into the
                // localized format string.
                if (Res.Equals("Sch_ElementValueDataType") || Res.Equals("Sch_ElementValueDataTypeDetailed"))
                    return String.Format(RenriVel.Resources.Importers.Settings.SchemaError_ElementValueDataType, Args[0]);
                if (Res.Equals("Sch_InvalidElementContentExpecting"))
                    return RenriVel.Resources.Importers.Settings.SchemaError_InvalidElementContentExpecting;
                if (Res.Equals("Sch_MissRequiredAttribute"))
                    return String.Format(RenriVel.Resources.Importers.Settings.SchemaError_MissRequiredAttribute, Args[0]);
                if (Res.Equals("Sch_AttributeValueDataType"))
                    return String.Format(RenriVel.Resources.Importers.Settings.SchemaError_AttributeValueDataType, Args[0]);
                return Message;
            }
        }
    }
}
