using System;

namespace RenriVel.Weather;

/// <summary>
/// Temperature conversions between the forecast's unit and the user's, to one decimal place.
/// </summary>
public static class Common
{
    public static double ConvertToCelsius(double fahrenheit) => Math.Round((fahrenheit - 32) * 5 / 9, 1);

    public static double ConvertToFahrenheit(double celsius) => Math.Round(celsius * 9 / 5 + 32, 1);
}
