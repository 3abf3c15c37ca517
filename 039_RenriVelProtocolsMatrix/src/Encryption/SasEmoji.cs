namespace RenriVel.Protocols.Matrix.Encryption;

// The 64-symbol SAS emoji table from the Matrix spec.
internal class SasEmoji
{
   public static readonly SasEmoji[] EmojiTable =
   [
      new("Dog", "🐶"), new("Cat", "🐱"), new("Lion", "🦁"), new("Horse", "🐎"), new("Unicorn", "🦄"),
      new("Pig", "🐷"), new("Elephant", "🐘"), new("Rabbit", "🐰"), new("Panda", "🐼"), new("Rooster", "🐓"),
      new("Penguin", "🐧"), new("Turtle", "🐢"), new("Fish", "🐟"), new("Octopus", "🐙"), new("Butterfly", "🦋"),
      new("Flower", "🌷"), new("Tree", "🌳"), new("Cactus", "🌵"), new("Mushroom", "🍄"), new("Globe", "🌏"),
      new("Moon", "🌙"), new("Cloud", "☁\uFE0F"), new("Fire", "🔥"), new("Banana", "🍌"), new("Apple", "🍎"),
      new("Strawberry", "🍓"), new("Corn", "🌽"), new("Pizza", "🍕"), new("Cake", "🎂"), new("Heart", "❤\uFE0F"),
      new("Smiley", "😀"), new("Robot", "🤖"), new("Hat", "🎩"), new("Glasses", "👓"), new("Spanner", "🔧"),
      new("Santa", "🎅"), new("Thumbs Up", "👍"), new("Umbrella", "☂\uFE0F"), new("Hourglass", "⌛"), new("Clock", "⏰"),
      new("Gift", "🎁"), new("Light Bulb", "💡"), new("Book", "📕"), new("Pencil", "✏\uFE0F"), new("Paperclip", "📎"),
      new("Scissors", "✂\uFE0F"), new("Lock", "🔒"), new("Key", "🔑"), new("Hammer", "🔨"), new("Telephone", "☎\uFE0F"),
      new("Flag", "🏁"), new("Train", "🚂"), new("Bicycle", "🚲"), new("Aeroplane", "✈\uFE0F"), new("Rocket", "🚀"),
      new("Trophy", "🏆"), new("Ball", "⚽"), new("Guitar", "🎸"), new("Trumpet", "🎺"), new("Bell", "🔔"),
      new("Anchor", "⚓"), new("Headphones", "🎧"), new("Folder", "📁"), new("Pin", "📌")
   ];

   public SasEmoji(string name, string emoji)
   {
      Name = name;
      Emoji = emoji;
   }

   public string Name { get; set; }

   public string Emoji { get; set; }
}
