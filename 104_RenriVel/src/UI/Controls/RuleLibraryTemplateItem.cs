/*
 * Holds the display text of one rule template together with a factory that builds its rule. An
 * item is built either from text and a factory, or from a template definition whose category-name
 * lookups are captured for later use. Only definition-built items carry a pre-save step and the
 * customization flag.
 */
using System;
using RenriVel.Filters.UserRules;
using RenriVel.UI.Rules;
using RenriVel.Utils.Text;

namespace RenriVel.UI.Controls
{
    public sealed class RuleLibraryTemplateItem
    {
        private readonly Func<UIRule> createRule;
        private readonly Action<UIRule> prepareForSave;

        public RuleLibraryTemplateItem(
            string name,
            string description,
            string summary,
            Func<UIRule> createRule)
        {
            this.Name = name;
            this.Description = description;
            this.Summary = summary;
            this.createRule = createRule;
        }

        /// <summary>
        /// Description is passed for both Description and Summary, so the two match for
        /// definition-built items. resolveCategoryName is only called when CreateRule runs.
        /// </summary>
        internal RuleLibraryTemplateItem(
            RuleLibraryTemplateDefinition definition,
            Func<string, string> resolveCategoryName,
            Func<string, string> ensureCategoryName)
            : this(
                definition.Name,
                definition.Description,
                definition.Description,
                () => definition.CreateRule(resolveCategoryName))
        {
            RequiresCustomization = definition.RequiresCustomization;
            prepareForSave = rule => definition.PrepareForSave(rule, ensureCategoryName);
        }

        public string Name { get; }

        public string Description { get; }

        public string Summary { get; }

        /// <summary>
        /// Drawn by the cards control as a coloured dot beside the title.
        /// </summary>
        public bool IsUsed { get; set; }

        internal bool RequiresCustomization { get; }

        public UIRule CreateRule()
        {
            return createRule();
        }

        internal void PrepareForSave(UIRule rule)
        {
            // Items built with the public constructor have no pre-save step, so this does nothing
            // for them.
            prepareForSave?.Invoke(rule);
        }
    }
}
