/*
 * Declares a culture getter that takes a default-value string, and a matching setter.
 */
namespace RenriVel.Settings;

public interface ILanguageSettings
{
    string GetCulture(string defaultValue);
    void SetCulture(string value);
}
