/*
 * Keeps an in-memory list of quick actions mirrored into one key of a key-value store as a JSON
 * array, which is loaded once by the constructor and fully rewritten after every create, delete or
 * move. One lock object guards the list, and Save takes the same lock; C# locks are reentrant, so
 * calling Save from inside the other locked methods does not deadlock. Display order comes from
 * each action's Order number, not from list position: reads sort by Order, new actions get the
 * highest Order plus one, and moves renumber every action from 0. Each listed action's Manager
 * points back at this manager and is cleared when the action is removed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using RenriVel.Storage.Data;

namespace RenriVel.QuickActions
{
    /// <summary>
    /// Keeps the user's quick actions in the profile database, in their order.
    /// </summary>
    public class QuickActionsManager
    {
        private const string QuickActionsKey = "QuickActions";

        private readonly global::RenriVel.Storage.Data.KeyValueStore store;
        private readonly List<QuickAction> quickActions = new List<QuickAction>();
        private readonly object quickActionsLock = new object();

        public QuickActionsManager(DataStore dataStore)
        {
            // The store's file name and section name are fixed literals, so the list is always
            // read from and written to that same place.
            this.store = new global::RenriVel.Storage.Data.KeyValueStore(dataStore, "quickactions.dat", "QuickActions");
            // Load runs before the object is returned to any caller, which is why it reads and
            // fills the list without taking the lock.
            Load();
        }

        /// <summary>
        /// The quick actions by their order.
        /// </summary>
        public IEnumerable<IQuickAction> GetQuickActions()
        {
            lock (this.quickActionsLock)
            {
                // The sorted list is a new list, so callers can enumerate it after the lock is
                // released while the manager keeps changing its own list; the action objects
                // themselves are shared, not copied.
                return this.quickActions.OrderBy(q => q.Order).ToList();
            }
        }

        /// <summary>
        /// Adds a quick action after the others.
        /// </summary>
        public IQuickAction CreateQuickAction(string name, int shortcut, List<Action> actions)
        {
            lock (this.quickActionsLock)
            {
                // Example: orders {0, 3, 5} give 6, and an empty list gives 0. Gaps are kept, so a
                // new action always sorts after every existing one.
                int order = this.quickActions.Count == 0 ? 0 : this.quickActions.Max(q => q.Order) + 1;
                var quickAction = new QuickAction(name, order, shortcut, actions) { Manager = this };
                this.quickActions.Add(quickAction);
                Save();
                return quickAction;
            }
        }

        public void DeleteQuickAction(IQuickAction quickAction)
        {
            lock (this.quickActionsLock)
            {
                // Nothing happens, and nothing is saved, unless the argument is a QuickAction that
                // Remove finds in this list; another IQuickAction implementation or an already
                // deleted action is ignored.
                if (quickAction is QuickAction own && this.quickActions.Remove(own))
                {
                    own.Manager = null;
                    Save();
                }
            }
        }

        /// <summary>
        /// Moves the quick action one place later.
        /// </summary>
        public void IncreaseOrder(IQuickAction quickAction)
        {
            Swap(quickAction, 1);
        }

        /// <summary>
        /// Moves the quick action one place earlier.
        /// </summary>
        public void DecreaseOrder(IQuickAction quickAction)
        {
            Swap(quickAction, -1);
        }

        private void Swap(IQuickAction quickAction, int direction)
        {
            lock (this.quickActionsLock)
            {
                var ordered = this.quickActions.OrderBy(q => q.Order).ToList();
                // The action is matched by reference, so an equal but distinct instance gives -1.
                int index = ordered.FindIndex(q => ReferenceEquals(q, quickAction));
                int other = index + direction;
                // Example: with three actions, moving the one at index 2 by +1 gives 3, which is
                // out of range, so the order stays as it is and nothing is saved.
                if (index < 0 || other < 0 || other >= ordered.Count)
                {
                    return;
                }

                // Renumbers all, so equal or missing numbers cannot keep two actions in place.
                (ordered[index], ordered[other]) = (ordered[other], ordered[index]);
                for (int i = 0; i < ordered.Count; i++)
                {
                    // Manager is cleared around the Order assignment and set back afterwards, and
                    // one Save follows the whole loop.
                    ordered[i].Manager = null;
                    ordered[i].Order = i;
                    ordered[i].Manager = this;
                }

                Save();
            }
        }

        private void Load()
        {
            // A missing key yields the empty default, which leaves the list empty; text that is
            // not valid JSON makes JsonNode.Parse throw out of the constructor.
            string json = this.store.GetValue(QuickActionsKey, string.Empty);
            if (string.IsNullOrEmpty(json) || JsonNode.Parse(json) is not JsonArray array)
            {
                return;
            }

            // Elements that are not objects are skipped. Missing fields become an empty name and 0
            // for Order and Shortcut, so several loaded actions can share Order 0 until the next
            // move renumbers them.
            foreach (var node in array.OfType<JsonObject>())
            {
                var quickAction = new QuickAction(
                    node["Name"]?.GetValue<string>() ?? string.Empty,
                    node["Order"]?.GetValue<int>() ?? 0,
                    node["Shortcut"]?.GetValue<int>() ?? 0,
                    QuickAction.ParseActionsJson(node["Actions"]?.GetValue<string>()));
                quickAction.Manager = this;
                this.quickActions.Add(quickAction);
            }
        }

        internal void Save()
        {
            lock (this.quickActionsLock)
            {
                var array = new JsonArray();
                foreach (var quickAction in this.quickActions)
                {
                    array.Add(new JsonObject
                    {
                        ["Name"] = quickAction.Name,
                        ["Order"] = quickAction.Order,
                        ["Shortcut"] = quickAction.Shortcut,
                        ["Actions"] = quickAction.GetActionsJson(),
                    });
                }

                // The whole array replaces the earlier value, and ForceSave(false) is then called
                // on the store.
                this.store.SetValue(QuickActionsKey, array.ToJsonString());
                this.store.ForceSave(false);
            }
        }
    }
}
