/*
 * Loads the naive Bayes language profile from the Resources folder next to the test binaries and
 * checks that TranslateHelper names a German, a French and an English sentence by their two-letter
 * codes.
 */
using IvanAkcheurov.NTextCat.Lib;
using RenriVel.UI;
using Xunit;

namespace RenriVel.Tests;

// Translating a message starts by telling its language from the language profile shipped beside the program.
public class LanguageDetectionTests
{
    /// <summary>
    /// Hands TranslateHelper the profile file from the build output, so the test fails if that file
    /// is not copied beside the binaries.
    /// </summary>
    sealed class ShippedProfile : ITranslateHelperLoader
    {
        public NaiveBayesLanguageIdentifier Load(NaiveBayesLanguageIdentifierFactory factory) =>
            factory.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "lang_detect.dat"));
    }

    [Fact]
    public void TheLanguageOfAMessageIsToldFromTheShippedProfile()
    {
        var helper = new TranslateHelper(new ShippedProfile(), null!);
        Assert.Equal("de", helper.DetectLanguage("Die Datei konnte nicht geöffnet werden, weil der Ordner nicht existiert."));
        Assert.Equal("fr", helper.DetectLanguage("Impossible d'ouvrir le fichier, le dossier n'existe pas."));
        Assert.Equal("en", helper.DetectLanguage("The file could not be opened because the folder does not exist."));
    }
}
