using RenriVel.WebServices.Microsoft.CognitiveServices.Translator.Contract;

namespace RenriVel.WebServices;

public interface ITranslatorService
{
	Task<IReadOnlyList<string>> TranslateAsync(string fromLanguage, string toLanguage,
		IEnumerable<string> textToTranslate, TranslationTextType textType = TranslationTextType.HTML, CancellationToken cancellationToken = default);

	/// <summary>
	/// Default interface method: sends a one-item batch and returns its first result, or null when
	/// the batch result is null or empty.
	/// </summary>
	async Task<string?> TranslateAsync(string fromLanguage, string toLanguage,
		string textToTranslate, TranslationTextType textType = TranslationTextType.HTML, CancellationToken cancellationToken = default)
	{
		// ConfigureAwait(false) lets the continuation run without returning to the caller's
		// synchronization context.
		var result = await TranslateAsync(fromLanguage, toLanguage, [textToTranslate], textType, cancellationToken).ConfigureAwait(false);

		return result?.FirstOrDefault();
	}

	Task<Dictionary<string, LanguageTranslation>> GetLanguagesAsync(string locale, CancellationToken cancellationToken = default);
}
