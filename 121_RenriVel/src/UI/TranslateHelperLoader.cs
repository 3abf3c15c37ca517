/*
 * Builds a naive Bayes language identifier by handing the factory a stream over the
 * language-detection data embedded in this assembly.
 */
using System.IO;
using IvanAkcheurov.NTextCat.Lib;

namespace RenriVel.UI;

public class TranslateHelperLoader : ITranslateHelperLoader
{
    public NaiveBayesLanguageIdentifier Load(NaiveBayesLanguageIdentifierFactory factory)
    {
        Stream resource = typeof(TranslateHelperLoader).Assembly.GetManifestResourceStream("RenriVel.Mobile.Resources.lang_detect.dat");
        return factory.Load(resource, true, null);
    }
}
