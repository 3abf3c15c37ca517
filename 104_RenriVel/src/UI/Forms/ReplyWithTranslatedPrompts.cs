using System.Globalization;
using RenriVel.Protocols.AI;

namespace RenriVel.UI.Forms;

/// <summary>
/// The gray prompt text a new mail starts with when the writing assistant is on. The part in
/// square brackets is what the composer selects, so that typing replaces it.
/// </summary>
internal static class ReplyWithTranslatedPrompts
{
    /// <summary>
    /// The prompt for <paramref name="culture"/> (English where no translation is held); with a
    /// personalization the prompt says that the assistant writes in the user's style.
    /// </summary>
    public static string GetEmptyReplyPrompt(CultureInfo culture, AIPersonalization? personalization)
    {
        bool personalized = personalization != null && !personalization.IsEmpty;
        switch (culture.TwoLetterISOLanguageName)
        {
            case "de":
                return personalized
                    ? "[Beschreiben Sie, was Sie schreiben möchten; der Assistent schreibt in Ihrem Stil]"
                    : "[Beschreiben Sie, was Sie schreiben möchten]";
            case "fr":
                return personalized
                    ? "[Décrivez ce que vous voulez écrire ; l'assistant écrit dans votre style]"
                    : "[Décrivez ce que vous voulez écrire]";
            case "es":
                return personalized
                    ? "[Describa lo que quiere escribir; el asistente escribe con su estilo]"
                    : "[Describa lo que quiere escribir]";
            default:
                return personalized
                    ? "[Describe what you want to write; the assistant writes in your style]"
                    : "[Describe what you want to write]";
        }
    }
}
