/*
 * Supplies weather icon sets as lazily built, shared image lists, one for each of eleven
 * conditions: clouds, more clouds, fog, moon, moon with clouds, moon with fog, rain, snow, storm,
 * sun, and sun with clouds. Each public static property checks its private backing field. On the
 * first read it creates an ImageList and registers seven sizes from 16 to 128 pixels, each as a
 * delegate that reads the matching resource on Weather. Later reads return that same instance, so
 * every caller shares one list per condition, and nothing in this class clears the fields.
 */
using ImageList = RenriVel.Common.UI.ImageList;
using ImageListSize = RenriVel.Common.UI.ImageList.ImageListSize;

namespace RenriVel.Resources.Weather;

/// <summary>
/// All eleven properties follow one pattern. Adding a condition takes a new nullable field plus a
/// getter that registers all seven sizes, so the new set matches the others.
/// </summary>
public static class WeatherImageResources
{
    /// <summary>
    /// Null until Clouds is first read; after that it holds the built list, and this class never
    /// replaces it.
    /// </summary>
    private static ImageList.ImageList? clouds;
    public static ImageList.ImageList Clouds
    {
        get
        {
            // Only the first read enters this block; once the field is set, the existing list is
            // returned as it stands.
            if (clouds == null)
            {
                // The field is assigned before any image is added. If an AddImage call throws, the
                // partly filled list stays in the field, and later reads return it without
                // repeating the additions.
                clouds = new ImageList.ImageList();
                // Each image is passed as a lambda, so the Weather resource property is read only
                // when the delegate is invoked, not while the list is set up here. Each size key
                // is paired with the resource whose suffix gives the same width, for example
                // clouds_16 with Size16x16.
                clouds.AddImage(() => Weather.clouds_16, ImageListSize.Size16x16);
                clouds.AddImage(() => Weather.clouds_20, ImageListSize.Size20x20);
                clouds.AddImage(() => Weather.clouds_24, ImageListSize.Size24x24);
                clouds.AddImage(() => Weather.clouds_32, ImageListSize.Size32x32);
                clouds.AddImage(() => Weather.clouds_48, ImageListSize.Size48x48);
                clouds.AddImage(() => Weather.clouds_64, ImageListSize.Size64x64);
                // This is the last of seven sizes (16, 20, 24, 32, 48, 64 and 128); every other
                // list in this class registers the same seven.
                clouds.AddImage(() => Weather.clouds_128, ImageListSize.Size128x128);
            }

            // Every read after the first returns this same object, so any change a caller makes to
            // it is seen by all other callers.
            return clouds;
        }
    }

    /// <summary>
    /// Backing field for CloudsMore, filled the same way as clouds but from the clouds_more
    /// resources.
    /// </summary>
    private static ImageList.ImageList? cloudsMore;
    public static ImageList.ImageList CloudsMore
    {
        get
        {
            if (cloudsMore == null)
            {
                cloudsMore = new ImageList.ImageList();
                cloudsMore.AddImage(() => Weather.clouds_more_16, ImageListSize.Size16x16);
                cloudsMore.AddImage(() => Weather.clouds_more_20, ImageListSize.Size20x20);
                cloudsMore.AddImage(() => Weather.clouds_more_24, ImageListSize.Size24x24);
                cloudsMore.AddImage(() => Weather.clouds_more_32, ImageListSize.Size32x32);
                cloudsMore.AddImage(() => Weather.clouds_more_48, ImageListSize.Size48x48);
                cloudsMore.AddImage(() => Weather.clouds_more_64, ImageListSize.Size64x64);
                cloudsMore.AddImage(() => Weather.clouds_more_128, ImageListSize.Size128x128);
            }

            return cloudsMore;
        }
    }

    /// <summary>
    /// Fog follows the same build-once pattern, drawing on the fog resources.
    /// </summary>
    private static ImageList.ImageList? fog;
    public static ImageList.ImageList Fog
    {
        get
        {
            if (fog == null)
            {
                fog = new ImageList.ImageList();
                fog.AddImage(() => Weather.fog_16, ImageListSize.Size16x16);
                fog.AddImage(() => Weather.fog_20, ImageListSize.Size20x20);
                fog.AddImage(() => Weather.fog_24, ImageListSize.Size24x24);
                fog.AddImage(() => Weather.fog_32, ImageListSize.Size32x32);
                fog.AddImage(() => Weather.fog_48, ImageListSize.Size48x48);
                fog.AddImage(() => Weather.fog_64, ImageListSize.Size64x64);
                fog.AddImage(() => Weather.fog_128, ImageListSize.Size128x128);
            }

            return fog;
        }
    }

