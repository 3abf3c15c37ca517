/*
 * Defines the common base of palette entries and its two kinds: single-step entries hand back a
 * command to run, and multi-step entries open a workflow session and show its first step. The base
 * reads the title, description, keywords and shortcut text once, in its constructor, and keeps
 * them in get-only properties. Searching and scoring go to CommandPaletteSearch over the title and
 * keywords. Activate does not act itself; it returns a CommandPaletteTransition that says what the
 * palette does next.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.CommandPalette
{
    /// <summary>
    /// What every palette entry shares: its order and id, its texts (read from the palette
    /// resources by key), its icon, its shortcut text (from its binding, through the resolver) and
    /// the test of whether it is offered in a context.
    /// </summary>
    internal abstract class CommandPaletteEntry : ICommandPaletteEntry
    {
        /// <summary>
        /// The availability test supplied by the derived entry. IsAvailable only calls it, so it
        /// alone decides whether the catalog offers the entry in a context.
        /// </summary>
        private readonly Func<CommandPaletteContext, bool> isAvailable;

        protected CommandPaletteEntry(ICommandPaletteShortcutResolver shortcutResolver,
                                      int order,
                                      string id,
                                      string titleResourceKey,
                                      string descriptionResourceKey,
                                      string keywordsResourceKey,
                                      Func<CommandPaletteContext, bool> isAvailable,
                                      RenriVel.Common.UI.ImageList.ImageList icon,
                                      CommandPaletteShortcutBinding? shortcut)
        {
            Order = order;
            Id = id;
            Title = CommandPaletteResources.GetString(titleResourceKey);
            Description = CommandPaletteResources.GetString(descriptionResourceKey);
            Keywords = CommandPaletteResources.GetString(keywordsResourceKey);
            ImageList = icon;
            // No binding, and a binding the resolver turns into null, both give an empty string,
            // so ShortcutText is never null.
            ShortcutText = shortcut != null ? shortcutResolver.ResolveShortcutText(shortcut) ?? string.Empty : string.Empty;
            this.isAvailable = isAvailable;
        }

        public string Id { get; }

        public int Order { get; }

        public string Title { get; }

        public string Description { get; }

        public string Keywords { get; }

        public string ShortcutText { get; }

        public RenriVel.Common.UI.ImageList.ImageList ImageList { get; }

        /// <summary>
        /// These values are the same for every entry built on this base. Entries are selectable,
        /// have no check mark and no background colour. They are never always visible, so the
        /// catalog shows them for typed text only when Matches accepts it.
        /// </summary>
        public bool CanUseImageAsTemplate => true;

        public bool IsSelectable => true;

        public bool AlwaysVisible => false;

        public CheckState? CheckState => null;

        public Color? BackgroundColor => null;

        public bool IsAvailable(CommandPaletteContext context) => isAvailable(context);

        public abstract CommandPaletteTransition Activate(CommandPaletteContext context);

        /// <summary>
        /// The catalog filters with Matches and ranks with GetScore, highest first, with Order
        /// breaking ties.
        /// </summary>
        public bool Matches(string text) => CommandPaletteSearch.Matches(Title, Keywords, text);

        public double GetScore(string text) => CommandPaletteSearch.GetScore(Title, Keywords, text);
    }

    /// <summary>
    /// An entry that runs its command as soon as it is chosen.
    /// </summary>
    internal abstract class CommandPaletteSingleStepEntry : CommandPaletteEntry
    {
        /// <summary>
        /// Builds a new command from the context each time the entry is activated.
        /// </summary>
        private readonly Func<CommandPaletteContext, IApplicationCommand> createCommand;

        protected CommandPaletteSingleStepEntry(ICommandPaletteShortcutResolver shortcutResolver,
                                                int order,
                                                string id,
                                                string titleResourceKey,
                                                string descriptionResourceKey,
                                                string keywordsResourceKey,
                                                Func<CommandPaletteContext, IApplicationCommand> createCommand,
                                                Func<CommandPaletteContext, bool> isAvailable,
                                                RenriVel.Common.UI.ImageList.ImageList icon,
                                                CommandPaletteShortcutBinding? shortcut = null)
            : base(shortcutResolver, order, id, titleResourceKey, descriptionResourceKey, keywordsResourceKey, isAvailable, icon, shortcut)
        {
            this.createCommand = createCommand;
        }

        /// <summary>
        /// The command is created when the entry is chosen, from the context at that moment. It is
        /// wrapped in an ExecuteCommand transition for the palette to run.
        /// </summary>
        public override CommandPaletteTransition Activate(CommandPaletteContext context)
            => new CommandPaletteTransition.ExecuteCommand(createCommand(context));
    }

    /// <summary>
    /// An entry that opens a workflow: choosing it shows the first step of a new session.
    /// </summary>
    internal abstract class CommandPaletteMultiStepEntry : CommandPaletteEntry
    {
        protected CommandPaletteMultiStepEntry(ICommandPaletteShortcutResolver shortcutResolver,
                                               int order,
                                               string id,
                                               string titleResourceKey,
                                               string descriptionResourceKey,
                                               string keywordsResourceKey,
                                               Func<CommandPaletteContext, bool> isAvailable,
                                               RenriVel.Common.UI.ImageList.ImageList icon,
                                               CommandPaletteShortcutBinding? shortcut = null)
            : base(shortcutResolver, order, id, titleResourceKey, descriptionResourceKey, keywordsResourceKey, isAvailable, icon, shortcut)
        {
        }

        /// <summary>
        /// Returns the workflow session the entry starts for the given context.
        /// </summary>
        protected abstract ICommandPaletteWorkflowSession? CreateSession(CommandPaletteContext context);

        /// <summary>
        /// The session's initial step becomes the ShowStep transition. The result of CreateSession
        /// is used without a check, so it must return a session for any context the entry is
        /// available in.
        /// </summary>
        public override CommandPaletteTransition Activate(CommandPaletteContext context)
            => new CommandPaletteTransition.ShowStep(CreateSession(context)!.CreateInitialStep());
    }
}
