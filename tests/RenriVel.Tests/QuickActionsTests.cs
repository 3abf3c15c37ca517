/*
 * Checks that quick actions survive closing and reopening a profile. Two quick actions are created
 * in a fresh temporary directory and the second is moved up. The first DataStore is disposed, and
 * a second DataStore is opened on the same directory. The order, a step's data and the block split
 * of the three-step action are then read back from the stored data alone.
 */
using RenriVel.QuickActions;
using RenriVel.Storage.Data;
using Xunit;
using Action = RenriVel.QuickActions.Action;

namespace RenriVel.Tests;

// Job M14: quick actions are kept in the profile in the user's order, with their steps, and a step that
// creates a mail starts a block of its own.
public class QuickActionsTests
{
    [Fact]
    public void ReorderedQuickActionsAndTheirStepsSurviveARestart()
    {
        // A new GUID-named directory gives each run an empty profile; the finally block removes it
        // whatever the outcome.
        var location = Path.Combine(Path.GetTempPath(), "renrivel-qa-" + Guid.NewGuid().ToString("N"));
        try
        {
            using (var dataStore = new DataStore(location, DataStoreOptions.None))
            {
                var manager = new QuickActionsManager(dataStore);
                manager.CreateQuickAction("File", 1, new List<Action> { new Action { ActionType = ActionType.MoveToFolder, ActionData = "Inbox/Done" } });
                var reply = manager.CreateQuickAction("Reply done", 2, new List<Action>
                {
                    new Action { ActionType = ActionType.MarkAsRead },
                    new Action { ActionType = ActionType.CreateReply },
                    new Action { ActionType = ActionType.AddBody, ActionData = "Done." },
                });
                // "Reply done" was created with order 2 and "File" with 1; after this call the
                // reopened list starts with "Reply done", so lowering the order moves an action
                // ahead.
                manager.DecreaseOrder(reply);
            }

            using (var dataStore = new DataStore(location, DataStoreOptions.None))
            {
                var actions = new QuickActionsManager(dataStore).GetQuickActions().ToList();
                Assert.Equal(new[] { "Reply done", "File" }, actions.Select(a => a.Name));
                Assert.Equal("Inbox/Done", actions[1].Actions.Single().ActionData);

                // ActionBlocks is read through the QuickAction cast. The steps MarkAsRead,
                // CreateReply and AddBody give two blocks: the first is not a new-mail block, and
                // the second, a new-mail block, is where the step that creates a mail starts.
                var blocks = ((QuickAction)actions[0]).ActionBlocks.ToList();
                Assert.Equal(2, blocks.Count);
                Assert.False(blocks[0].IsNewMailBlock);
                Assert.True(blocks[1].IsNewMailBlock);
            }
        }
        finally
        {
            Directory.Delete(location, true);
        }
    }
}
