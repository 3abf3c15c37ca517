/*
 * Abstract base for signature and template presets: three GUIDs that only subclasses can set.
 */
using System;

namespace RenriVel.BinaryAccountConfiguration.Dto
{
    [Serializable]
    public abstract class SignatureTemplatePreset
    {
        public Guid New { get; protected set; }

        public Guid Reply { get; protected set; }

        public Guid Forward { get; protected set; }

        protected SignatureTemplatePreset()
        {
        }
    }
}
