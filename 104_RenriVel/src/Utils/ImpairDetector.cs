/*
 * Counts log lines that open and close keyed scopes and reports keys whose open and close counts
 * differ. Process runs each line through Inc twice. The first pass uses the enter prefix and the
 * enter counts, the second the exit prefix and the exit counts, and the reset marker clears keys
 * in both. The key is the text after a matched prefix or marker. WriteLine then compares the two
 * tallies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace RenriVel.Utils
{   
    /// <summary>
    /// Detects imbalanced enter/exit pairs in log lines.
    /// </summary>
    public class ImpairDetector
    {
        protected string enter, exit, reset;
        protected Dictionary<string, int> enters;
        protected Dictionary<string, int> exits;

        public ImpairDetector(string enter, string exit, string reset)
        {
            this.enter = enter;
            this.exit = exit;
            this.reset = reset;
            this.enters = new Dictionary<string, int>();
            this.exits = new Dictionary<string, int>();
        }

        /// <summary>
        /// Processes a new line of logs.
        /// </summary> 
        public void Process(string line)
        {
            Inc(line, enters, enter, reset);
            Inc(line, exits, exit, reset);
        }

        void Inc(string line, Dictionary<string, int> dictionary, string prefix, string reset)
        {
            // A null reset string stops counting as well, not just resetting.
            if (line == null || prefix == null || reset == null)
                return;

            //we use default comparision
            var matchIndex = line.IndexOf(prefix);
            // A line containing the prefix is always counted, even if it also contains the reset
            // marker; e.g. with prefix Enter: the line Enter:A,1 adds one to key A,1.
            if (matchIndex != -1)
            {
                string key = line.Substring(matchIndex + prefix.Length);
                if (!dictionary.TryGetValue(key, out int i))
                    i = 0;

                dictionary[key] = 1 + i;
            }
            else if ((matchIndex = line.IndexOf(reset)) != -1)
            {
                //reset
                var key = line.Substring(matchIndex + reset.Length);
                dictionary.Remove(key);

                //also reset entries sharing the same head

                var separator = key.IndexOf(",", StringComparison.Ordinal);
                // When the reset key has a comma, every key starting with the text before the
                // first comma is dropped too, so resetting A,2 also removes A,1. Keys are
                // collected first because a dictionary cannot be changed while it is being
                // enumerated.
                if (separator != -1)
                {
                    var resets = new List<string>();
                    var head = key.Substring(0, separator);
                    foreach (var pair in dictionary)
                    {
                        if (pair.Key.StartsWith(head))
                            resets.Add(pair.Key);
                    }
                    foreach (var item in resets)
                        dictionary.Remove(item);
                }
            }
        }

        public void WriteLine(TextWriter writer)
        {
            int errorCount = 0;
            // Only keys seen as enters are checked, so a key that appears only in exits is never
            // reported. A mismatch prints as key, enters/exits, e.g. A,1, 2/1.
            foreach (var enterPair in enters)
            {
                if (!exits.TryGetValue(enterPair.Key, out var exitPair))
                    exitPair = 0;

                if (enterPair.Value != exitPair)
                {
                    ++errorCount;
                    writer.WriteLine($"{enterPair.Key}, {enterPair.Value}/{exitPair}");
                }
            }

            if (errorCount == 0)
               writer.WriteLine("<None>");

        }


    }
}
