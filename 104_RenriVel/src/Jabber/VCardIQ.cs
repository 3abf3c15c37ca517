using jabber.protocol.client;
using jabber.protocol.iq;
using System.Xml;

namespace RenriVel.Jabber
{
    /// <summary>
    /// Typed IQ whose payload is a VCard element.
    /// </summary>
    [bedrock.util.SVN("$Id: VCard.cs 639 2008-03-13 01:02:53Z devuser $")]
    public class VCardIQ : TypedIQ<VCard>
    {
        /// <summary>
        /// Constructor. Initializes an empty IQ element for either sending or receiving.
        /// </summary>
        /// <param name="doc">XmlDocument context this element is for.</param>
        public VCardIQ(XmlDocument doc) : base(doc)
        {
        }

        /// <summary>
        /// Same element as Instruction, exposed under the payload's own name.
        /// </summary>
        public VCard VCard
        {
            get { return Instruction; }
        }
    }
}
