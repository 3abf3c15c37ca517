/*
 * Feeds attachment bytes to ItemIndexer.ExtractText through Extract, which names a made-up
 * indexing item after the extension, and checks the text that comes out for a PDF built in memory
 * with PdfPig and for a tiny RTF document.
 */
using RenriVel.Storage.AttachmentIndexer;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Xunit;

namespace RenriVel.Tests;

public class AttachmentTextTests
{
    private static string Extract(string extension, byte[] content) =>
        new ItemIndexer().ExtractText(extension, () => new MemoryStream(content),
            IndexingItem.CreateFromString("attachment." + extension + "##account##Mail##1##1####")!)!;

    [Fact]
    public void APdfAttachmentGivesItsWords()
    {
        var builder = new PdfDocumentBuilder();
        var font = builder.AddStandard14Font(Standard14Font.Helvetica);
        builder.AddPage(PageSize.A4).AddText("Quarterly turnover of the glasshouse", 12, new PdfPoint(25, 700), font);

        Assert.Contains("glasshouse", Extract("pdf", builder.Build()));
    }

    [Fact]
    public void AnRtfAttachmentGivesItsTextWithoutMarkup()
    {
        string text = Extract("rtf", System.Text.Encoding.ASCII.GetBytes(@"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0 Budget {\b forecast}\par}"));

        Assert.Contains("forecast", text);
        // rtf1 is a control word of the RTF header, so its absence shows the markup was stripped
        // rather than passed through.
        Assert.DoesNotContain("rtf1", text);
    }
}
