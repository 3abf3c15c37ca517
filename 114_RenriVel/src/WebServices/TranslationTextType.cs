/*
 * Format of translation text: HTML or plain.
 */
namespace RenriVel.WebServices;

public enum TranslationTextType
{
    HTML, Plain
}
