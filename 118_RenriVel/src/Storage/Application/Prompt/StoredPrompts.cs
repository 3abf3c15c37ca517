/*
 * Keeps the stored prompts in an in-memory list that is read once, at construction, from a JSON
 * array under one key of a key-value store. After that, Add, Remove and each prompt's Save
 * callback write the whole list back. One lock guards the list, and Save takes it as well, so a
 * save never sees a half-changed list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Application.Prompt
{
    /// <summary>
    /// The AI prompts the user stored, kept in the profile database; a change of a prompt is saved
    /// at once.
    /// </summary>
    public class StoredPrompts
    {
        private const string PromptsKey = "StoredPrompts";

        private readonly global::RenriVel.Storage.Data.KeyValueStore store;
        private readonly List<StoredPrompt> prompts = new List<StoredPrompt>();
        private readonly object promptsLock = new object();

        public StoredPrompts(DataStore dataStore)
        {
            this.store = new global::RenriVel.Storage.Data.KeyValueStore(dataStore, "prompts.dat", "StoredPrompts");
            // Load runs only from here, before any other thread can reach the object, so it fills
            // the list without taking the lock.
            Load();
        }

        /// <summary>
        /// The prompts by priority, then by name.
        /// </summary>
        public IReadOnlyList<StoredPrompt> SortedPrompts
        {
            get
            {
                lock (this.promptsLock)
                {
                    // The sorted copy is built inside the lock, so callers can enumerate it while
                    // prompts are added or removed.
                    return this.prompts.OrderBy(p => p.Priority).ThenBy(p => p.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
                }
            }
        }

        /// <summary>
        /// Stores a new prompt after the others; it is saved now and whenever it changes.
        /// </summary>
        public StoredPrompt Add(string name, string body)
        {
            StoredPrompt prompt;
            lock (this.promptsLock)
            {
                // The new prompt goes one above the highest priority, so it sorts last: priorities
                // 0 and 3 give 4, and an empty list gives 0.
                int priority = this.prompts.Count == 0 ? 0 : this.prompts.Max(p => p.Priority) + 1;
                prompt = new StoredPrompt(Guid.NewGuid(), priority, name, body, DateTime.UtcNow, DateTime.UtcNow, Save);
                this.prompts.Add(prompt);
            }
            Save();
            return prompt;
        }

        /// <summary>
        /// Deletes a stored prompt.
        /// </summary>
        public void Remove(StoredPrompt prompt)
        {
            lock (this.promptsLock)
            {
                // Removing a prompt that is not in the list leaves the list unchanged but still
                // saves it.
                this.prompts.Remove(prompt);
            }
            Save();
        }

        private void Load()
        {
            string json = this.store.GetValue(PromptsKey, string.Empty);
            // A missing value, or JSON whose top level is not an array, leaves the list empty.
            if (string.IsNullOrEmpty(json) || JsonNode.Parse(json) is not JsonArray array)
            {
                return;
            }

            foreach (var node in array.OfType<JsonObject>())
            {
                // Entries without a parseable Id are skipped.
                if (!Guid.TryParse(node["Id"]?.GetValue<string>(), out var id))
                {
                    continue;
                }

                // Missing fields fall back to priority 0, an empty name and body, and the current
                // time.
                this.prompts.Add(new StoredPrompt(id,
                    node["Priority"]?.GetValue<int>() ?? 0,
                    node["Name"]?.GetValue<string>() ?? string.Empty,
                    node["Body"]?.GetValue<string>() ?? string.Empty,
                    node["Created"]?.GetValue<DateTime>() ?? DateTime.UtcNow,
                    node["Modified"]?.GetValue<DateTime>() ?? DateTime.UtcNow,
                    Save));
            }
        }

        private void Save()
        {
            lock (this.promptsLock)
            {
                var array = new JsonArray();
                foreach (var prompt in this.prompts)
                {
                    array.Add(new JsonObject
                    {
                        ["Id"] = prompt.UniqueId.ToString(),
                        ["Priority"] = prompt.Priority,
                        ["Name"] = prompt.Name,
                        ["Body"] = prompt.Body,
                        ["Created"] = prompt.Created,
                        ["Modified"] = prompt.Modified,
                    });
                }

                // Each save rewrites the whole list under the single key.
                this.store.SetValue(PromptsKey, array.ToJsonString());
            }
        }
    }
}
