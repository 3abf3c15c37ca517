/*
 * Loads the language identifier through the given factory from lang_detect.dat in the program's
 * resource folder.
 */
using System.IO;
using IvanAkcheurov.NTextCat.Lib;

namespace RenriVel.UI
{
    public class TranslateHelperLoader : ITranslateHelperLoader
	{
        public NaiveBayesLanguageIdentifier Load(NaiveBayesLanguageIdentifierFactory factory)
		{
            var translateHelperDataPath = Path.Combine(Program.ResourcePath, "lang_detect.dat");
            return factory.Load(translateHelperDataPath);
        }
    }
}
