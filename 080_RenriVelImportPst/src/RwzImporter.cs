/*
 * Reads a rules file from disk and imports its rules into the mail filters, going through the same
 * RulesParser and RuleImporter path PstImporter uses for rule messages stored in a PST. The import
 * target is not used; only the parsed rules reach the filter manager.
 */
using RenriVel.Filters;
using RenriVel.Import.Pst.Rule;
using System;
using System.IO;
using System.Threading;

namespace RenriVel.Import.Pst
{
    public class RwzImporter : Importer
    {
        private readonly string file;
        private readonly MailFilterManager mailFilterManager;
        private readonly Func<string, string, string> getFolderPath;

        public RwzImporter(string file, MailFilterManager mailFilterManager, Func<string, string, string> getFolderPath)
        {
            this.file = file; ;
            this.mailFilterManager = mailFilterManager;
            this.getFolderPath = getFolderPath;
        }

        public override void Import(CancellationToken cancellationToken, IImportTarget importTarget, IImportProgress progress)
        {
            // The file is opened read-only, and both the stream and the reader are disposed after
            // parsing, even if parsing throws or is cancelled.
            using (var fileStream = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                using (var reader = new BinaryReader(fileStream))
                {
                    var parser = new RulesParser();
                    var rulesHeader = parser.Parse(reader, cancellationToken, progress);

                    var importer = new RuleImporter(mailFilterManager, getFolderPath);
                    importer.ImportRules(rulesHeader);
                }
            }
        }
    }
}
