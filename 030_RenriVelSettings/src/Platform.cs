/*
 * Identifies four platforms with fixed int values, Windows being 0.
 */
namespace RenriVel.Settings;

public enum Platform : int
{
    Windows = 0,
    Mac = 1,
    Android = 2,
    iOS = 3
}
