/*
 * Checks that tags added through a CategoryManager persist in a temporary DataStore folder. The
 * first WithTags session adds two tags and checks a name clash and lookup by shortcut. The second
 * session opens the same folder afresh and reads the tags back. Each session builds the store,
 * settings and manager in that order and disposes them before the next session opens the same
 * location.
 */
using RenriVel.Categories;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

// Job P5: the local tags of a profile, their names, colours and one-key shortcuts, kept across restarts.
public class CategoriesTests
{
    /// <summary>
    /// Builds one session over the folder at location. LoadAndIntialize runs before use is called.
    /// The manager is disposed before settings, and the using declaration closes the data store
    /// last.
    /// </summary>
    static void WithTags(string location, Action<CategoryManager> use)
    {
        using var dataStore = new DataStore(location, DataStoreOptions.None);
        var settings = new RenriVel.Settings.Settings(dataStore);
        // The account manager is left out: these steps never reach the accounts' items.
        var tags = new CategoryManager(dataStore, null!, settings);
        tags.LoadAndIntialize(new ManualResetEventSlim());
        use(tags);
        tags.Dispose();
        settings.Dispose();
    }

    [Fact]
    public void NewTagsKeepTheirUniqueNameColourAndShortcutAcrossARestart()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-tags-" + Guid.NewGuid().ToString("N"));
        try
        {
            WithTags(location, tags =>
            {
                Assert.True(tags.TryGetCategory("Work", out _));
                var added = new List<string>();
                tags.NewItems += (_, e) => added.AddRange(e.Items.Select(c => c.Name));

                tags.AddCategory("Project X", 0x123456, 3, ItemType.Mail);
                // Names clash regardless of case: "project x" is refused because "Project X"
                // already exists.
                Assert.Throws<CategoryNameException>(() => tags.AddCategory("project x", 0, 0, ItemType.Mail));
                tags.AddCategory("Urgent", 0x654321, 4, ItemType.Mail | ItemType.Task);
                Assert.Equal("Project X", tags.GetCategory(3)!.Name);
                Assert.Equal(new[] { "Project X", "Urgent" }, added);
            });

            WithTags(location, tags =>
            {
                // Lookup in the fresh session also ignores case, and Work and Home exist without
                // ever being added.
                Assert.True(tags.TryGetCategory("project x", out var projectX));
                Assert.Equal(0x123456, projectX!.Color);
                Assert.Equal(3, projectX.Shortcut);
                Assert.Equal("Urgent", tags.GetCategory(4)!.Name);
                Assert.Equal(0x654321, tags.GetCategory(4)!.Color);
                Assert.True(tags.TryGetCategory("Home", out _));
            });
        }
        finally
        {
            // Removes the temporary folder even when an assertion fails.
            Directory.Delete(location, true);
        }
    }
}
