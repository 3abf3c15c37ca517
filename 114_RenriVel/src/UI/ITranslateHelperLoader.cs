using IvanAkcheurov.NTextCat.Lib;

namespace RenriVel.UI;

/// <summary>
/// Loads the language identifier from the language profile each platform ships.
/// </summary>
public interface ITranslateHelperLoader
{
    NaiveBayesLanguageIdentifier Load(NaiveBayesLanguageIdentifierFactory factory);
}
