/*
 * Lists every type in the executing assembly that is assignable to ControlSidebarBox in the
 * designer's object selector, so a property can be set to a sidebar box type.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

namespace RenriVel.UI.Controls.ControlSidebar;

/// <summary>
/// Editor for selecting types of sidebar boxes.
/// </summary>
public class SidebarBoxTypeEditor : ObjectSelectorEditor
{
    /// <inheritdoc />
    public SidebarBoxTypeEditor() : base(true)
    {
    }

    /// <inheritdoc />
    protected override void FillTreeWithData(Selector selector, ITypeDescriptorContext context,
        IServiceProvider provider)
    {
        base.FillTreeWithData(selector, context, provider);

        var types = Assembly.GetExecutingAssembly().GetTypes();

        foreach (var type in types)
        {
            if (typeof(ControlSidebarBox).IsAssignableFrom(type))
            {
                // Each node shows the simple type name and holds the Type itself as its value.
                selector.AddNode(type.Name, type, null);
            }
        }
    }
}
