/*
 * Provides a fixed set of emoticon images, each as an ImageList that holds one resource bitmap for
 * each supported pixel size and is built lazily. Every public property follows the same pattern.
 * On first read it finds its backing field null, creates an ImageList, registers seven entries
 * pairing a resource accessor with an ImageListSize from 16 to 128, and keeps the list in that
 * field. Every later read returns that same stored instance. The entries are handed over as
 * lambdas over the aliased resources class, so the getters themselves evaluate no resource
 * property. No property depends on another, so they can be read in any order, and only the
 * emoticons actually read ever get a list.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.ImageList;

namespace RenriVel.IM.Emoticons {
    using Emoticons = RenriVel.Resources.IM.Emoticons;

    /// <summary>
    /// Static, so each cache lives in a static field for the life of the application domain and is
    /// shared by every caller. No member here ever clears a field, so a list, once built, is never
    /// rebuilt.
    /// </summary>
    public static class MultiResEmoticons {
        /// <summary>
        /// Backing cache for Alien: null until that property is first read, then the built list.
        /// Each field below plays the same role for the property whose name is the same word
        /// capitalised.
        /// </summary>
        private static ImageList alien;
        private static ImageList angry;
        private static ImageList annoyed;
        private static ImageList applause;
        private static ImageList bawl;
        private static ImageList beer;
        private static ImageList biggrin;
        private static ImageList blank;
        private static ImageList blush;
        private static ImageList bomb;
        private static ImageList bored;
        /// <summary>
        /// Cache for Bump. Like every field here it is private and reached only through its
        /// property, so no caller can see it while it is still null.
        /// </summary>
        private static ImageList bump;
        private static ImageList coffee;
        private static ImageList coolglasses;
        private static ImageList cry;
        private static ImageList devil;
        private static ImageList flower;
        private static ImageList frowning;
        private static ImageList heart;
        private static ImageList hi;
        /// <summary>
        /// Cache for Cheese. It sits between hi and idea, and its property likewise follows Hi, but
        /// field order has no effect because each field is touched only by its own getter.
        /// </summary>
        private static ImageList cheese;
        private static ImageList idea;
        private static ImageList kiss;
        private static ImageList laugh;
        private static ImageList love;
        private static ImageList luck;
        private static ImageList mail;
        private static ImageList music;
        private static ImageList no;
        private static ImageList oh;
        private static ImageList sick;
        /// <summary>
        /// Cache for Smiley. A field costs only a null reference until its property is read.
        /// </summary>
        private static ImageList smiley;
        private static ImageList spock;
        private static ImageList star;
        private static ImageList stop;
        private static ImageList tongue;
        private static ImageList top;
        private static ImageList unhappy;
        private static ImageList wink;
        /// <summary>
        /// Last of the forty caches. Adding an emoticon takes a new field here plus a getter below
        /// that fills it from seven resources whose names share one prefix.
        /// </summary>
        private static ImageList yes;

        /// <summary>
        /// Worked example of the pattern every property below repeats. The first read finds alien
        /// null, builds the list and stores it. A second read skips the block and returns the same
        /// object, so two reads of Alien are equal by reference.
        /// </summary>
        public static ImageList Alien {
            get {
                // Null is the only marker for not built yet. Nothing here sets a field back to
                // null, so once the list exists this block is skipped.
                if (alien == null) {
                    // The field is assigned before any entry is added. If an AddImage call throws,
                    // the field keeps the partly filled list, and later reads return it as it is
                    // rather than building it again.
                    alien = new ImageList();
                    // The lambda defers the read of alien_16. This getter does not evaluate the
                    // resource; ImageList decides when to invoke the delegate. Emoticons here is
                    // the alias declared at the top for the resources class, not the enclosing
                    // namespace.
                    alien.AddImage(() => Emoticons.alien_16, ImageListSize.Size16);
                    alien.AddImage(() => Emoticons.alien_20, ImageListSize.Size20);
                    alien.AddImage(() => Emoticons.alien_24, ImageListSize.Size24);
                    alien.AddImage(() => Emoticons.alien_32, ImageListSize.Size32);
                    alien.AddImage(() => Emoticons.alien_48, ImageListSize.Size48);
                    alien.AddImage(() => Emoticons.alien_64, ImageListSize.Size64);
                    // This is the seventh entry: one for each of 16, 20, 24, 32, 48, 64 and 128,
                    // and this list holds no entry for any other size.
                    alien.AddImage(() => Emoticons.alien_128, ImageListSize.Size128);
                }
                // Returns the cached instance itself, not a copy, so any change a caller makes to
                // it is seen by every later reader of Alien.
                return alien;
            }
        }

        /// <summary>
        /// Same lazy build as Alien over the angry resources. The field, the resource prefix and
        /// the property must name the same emoticon, since nothing here checks that they agree.
        /// </summary>
        public static ImageList Angry {
            get {
                if (angry == null) {
                    angry = new ImageList();
                    angry.AddImage(() => Emoticons.angry_16, ImageListSize.Size16);
                    angry.AddImage(() => Emoticons.angry_20, ImageListSize.Size20);
                    angry.AddImage(() => Emoticons.angry_24, ImageListSize.Size24);
                    angry.AddImage(() => Emoticons.angry_32, ImageListSize.Size32);
                    angry.AddImage(() => Emoticons.angry_48, ImageListSize.Size48);
                    angry.AddImage(() => Emoticons.angry_64, ImageListSize.Size64);
                    // Entries are added in ascending size order, the same order used in every
                    // property.
                    angry.AddImage(() => Emoticons.angry_128, ImageListSize.Size128);
                }
                return angry;
            }
        }

        /// <summary>
        /// Each getter touches only its own field, so reading Annoyed builds nothing but this one
        /// list.
        /// </summary>
        public static ImageList Annoyed {
            get {
                if (annoyed == null) {
                    annoyed = new ImageList();
                    annoyed.AddImage(() => Emoticons.annoyed_16, ImageListSize.Size16);
                    annoyed.AddImage(() => Emoticons.annoyed_20, ImageListSize.Size20);
                    annoyed.AddImage(() => Emoticons.annoyed_24, ImageListSize.Size24);
                    annoyed.AddImage(() => Emoticons.annoyed_32, ImageListSize.Size32);
                    annoyed.AddImage(() => Emoticons.annoyed_48, ImageListSize.Size48);
                    annoyed.AddImage(() => Emoticons.annoyed_64, ImageListSize.Size64);
                    annoyed.AddImage(() => Emoticons.annoyed_128, ImageListSize.Size128);
                }
                // After the first read, the whole cost of this getter is one null check and a
                // return.
                return annoyed;
            }
        }

        /// <summary>
        /// Read-only property with no setter, so outside code cannot replace the cached list. It
        /// can only change the instance this returns.
        /// </summary>
        public static ImageList Applause {
            get {
                if (applause == null) {
                    applause = new ImageList();
                    applause.AddImage(() => Emoticons.applause_16, ImageListSize.Size16);
                    applause.AddImage(() => Emoticons.applause_20, ImageListSize.Size20);
                    applause.AddImage(() => Emoticons.applause_24, ImageListSize.Size24);
                    applause.AddImage(() => Emoticons.applause_32, ImageListSize.Size32);
                    applause.AddImage(() => Emoticons.applause_48, ImageListSize.Size48);
                    applause.AddImage(() => Emoticons.applause_64, ImageListSize.Size64);
                    // The 128 entry comes last here as in every list; the suffix of each resource
                    // name matches the ImageListSize beside it.
                    applause.AddImage(() => Emoticons.applause_128, ImageListSize.Size128);
                }
                return applause;
            }
        }

        /// <summary>
        /// Callers pick an emoticon by property name at compile time. There is no lookup by string
        /// or index anywhere in this class.
        /// </summary>
        public static ImageList Bawl {
            get {
                if (bawl == null) {
                    bawl = new ImageList();
                    bawl.AddImage(() => Emoticons.bawl_16, ImageListSize.Size16);
                    bawl.AddImage(() => Emoticons.bawl_20, ImageListSize.Size20);
                    bawl.AddImage(() => Emoticons.bawl_24, ImageListSize.Size24);
                    bawl.AddImage(() => Emoticons.bawl_32, ImageListSize.Size32);
                    bawl.AddImage(() => Emoticons.bawl_48, ImageListSize.Size48);
                    bawl.AddImage(() => Emoticons.bawl_64, ImageListSize.Size64);
                    bawl.AddImage(() => Emoticons.bawl_128, ImageListSize.Size128);
                }
                // Later reads land here directly with the list built on the first read.
                return bawl;
            }
        }

        /// <summary>
        /// The first read costs one new ImageList and seven AddImage calls with delegates. Whether
        /// any bitmap is loaded then depends on ImageList, not on this getter.
        /// </summary>
        public static ImageList Beer {
            get {
                if (beer == null) {
                    beer = new ImageList();
                    beer.AddImage(() => Emoticons.beer_16, ImageListSize.Size16);
                    beer.AddImage(() => Emoticons.beer_20, ImageListSize.Size20);
                    beer.AddImage(() => Emoticons.beer_24, ImageListSize.Size24);
                    beer.AddImage(() => Emoticons.beer_32, ImageListSize.Size32);
                    beer.AddImage(() => Emoticons.beer_48, ImageListSize.Size48);
                    beer.AddImage(() => Emoticons.beer_64, ImageListSize.Size64);
                    beer.AddImage(() => Emoticons.beer_128, ImageListSize.Size128);
                }
                // The same Beer instance is handed to every caller.
                return beer;
            }
        }

        /// <summary>
        /// Reading Biggrin builds only this list; the other fields stay null until their own
        /// properties are read.
        /// </summary>
        public static ImageList Biggrin {
            get {
                if (biggrin == null) {
                    biggrin = new ImageList();
                    biggrin.AddImage(() => Emoticons.biggrin_16, ImageListSize.Size16);
                    biggrin.AddImage(() => Emoticons.biggrin_20, ImageListSize.Size20);
                    biggrin.AddImage(() => Emoticons.biggrin_24, ImageListSize.Size24);
                    biggrin.AddImage(() => Emoticons.biggrin_32, ImageListSize.Size32);
                    biggrin.AddImage(() => Emoticons.biggrin_48, ImageListSize.Size48);
                    biggrin.AddImage(() => Emoticons.biggrin_64, ImageListSize.Size64);
                    biggrin.AddImage(() => Emoticons.biggrin_128, ImageListSize.Size128);
                }
                return biggrin;
            }
        }

        /// <summary>
        /// Uses the same seven-size layout. Its resources carry the blank prefix and a size suffix,
        /// as every other property's do.
        /// </summary>
        public static ImageList Blank {
            get {
                if (blank == null) {
                    blank = new ImageList();
                    blank.AddImage(() => Emoticons.blank_16, ImageListSize.Size16);
                    blank.AddImage(() => Emoticons.blank_20, ImageListSize.Size20);
                    blank.AddImage(() => Emoticons.blank_24, ImageListSize.Size24);
                    blank.AddImage(() => Emoticons.blank_32, ImageListSize.Size32);
                    blank.AddImage(() => Emoticons.blank_48, ImageListSize.Size48);
                    blank.AddImage(() => Emoticons.blank_64, ImageListSize.Size64);
                    blank.AddImage(() => Emoticons.blank_128, ImageListSize.Size128);
                }
                // The returned list is shared, so a caller that adds to it changes what every
                // later reader of Blank receives.
                return blank;
            }
        }

        /// <summary>
        /// The null check and the assignment below are the only places that write blush. All later
        /// reads go straight to the return.
        /// </summary>
        public static ImageList Blush {
            get {
                if (blush == null) {
                    blush = new ImageList();
                    blush.AddImage(() => Emoticons.blush_16, ImageListSize.Size16);
                    blush.AddImage(() => Emoticons.blush_20, ImageListSize.Size20);
                    blush.AddImage(() => Emoticons.blush_24, ImageListSize.Size24);
                    blush.AddImage(() => Emoticons.blush_32, ImageListSize.Size32);
                    blush.AddImage(() => Emoticons.blush_48, ImageListSize.Size48);
                    blush.AddImage(() => Emoticons.blush_64, ImageListSize.Size64);
                    blush.AddImage(() => Emoticons.blush_128, ImageListSize.Size128);
                }
                return blush;
            }
        }

        /// <summary>
        /// The word bomb is used the same way in field, property and resource names. Keeping all
        /// three in step is what ties this list to the right bitmaps.
        /// </summary>
        public static ImageList Bomb {
            get {
                if (bomb == null) {
                    bomb = new ImageList();
                    bomb.AddImage(() => Emoticons.bomb_16, ImageListSize.Size16);
                    bomb.AddImage(() => Emoticons.bomb_20, ImageListSize.Size20);
                    bomb.AddImage(() => Emoticons.bomb_24, ImageListSize.Size24);
                    bomb.AddImage(() => Emoticons.bomb_32, ImageListSize.Size32);
                    bomb.AddImage(() => Emoticons.bomb_48, ImageListSize.Size48);
                    bomb.AddImage(() => Emoticons.bomb_64, ImageListSize.Size64);
                    bomb.AddImage(() => Emoticons.bomb_128, ImageListSize.Size128);
                }
                // Returns the cached list, with all seven entries present unless an AddImage call
                // threw while it was being built.
                return bomb;
            }
        }

        /// <summary>
        /// Like each getter here, it takes no argument and cannot fail for lack of input. The only
        /// work that can fail is building the list on first read.
        /// </summary>
        public static ImageList Bored {
            get {
                if (bored == null) {
                    bored = new ImageList();
                    bored.AddImage(() => Emoticons.bored_16, ImageListSize.Size16);
                    bored.AddImage(() => Emoticons.bored_20, ImageListSize.Size20);
                    bored.AddImage(() => Emoticons.bored_24, ImageListSize.Size24);
                    bored.AddImage(() => Emoticons.bored_32, ImageListSize.Size32);
                    bored.AddImage(() => Emoticons.bored_48, ImageListSize.Size48);
                    bored.AddImage(() => Emoticons.bored_64, ImageListSize.Size64);
                    bored.AddImage(() => Emoticons.bored_128, ImageListSize.Size128);
                }
                return bored;
            }
        }

        /// <summary>
        /// Bump builds its own list independently of any other property, so the order in which
        /// callers read properties does not matter.
        /// </summary>
        public static ImageList Bump {
            get {
                if (bump == null) {
                    bump = new ImageList();
                    bump.AddImage(() => Emoticons.bump_16, ImageListSize.Size16);
                    bump.AddImage(() => Emoticons.bump_20, ImageListSize.Size20);
                    bump.AddImage(() => Emoticons.bump_24, ImageListSize.Size24);
                    bump.AddImage(() => Emoticons.bump_32, ImageListSize.Size32);
                    bump.AddImage(() => Emoticons.bump_48, ImageListSize.Size48);
                    bump.AddImage(() => Emoticons.bump_64, ImageListSize.Size64);
                    bump.AddImage(() => Emoticons.bump_128, ImageListSize.Size128);
                }
                // Repeated reads never add entries again, because the block above runs only while
                // bump is null.
                return bump;
            }
        }

        /// <summary>
        /// Coffee follows the same lazy pattern. Its seven delegates each capture nothing but a
        /// static resource read, so the list holds no reference to any caller state.
        /// </summary>
        public static ImageList Coffee {
            get {
                if (coffee == null) {
                    coffee = new ImageList();
                    coffee.AddImage(() => Emoticons.coffee_16, ImageListSize.Size16);
                    coffee.AddImage(() => Emoticons.coffee_20, ImageListSize.Size20);
                    coffee.AddImage(() => Emoticons.coffee_24, ImageListSize.Size24);
                    coffee.AddImage(() => Emoticons.coffee_32, ImageListSize.Size32);
                    coffee.AddImage(() => Emoticons.coffee_48, ImageListSize.Size48);
                    coffee.AddImage(() => Emoticons.coffee_64, ImageListSize.Size64);
                    coffee.AddImage(() => Emoticons.coffee_128, ImageListSize.Size128);
                }
                return coffee;
            }
        }

        /// <summary>
        /// The property name is Coolglasses, with one capital, matching the field and the resource
        /// prefix coolglasses used below.
        /// </summary>
        public static ImageList Coolglasses {
            get {
                if (coolglasses == null) {
                    coolglasses = new ImageList();
                    coolglasses.AddImage(() => Emoticons.coolglasses_16, ImageListSize.Size16);
                    coolglasses.AddImage(() => Emoticons.coolglasses_20, ImageListSize.Size20);
                    coolglasses.AddImage(() => Emoticons.coolglasses_24, ImageListSize.Size24);
                    coolglasses.AddImage(() => Emoticons.coolglasses_32, ImageListSize.Size32);
                    coolglasses.AddImage(() => Emoticons.coolglasses_48, ImageListSize.Size48);
                    coolglasses.AddImage(() => Emoticons.coolglasses_64, ImageListSize.Size64);
                    coolglasses.AddImage(() => Emoticons.coolglasses_128, ImageListSize.Size128);
                }
                // The list returned here holds the seven coolglasses entries added on first read.
                return coolglasses;
            }
        }

        /// <summary>
        /// Cry uses the same seven sizes as every other emoticon, so code that asks any of these
        /// lists for a given ImageListSize finds an entry registered for it.
        /// </summary>
        public static ImageList Cry {
            get {
                if (cry == null) {
                    cry = new ImageList();
                    cry.AddImage(() => Emoticons.cry_16, ImageListSize.Size16);
                    cry.AddImage(() => Emoticons.cry_20, ImageListSize.Size20);
                    cry.AddImage(() => Emoticons.cry_24, ImageListSize.Size24);
                    cry.AddImage(() => Emoticons.cry_32, ImageListSize.Size32);
                    cry.AddImage(() => Emoticons.cry_48, ImageListSize.Size48);
                    cry.AddImage(() => Emoticons.cry_64, ImageListSize.Size64);
                    cry.AddImage(() => Emoticons.cry_128, ImageListSize.Size128);
                }
                return cry;
            }
        }

        /// <summary>
        /// First read of Devil creates the list. The check runs again on each read but succeeds
        /// only while devil is still null.
        /// </summary>
        public static ImageList Devil {
            get {
                if (devil == null) {
                    devil = new ImageList();
                    devil.AddImage(() => Emoticons.devil_16, ImageListSize.Size16);
                    devil.AddImage(() => Emoticons.devil_20, ImageListSize.Size20);
                    devil.AddImage(() => Emoticons.devil_24, ImageListSize.Size24);
                    devil.AddImage(() => Emoticons.devil_32, ImageListSize.Size32);
                    devil.AddImage(() => Emoticons.devil_48, ImageListSize.Size48);
                    devil.AddImage(() => Emoticons.devil_64, ImageListSize.Size64);
                    devil.AddImage(() => Emoticons.devil_128, ImageListSize.Size128);
                }
                // Returns the same Devil list every time after the first read.
                return devil;
            }
        }

        /// <summary>
        /// Flower, like all forty properties, exposes only a getter, so the class gives callers
        /// nothing to configure.
        /// </summary>
        public static ImageList Flower {
            get {
                if (flower == null) {
                    flower = new ImageList();
                    flower.AddImage(() => Emoticons.flower_16, ImageListSize.Size16);
                    flower.AddImage(() => Emoticons.flower_20, ImageListSize.Size20);
                    flower.AddImage(() => Emoticons.flower_24, ImageListSize.Size24);
                    flower.AddImage(() => Emoticons.flower_32, ImageListSize.Size32);
                    flower.AddImage(() => Emoticons.flower_48, ImageListSize.Size48);
                    flower.AddImage(() => Emoticons.flower_64, ImageListSize.Size64);
                    flower.AddImage(() => Emoticons.flower_128, ImageListSize.Size128);
                }
                return flower;
            }
        }

        /// <summary>
        /// The frowning resources are paired with sizes in the same fixed ascending order used
        /// throughout.
        /// </summary>
        public static ImageList Frowning {
            get {
                if (frowning == null) {
                    frowning = new ImageList();
                    frowning.AddImage(() => Emoticons.frowning_16, ImageListSize.Size16);
                    frowning.AddImage(() => Emoticons.frowning_20, ImageListSize.Size20);
                    frowning.AddImage(() => Emoticons.frowning_24, ImageListSize.Size24);
                    frowning.AddImage(() => Emoticons.frowning_32, ImageListSize.Size32);
                    frowning.AddImage(() => Emoticons.frowning_48, ImageListSize.Size48);
                    frowning.AddImage(() => Emoticons.frowning_64, ImageListSize.Size64);
                    frowning.AddImage(() => Emoticons.frowning_128, ImageListSize.Size128);
                }
                return frowning;
            }
        }

        /// <summary>
        /// Heart is built on demand and then kept for the rest of the run, as nothing here clears
        /// the field.
        /// </summary>
        public static ImageList Heart {
            get {
                if (heart == null) {
                    heart = new ImageList();
                    heart.AddImage(() => Emoticons.heart_16, ImageListSize.Size16);
                    heart.AddImage(() => Emoticons.heart_20, ImageListSize.Size20);
                    heart.AddImage(() => Emoticons.heart_24, ImageListSize.Size24);
                    heart.AddImage(() => Emoticons.heart_32, ImageListSize.Size32);
                    heart.AddImage(() => Emoticons.heart_48, ImageListSize.Size48);
                    heart.AddImage(() => Emoticons.heart_64, ImageListSize.Size64);
                    heart.AddImage(() => Emoticons.heart_128, ImageListSize.Size128);
                }
                return heart;
            }
        }

        /// <summary>
        /// Hi is kept as the property name for the hi resources and field; the name is used as it
        /// stands.
        /// </summary>
        public static ImageList Hi {
            get {
                if (hi == null) {
                    hi = new ImageList();
                    hi.AddImage(() => Emoticons.hi_16, ImageListSize.Size16);
                    hi.AddImage(() => Emoticons.hi_20, ImageListSize.Size20);
                    hi.AddImage(() => Emoticons.hi_24, ImageListSize.Size24);
                    hi.AddImage(() => Emoticons.hi_32, ImageListSize.Size32);
                    hi.AddImage(() => Emoticons.hi_48, ImageListSize.Size48);
                    hi.AddImage(() => Emoticons.hi_64, ImageListSize.Size64);
                    hi.AddImage(() => Emoticons.hi_128, ImageListSize.Size128);
                }
                // The first reader of Hi causes the build; every later reader gets the result.
                return hi;
            }
        }

        /// <summary>
        /// Cheese is listed between Hi and Idea, but declaration order has no effect on when any
        /// list is built; only reading the property does.
        /// </summary>
        public static ImageList Cheese {
            get {
                if (cheese == null) {
                    cheese = new ImageList();
                    cheese.AddImage(() => Emoticons.cheese_16, ImageListSize.Size16);
                    cheese.AddImage(() => Emoticons.cheese_20, ImageListSize.Size20);
                    cheese.AddImage(() => Emoticons.cheese_24, ImageListSize.Size24);
                    cheese.AddImage(() => Emoticons.cheese_32, ImageListSize.Size32);
                    cheese.AddImage(() => Emoticons.cheese_48, ImageListSize.Size48);
                    cheese.AddImage(() => Emoticons.cheese_64, ImageListSize.Size64);
                    cheese.AddImage(() => Emoticons.cheese_128, ImageListSize.Size128);
                }
                return cheese;
            }
        }

        /// <summary>
        /// Idea pairs idea_16 through idea_128 with Size16 through Size128 in the same seven steps
        /// as the rest.
        /// </summary>
        public static ImageList Idea {
            get {
                if (idea == null) {
                    idea = new ImageList();
                    idea.AddImage(() => Emoticons.idea_16, ImageListSize.Size16);
                    idea.AddImage(() => Emoticons.idea_20, ImageListSize.Size20);
                    idea.AddImage(() => Emoticons.idea_24, ImageListSize.Size24);
                    idea.AddImage(() => Emoticons.idea_32, ImageListSize.Size32);
                    idea.AddImage(() => Emoticons.idea_48, ImageListSize.Size48);
                    idea.AddImage(() => Emoticons.idea_64, ImageListSize.Size64);
                    idea.AddImage(() => Emoticons.idea_128, ImageListSize.Size128);
                }
                return idea;
            }
        }

        /// <summary>
        /// Kiss repeats the pattern exactly. A size added to ImageListSize would need a new entry
        /// here and in each other property to be covered.
        /// </summary>
        public static ImageList Kiss {
            get {
                if (kiss == null) {
                    kiss = new ImageList();
                    kiss.AddImage(() => Emoticons.kiss_16, ImageListSize.Size16);
                    kiss.AddImage(() => Emoticons.kiss_20, ImageListSize.Size20);
                    kiss.AddImage(() => Emoticons.kiss_24, ImageListSize.Size24);
                    kiss.AddImage(() => Emoticons.kiss_32, ImageListSize.Size32);
                    kiss.AddImage(() => Emoticons.kiss_48, ImageListSize.Size48);
                    kiss.AddImage(() => Emoticons.kiss_64, ImageListSize.Size64);
                    kiss.AddImage(() => Emoticons.kiss_128, ImageListSize.Size128);
                }
                return kiss;
            }
        }

        /// <summary>
        /// The laugh list is created only when this property is first read, not when the class is
        /// first used.
        /// </summary>
        public static ImageList Laugh {
            get {
                if (laugh == null) {
                    laugh = new ImageList();
                    laugh.AddImage(() => Emoticons.laugh_16, ImageListSize.Size16);
                    laugh.AddImage(() => Emoticons.laugh_20, ImageListSize.Size20);
                    laugh.AddImage(() => Emoticons.laugh_24, ImageListSize.Size24);
                    laugh.AddImage(() => Emoticons.laugh_32, ImageListSize.Size32);
                    laugh.AddImage(() => Emoticons.laugh_48, ImageListSize.Size48);
                    laugh.AddImage(() => Emoticons.laugh_64, ImageListSize.Size64);
                    laugh.AddImage(() => Emoticons.laugh_128, ImageListSize.Size128);
                }
                // The same Laugh list is returned from then on.
                return laugh;
            }
        }

        /// <summary>
        /// Love and Heart are separate properties with separate fields and resources; building one
        /// never builds the other.
        /// </summary>
        public static ImageList Love {
            get {
                if (love == null) {
                    love = new ImageList();
                    love.AddImage(() => Emoticons.love_16, ImageListSize.Size16);
                    love.AddImage(() => Emoticons.love_20, ImageListSize.Size20);
                    love.AddImage(() => Emoticons.love_24, ImageListSize.Size24);
                    love.AddImage(() => Emoticons.love_32, ImageListSize.Size32);
                    love.AddImage(() => Emoticons.love_48, ImageListSize.Size48);
                    love.AddImage(() => Emoticons.love_64, ImageListSize.Size64);
                    love.AddImage(() => Emoticons.love_128, ImageListSize.Size128);
                }
                return love;
            }
        }

        /// <summary>
        /// Luck follows the lazy pattern; the delegate for each size reads only its own resource
        /// property.
        /// </summary>
        public static ImageList Luck {
            get {
                if (luck == null) {
                    luck = new ImageList();
                    luck.AddImage(() => Emoticons.luck_16, ImageListSize.Size16);
                    luck.AddImage(() => Emoticons.luck_20, ImageListSize.Size20);
                    luck.AddImage(() => Emoticons.luck_24, ImageListSize.Size24);
                    luck.AddImage(() => Emoticons.luck_32, ImageListSize.Size32);
                    luck.AddImage(() => Emoticons.luck_48, ImageListSize.Size48);
                    luck.AddImage(() => Emoticons.luck_64, ImageListSize.Size64);
                    luck.AddImage(() => Emoticons.luck_128, ImageListSize.Size128);
                }
                return luck;
            }
        }

        /// <summary>
        /// Mail builds a seven-entry list on first read and keeps it in mail.
        /// </summary>
        public static ImageList Mail {
            get {
                if (mail == null) {
                    mail = new ImageList();
                    mail.AddImage(() => Emoticons.mail_16, ImageListSize.Size16);
                    mail.AddImage(() => Emoticons.mail_20, ImageListSize.Size20);
                    mail.AddImage(() => Emoticons.mail_24, ImageListSize.Size24);
                    mail.AddImage(() => Emoticons.mail_32, ImageListSize.Size32);
                    mail.AddImage(() => Emoticons.mail_48, ImageListSize.Size48);
                    mail.AddImage(() => Emoticons.mail_64, ImageListSize.Size64);
                    mail.AddImage(() => Emoticons.mail_128, ImageListSize.Size128);
                }
                return mail;
            }
        }

        /// <summary>
        /// Music, like the rest, returns the stored list once it exists. A caller holding an
        /// earlier result and one taking a new read share one object.
        /// </summary>
        public static ImageList Music {
            get {
                if (music == null) {
                    music = new ImageList();
                    music.AddImage(() => Emoticons.music_16, ImageListSize.Size16);
                    music.AddImage(() => Emoticons.music_20, ImageListSize.Size20);
                    music.AddImage(() => Emoticons.music_24, ImageListSize.Size24);
                    music.AddImage(() => Emoticons.music_32, ImageListSize.Size32);
                    music.AddImage(() => Emoticons.music_48, ImageListSize.Size48);
                    music.AddImage(() => Emoticons.music_64, ImageListSize.Size64);
                    music.AddImage(() => Emoticons.music_128, ImageListSize.Size128);
                }
                return music;
            }
        }

        /// <summary>
        /// No is used as the property name as it stands, over the no field and the no resources.
        /// </summary>
        public static ImageList No {
            get {
                if (no == null) {
                    no = new ImageList();
                    no.AddImage(() => Emoticons.no_16, ImageListSize.Size16);
                    no.AddImage(() => Emoticons.no_20, ImageListSize.Size20);
                    no.AddImage(() => Emoticons.no_24, ImageListSize.Size24);
                    no.AddImage(() => Emoticons.no_32, ImageListSize.Size32);
                    no.AddImage(() => Emoticons.no_48, ImageListSize.Size48);
                    no.AddImage(() => Emoticons.no_64, ImageListSize.Size64);
                    no.AddImage(() => Emoticons.no_128, ImageListSize.Size128);
                }
                // Returns the list built for No, with its entries added in ascending size.
                return no;
            }
        }

        /// <summary>
        /// Oh is another short name used as it stands; its field and resources share the prefix oh.
        /// </summary>
        public static ImageList Oh {
            get {
                if (oh == null) {
                    oh = new ImageList();
                    oh.AddImage(() => Emoticons.oh_16, ImageListSize.Size16);
                    oh.AddImage(() => Emoticons.oh_20, ImageListSize.Size20);
                    oh.AddImage(() => Emoticons.oh_24, ImageListSize.Size24);
                    oh.AddImage(() => Emoticons.oh_32, ImageListSize.Size32);
                    oh.AddImage(() => Emoticons.oh_48, ImageListSize.Size48);
                    oh.AddImage(() => Emoticons.oh_64, ImageListSize.Size64);
                    oh.AddImage(() => Emoticons.oh_128, ImageListSize.Size128);
                }
                return oh;
            }
        }

        /// <summary>
        /// The first read of Sick creates and fills the list before returning it, so a caller never
        /// sees it empty unless an AddImage call threw.
        /// </summary>
        public static ImageList Sick {
            get {
                if (sick == null) {
                    sick = new ImageList();
                    sick.AddImage(() => Emoticons.sick_16, ImageListSize.Size16);
                    sick.AddImage(() => Emoticons.sick_20, ImageListSize.Size20);
                    sick.AddImage(() => Emoticons.sick_24, ImageListSize.Size24);
                    sick.AddImage(() => Emoticons.sick_32, ImageListSize.Size32);
                    sick.AddImage(() => Emoticons.sick_48, ImageListSize.Size48);
                    sick.AddImage(() => Emoticons.sick_64, ImageListSize.Size64);
                    sick.AddImage(() => Emoticons.sick_128, ImageListSize.Size128);
                }
                return sick;
            }
        }

        /// <summary>
        /// Smiley follows the same pattern; reading it leaves all the other emoticon caches
        /// untouched.
        /// </summary>
        public static ImageList Smiley {
            get {
                if (smiley == null) {
                    smiley = new ImageList();
                    smiley.AddImage(() => Emoticons.smiley_16, ImageListSize.Size16);
                    smiley.AddImage(() => Emoticons.smiley_20, ImageListSize.Size20);
                    smiley.AddImage(() => Emoticons.smiley_24, ImageListSize.Size24);
                    smiley.AddImage(() => Emoticons.smiley_32, ImageListSize.Size32);
                    smiley.AddImage(() => Emoticons.smiley_48, ImageListSize.Size48);
                    smiley.AddImage(() => Emoticons.smiley_64, ImageListSize.Size64);
                    smiley.AddImage(() => Emoticons.smiley_128, ImageListSize.Size128);
                }
                return smiley;
            }
        }

        /// <summary>
        /// Spock draws on spock_16 through spock_128, one resource per registered size.
        /// </summary>
        public static ImageList Spock {
            get {
                if (spock == null) {
                    spock = new ImageList();
                    spock.AddImage(() => Emoticons.spock_16, ImageListSize.Size16);
                    spock.AddImage(() => Emoticons.spock_20, ImageListSize.Size20);
                    spock.AddImage(() => Emoticons.spock_24, ImageListSize.Size24);
                    spock.AddImage(() => Emoticons.spock_32, ImageListSize.Size32);
                    spock.AddImage(() => Emoticons.spock_48, ImageListSize.Size48);
                    spock.AddImage(() => Emoticons.spock_64, ImageListSize.Size64);
                    spock.AddImage(() => Emoticons.spock_128, ImageListSize.Size128);
                }
                return spock;
            }
        }

        /// <summary>
        /// Star is built on its first read and reused on every read after that.
        /// </summary>
        public static ImageList Star {
            get {
                if (star == null) {
                    star = new ImageList();
                    star.AddImage(() => Emoticons.star_16, ImageListSize.Size16);
                    star.AddImage(() => Emoticons.star_20, ImageListSize.Size20);
                    star.AddImage(() => Emoticons.star_24, ImageListSize.Size24);
                    star.AddImage(() => Emoticons.star_32, ImageListSize.Size32);
                    star.AddImage(() => Emoticons.star_48, ImageListSize.Size48);
                    star.AddImage(() => Emoticons.star_64, ImageListSize.Size64);
                    star.AddImage(() => Emoticons.star_128, ImageListSize.Size128);
                }
                // The instance returned here is the one stored in star on the first read.
                return star;
            }
        }

        /// <summary>
        /// Stop repeats the lazy build. Its name is the emoticon's own and has nothing to do with
        /// stopping any process.
        /// </summary>
        public static ImageList Stop {
            get {
                if (stop == null) {
                    stop = new ImageList();
                    stop.AddImage(() => Emoticons.stop_16, ImageListSize.Size16);
                    stop.AddImage(() => Emoticons.stop_20, ImageListSize.Size20);
                    stop.AddImage(() => Emoticons.stop_24, ImageListSize.Size24);
                    stop.AddImage(() => Emoticons.stop_32, ImageListSize.Size32);
                    stop.AddImage(() => Emoticons.stop_48, ImageListSize.Size48);
                    stop.AddImage(() => Emoticons.stop_64, ImageListSize.Size64);
                    stop.AddImage(() => Emoticons.stop_128, ImageListSize.Size128);
                }
                return stop;
            }
        }

        /// <summary>
        /// The tongue resources are registered with the same seven sizes, smallest first.
        /// </summary>
        public static ImageList Tongue {
            get {
                if (tongue == null) {
                    tongue = new ImageList();
                    tongue.AddImage(() => Emoticons.tongue_16, ImageListSize.Size16);
                    tongue.AddImage(() => Emoticons.tongue_20, ImageListSize.Size20);
                    tongue.AddImage(() => Emoticons.tongue_24, ImageListSize.Size24);
                    tongue.AddImage(() => Emoticons.tongue_32, ImageListSize.Size32);
                    tongue.AddImage(() => Emoticons.tongue_48, ImageListSize.Size48);
                    tongue.AddImage(() => Emoticons.tongue_64, ImageListSize.Size64);
                    tongue.AddImage(() => Emoticons.tongue_128, ImageListSize.Size128);
                }
                return tongue;
            }
        }

        /// <summary>
        /// Top is used as the property name as it stands, matching the top field and resources.
        /// </summary>
        public static ImageList Top {
            get {
                if (top == null) {
                    top = new ImageList();
                    top.AddImage(() => Emoticons.top_16, ImageListSize.Size16);
                    top.AddImage(() => Emoticons.top_20, ImageListSize.Size20);
                    top.AddImage(() => Emoticons.top_24, ImageListSize.Size24);
                    top.AddImage(() => Emoticons.top_32, ImageListSize.Size32);
                    top.AddImage(() => Emoticons.top_48, ImageListSize.Size48);
                    top.AddImage(() => Emoticons.top_64, ImageListSize.Size64);
                    top.AddImage(() => Emoticons.top_128, ImageListSize.Size128);
                }
                // Once built, this list is returned unchanged by later reads of Top, apart from
                // any changes callers make to it.
                return top;
            }
        }

        /// <summary>
        /// Unhappy is built on demand like the rest. Its field is separate from frowning and cry,
        /// so each of these lists is built and cached on its own.
        /// </summary>
        public static ImageList Unhappy {
            get {
                if (unhappy == null) {
                    unhappy = new ImageList();
                    unhappy.AddImage(() => Emoticons.unhappy_16, ImageListSize.Size16);
                    unhappy.AddImage(() => Emoticons.unhappy_20, ImageListSize.Size20);
                    unhappy.AddImage(() => Emoticons.unhappy_24, ImageListSize.Size24);
                    unhappy.AddImage(() => Emoticons.unhappy_32, ImageListSize.Size32);
                    unhappy.AddImage(() => Emoticons.unhappy_48, ImageListSize.Size48);
                    unhappy.AddImage(() => Emoticons.unhappy_64, ImageListSize.Size64);
                    unhappy.AddImage(() => Emoticons.unhappy_128, ImageListSize.Size128);
                }
                return unhappy;
            }
        }

        /// <summary>
        /// Wink registers seven delegates; none of them is invoked by this getter.
        /// </summary>
        public static ImageList Wink {
            get {
                if (wink == null) {
                    wink = new ImageList();
                    wink.AddImage(() => Emoticons.wink_16, ImageListSize.Size16);
                    wink.AddImage(() => Emoticons.wink_20, ImageListSize.Size20);
                    wink.AddImage(() => Emoticons.wink_24, ImageListSize.Size24);
                    wink.AddImage(() => Emoticons.wink_32, ImageListSize.Size32);
                    wink.AddImage(() => Emoticons.wink_48, ImageListSize.Size48);
                    wink.AddImage(() => Emoticons.wink_64, ImageListSize.Size64);
                    wink.AddImage(() => Emoticons.wink_128, ImageListSize.Size128);
                }
                // Every read after the first returns this same wink list.
                return wink;
            }
        }

        /// <summary>
        /// Yes is the last of the forty properties and has the same shape as Alien: null check,
        /// create, seven AddImage calls, return.
        /// </summary>
        public static ImageList Yes {
            get {
                if (yes == null) {
                    yes = new ImageList();
                    yes.AddImage(() => Emoticons.yes_16, ImageListSize.Size16);
                    yes.AddImage(() => Emoticons.yes_20, ImageListSize.Size20);
                    yes.AddImage(() => Emoticons.yes_24, ImageListSize.Size24);
                    yes.AddImage(() => Emoticons.yes_32, ImageListSize.Size32);
                    yes.AddImage(() => Emoticons.yes_48, ImageListSize.Size48);
                    yes.AddImage(() => Emoticons.yes_64, ImageListSize.Size64);
                    yes.AddImage(() => Emoticons.yes_128, ImageListSize.Size128);
                }
                // Returns the cached Yes list. Like every list here, it stays in its static field
                // for the rest of the run.
                return yes;
            }
        }
    }
}
