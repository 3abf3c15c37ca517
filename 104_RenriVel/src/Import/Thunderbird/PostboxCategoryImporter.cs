/*
 * Reads a JSON object and deserializes each property value into a Category. Each one is added to
 * Program.CategoryManager as a mail category, using its parsed color or, failing that, a
 * pseudo-random color derived from its tag.
 */
using RenriVel.Categories;
using RenriVel.Storage.Application;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using RenriVel.Protocols;
using Category = RenriVel.Importers.Thunderbird.PostboxObjects.Category;

namespace RenriVel.Import.Thunderbird
{
    internal class PostboxCategoryImporter : Importer
    {
        private string fileName;

        public PostboxCategoryImporter(string fileName)
        {
            this.fileName = fileName;
        }

        public override void Import(CancellationToken cancellationToken, IImportTarget importTarget, IImportProgress progress)
        {
            using var reader = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

            // A root that is not a JSON object imports nothing.
            var jsonObject = JsonNode.Parse(reader) as JsonObject;
            if (jsonObject == null)
                return;

            foreach (var kvp in jsonObject)
            {
                var category = JsonSerializer.Deserialize<Category>(kvp.Value, PostboxJsonSourceGenerationContext.Default.Category);

                if (category == null)
                    continue;

                if (!ColorConvert.TryParseColor(category.color, out int outlookColorARGB))
                    outlookColorARGB = CategoryManager.GetPseudoRandomColor(category.tag);

                // Any exception from AddCategory is discarded, so the remaining entries are still
                // imported.
                try
                {
                    Program.CategoryManager.AddCategory(category.tag, outlookColorARGB, 0, ItemType.Mail, 0, false, false);
                }
                catch { }
            }
        }
    }
}
