/*
 * Builds the top-level group shown as "Travel & Places" with eleven subgroups, each a readonly
 * field created with its EmojiGroupType value and a label. The constructor appends them to
 * Subgroups in a fixed order. The five place groups come first, then the three transport groups,
 * and then hotel, time and sky & weather.
 */
using System.Collections.Generic;

namespace RenriVel.Emoji;

public class TravelPlaces : EmojiGroup
{
    public readonly EmojiGroup PlaceMap = new EmojiGroup(EmojiGroupType.TravelPlacesPlaceMap, "place-map");
    public readonly EmojiGroup PlaceGeographic = new EmojiGroup(EmojiGroupType.TravelPlacesPlaceGeographic, "place-geographic");
    public readonly EmojiGroup PlaceBuilding = new EmojiGroup(EmojiGroupType.TravelPlacesPlaceBuilding, "place-building");
    public readonly EmojiGroup PlaceReligious = new EmojiGroup(EmojiGroupType.TravelPlacesPlaceReligious, "place-religious");
    public readonly EmojiGroup PlaceOther = new EmojiGroup(EmojiGroupType.TravelPlacesPlaceOther, "place-other");
    public readonly EmojiGroup TransportGround = new EmojiGroup(EmojiGroupType.TravelPlacesTransportGround, "transport-ground");
    public readonly EmojiGroup TransportWater = new EmojiGroup(EmojiGroupType.TravelPlacesTransportWater, "transport-water");
    public readonly EmojiGroup TransportAir = new EmojiGroup(EmojiGroupType.TravelPlacesTransportAir, "transport-air");
    public readonly EmojiGroup Hotel = new EmojiGroup(EmojiGroupType.TravelPlacesHotel, "hotel");
    public readonly EmojiGroup Time = new EmojiGroup(EmojiGroupType.TravelPlacesTime, "time");
    /// <summary>
    /// As with "light &amp; video" under Objects, this label uses an ampersand with spaces instead
    /// of a hyphen.
    /// </summary>
    public readonly EmojiGroup SkyWeather = new EmojiGroup(EmojiGroupType.TravelPlacesSkyWeather, "sky & weather");

    /// <summary>
    /// The display name passed here contains "&amp;", so it differs from the class name
    /// TravelPlaces.
    /// </summary>
    public TravelPlaces() : base(EmojiGroupType.TravelPlaces, "Travel & Places", new List<EmojiGroup>())
    {
        Subgroups.Add(PlaceMap);
        Subgroups.Add(PlaceGeographic);
        Subgroups.Add(PlaceBuilding);
        Subgroups.Add(PlaceReligious);
        Subgroups.Add(PlaceOther);
        Subgroups.Add(TransportGround);
        Subgroups.Add(TransportWater);
        Subgroups.Add(TransportAir);
        Subgroups.Add(Hotel);
        Subgroups.Add(Time);
        Subgroups.Add(SkyWeather);
    }
}
