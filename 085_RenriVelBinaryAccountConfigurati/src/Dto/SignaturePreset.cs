/*
 * Signature GUIDs for new mails, replies and forwards, built directly or from an NRBF ClassRecord.
 */
using System;
using System.Formats.Nrbf;

namespace RenriVel.BinaryAccountConfiguration.Dto
{
    [Serializable]
    public class SignaturePreset : SignatureTemplatePreset
    {
        public SignaturePreset(Guid newMail, Guid reply, Guid forward)
        {
            New = newMail;
            Reply = reply;
            Forward = forward;
        }

        /// <summary>
        /// The member names carry the SignatureTemplatePreset prefix because the properties are
        /// declared on that base class.
        /// </summary>
        internal SignaturePreset(ClassRecord record) : this(
            record.GetGuid("SignatureTemplatePreset+<New>k__BackingField"),
            record.GetGuid("SignatureTemplatePreset+<Reply>k__BackingField"),
            record.GetGuid("SignatureTemplatePreset+<Forward>k__BackingField"))
        { }
    }
}
