/*
 * Reports the current thread's UI culture as the current culture, read afresh on each access and
 * shared through one static instance.
 */
using System.Globalization;

namespace RenriVel.Utils;

internal class CurrentCultureSource : ICurrentCultureSource
{
    public static CurrentCultureSource Instance { get; } = new CurrentCultureSource();

    public CultureInfo CurrentCulture => CultureInfo.CurrentUICulture;

    public CurrentCultureSource()
    {
    }
}