    /// <summary>
    /// Moon and the two moon lists after it each read their own resources, not combinations of the
    /// moon, clouds and fog lists.
    /// </summary>
    private static ImageList.ImageList? moon;
    public static ImageList.ImageList Moon
    {
        get
        {
            if (moon == null)
            {
                moon = new ImageList.ImageList();
                moon.AddImage(() => Weather.moon_16, ImageListSize.Size16x16);
                moon.AddImage(() => Weather.moon_20, ImageListSize.Size20x20);
                moon.AddImage(() => Weather.moon_24, ImageListSize.Size24x24);
                moon.AddImage(() => Weather.moon_32, ImageListSize.Size32x32);
                moon.AddImage(() => Weather.moon_48, ImageListSize.Size48x48);
                moon.AddImage(() => Weather.moon_64, ImageListSize.Size64x64);
                moon.AddImage(() => Weather.moon_128, ImageListSize.Size128x128);
            }

            return moon;
        }
    }

    /// <summary>
    /// MoonClouds uses the separate moon_clouds images at each of the seven sizes.
    /// </summary>
    private static ImageList.ImageList? moonClouds;
    public static ImageList.ImageList MoonClouds
    {
        get
        {
            if (moonClouds == null)
            {
                moonClouds = new ImageList.ImageList();
                moonClouds.AddImage(() => Weather.moon_clouds_16, ImageListSize.Size16x16);
                moonClouds.AddImage(() => Weather.moon_clouds_20, ImageListSize.Size20x20);
                moonClouds.AddImage(() => Weather.moon_clouds_24, ImageListSize.Size24x24);
                moonClouds.AddImage(() => Weather.moon_clouds_32, ImageListSize.Size32x32);
                moonClouds.AddImage(() => Weather.moon_clouds_48, ImageListSize.Size48x48);
                moonClouds.AddImage(() => Weather.moon_clouds_64, ImageListSize.Size64x64);
                moonClouds.AddImage(() => Weather.moon_clouds_128, ImageListSize.Size128x128);
            }

            return moonClouds;
        }
    }

    /// <summary>
    /// MoonFog uses the moon_fog images; it is the only fog variant besides Fog itself.
    /// </summary>
    private static ImageList.ImageList? moonFog;
    public static ImageList.ImageList MoonFog
    {
        get
        {
            if (moonFog == null)
            {
                moonFog = new ImageList.ImageList();
                moonFog.AddImage(() => Weather.moon_fog_16, ImageListSize.Size16x16);
                moonFog.AddImage(() => Weather.moon_fog_20, ImageListSize.Size20x20);
                moonFog.AddImage(() => Weather.moon_fog_24, ImageListSize.Size24x24);
                moonFog.AddImage(() => Weather.moon_fog_32, ImageListSize.Size32x32);
                moonFog.AddImage(() => Weather.moon_fog_48, ImageListSize.Size48x48);
                moonFog.AddImage(() => Weather.moon_fog_64, ImageListSize.Size64x64);
                moonFog.AddImage(() => Weather.moon_fog_128, ImageListSize.Size128x128);
            }

            return moonFog;
        }
    }

    /// <summary>
    /// Rain is built once from the rain resources, with the same seven size keys.
    /// </summary>
    private static ImageList.ImageList? rain;
    public static ImageList.ImageList Rain
    {
        get
        {
            if (rain == null)
            {
                rain = new ImageList.ImageList();
                rain.AddImage(() => Weather.rain_16, ImageListSize.Size16x16);
                rain.AddImage(() => Weather.rain_20, ImageListSize.Size20x20);
                rain.AddImage(() => Weather.rain_24, ImageListSize.Size24x24);
                rain.AddImage(() => Weather.rain_32, ImageListSize.Size32x32);
                rain.AddImage(() => Weather.rain_48, ImageListSize.Size48x48);
                rain.AddImage(() => Weather.rain_64, ImageListSize.Size64x64);
                rain.AddImage(() => Weather.rain_128, ImageListSize.Size128x128);
            }

            return rain;
        }
    }

