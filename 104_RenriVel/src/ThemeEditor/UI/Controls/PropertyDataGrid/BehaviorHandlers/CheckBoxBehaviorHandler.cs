/*
 * Configures the checkbox property grid to group by each property's existing Tag, and orders
 * properties by a fixed rank of those tag labels. DefineDataGrid never assigns Tag, so grouping
 * uses whatever label the properties already carry. FilterItems removes nothing; it returns a new
 * list sorted by the rank of Tag, then by name.
 */
using System;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.ThemeEditor.Model;
using RenriVel.ThemeEditor.Resources;
using RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers
{

    /// <summary>
    /// Handles behavior of checkbox editor
    /// </summary>
    public class CheckBoxBehaviorHandler : CommonBehaviorHandler
    {
        #region Methods

        /// <summary>
        /// Automatically groups the properties by their names
        /// </summary>
        /// <param name="dataGrid">Data grid</param>
        /// <param name="properties">Properties</param>
        public override void DefineDataGrid(ControlDataGrid dataGrid, List<ThemeProperty> properties)
        {
            dataGrid.UseGroups = true;
            dataGrid.SortGroups = false;
            dataGrid.SetGroupBinding((ThemeProperty property) => property.Tag);
        }

        /// <summary>
        /// Filters the items by group type
        /// </summary>
        /// <param name="group">Group</param>
        /// <param name="properties">Properties</param>
        /// <returns>Properties</returns>
        public override List<ThemeProperty> FilterItems(ColorGroup group, List<ThemeProperty> properties)
        {
            // A null Tag becomes a null string, which matches no label and ranks last. Properties
            // with equal rank are ordered by Name, so unranked properties come alphabetically
            // after all ranked ones.
            return properties.OrderBy((property) => Tag(property.Tag?.ToString())).ThenBy((property) => property.Name)
                .ToList();
        }

		/// <summary>
		/// Maps a composite state label to its display rank: checked states 0–3, plain states 4–7,
		/// indeterminate states 8–11, then the Override variants of each in 12–23. Labels are
		/// DataGroups names joined by " / ", and the order of the parts is part of the match, so a
		/// label must be built in exactly the order listed here.
		/// </summary>
		internal static int Tag(String tag)
		{
			if (tag == DataGroups.Checked)
				return 0;
			if (tag == DataGroups.Checked + " / " + DataGroups.Hovered)
				return 1;
			if (tag == DataGroups.Checked + " / " + DataGroups.Pressed)
				return 2;
			if (tag == DataGroups.Disabled + " / " + DataGroups.Checked)
				return 3;
			if (tag == DataGroups.Normal)
				return 4;
			if (tag == DataGroups.Hovered)
				return 5;
			if (tag == DataGroups.Pressed)
				return 6;
			if (tag == DataGroups.Disabled)
				return 7;
			if (tag == DataGroups.Indeterminate)
				return 8;
			if (tag == DataGroups.Indeterminate + " / " + DataGroups.Hovered)
				return 9;
			if (tag == DataGroups.Indeterminate + " / " + DataGroups.Pressed)
				return 10;
			if (tag == DataGroups.Disabled + " / " + DataGroups.Indeterminate)
				return 11;
			if (tag == DataGroups.Override + " / " + DataGroups.Checked)
				return 12;
			// Three-part labels put Override first, then the state pair in the same order as the
			// two-part labels above.
			if (tag == $"{DataGroups.Override} / {DataGroups.Checked} / {DataGroups.Hovered}")
				return 13;
			if (tag == $"{DataGroups.Override} / {DataGroups.Checked} / {DataGroups.Pressed}")
				return 14;
			if (tag == $"{DataGroups.Override} / {DataGroups.Disabled} / {DataGroups.Checked}")
				return 15;
			if (tag == DataGroups.Override + " / " + DataGroups.Normal)
				return 16;
			if (tag == DataGroups.Override + " / " + DataGroups.Hovered)
				return 17;
			if (tag == DataGroups.Override + " / " + DataGroups.Pressed)
				return 18;
			if (tag == DataGroups.Override + " / " + DataGroups.Disabled)
				return 19;
			if (tag == DataGroups.Override + " / " + DataGroups.Indeterminate)
				return 20;
			if (tag == $"{DataGroups.Override} / {DataGroups.Indeterminate} / {DataGroups.Hovered}")
				return 21;
			if (tag == $"{DataGroups.Override} / {DataGroups.Indeterminate} / {DataGroups.Pressed}")
				return 22;
			if (tag == $"{DataGroups.Override} / {DataGroups.Disabled} / {DataGroups.Indeterminate}")
				return 23;
			// Any unlisted label, including null, sorts after every known one.
			return Int32.MaxValue;
		}
		#endregion
	}
}
