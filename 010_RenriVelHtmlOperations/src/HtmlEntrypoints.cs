/*
 * Shared public types for the HTML operations code: font-size steps, a pixel or point unit choice,
 * fragment kinds with fixed numeric values, and a rewrite handler contract over an XML reader and
 * writer.
 */
using RenriVel.HtmlConversion;
using RenriVel.Utils.Text;
using System.Xml;

namespace RenriVel.HtmlOperations
{
    public enum HtmlFontSize
    {
        Default,
        xxSmall,
        xSmall,
        Small,
        Medium,
        Large,
        xLarge,
        xxLarge,
    }

    public enum GraphicsUnit
    {
        Pixel = 0,
        Point = 1,
    }

    public enum HtmlFragmentType
    {
        DocumentBegin = 0,
        Unknown = 1,
        BodyStart = 2,
        BodyEnd = 3,
        Style = 4,
        StyleEnd = 5,
        HeadStart = 6,
        HeadEnd = 7,
        Element = 8,
        EndElement = 9,
        HtmlStart = 10,
        HtmlEnd = 11
    }

    public interface IHtmlRewriterHandler
    {
        bool Rewrite(XmlReader reader, XmlWriter writer);
    }
}
