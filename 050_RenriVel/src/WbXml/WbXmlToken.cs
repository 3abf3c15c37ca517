/*
 * Names the single-byte global token codes of WBXML, so raw stream bytes can be compared with
 * named values.
 */
namespace WbXml
{
    enum WbXmlToken
    {
		SwitchPage = 0x00,
		EndElement = 0x01,
		Entity = 0x02,
		InlineString = 0x03,
		Literal = 0x04,
		ExtI0 = 0x40,
		ExtI1 = 0x41,
		ExtI2 = 0x42,
		ProcessingInstruction = 0x43,
		LiteralC = 0x44,
		ExtT0 = 0x80,
		ExtT1 = 0x81,
		ExtT2 = 0x82,
		TableString = 0x83,
		LiteralA = 0x84,
		Ext0 = 0xC0,
		Ext1 = 0xC1,
		Ext2 = 0xC2,
		Opaque = 0xC3,
		LiteralAC = 0xC4,
	}
}
