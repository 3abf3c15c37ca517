/*
 * Holds one shared instance of each of the ten top-level groups, built by their own constructors
 * when the class is first used.
 */
namespace RenriVel.Emoji;

public static class EmojiGroups
{
    /// <summary>
    /// Static initializers run in textual order. Any other new SmileysEmotion() or similar call
    /// builds a separate tree, not these instances.
    /// </summary>
    public static readonly SmileysEmotion SmileysEmotion = new SmileysEmotion();
    public static readonly PeopleBody PeopleBody = new PeopleBody();
    public static readonly Component Component = new Component();
    public static readonly AnimalsNature AnimalsNature = new AnimalsNature();
    public static readonly FoodDrink FoodDrink = new FoodDrink();
    public static readonly TravelPlaces TravelPlaces = new TravelPlaces();
    public static readonly Activities Activities = new Activities();
    public static readonly Objects Objects = new Objects();
    public static readonly Symbols Symbols = new Symbols();
    public static readonly Flags Flags = new Flags();
}
