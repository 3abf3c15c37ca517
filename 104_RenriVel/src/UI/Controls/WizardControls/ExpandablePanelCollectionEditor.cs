using System;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;

namespace RenriVel.UI.Controls.WizardControls
{
    /// <summary>
    /// Collection editor for <see cref="ExpandablePanelCollection"/>
    /// </summary>
    public class ExpandablePanelCollectionEditor : CollectionEditor
    {
        /// <summary>
        /// Creates new instance of <see cref="ExpandablePanelCollectionEditor"/> class
        /// </summary>
        public ExpandablePanelCollectionEditor() : base(typeof(ExpandablePanelCollection))
        {
            // The scan runs once, when the editor is created, and only covers the executing
            // assembly. Panel types defined in other assemblies are never offered.
            var types = Assembly.GetExecutingAssembly().GetTypes();
            var t = typeof(ControlExpandablePanel);
            // IsAssignableFrom also matches ControlExpandablePanel itself and any abstract
            // subclasses, so all of them are listed as item types.
            var allTypes = types.Where(t.IsAssignableFrom).ToArray();
            this.types = allTypes;
        }

        private readonly Type[] types;

        #region Methods
        /// <summary>
        /// Creates array of new item types for <see cref="ExpandablePanelCollection"/>
        /// </summary>
        /// <returns>Return all types in current assembly that are assignable from <see cref="ControlExpandablePanel"/></returns>
        protected override Type[] CreateNewItemTypes()
        {
            // The cached array is returned directly on every call, so the same instance is shared.
            return types;
        }
        #endregion
    }
}
