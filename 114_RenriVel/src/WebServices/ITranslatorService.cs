/*
 * Contract for a text translation service that translates one string or a batch between two
 * language codes and lists available languages as a dictionary of translation entries. Text
 * defaults to HTML unless the caller picks another TranslationTextType.
 */
using RenriVel.WebServices.Microsoft.CognitiveServices.Translator.Contract;

namespace RenriVel.WebServices;

public interface ITranslatorService
{
	Task<IReadOnlyList<string>> TranslateAsync(string fromLanguage, string toLanguage,
		IEnumerable<string> textToTranslate, TranslationTextType textType = TranslationTextType.HTML, CancellationToken cancellationToken = default);

	/// <summary>
	/// The single-text overload may yield null instead of a string.
	/// </summary>
	Task<string?> TranslateAsync(string fromLanguage, string toLanguage,
		string textToTranslate, TranslationTextType textType = TranslationTextType.HTML, CancellationToken cancellationToken = default);

	/// <summary>
	/// The locale argument is passed per call.
	/// </summary>
	Task<Dictionary<string, LanguageTranslation>> GetLanguagesAsync(string locale, CancellationToken cancellationToken = default);
}
