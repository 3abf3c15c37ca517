/*
 * Single-byte WBXML global tokens; each value must match the byte used on the wire.
 */
namespace WbXml
{
	enum WbXmlToken
	{
		SwitchPage = 0,
		EndElement = 1,
		Entity = 2,
		InlineString = 3,
		Literal = 4,
		ExtI0 = 64,
		ExtI1 = 65,
		ExtI2 = 66,
		ProcessingInstruction = 67,
		LiteralC = 68,
		ExtT0 = 128,
		ExtT1 = 129,
		ExtT2 = 130,
		TableString = 131,
		LiteralA = 132,
		Ext0 = 192,
		Ext1 = 193,
		Ext2 = 194,
		Opaque = 195,
		LiteralAC = 196
	}
}