    /// <summary>
    /// Snow follows the same pattern with the snow resources.
    /// </summary>
    private static ImageList.ImageList? snow;
    public static ImageList.ImageList Snow
    {
        get
        {
            if (snow == null)
            {
                snow = new ImageList.ImageList();
                snow.AddImage(() => Weather.snow_16, ImageListSize.Size16x16);
                snow.AddImage(() => Weather.snow_20, ImageListSize.Size20x20);
                snow.AddImage(() => Weather.snow_24, ImageListSize.Size24x24);
                snow.AddImage(() => Weather.snow_32, ImageListSize.Size32x32);
                snow.AddImage(() => Weather.snow_48, ImageListSize.Size48x48);
                snow.AddImage(() => Weather.snow_64, ImageListSize.Size64x64);
                snow.AddImage(() => Weather.snow_128, ImageListSize.Size128x128);
            }

            return snow;
        }
    }

    /// <summary>
    /// Storm follows the same pattern with the storm resources.
    /// </summary>
    private static ImageList.ImageList? storm;
    public static ImageList.ImageList Storm
    {
        get
        {
            if (storm == null)
            {
                storm = new ImageList.ImageList();
                storm.AddImage(() => Weather.storm_16, ImageListSize.Size16x16);
                storm.AddImage(() => Weather.storm_20, ImageListSize.Size20x20);
                storm.AddImage(() => Weather.storm_24, ImageListSize.Size24x24);
                storm.AddImage(() => Weather.storm_32, ImageListSize.Size32x32);
                storm.AddImage(() => Weather.storm_48, ImageListSize.Size48x48);
                storm.AddImage(() => Weather.storm_64, ImageListSize.Size64x64);
                storm.AddImage(() => Weather.storm_128, ImageListSize.Size128x128);
            }

            return storm;
        }
    }

    /// <summary>
    /// Sun and SunClouds mirror Moon and MoonClouds; there is no sun-with-fog list to match
    /// MoonFog.
    /// </summary>
    private static ImageList.ImageList? sun;
    public static ImageList.ImageList Sun
    {
        get
        {
            if (sun == null)
            {
                sun = new ImageList.ImageList();
                sun.AddImage(() => Weather.sun_16, ImageListSize.Size16x16);
                sun.AddImage(() => Weather.sun_20, ImageListSize.Size20x20);
                sun.AddImage(() => Weather.sun_24, ImageListSize.Size24x24);
                sun.AddImage(() => Weather.sun_32, ImageListSize.Size32x32);
                sun.AddImage(() => Weather.sun_48, ImageListSize.Size48x48);
                sun.AddImage(() => Weather.sun_64, ImageListSize.Size64x64);
                sun.AddImage(() => Weather.sun_128, ImageListSize.Size128x128);
            }

            return sun;
        }
    }

    /// <summary>
    /// Backing field for SunClouds, null until its first read.
    /// </summary>
    private static ImageList.ImageList? sunClouds;
    public static ImageList.ImageList SunClouds
    {
        get
        {
            if (sunClouds == null)
            {
                sunClouds = new ImageList.ImageList();
                sunClouds.AddImage(() => Weather.sun_clouds_16, ImageListSize.Size16x16);
                sunClouds.AddImage(() => Weather.sun_clouds_20, ImageListSize.Size20x20);
                sunClouds.AddImage(() => Weather.sun_clouds_24, ImageListSize.Size24x24);
                sunClouds.AddImage(() => Weather.sun_clouds_32, ImageListSize.Size32x32);
                sunClouds.AddImage(() => Weather.sun_clouds_48, ImageListSize.Size48x48);
                sunClouds.AddImage(() => Weather.sun_clouds_64, ImageListSize.Size64x64);
                sunClouds.AddImage(() => Weather.sun_clouds_128, ImageListSize.Size128x128);
            }

            // Like every getter above, this returns the cached sun_clouds list.
            return sunClouds;
        }
    }
}
