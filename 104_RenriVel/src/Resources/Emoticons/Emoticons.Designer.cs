namespace RenriVel.Resources.Emoticons {
    // Plain form: the first commit has no .resx (nor images) for this resource class; each emoticon
    // picture is a blank placeholder of its size, made on first read.
    public class Emoticons {
        private static readonly System.Collections.Generic.Dictionary<string, System.Drawing.Bitmap> images = new System.Collections.Generic.Dictionary<string, System.Drawing.Bitmap>();

        internal Emoticons() {
        }

        private static System.Drawing.Bitmap Placeholder(string name, int size) {
            lock (images) {
                if (!images.TryGetValue(name, out var image)) {
                    image = new System.Drawing.Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    images[name] = image;
                }
                return image;
            }
        }

        public static System.Drawing.Bitmap alien_128 => Placeholder("alien_128", 128);

        public static System.Drawing.Bitmap alien_16 => Placeholder("alien_16", 16);

        public static System.Drawing.Bitmap alien_20 => Placeholder("alien_20", 20);

        public static System.Drawing.Bitmap alien_24 => Placeholder("alien_24", 24);

        public static System.Drawing.Bitmap alien_32 => Placeholder("alien_32", 32);

        public static System.Drawing.Bitmap alien_48 => Placeholder("alien_48", 48);

        public static System.Drawing.Bitmap alien_64 => Placeholder("alien_64", 64);

        public static System.Drawing.Bitmap angry_128 => Placeholder("angry_128", 128);

        public static System.Drawing.Bitmap angry_16 => Placeholder("angry_16", 16);

        public static System.Drawing.Bitmap angry_20 => Placeholder("angry_20", 20);

        public static System.Drawing.Bitmap angry_24 => Placeholder("angry_24", 24);

        public static System.Drawing.Bitmap angry_32 => Placeholder("angry_32", 32);

        public static System.Drawing.Bitmap angry_48 => Placeholder("angry_48", 48);

        public static System.Drawing.Bitmap angry_64 => Placeholder("angry_64", 64);

        public static System.Drawing.Bitmap annoyed_128 => Placeholder("annoyed_128", 128);

        public static System.Drawing.Bitmap annoyed_16 => Placeholder("annoyed_16", 16);

        public static System.Drawing.Bitmap annoyed_20 => Placeholder("annoyed_20", 20);

        public static System.Drawing.Bitmap annoyed_24 => Placeholder("annoyed_24", 24);

        public static System.Drawing.Bitmap annoyed_32 => Placeholder("annoyed_32", 32);

        public static System.Drawing.Bitmap annoyed_48 => Placeholder("annoyed_48", 48);

        public static System.Drawing.Bitmap annoyed_64 => Placeholder("annoyed_64", 64);

        public static System.Drawing.Bitmap applause_128 => Placeholder("applause_128", 128);

        public static System.Drawing.Bitmap applause_16 => Placeholder("applause_16", 16);

        public static System.Drawing.Bitmap applause_20 => Placeholder("applause_20", 20);

        public static System.Drawing.Bitmap applause_24 => Placeholder("applause_24", 24);

        public static System.Drawing.Bitmap applause_32 => Placeholder("applause_32", 32);

        public static System.Drawing.Bitmap applause_48 => Placeholder("applause_48", 48);

        public static System.Drawing.Bitmap applause_64 => Placeholder("applause_64", 64);

        public static System.Drawing.Bitmap bawl_128 => Placeholder("bawl_128", 128);

        public static System.Drawing.Bitmap bawl_16 => Placeholder("bawl_16", 16);

        public static System.Drawing.Bitmap bawl_20 => Placeholder("bawl_20", 20);

        public static System.Drawing.Bitmap bawl_24 => Placeholder("bawl_24", 24);

        public static System.Drawing.Bitmap bawl_32 => Placeholder("bawl_32", 32);

        public static System.Drawing.Bitmap bawl_48 => Placeholder("bawl_48", 48);

        public static System.Drawing.Bitmap bawl_64 => Placeholder("bawl_64", 64);

        public static System.Drawing.Bitmap beer_128 => Placeholder("beer_128", 128);

        public static System.Drawing.Bitmap beer_16 => Placeholder("beer_16", 16);

        public static System.Drawing.Bitmap beer_20 => Placeholder("beer_20", 20);

        public static System.Drawing.Bitmap beer_24 => Placeholder("beer_24", 24);

        public static System.Drawing.Bitmap beer_32 => Placeholder("beer_32", 32);

        public static System.Drawing.Bitmap beer_48 => Placeholder("beer_48", 48);

        public static System.Drawing.Bitmap beer_64 => Placeholder("beer_64", 64);

        public static System.Drawing.Bitmap biggrin_128 => Placeholder("biggrin_128", 128);

        public static System.Drawing.Bitmap biggrin_16 => Placeholder("biggrin_16", 16);

        public static System.Drawing.Bitmap biggrin_20 => Placeholder("biggrin_20", 20);

        public static System.Drawing.Bitmap biggrin_24 => Placeholder("biggrin_24", 24);

        public static System.Drawing.Bitmap biggrin_32 => Placeholder("biggrin_32", 32);

        public static System.Drawing.Bitmap biggrin_48 => Placeholder("biggrin_48", 48);

        public static System.Drawing.Bitmap biggrin_64 => Placeholder("biggrin_64", 64);

        public static System.Drawing.Bitmap blank_128 => Placeholder("blank_128", 128);

        public static System.Drawing.Bitmap blank_16 => Placeholder("blank_16", 16);

        public static System.Drawing.Bitmap blank_20 => Placeholder("blank_20", 20);

        public static System.Drawing.Bitmap blank_24 => Placeholder("blank_24", 24);

        public static System.Drawing.Bitmap blank_32 => Placeholder("blank_32", 32);

        public static System.Drawing.Bitmap blank_48 => Placeholder("blank_48", 48);

        public static System.Drawing.Bitmap blank_64 => Placeholder("blank_64", 64);

        public static System.Drawing.Bitmap blush_128 => Placeholder("blush_128", 128);

        public static System.Drawing.Bitmap blush_16 => Placeholder("blush_16", 16);

        public static System.Drawing.Bitmap blush_20 => Placeholder("blush_20", 20);

        public static System.Drawing.Bitmap blush_24 => Placeholder("blush_24", 24);

        public static System.Drawing.Bitmap blush_32 => Placeholder("blush_32", 32);

        public static System.Drawing.Bitmap blush_48 => Placeholder("blush_48", 48);

        public static System.Drawing.Bitmap blush_64 => Placeholder("blush_64", 64);

        public static System.Drawing.Bitmap bomb_128 => Placeholder("bomb_128", 128);

        public static System.Drawing.Bitmap bomb_16 => Placeholder("bomb_16", 16);

        public static System.Drawing.Bitmap bomb_20 => Placeholder("bomb_20", 20);

        public static System.Drawing.Bitmap bomb_24 => Placeholder("bomb_24", 24);

        public static System.Drawing.Bitmap bomb_32 => Placeholder("bomb_32", 32);

        public static System.Drawing.Bitmap bomb_48 => Placeholder("bomb_48", 48);

        public static System.Drawing.Bitmap bomb_64 => Placeholder("bomb_64", 64);

        public static System.Drawing.Bitmap bored_128 => Placeholder("bored_128", 128);

        public static System.Drawing.Bitmap bored_16 => Placeholder("bored_16", 16);

        public static System.Drawing.Bitmap bored_20 => Placeholder("bored_20", 20);

        public static System.Drawing.Bitmap bored_24 => Placeholder("bored_24", 24);

        public static System.Drawing.Bitmap bored_32 => Placeholder("bored_32", 32);

        public static System.Drawing.Bitmap bored_48 => Placeholder("bored_48", 48);

        public static System.Drawing.Bitmap bored_64 => Placeholder("bored_64", 64);

        public static System.Drawing.Bitmap bump_128 => Placeholder("bump_128", 128);

        public static System.Drawing.Bitmap bump_16 => Placeholder("bump_16", 16);

        public static System.Drawing.Bitmap bump_20 => Placeholder("bump_20", 20);

        public static System.Drawing.Bitmap bump_24 => Placeholder("bump_24", 24);

        public static System.Drawing.Bitmap bump_32 => Placeholder("bump_32", 32);

        public static System.Drawing.Bitmap bump_48 => Placeholder("bump_48", 48);

        public static System.Drawing.Bitmap bump_64 => Placeholder("bump_64", 64);

        public static System.Drawing.Bitmap cheese_128 => Placeholder("cheese_128", 128);

        public static System.Drawing.Bitmap cheese_16 => Placeholder("cheese_16", 16);

        public static System.Drawing.Bitmap cheese_20 => Placeholder("cheese_20", 20);

        public static System.Drawing.Bitmap cheese_24 => Placeholder("cheese_24", 24);

        public static System.Drawing.Bitmap cheese_32 => Placeholder("cheese_32", 32);

        public static System.Drawing.Bitmap cheese_48 => Placeholder("cheese_48", 48);

        public static System.Drawing.Bitmap cheese_64 => Placeholder("cheese_64", 64);

        public static System.Drawing.Bitmap coffee_128 => Placeholder("coffee_128", 128);

        public static System.Drawing.Bitmap coffee_16 => Placeholder("coffee_16", 16);

        public static System.Drawing.Bitmap coffee_20 => Placeholder("coffee_20", 20);

        public static System.Drawing.Bitmap coffee_24 => Placeholder("coffee_24", 24);

        public static System.Drawing.Bitmap coffee_32 => Placeholder("coffee_32", 32);

        public static System.Drawing.Bitmap coffee_48 => Placeholder("coffee_48", 48);

        public static System.Drawing.Bitmap coffee_64 => Placeholder("coffee_64", 64);

        public static System.Drawing.Bitmap coolglasses_128 => Placeholder("coolglasses_128", 128);

        public static System.Drawing.Bitmap coolglasses_16 => Placeholder("coolglasses_16", 16);

        public static System.Drawing.Bitmap coolglasses_20 => Placeholder("coolglasses_20", 20);

        public static System.Drawing.Bitmap coolglasses_24 => Placeholder("coolglasses_24", 24);

        public static System.Drawing.Bitmap coolglasses_32 => Placeholder("coolglasses_32", 32);

        public static System.Drawing.Bitmap coolglasses_48 => Placeholder("coolglasses_48", 48);

        public static System.Drawing.Bitmap coolglasses_64 => Placeholder("coolglasses_64", 64);

        public static System.Drawing.Bitmap cry_128 => Placeholder("cry_128", 128);

        public static System.Drawing.Bitmap cry_16 => Placeholder("cry_16", 16);

        public static System.Drawing.Bitmap cry_20 => Placeholder("cry_20", 20);

        public static System.Drawing.Bitmap cry_24 => Placeholder("cry_24", 24);

        public static System.Drawing.Bitmap cry_32 => Placeholder("cry_32", 32);

        public static System.Drawing.Bitmap cry_48 => Placeholder("cry_48", 48);

        public static System.Drawing.Bitmap cry_64 => Placeholder("cry_64", 64);

        public static System.Drawing.Bitmap devil_128 => Placeholder("devil_128", 128);

        public static System.Drawing.Bitmap devil_16 => Placeholder("devil_16", 16);

        public static System.Drawing.Bitmap devil_20 => Placeholder("devil_20", 20);

        public static System.Drawing.Bitmap devil_24 => Placeholder("devil_24", 24);

        public static System.Drawing.Bitmap devil_32 => Placeholder("devil_32", 32);

        public static System.Drawing.Bitmap devil_48 => Placeholder("devil_48", 48);

        public static System.Drawing.Bitmap devil_64 => Placeholder("devil_64", 64);

        public static System.Drawing.Bitmap flower_128 => Placeholder("flower_128", 128);

        public static System.Drawing.Bitmap flower_16 => Placeholder("flower_16", 16);

        public static System.Drawing.Bitmap flower_20 => Placeholder("flower_20", 20);

        public static System.Drawing.Bitmap flower_24 => Placeholder("flower_24", 24);

        public static System.Drawing.Bitmap flower_32 => Placeholder("flower_32", 32);

        public static System.Drawing.Bitmap flower_48 => Placeholder("flower_48", 48);

        public static System.Drawing.Bitmap flower_64 => Placeholder("flower_64", 64);

        public static System.Drawing.Bitmap frowning_128 => Placeholder("frowning_128", 128);

        public static System.Drawing.Bitmap frowning_16 => Placeholder("frowning_16", 16);

        public static System.Drawing.Bitmap frowning_20 => Placeholder("frowning_20", 20);

        public static System.Drawing.Bitmap frowning_24 => Placeholder("frowning_24", 24);

        public static System.Drawing.Bitmap frowning_32 => Placeholder("frowning_32", 32);

        public static System.Drawing.Bitmap frowning_48 => Placeholder("frowning_48", 48);

        public static System.Drawing.Bitmap frowning_64 => Placeholder("frowning_64", 64);

        public static System.Drawing.Bitmap heart_128 => Placeholder("heart_128", 128);

        public static System.Drawing.Bitmap heart_16 => Placeholder("heart_16", 16);

        public static System.Drawing.Bitmap heart_20 => Placeholder("heart_20", 20);

        public static System.Drawing.Bitmap heart_24 => Placeholder("heart_24", 24);

        public static System.Drawing.Bitmap heart_32 => Placeholder("heart_32", 32);

        public static System.Drawing.Bitmap heart_48 => Placeholder("heart_48", 48);

        public static System.Drawing.Bitmap heart_64 => Placeholder("heart_64", 64);

        public static System.Drawing.Bitmap hi_128 => Placeholder("hi_128", 128);

        public static System.Drawing.Bitmap hi_16 => Placeholder("hi_16", 16);

        public static System.Drawing.Bitmap hi_20 => Placeholder("hi_20", 20);

        public static System.Drawing.Bitmap hi_24 => Placeholder("hi_24", 24);

        public static System.Drawing.Bitmap hi_32 => Placeholder("hi_32", 32);

        public static System.Drawing.Bitmap hi_48 => Placeholder("hi_48", 48);

        public static System.Drawing.Bitmap hi_64 => Placeholder("hi_64", 64);

        public static System.Drawing.Bitmap idea_128 => Placeholder("idea_128", 128);

        public static System.Drawing.Bitmap idea_16 => Placeholder("idea_16", 16);

        public static System.Drawing.Bitmap idea_20 => Placeholder("idea_20", 20);

        public static System.Drawing.Bitmap idea_24 => Placeholder("idea_24", 24);

        public static System.Drawing.Bitmap idea_32 => Placeholder("idea_32", 32);

        public static System.Drawing.Bitmap idea_48 => Placeholder("idea_48", 48);

        public static System.Drawing.Bitmap idea_64 => Placeholder("idea_64", 64);

        public static System.Drawing.Bitmap kiss_128 => Placeholder("kiss_128", 128);

        public static System.Drawing.Bitmap kiss_16 => Placeholder("kiss_16", 16);

        public static System.Drawing.Bitmap kiss_20 => Placeholder("kiss_20", 20);

        public static System.Drawing.Bitmap kiss_24 => Placeholder("kiss_24", 24);

        public static System.Drawing.Bitmap kiss_32 => Placeholder("kiss_32", 32);

        public static System.Drawing.Bitmap kiss_48 => Placeholder("kiss_48", 48);

        public static System.Drawing.Bitmap kiss_64 => Placeholder("kiss_64", 64);

        public static System.Drawing.Bitmap laugh_128 => Placeholder("laugh_128", 128);

        public static System.Drawing.Bitmap laugh_16 => Placeholder("laugh_16", 16);

        public static System.Drawing.Bitmap laugh_20 => Placeholder("laugh_20", 20);

        public static System.Drawing.Bitmap laugh_24 => Placeholder("laugh_24", 24);

        public static System.Drawing.Bitmap laugh_32 => Placeholder("laugh_32", 32);

        public static System.Drawing.Bitmap laugh_48 => Placeholder("laugh_48", 48);

        public static System.Drawing.Bitmap laugh_64 => Placeholder("laugh_64", 64);

        public static System.Drawing.Bitmap love_128 => Placeholder("love_128", 128);

        public static System.Drawing.Bitmap love_16 => Placeholder("love_16", 16);

        public static System.Drawing.Bitmap love_20 => Placeholder("love_20", 20);

        public static System.Drawing.Bitmap love_24 => Placeholder("love_24", 24);

        public static System.Drawing.Bitmap love_32 => Placeholder("love_32", 32);

        public static System.Drawing.Bitmap love_48 => Placeholder("love_48", 48);

        public static System.Drawing.Bitmap love_64 => Placeholder("love_64", 64);

        public static System.Drawing.Bitmap luck_128 => Placeholder("luck_128", 128);

        public static System.Drawing.Bitmap luck_16 => Placeholder("luck_16", 16);

        public static System.Drawing.Bitmap luck_20 => Placeholder("luck_20", 20);

        public static System.Drawing.Bitmap luck_24 => Placeholder("luck_24", 24);

        public static System.Drawing.Bitmap luck_32 => Placeholder("luck_32", 32);

        public static System.Drawing.Bitmap luck_48 => Placeholder("luck_48", 48);

        public static System.Drawing.Bitmap luck_64 => Placeholder("luck_64", 64);

        public static System.Drawing.Bitmap mail_128 => Placeholder("mail_128", 128);

        public static System.Drawing.Bitmap mail_16 => Placeholder("mail_16", 16);

        public static System.Drawing.Bitmap mail_20 => Placeholder("mail_20", 20);

        public static System.Drawing.Bitmap mail_24 => Placeholder("mail_24", 24);

        public static System.Drawing.Bitmap mail_32 => Placeholder("mail_32", 32);

        public static System.Drawing.Bitmap mail_48 => Placeholder("mail_48", 48);

        public static System.Drawing.Bitmap mail_64 => Placeholder("mail_64", 64);

        public static System.Drawing.Bitmap music_128 => Placeholder("music_128", 128);

        public static System.Drawing.Bitmap music_16 => Placeholder("music_16", 16);

        public static System.Drawing.Bitmap music_20 => Placeholder("music_20", 20);

        public static System.Drawing.Bitmap music_24 => Placeholder("music_24", 24);

        public static System.Drawing.Bitmap music_32 => Placeholder("music_32", 32);

        public static System.Drawing.Bitmap music_48 => Placeholder("music_48", 48);

        public static System.Drawing.Bitmap music_64 => Placeholder("music_64", 64);

        public static System.Drawing.Bitmap no_128 => Placeholder("no_128", 128);

        public static System.Drawing.Bitmap no_16 => Placeholder("no_16", 16);

        public static System.Drawing.Bitmap no_20 => Placeholder("no_20", 20);

        public static System.Drawing.Bitmap no_24 => Placeholder("no_24", 24);

        public static System.Drawing.Bitmap no_32 => Placeholder("no_32", 32);

        public static System.Drawing.Bitmap no_48 => Placeholder("no_48", 48);

        public static System.Drawing.Bitmap no_64 => Placeholder("no_64", 64);

        public static System.Drawing.Bitmap oh_128 => Placeholder("oh_128", 128);

        public static System.Drawing.Bitmap oh_16 => Placeholder("oh_16", 16);

        public static System.Drawing.Bitmap oh_20 => Placeholder("oh_20", 20);

        public static System.Drawing.Bitmap oh_24 => Placeholder("oh_24", 24);

        public static System.Drawing.Bitmap oh_32 => Placeholder("oh_32", 32);

        public static System.Drawing.Bitmap oh_48 => Placeholder("oh_48", 48);

        public static System.Drawing.Bitmap oh_64 => Placeholder("oh_64", 64);

        public static System.Drawing.Bitmap sick_128 => Placeholder("sick_128", 128);

        public static System.Drawing.Bitmap sick_16 => Placeholder("sick_16", 16);

        public static System.Drawing.Bitmap sick_20 => Placeholder("sick_20", 20);

        public static System.Drawing.Bitmap sick_24 => Placeholder("sick_24", 24);

        public static System.Drawing.Bitmap sick_32 => Placeholder("sick_32", 32);

        public static System.Drawing.Bitmap sick_48 => Placeholder("sick_48", 48);

        public static System.Drawing.Bitmap sick_64 => Placeholder("sick_64", 64);

        public static System.Drawing.Bitmap smiley_128 => Placeholder("smiley_128", 128);

        public static System.Drawing.Bitmap smiley_16 => Placeholder("smiley_16", 16);

        public static System.Drawing.Bitmap smiley_20 => Placeholder("smiley_20", 20);

        public static System.Drawing.Bitmap smiley_24 => Placeholder("smiley_24", 24);

        public static System.Drawing.Bitmap smiley_32 => Placeholder("smiley_32", 32);

        public static System.Drawing.Bitmap smiley_48 => Placeholder("smiley_48", 48);

        public static System.Drawing.Bitmap smiley_64 => Placeholder("smiley_64", 64);

        public static System.Drawing.Bitmap spock_128 => Placeholder("spock_128", 128);

        public static System.Drawing.Bitmap spock_16 => Placeholder("spock_16", 16);

        public static System.Drawing.Bitmap spock_20 => Placeholder("spock_20", 20);

        public static System.Drawing.Bitmap spock_24 => Placeholder("spock_24", 24);

        public static System.Drawing.Bitmap spock_32 => Placeholder("spock_32", 32);

        public static System.Drawing.Bitmap spock_48 => Placeholder("spock_48", 48);

        public static System.Drawing.Bitmap spock_64 => Placeholder("spock_64", 64);

        public static System.Drawing.Bitmap star_128 => Placeholder("star_128", 128);

        public static System.Drawing.Bitmap star_16 => Placeholder("star_16", 16);

        public static System.Drawing.Bitmap star_20 => Placeholder("star_20", 20);

        public static System.Drawing.Bitmap star_24 => Placeholder("star_24", 24);

        public static System.Drawing.Bitmap star_32 => Placeholder("star_32", 32);

        public static System.Drawing.Bitmap star_48 => Placeholder("star_48", 48);

        public static System.Drawing.Bitmap star_64 => Placeholder("star_64", 64);

        public static System.Drawing.Bitmap stop_128 => Placeholder("stop_128", 128);

        public static System.Drawing.Bitmap stop_16 => Placeholder("stop_16", 16);

        public static System.Drawing.Bitmap stop_20 => Placeholder("stop_20", 20);

        public static System.Drawing.Bitmap stop_24 => Placeholder("stop_24", 24);

        public static System.Drawing.Bitmap stop_32 => Placeholder("stop_32", 32);

        public static System.Drawing.Bitmap stop_48 => Placeholder("stop_48", 48);

        public static System.Drawing.Bitmap stop_64 => Placeholder("stop_64", 64);

        public static System.Drawing.Bitmap tongue_128 => Placeholder("tongue_128", 128);

        public static System.Drawing.Bitmap tongue_16 => Placeholder("tongue_16", 16);

        public static System.Drawing.Bitmap tongue_20 => Placeholder("tongue_20", 20);

        public static System.Drawing.Bitmap tongue_24 => Placeholder("tongue_24", 24);

        public static System.Drawing.Bitmap tongue_32 => Placeholder("tongue_32", 32);

        public static System.Drawing.Bitmap tongue_48 => Placeholder("tongue_48", 48);

        public static System.Drawing.Bitmap tongue_64 => Placeholder("tongue_64", 64);

        public static System.Drawing.Bitmap top_128 => Placeholder("top_128", 128);

        public static System.Drawing.Bitmap top_16 => Placeholder("top_16", 16);

        public static System.Drawing.Bitmap top_20 => Placeholder("top_20", 20);

        public static System.Drawing.Bitmap top_24 => Placeholder("top_24", 24);

        public static System.Drawing.Bitmap top_32 => Placeholder("top_32", 32);

        public static System.Drawing.Bitmap top_48 => Placeholder("top_48", 48);

        public static System.Drawing.Bitmap top_64 => Placeholder("top_64", 64);

        public static System.Drawing.Bitmap unhappy_128 => Placeholder("unhappy_128", 128);

        public static System.Drawing.Bitmap unhappy_16 => Placeholder("unhappy_16", 16);

        public static System.Drawing.Bitmap unhappy_20 => Placeholder("unhappy_20", 20);

        public static System.Drawing.Bitmap unhappy_24 => Placeholder("unhappy_24", 24);

        public static System.Drawing.Bitmap unhappy_32 => Placeholder("unhappy_32", 32);

        public static System.Drawing.Bitmap unhappy_48 => Placeholder("unhappy_48", 48);

        public static System.Drawing.Bitmap unhappy_64 => Placeholder("unhappy_64", 64);

        public static System.Drawing.Bitmap wink_128 => Placeholder("wink_128", 128);

        public static System.Drawing.Bitmap wink_16 => Placeholder("wink_16", 16);

        public static System.Drawing.Bitmap wink_20 => Placeholder("wink_20", 20);

        public static System.Drawing.Bitmap wink_24 => Placeholder("wink_24", 24);

        public static System.Drawing.Bitmap wink_32 => Placeholder("wink_32", 32);

        public static System.Drawing.Bitmap wink_48 => Placeholder("wink_48", 48);

        public static System.Drawing.Bitmap wink_64 => Placeholder("wink_64", 64);

        public static System.Drawing.Bitmap yes_128 => Placeholder("yes_128", 128);

        public static System.Drawing.Bitmap yes_16 => Placeholder("yes_16", 16);

        public static System.Drawing.Bitmap yes_20 => Placeholder("yes_20", 20);

        public static System.Drawing.Bitmap yes_24 => Placeholder("yes_24", 24);

        public static System.Drawing.Bitmap yes_32 => Placeholder("yes_32", 32);

        public static System.Drawing.Bitmap yes_48 => Placeholder("yes_48", 48);

        public static System.Drawing.Bitmap yes_64 => Placeholder("yes_64", 64);
    }
}
