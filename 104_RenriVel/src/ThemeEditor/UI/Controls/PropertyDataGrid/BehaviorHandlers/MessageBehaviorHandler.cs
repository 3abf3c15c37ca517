/*
 * Sorts a message view's theme properties into Header, Attachments and General grid groups by
 * substrings of their names. It then turns on grouping by that tag, with group sorting off.
 */
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.ThemeEditor.Model;
using RenriVel.ThemeEditor.Resources;
using System;
using System.Collections.Generic;

namespace RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers
{
    public class MessageBehaviorHandler : CommonBehaviorHandler
    {
        public override void DefineDataGrid(ControlDataGrid dataGrid, List<ThemeProperty> properties)
        {
            foreach (ThemeProperty property in properties)
            {
                // Header is tested before Attachment, so a name like "AttachmentHeaderColor" goes
                // to Header. Each property gets exactly one tag.
                if (property.Name.Contains("Header"))
                {
                    property.Tag = DataGroups.Header;
                }
                else if (property.Name.Contains("Attachment"))
                {
                    property.Tag = DataGroups.Attachments;
                }
                else
                {
                    property.Tag = DataGroups.General;
                }
            }

            dataGrid.UseGroups = true;
            dataGrid.SortGroups = false;
            dataGrid.SetGroupBinding((ThemeProperty property) =>
            {
                return property.Tag;
            });
        }
    }
}
