using System.Xml;
using bedrock.util;
using jabber;
using jabber.protocol.client;
using jabber.protocol.iq;

namespace RenriVel.Protocols.Jabber
{
	/// <summary>
	/// Summary description for VCard-temp.
	/// The vCard protocol in the Jabber space only allows you to
	/// edit your own vCard.  If you want to see other peoples vCards
	/// you need to use vCard-temp.
	/// </summary>
	[SVN("$Id: VCard.cs 639 2008-03-13 01:02:53Z devuser $")]
	public class VCardIQ: TypedIQ<VCard> {
		//needed for serialization

		public VCardIQ(XmlDocument doc) : base(doc) {}
		
		//end needed for serialization

		public VCard VCard {
			// Exposes the IQ's typed child element, held by the base class as Instruction, under
			// the vCard name.
			get {return Instruction;}
		}
	}
}
