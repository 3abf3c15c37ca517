/*
 * Provides a fixed set of emoticons, each as a cached ImageList that holds one resource image per
 * pixel size: 16, 20, 24, 32, 48, 64 and 128. Every public property uses the same pattern. A
 * private static field starts null. The getter builds and stores the list on its first read, and
 * every later read returns that stored instance. Each build makes seven AddImage calls in
 * ascending size order, and each call gets a lambda that reads the matching size-suffixed property
 * of the resources class. No setup call is needed; reading a property is enough to create its
 * list.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.Emoticons.Emoticons;

using Emoticons = RenriVel.Resources.Emoticons.Emoticons;

/// <summary>
/// A static class with no instances; all of its state lives in private static fields, one per
/// emoticon and 40 in all, each paired with a read-only property of the same name. If all 40 are
/// read, 280 AddImage calls run in total (40 × 7), each only once, because no field is ever set
/// back to null.
/// </summary>
public static class MultiResEmoticons
{
    #region Alien

    /// <summary>
    /// Backing cache for Alien. It is null until the first read and is only ever assigned a newly
    /// created list, so once set it is never rebuilt.
    /// </summary>
    private static ImageList alien;
    public static ImageList Alien
    {
        // Worked trace: on the first read alien is null, so a list is created, seven images are
        // registered and that list is returned. On a second read the null check returns the same
        // object at once without touching the resources class.
        get
        {
            if (alien is not null)
                return alien;

            // Creation happens only on the path where the cache was empty. This is the one place
            // the field changes.
            alien = new ImageList();
            // A lambda is passed instead of the resource value, so alien_16 is read only when
            // AddImage or a later caller invokes the delegate, not merely because this line runs.
            alien.AddImage(() => Emoticons.alien_16, ImageListSize.Size16x16);
            // The pairing of resource suffix and size value is kept by hand: alien_20 goes with
            // Size20x20. Adding a new size means adding both the resource and a matching call in
            // every getter.
            alien.AddImage(() => Emoticons.alien_20, ImageListSize.Size20x20);
            alien.AddImage(() => Emoticons.alien_24, ImageListSize.Size24x24);
            alien.AddImage(() => Emoticons.alien_32, ImageListSize.Size32x32);
            alien.AddImage(() => Emoticons.alien_48, ImageListSize.Size48x48);
            alien.AddImage(() => Emoticons.alien_64, ImageListSize.Size64x64);
            // 128 is the largest and last size registered, making seven entries in the Alien list.
            alien.AddImage(() => Emoticons.alien_128, ImageListSize.Size128x128);
            return alien;
        }
    }

    #endregion

    #region Angry

    private static ImageList angry;
    /// <summary>
    /// Angry uses the same build-once steps as Alien. Its first read fills seven entries, angry_16
    /// through angry_128, and caches the list in angry.
    /// </summary>
    public static ImageList Angry
    {
        get
        {
            if (angry is not null)
                return angry;

            angry = new ImageList();
            angry.AddImage(() => Emoticons.angry_16, ImageListSize.Size16x16);
            angry.AddImage(() => Emoticons.angry_20, ImageListSize.Size20x20);
            angry.AddImage(() => Emoticons.angry_24, ImageListSize.Size24x24);
            angry.AddImage(() => Emoticons.angry_32, ImageListSize.Size32x32);
            angry.AddImage(() => Emoticons.angry_48, ImageListSize.Size48x48);
            angry.AddImage(() => Emoticons.angry_64, ImageListSize.Size64x64);
            angry.AddImage(() => Emoticons.angry_128, ImageListSize.Size128x128);
            return angry;
        }
    }

    #endregion

    #region Annoyed

    private static ImageList annoyed;
    /// <summary>
    /// Every read of Annoyed after the first returns the identical object. Any change a caller
    /// makes through ImageList members is therefore seen by every later reader.
    /// </summary>
    public static ImageList Annoyed
    {
        get
        {
            if (annoyed is not null)
                return annoyed;

            annoyed = new ImageList();
            annoyed.AddImage(() => Emoticons.annoyed_16, ImageListSize.Size16x16);
            annoyed.AddImage(() => Emoticons.annoyed_20, ImageListSize.Size20x20);
            annoyed.AddImage(() => Emoticons.annoyed_24, ImageListSize.Size24x24);
            annoyed.AddImage(() => Emoticons.annoyed_32, ImageListSize.Size32x32);
            annoyed.AddImage(() => Emoticons.annoyed_48, ImageListSize.Size48x48);
            annoyed.AddImage(() => Emoticons.annoyed_64, ImageListSize.Size64x64);
            annoyed.AddImage(() => Emoticons.annoyed_128, ImageListSize.Size128x128);
            return annoyed;
        }
    }

    #endregion

    #region Applause

    private static ImageList applause;
    public static ImageList Applause
    {
        get
        {
            if (applause is not null)
                return applause;

            // Reaching this line means applause was null. The early return above skips all seven
            // AddImage calls on later reads.
            applause = new ImageList();
            applause.AddImage(() => Emoticons.applause_16, ImageListSize.Size16x16);
            applause.AddImage(() => Emoticons.applause_20, ImageListSize.Size20x20);
            applause.AddImage(() => Emoticons.applause_24, ImageListSize.Size24x24);
            applause.AddImage(() => Emoticons.applause_32, ImageListSize.Size32x32);
            applause.AddImage(() => Emoticons.applause_48, ImageListSize.Size48x48);
            applause.AddImage(() => Emoticons.applause_64, ImageListSize.Size64x64);
            applause.AddImage(() => Emoticons.applause_128, ImageListSize.Size128x128);
            return applause;
        }
    }

    #endregion

    #region Bawl

    private static ImageList bawl;
    public static ImageList Bawl
    {
        get
        {
            if (bawl is not null)
                return bawl;

            bawl = new ImageList();
            // The lambdas capture no locals. Each reads the static property bawl_N when invoked,
            // so it yields whatever that property returns at that moment.
            bawl.AddImage(() => Emoticons.bawl_16, ImageListSize.Size16x16);
            bawl.AddImage(() => Emoticons.bawl_20, ImageListSize.Size20x20);
            bawl.AddImage(() => Emoticons.bawl_24, ImageListSize.Size24x24);
            bawl.AddImage(() => Emoticons.bawl_32, ImageListSize.Size32x32);
            bawl.AddImage(() => Emoticons.bawl_48, ImageListSize.Size48x48);
            bawl.AddImage(() => Emoticons.bawl_64, ImageListSize.Size64x64);
            bawl.AddImage(() => Emoticons.bawl_128, ImageListSize.Size128x128);
            return bawl;
        }
    }

    #endregion

    #region Beer

    private static ImageList beer;
    /// <summary>
    /// Beer has no setter, so callers cannot replace the cached list; only this getter ever assigns
    /// beer.
    /// </summary>
    public static ImageList Beer
    {
        get
        {
            if (beer is not null)
                return beer;

            beer = new ImageList();
            beer.AddImage(() => Emoticons.beer_16, ImageListSize.Size16x16);
            beer.AddImage(() => Emoticons.beer_20, ImageListSize.Size20x20);
            beer.AddImage(() => Emoticons.beer_24, ImageListSize.Size24x24);
            beer.AddImage(() => Emoticons.beer_32, ImageListSize.Size32x32);
            beer.AddImage(() => Emoticons.beer_48, ImageListSize.Size48x48);
            beer.AddImage(() => Emoticons.beer_64, ImageListSize.Size64x64);
            beer.AddImage(() => Emoticons.beer_128, ImageListSize.Size128x128);
            return beer;
        }
    }

    #endregion

    #region Biggrin

    private static ImageList biggrin;
    public static ImageList Biggrin
    {
        get
        {
            if (biggrin is not null)
                return biggrin;

            // A caller that reads Biggrin twice runs this line and the seven calls below only
            // once. The two results are the same reference.
            biggrin = new ImageList();
            biggrin.AddImage(() => Emoticons.biggrin_16, ImageListSize.Size16x16);
            biggrin.AddImage(() => Emoticons.biggrin_20, ImageListSize.Size20x20);
            biggrin.AddImage(() => Emoticons.biggrin_24, ImageListSize.Size24x24);
            biggrin.AddImage(() => Emoticons.biggrin_32, ImageListSize.Size32x32);
            biggrin.AddImage(() => Emoticons.biggrin_48, ImageListSize.Size48x48);
            biggrin.AddImage(() => Emoticons.biggrin_64, ImageListSize.Size64x64);
            biggrin.AddImage(() => Emoticons.biggrin_128, ImageListSize.Size128x128);
            return biggrin;
        }
    }

    #endregion

    #region Blank

    private static ImageList blank;
    /// <summary>
    /// Blank registers the same seven sizes as the other properties here, so a size available for
    /// one emoticon is registered for each of them.
    /// </summary>
    public static ImageList Blank
    {
        get
        {
            if (blank is not null)
                return blank;

            blank = new ImageList();
            blank.AddImage(() => Emoticons.blank_16, ImageListSize.Size16x16);
            blank.AddImage(() => Emoticons.blank_20, ImageListSize.Size20x20);
            blank.AddImage(() => Emoticons.blank_24, ImageListSize.Size24x24);
            blank.AddImage(() => Emoticons.blank_32, ImageListSize.Size32x32);
            blank.AddImage(() => Emoticons.blank_48, ImageListSize.Size48x48);
            blank.AddImage(() => Emoticons.blank_64, ImageListSize.Size64x64);
            blank.AddImage(() => Emoticons.blank_128, ImageListSize.Size128x128);
            return blank;
        }
    }

    #endregion

    #region Blush

    private static ImageList blush;
    public static ImageList Blush
    {
        get
        {
            if (blush is not null)
                return blush;

            blush = new ImageList();
            blush.AddImage(() => Emoticons.blush_16, ImageListSize.Size16x16);
            blush.AddImage(() => Emoticons.blush_20, ImageListSize.Size20x20);
            blush.AddImage(() => Emoticons.blush_24, ImageListSize.Size24x24);
            blush.AddImage(() => Emoticons.blush_32, ImageListSize.Size32x32);
            blush.AddImage(() => Emoticons.blush_48, ImageListSize.Size48x48);
            blush.AddImage(() => Emoticons.blush_64, ImageListSize.Size64x64);
            // The calls run in ascending order, 16, 20, 24, 32, 48, 64, then 128, so the 128 entry
            // is always added last.
            blush.AddImage(() => Emoticons.blush_128, ImageListSize.Size128x128);
            return blush;
        }
    }

    #endregion

    #region Bomb

    /// <summary>
    /// Cache for Bomb, filled on first read and afterwards returned unchanged.
    /// </summary>
    private static ImageList bomb;
    public static ImageList Bomb
    {
        get
        {
            if (bomb is not null)
                return bomb;

            bomb = new ImageList();
            bomb.AddImage(() => Emoticons.bomb_16, ImageListSize.Size16x16);
            bomb.AddImage(() => Emoticons.bomb_20, ImageListSize.Size20x20);
            bomb.AddImage(() => Emoticons.bomb_24, ImageListSize.Size24x24);
            bomb.AddImage(() => Emoticons.bomb_32, ImageListSize.Size32x32);
            bomb.AddImage(() => Emoticons.bomb_48, ImageListSize.Size48x48);
            bomb.AddImage(() => Emoticons.bomb_64, ImageListSize.Size64x64);
            bomb.AddImage(() => Emoticons.bomb_128, ImageListSize.Size128x128);
            return bomb;
        }
    }

    #endregion

    #region Bored

    private static ImageList bored;
    public static ImageList Bored
    {
        get
        {
            // The null check is the only test. Once bored holds a list, nothing in this class sets
            // it back to null, so the resources are not read again here.
            if (bored is not null)
                return bored;

            bored = new ImageList();
            bored.AddImage(() => Emoticons.bored_16, ImageListSize.Size16x16);
            bored.AddImage(() => Emoticons.bored_20, ImageListSize.Size20x20);
            bored.AddImage(() => Emoticons.bored_24, ImageListSize.Size24x24);
            bored.AddImage(() => Emoticons.bored_32, ImageListSize.Size32x32);
            bored.AddImage(() => Emoticons.bored_48, ImageListSize.Size48x48);
            bored.AddImage(() => Emoticons.bored_64, ImageListSize.Size64x64);
            bored.AddImage(() => Emoticons.bored_128, ImageListSize.Size128x128);
            return bored;
        }
    }

    #endregion

    #region Bump

    private static ImageList bump;
    public static ImageList Bump
    {
        get
        {
            if (bump is not null)
                return bump;

            bump = new ImageList();
            // bump_16 pairs with Size16x16, the smallest of the seven sizes registered for Bump.
            bump.AddImage(() => Emoticons.bump_16, ImageListSize.Size16x16);
            bump.AddImage(() => Emoticons.bump_20, ImageListSize.Size20x20);
            bump.AddImage(() => Emoticons.bump_24, ImageListSize.Size24x24);
            bump.AddImage(() => Emoticons.bump_32, ImageListSize.Size32x32);
            bump.AddImage(() => Emoticons.bump_48, ImageListSize.Size48x48);
            bump.AddImage(() => Emoticons.bump_64, ImageListSize.Size64x64);
            bump.AddImage(() => Emoticons.bump_128, ImageListSize.Size128x128);
            return bump;
        }
    }

    #endregion

    #region Coffee

    private static ImageList coffee;
    /// <summary>
    /// Coffee builds its list at most once. Reads made before that first one leave coffee null and
    /// cost nothing.
    /// </summary>
    public static ImageList Coffee
    {
        get
        {
            if (coffee is not null)
                return coffee;

            coffee = new ImageList();
            coffee.AddImage(() => Emoticons.coffee_16, ImageListSize.Size16x16);
            coffee.AddImage(() => Emoticons.coffee_20, ImageListSize.Size20x20);
            coffee.AddImage(() => Emoticons.coffee_24, ImageListSize.Size24x24);
            coffee.AddImage(() => Emoticons.coffee_32, ImageListSize.Size32x32);
            coffee.AddImage(() => Emoticons.coffee_48, ImageListSize.Size48x48);
            coffee.AddImage(() => Emoticons.coffee_64, ImageListSize.Size64x64);
            coffee.AddImage(() => Emoticons.coffee_128, ImageListSize.Size128x128);
            return coffee;
        }
    }

    #endregion

    #region Coolglasses

    private static ImageList coolglasses;
    public static ImageList Coolglasses
    {
        get
        {
            if (coolglasses is not null)
                return coolglasses;

            coolglasses = new ImageList();
            // Each of the seven Coolglasses entries reads its own resource property,
            // coolglasses_16 up to coolglasses_128. No image is shared between sizes.
            coolglasses.AddImage(() => Emoticons.coolglasses_16, ImageListSize.Size16x16);
            coolglasses.AddImage(() => Emoticons.coolglasses_20, ImageListSize.Size20x20);
            coolglasses.AddImage(() => Emoticons.coolglasses_24, ImageListSize.Size24x24);
            coolglasses.AddImage(() => Emoticons.coolglasses_32, ImageListSize.Size32x32);
            coolglasses.AddImage(() => Emoticons.coolglasses_48, ImageListSize.Size48x48);
            coolglasses.AddImage(() => Emoticons.coolglasses_64, ImageListSize.Size64x64);
            coolglasses.AddImage(() => Emoticons.coolglasses_128, ImageListSize.Size128x128);
            return coolglasses;
        }
    }

    #endregion

    #region Cry

    private static ImageList cry;
    public static ImageList Cry
    {
        get
        {
            // When cry already holds a list, the getter ends here. Cry then returns seven entries
            // built on the first read.
            if (cry is not null)
                return cry;

            cry = new ImageList();
            cry.AddImage(() => Emoticons.cry_16, ImageListSize.Size16x16);
            cry.AddImage(() => Emoticons.cry_20, ImageListSize.Size20x20);
            cry.AddImage(() => Emoticons.cry_24, ImageListSize.Size24x24);
            cry.AddImage(() => Emoticons.cry_32, ImageListSize.Size32x32);
            cry.AddImage(() => Emoticons.cry_48, ImageListSize.Size48x48);
            cry.AddImage(() => Emoticons.cry_64, ImageListSize.Size64x64);
            cry.AddImage(() => Emoticons.cry_128, ImageListSize.Size128x128);
            return cry;
        }
    }

    #endregion

    #region Devil

    private static ImageList devil;
    public static ImageList Devil
    {
        get
        {
            if (devil is not null)
                return devil;

            // For Devil, the list is assigned to the field before its entries are added, and the
            // same reference is returned at the end.
            devil = new ImageList();
            devil.AddImage(() => Emoticons.devil_16, ImageListSize.Size16x16);
            devil.AddImage(() => Emoticons.devil_20, ImageListSize.Size20x20);
            devil.AddImage(() => Emoticons.devil_24, ImageListSize.Size24x24);
            devil.AddImage(() => Emoticons.devil_32, ImageListSize.Size32x32);
            devil.AddImage(() => Emoticons.devil_48, ImageListSize.Size48x48);
            devil.AddImage(() => Emoticons.devil_64, ImageListSize.Size64x64);
            devil.AddImage(() => Emoticons.devil_128, ImageListSize.Size128x128);
            return devil;
        }
    }

    #endregion

    #region Flower

    private static ImageList flower;
    public static ImageList Flower
    {
        get
        {
            if (flower is not null)
                return flower;

            flower = new ImageList();
            // flower_16 is the first of seven registrations. The lambda defers the resource read
            // to whoever invokes it.
            flower.AddImage(() => Emoticons.flower_16, ImageListSize.Size16x16);
            flower.AddImage(() => Emoticons.flower_20, ImageListSize.Size20x20);
            flower.AddImage(() => Emoticons.flower_24, ImageListSize.Size24x24);
            flower.AddImage(() => Emoticons.flower_32, ImageListSize.Size32x32);
            flower.AddImage(() => Emoticons.flower_48, ImageListSize.Size48x48);
            flower.AddImage(() => Emoticons.flower_64, ImageListSize.Size64x64);
            flower.AddImage(() => Emoticons.flower_128, ImageListSize.Size128x128);
            return flower;
        }
    }

    #endregion

    #region Frowning

    private static ImageList frowning;
    /// <summary>
    /// Frowning follows the same null-check, build and return steps, with the frowning_N resources
    /// in size order.
    /// </summary>
    public static ImageList Frowning
    {
        get
        {
            if (frowning is not null)
                return frowning;

            frowning = new ImageList();
            frowning.AddImage(() => Emoticons.frowning_16, ImageListSize.Size16x16);
            frowning.AddImage(() => Emoticons.frowning_20, ImageListSize.Size20x20);
            frowning.AddImage(() => Emoticons.frowning_24, ImageListSize.Size24x24);
            frowning.AddImage(() => Emoticons.frowning_32, ImageListSize.Size32x32);
            frowning.AddImage(() => Emoticons.frowning_48, ImageListSize.Size48x48);
            frowning.AddImage(() => Emoticons.frowning_64, ImageListSize.Size64x64);
            frowning.AddImage(() => Emoticons.frowning_128, ImageListSize.Size128x128);
            return frowning;
        }
    }

    #endregion

    #region Heart

    /// <summary>
    /// Cache for Heart. Its null default on first use is what triggers the build.
    /// </summary>
    private static ImageList heart;
    public static ImageList Heart
    {
        get
        {
            if (heart is not null)
                return heart;

            heart = new ImageList();
            heart.AddImage(() => Emoticons.heart_16, ImageListSize.Size16x16);
            heart.AddImage(() => Emoticons.heart_20, ImageListSize.Size20x20);
            heart.AddImage(() => Emoticons.heart_24, ImageListSize.Size24x24);
            heart.AddImage(() => Emoticons.heart_32, ImageListSize.Size32x32);
            heart.AddImage(() => Emoticons.heart_48, ImageListSize.Size48x48);
            heart.AddImage(() => Emoticons.heart_64, ImageListSize.Size64x64);
            heart.AddImage(() => Emoticons.heart_128, ImageListSize.Size128x128);
            return heart;
        }
    }

    #endregion

    #region Hi

    private static ImageList hi;
    /// <summary>
    /// Hi returns the same list from the second read on. The seven AddImage calls run only on the
    /// first read.
    /// </summary>
    public static ImageList Hi
    {
        get
        {
            if (hi is not null)
                return hi;

            hi = new ImageList();
            hi.AddImage(() => Emoticons.hi_16, ImageListSize.Size16x16);
            hi.AddImage(() => Emoticons.hi_20, ImageListSize.Size20x20);
            hi.AddImage(() => Emoticons.hi_24, ImageListSize.Size24x24);
            hi.AddImage(() => Emoticons.hi_32, ImageListSize.Size32x32);
            hi.AddImage(() => Emoticons.hi_48, ImageListSize.Size48x48);
            hi.AddImage(() => Emoticons.hi_64, ImageListSize.Size64x64);
            hi.AddImage(() => Emoticons.hi_128, ImageListSize.Size128x128);
            return hi;
        }
    }

    #endregion

    #region Cheese

    private static ImageList cheese;
    public static ImageList Cheese
    {
        get
        {
            if (cheese is not null)
                return cheese;

            // Cheese is built from cheese_16 through cheese_128 when cheese is still null.
            cheese = new ImageList();
            cheese.AddImage(() => Emoticons.cheese_16, ImageListSize.Size16x16);
            cheese.AddImage(() => Emoticons.cheese_20, ImageListSize.Size20x20);
            cheese.AddImage(() => Emoticons.cheese_24, ImageListSize.Size24x24);
            cheese.AddImage(() => Emoticons.cheese_32, ImageListSize.Size32x32);
            cheese.AddImage(() => Emoticons.cheese_48, ImageListSize.Size48x48);
            cheese.AddImage(() => Emoticons.cheese_64, ImageListSize.Size64x64);
            cheese.AddImage(() => Emoticons.cheese_128, ImageListSize.Size128x128);
            return cheese;
        }
    }

    #endregion

    #region Idea

    private static ImageList idea;
    /// <summary>
    /// Idea exposes only a getter, so the idea field changes only inside it, and only once.
    /// </summary>
    public static ImageList Idea
    {
        get
        {
            if (idea is not null)
                return idea;

            idea = new ImageList();
            idea.AddImage(() => Emoticons.idea_16, ImageListSize.Size16x16);
            idea.AddImage(() => Emoticons.idea_20, ImageListSize.Size20x20);
            idea.AddImage(() => Emoticons.idea_24, ImageListSize.Size24x24);
            idea.AddImage(() => Emoticons.idea_32, ImageListSize.Size32x32);
            idea.AddImage(() => Emoticons.idea_48, ImageListSize.Size48x48);
            idea.AddImage(() => Emoticons.idea_64, ImageListSize.Size64x64);
            idea.AddImage(() => Emoticons.idea_128, ImageListSize.Size128x128);
            return idea;
        }
    }

    #endregion

    #region Kiss

    private static ImageList kiss;
    public static ImageList Kiss
    {
        get
        {
            if (kiss is not null)
                return kiss;

            kiss = new ImageList();
            // The lambda for kiss_16 is paired with Size16x16; each later call moves one step up
            // the size list.
            kiss.AddImage(() => Emoticons.kiss_16, ImageListSize.Size16x16);
            kiss.AddImage(() => Emoticons.kiss_20, ImageListSize.Size20x20);
            kiss.AddImage(() => Emoticons.kiss_24, ImageListSize.Size24x24);
            kiss.AddImage(() => Emoticons.kiss_32, ImageListSize.Size32x32);
            kiss.AddImage(() => Emoticons.kiss_48, ImageListSize.Size48x48);
            kiss.AddImage(() => Emoticons.kiss_64, ImageListSize.Size64x64);
            kiss.AddImage(() => Emoticons.kiss_128, ImageListSize.Size128x128);
            return kiss;
        }
    }

    #endregion

    #region Laugh

    private static ImageList laugh;
    public static ImageList Laugh
    {
        get
        {
            // After the first read, this check returns the cached Laugh list and skips its seven
            // registrations.
            if (laugh is not null)
                return laugh;

            laugh = new ImageList();
            laugh.AddImage(() => Emoticons.laugh_16, ImageListSize.Size16x16);
            laugh.AddImage(() => Emoticons.laugh_20, ImageListSize.Size20x20);
            laugh.AddImage(() => Emoticons.laugh_24, ImageListSize.Size24x24);
            laugh.AddImage(() => Emoticons.laugh_32, ImageListSize.Size32x32);
            laugh.AddImage(() => Emoticons.laugh_48, ImageListSize.Size48x48);
            laugh.AddImage(() => Emoticons.laugh_64, ImageListSize.Size64x64);
            laugh.AddImage(() => Emoticons.laugh_128, ImageListSize.Size128x128);
            return laugh;
        }
    }

    #endregion

    #region Love

    private static ImageList love;
    public static ImageList Love
    {
        get
        {
            if (love is not null)
                return love;

            // A new list is made for Love only when love is null. The seven calls below then fill
            // it.
            love = new ImageList();
            love.AddImage(() => Emoticons.love_16, ImageListSize.Size16x16);
            love.AddImage(() => Emoticons.love_20, ImageListSize.Size20x20);
            love.AddImage(() => Emoticons.love_24, ImageListSize.Size24x24);
            love.AddImage(() => Emoticons.love_32, ImageListSize.Size32x32);
            love.AddImage(() => Emoticons.love_48, ImageListSize.Size48x48);
            love.AddImage(() => Emoticons.love_64, ImageListSize.Size64x64);
            love.AddImage(() => Emoticons.love_128, ImageListSize.Size128x128);
            return love;
        }
    }

    #endregion

    #region Luck

    private static ImageList luck;
    public static ImageList Luck
    {
        get
        {
            if (luck is not null)
                return luck;

            luck = new ImageList();
            // luck_16 starts the seven Luck entries. Like the others, each lambda reads its
            // resource when invoked.
            luck.AddImage(() => Emoticons.luck_16, ImageListSize.Size16x16);
            luck.AddImage(() => Emoticons.luck_20, ImageListSize.Size20x20);
            luck.AddImage(() => Emoticons.luck_24, ImageListSize.Size24x24);
            luck.AddImage(() => Emoticons.luck_32, ImageListSize.Size32x32);
            luck.AddImage(() => Emoticons.luck_48, ImageListSize.Size48x48);
            luck.AddImage(() => Emoticons.luck_64, ImageListSize.Size64x64);
            luck.AddImage(() => Emoticons.luck_128, ImageListSize.Size128x128);
            return luck;
        }
    }

    #endregion

    #region Mail

    private static ImageList mail;
    /// <summary>
    /// The first read of Mail creates and fills its list. Every later read returns that same
    /// instance.
    /// </summary>
    public static ImageList Mail
    {
        get
        {
            if (mail is not null)
                return mail;

            mail = new ImageList();
            mail.AddImage(() => Emoticons.mail_16, ImageListSize.Size16x16);
            mail.AddImage(() => Emoticons.mail_20, ImageListSize.Size20x20);
            mail.AddImage(() => Emoticons.mail_24, ImageListSize.Size24x24);
            mail.AddImage(() => Emoticons.mail_32, ImageListSize.Size32x32);
            mail.AddImage(() => Emoticons.mail_48, ImageListSize.Size48x48);
            mail.AddImage(() => Emoticons.mail_64, ImageListSize.Size64x64);
            mail.AddImage(() => Emoticons.mail_128, ImageListSize.Size128x128);
            return mail;
        }
    }

    #endregion

    #region Music

    private static ImageList music;
    public static ImageList Music
    {
        get
        {
            if (music is not null)
                return music;

            music = new ImageList();
            music.AddImage(() => Emoticons.music_16, ImageListSize.Size16x16);
            music.AddImage(() => Emoticons.music_20, ImageListSize.Size20x20);
            music.AddImage(() => Emoticons.music_24, ImageListSize.Size24x24);
            music.AddImage(() => Emoticons.music_32, ImageListSize.Size32x32);
            music.AddImage(() => Emoticons.music_48, ImageListSize.Size48x48);
            music.AddImage(() => Emoticons.music_64, ImageListSize.Size64x64);
            // music_128 pairs with Size128x128 as the last of the seven Music entries.
            music.AddImage(() => Emoticons.music_128, ImageListSize.Size128x128);
            return music;
        }
    }

    #endregion

    #region No

    private static ImageList no;
    /// <summary>
    /// No builds its list from no_16 through no_128 on first read and caches it in no.
    /// </summary>
    public static ImageList No
    {
        get
        {
            if (no is not null)
                return no;

            no = new ImageList();
            no.AddImage(() => Emoticons.no_16, ImageListSize.Size16x16);
            no.AddImage(() => Emoticons.no_20, ImageListSize.Size20x20);
            no.AddImage(() => Emoticons.no_24, ImageListSize.Size24x24);
            no.AddImage(() => Emoticons.no_32, ImageListSize.Size32x32);
            no.AddImage(() => Emoticons.no_48, ImageListSize.Size48x48);
            no.AddImage(() => Emoticons.no_64, ImageListSize.Size64x64);
            no.AddImage(() => Emoticons.no_128, ImageListSize.Size128x128);
            return no;
        }
    }

    #endregion

    #region Oh

    private static ImageList oh;
    public static ImageList Oh
    {
        get
        {
            // Oh returns immediately once oh is set. The seven oh_N resources are registered only
            // on the first read.
            if (oh is not null)
                return oh;

            oh = new ImageList();
            oh.AddImage(() => Emoticons.oh_16, ImageListSize.Size16x16);
            oh.AddImage(() => Emoticons.oh_20, ImageListSize.Size20x20);
            oh.AddImage(() => Emoticons.oh_24, ImageListSize.Size24x24);
            oh.AddImage(() => Emoticons.oh_32, ImageListSize.Size32x32);
            oh.AddImage(() => Emoticons.oh_48, ImageListSize.Size48x48);
            oh.AddImage(() => Emoticons.oh_64, ImageListSize.Size64x64);
            oh.AddImage(() => Emoticons.oh_128, ImageListSize.Size128x128);
            return oh;
        }
    }

    #endregion

    #region Sick

    private static ImageList sick;
    public static ImageList Sick
    {
        get
        {
            if (sick is not null)
                return sick;

            // Reaching this line means Sick is being read for the first time, or sick was still
            // null.
            sick = new ImageList();
            sick.AddImage(() => Emoticons.sick_16, ImageListSize.Size16x16);
            sick.AddImage(() => Emoticons.sick_20, ImageListSize.Size20x20);
            sick.AddImage(() => Emoticons.sick_24, ImageListSize.Size24x24);
            sick.AddImage(() => Emoticons.sick_32, ImageListSize.Size32x32);
            sick.AddImage(() => Emoticons.sick_48, ImageListSize.Size48x48);
            sick.AddImage(() => Emoticons.sick_64, ImageListSize.Size64x64);
            sick.AddImage(() => Emoticons.sick_128, ImageListSize.Size128x128);
            return sick;
        }
    }

    #endregion

    #region Smiley

    private static ImageList smiley;
    public static ImageList Smiley
    {
        get
        {
            if (smiley is not null)
                return smiley;

            smiley = new ImageList();
            // smiley_16 through smiley_128 are registered in ascending order, one per
            // ImageListSize value used in this class.
            smiley.AddImage(() => Emoticons.smiley_16, ImageListSize.Size16x16);
            smiley.AddImage(() => Emoticons.smiley_20, ImageListSize.Size20x20);
            smiley.AddImage(() => Emoticons.smiley_24, ImageListSize.Size24x24);
            smiley.AddImage(() => Emoticons.smiley_32, ImageListSize.Size32x32);
            smiley.AddImage(() => Emoticons.smiley_48, ImageListSize.Size48x48);
            smiley.AddImage(() => Emoticons.smiley_64, ImageListSize.Size64x64);
            smiley.AddImage(() => Emoticons.smiley_128, ImageListSize.Size128x128);
            return smiley;
        }
    }

    #endregion

    #region Spock

    private static ImageList spock;
    /// <summary>
    /// Spock follows the same cached, build-on-first-read pattern, backed by spock.
    /// </summary>
    public static ImageList Spock
    {
        get
        {
            if (spock is not null)
                return spock;

            spock = new ImageList();
            spock.AddImage(() => Emoticons.spock_16, ImageListSize.Size16x16);
            spock.AddImage(() => Emoticons.spock_20, ImageListSize.Size20x20);
            spock.AddImage(() => Emoticons.spock_24, ImageListSize.Size24x24);
            spock.AddImage(() => Emoticons.spock_32, ImageListSize.Size32x32);
            spock.AddImage(() => Emoticons.spock_48, ImageListSize.Size48x48);
            spock.AddImage(() => Emoticons.spock_64, ImageListSize.Size64x64);
            spock.AddImage(() => Emoticons.spock_128, ImageListSize.Size128x128);
            return spock;
        }
    }

    #endregion

    #region Star

    private static ImageList star;
    public static ImageList Star
    {
        get
        {
            if (star is not null)
                return star;

            star = new ImageList();
            star.AddImage(() => Emoticons.star_16, ImageListSize.Size16x16);
            star.AddImage(() => Emoticons.star_20, ImageListSize.Size20x20);
            star.AddImage(() => Emoticons.star_24, ImageListSize.Size24x24);
            star.AddImage(() => Emoticons.star_32, ImageListSize.Size32x32);
            star.AddImage(() => Emoticons.star_48, ImageListSize.Size48x48);
            star.AddImage(() => Emoticons.star_64, ImageListSize.Size64x64);
            // star_128 completes the seven Star entries; the list is then returned and kept in
            // star.
            star.AddImage(() => Emoticons.star_128, ImageListSize.Size128x128);
            return star;
        }
    }

    #endregion

    #region Stop

    private static ImageList stop;
    public static ImageList Stop
    {
        get
        {
            // A second read of Stop stops at this check and returns the list built earlier.
            if (stop is not null)
                return stop;

            stop = new ImageList();
            stop.AddImage(() => Emoticons.stop_16, ImageListSize.Size16x16);
            stop.AddImage(() => Emoticons.stop_20, ImageListSize.Size20x20);
            stop.AddImage(() => Emoticons.stop_24, ImageListSize.Size24x24);
            stop.AddImage(() => Emoticons.stop_32, ImageListSize.Size32x32);
            stop.AddImage(() => Emoticons.stop_48, ImageListSize.Size48x48);
            stop.AddImage(() => Emoticons.stop_64, ImageListSize.Size64x64);
            stop.AddImage(() => Emoticons.stop_128, ImageListSize.Size128x128);
            return stop;
        }
    }

    #endregion

    #region Tongue

    private static ImageList tongue;
    public static ImageList Tongue
    {
        get
        {
            if (tongue is not null)
                return tongue;

            tongue = new ImageList();
            // tongue_16 is the first Tongue registration. The enum value Size16x16 matches its
            // suffix.
            tongue.AddImage(() => Emoticons.tongue_16, ImageListSize.Size16x16);
            tongue.AddImage(() => Emoticons.tongue_20, ImageListSize.Size20x20);
            tongue.AddImage(() => Emoticons.tongue_24, ImageListSize.Size24x24);
            tongue.AddImage(() => Emoticons.tongue_32, ImageListSize.Size32x32);
            tongue.AddImage(() => Emoticons.tongue_48, ImageListSize.Size48x48);
            tongue.AddImage(() => Emoticons.tongue_64, ImageListSize.Size64x64);
            tongue.AddImage(() => Emoticons.tongue_128, ImageListSize.Size128x128);
            return tongue;
        }
    }

    #endregion

    #region Top

    private static ImageList top;
    /// <summary>
    /// Top is backed by top and filled on first read with the top_16 through top_128 resources.
    /// </summary>
    public static ImageList Top
    {
        get
        {
            if (top is not null)
                return top;

            top = new ImageList();
            top.AddImage(() => Emoticons.top_16, ImageListSize.Size16x16);
            top.AddImage(() => Emoticons.top_20, ImageListSize.Size20x20);
            top.AddImage(() => Emoticons.top_24, ImageListSize.Size24x24);
            top.AddImage(() => Emoticons.top_32, ImageListSize.Size32x32);
            top.AddImage(() => Emoticons.top_48, ImageListSize.Size48x48);
            top.AddImage(() => Emoticons.top_64, ImageListSize.Size64x64);
            top.AddImage(() => Emoticons.top_128, ImageListSize.Size128x128);
            return top;
        }
    }

    #endregion

    #region Unhappy

    private static ImageList unhappy;
    public static ImageList Unhappy
    {
        get
        {
            if (unhappy is not null)
                return unhappy;

            // Unhappy gets its list here, only on the path where unhappy was null.
            unhappy = new ImageList();
            unhappy.AddImage(() => Emoticons.unhappy_16, ImageListSize.Size16x16);
            unhappy.AddImage(() => Emoticons.unhappy_20, ImageListSize.Size20x20);
            unhappy.AddImage(() => Emoticons.unhappy_24, ImageListSize.Size24x24);
            unhappy.AddImage(() => Emoticons.unhappy_32, ImageListSize.Size32x32);
            unhappy.AddImage(() => Emoticons.unhappy_48, ImageListSize.Size48x48);
            unhappy.AddImage(() => Emoticons.unhappy_64, ImageListSize.Size64x64);
            unhappy.AddImage(() => Emoticons.unhappy_128, ImageListSize.Size128x128);
            return unhappy;
        }
    }

    #endregion

    #region Wink

    private static ImageList wink;
    public static ImageList Wink
    {
        get
        {
            // Wink returns the cached list from its second read on, without calling AddImage
            // again.
            if (wink is not null)
                return wink;

            wink = new ImageList();
            wink.AddImage(() => Emoticons.wink_16, ImageListSize.Size16x16);
            wink.AddImage(() => Emoticons.wink_20, ImageListSize.Size20x20);
            wink.AddImage(() => Emoticons.wink_24, ImageListSize.Size24x24);
            wink.AddImage(() => Emoticons.wink_32, ImageListSize.Size32x32);
            wink.AddImage(() => Emoticons.wink_48, ImageListSize.Size48x48);
            wink.AddImage(() => Emoticons.wink_64, ImageListSize.Size64x64);
            wink.AddImage(() => Emoticons.wink_128, ImageListSize.Size128x128);
            return wink;
        }
    }

    #endregion

    #region Yes

    private static ImageList yes;
    /// <summary>
    /// Yes is the last property. Like the other 39, it holds one list of seven sizes, built once
    /// and then shared by every caller.
    /// </summary>
    public static ImageList Yes
    {
        get
        {
            if (yes is not null)
                return yes;

            yes = new ImageList();
            yes.AddImage(() => Emoticons.yes_16, ImageListSize.Size16x16);
            yes.AddImage(() => Emoticons.yes_20, ImageListSize.Size20x20);
            yes.AddImage(() => Emoticons.yes_24, ImageListSize.Size24x24);
            yes.AddImage(() => Emoticons.yes_32, ImageListSize.Size32x32);
            yes.AddImage(() => Emoticons.yes_48, ImageListSize.Size48x48);
            yes.AddImage(() => Emoticons.yes_64, ImageListSize.Size64x64);
            // yes_64 is the sixth of seven entries; the 128 entry follows as the last.
            yes.AddImage(() => Emoticons.yes_128, ImageListSize.Size128x128);
            return yes;
        }
    }

    #endregion
}
