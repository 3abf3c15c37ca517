/*
 * Carries user rules through the clipboard or drag-and-drop as an in-process list under a private
 * key, and reads them back after unwrapping the data object.
 */
using System.Collections.Generic;
using RenriVel.Filters.UserRules;
using System.Windows.Forms;
using RenriVel.Resources;

namespace RenriVel.UI.DataObjects
{
    internal partial class RuleDataObject : BaseDataObject
    {
        private const string DataObjectKey = "UIRules";

        private RuleDataObject(IEnumerable<UIRule> items)
        {
            // The rules are copied into a new list, so later changes to the source collection are
            // not seen.
            SetData(DataObjectKey, new List<UIRule>(items));
        }

        public static RuleDataObject Create(IEnumerable<UIRule> items)
        {
            return new RuleDataObject(items);
        }

        public static bool IsRuleDataObject(IDataObject dataObject)
        {
            dataObject = UnwrapDataObject(dataObject);

            if (dataObject.GetDataPresent(DataObjectKey)) return true;

            return false;
        }


        /// <summary>
        /// The iterator runs lazily and yields nothing when the key is absent.
        /// </summary>
        public static IEnumerable<UIRule> GetRules(IDataObject dataObject)
        {
            dataObject = UnwrapDataObject(dataObject);

            List<UIRule> rules = dataObject.GetData(DataObjectKey) as List<UIRule>;

            if (rules != null)
            {
                foreach (UIRule rule in rules)
                {
                    yield return rule;
                }
            }
        }
    }
}
