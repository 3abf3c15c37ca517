using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;

namespace RenriVel.Import.GalleFen
{
    /// <summary>
    /// Where the GalleFen import puts what is not mail or contacts: signatures (linked to the
    /// account of their address), quick texts and templates.
    /// </summary>
    public interface IGalleFenImportContext
    {
        void ImportSignature(Snippet signature, string emailAddress);

        void ImportQuickText(Snippet quickText);

        void ImportTemplate(Template template);
    }
}
