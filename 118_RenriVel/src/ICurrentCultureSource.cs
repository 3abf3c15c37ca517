/*
 * Supplies the culture currently in use for culture-dependent work.
 */
using System.Globalization;

namespace RenriVel;

public interface ICurrentCultureSource
{
    CultureInfo CurrentCulture { get; }
}
