using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlToolStrip;

/// <summary>
/// Represents a designer for editing <see cref="ToolStripItemCollection"/>
/// of a <see cref="ToolStrip"/> in the Windows Forms designer. This class
/// provides a specialized editor that offers every non-abstract
/// <see cref="ToolStripItem"/> type known to the designer.
/// </summary>
public class ToolStripItemCollectionEditor : CollectionEditor
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ToolStripItemCollectionEditor"/>
    /// class that is based on the specified type.
    /// </summary>
    public ToolStripItemCollectionEditor()
        : base(typeof(ToolStripItemCollection))
    {

    }

    /// <summary>
    /// Gets the types of items that can be created in the collection.
    /// </summary>
    /// <returns>
    /// An array of types that can be created in the collection.
    /// </returns>
    protected override Type[] CreateNewItemTypes()
    {
        List<Type> types = [];            

        // With no component context or no site, nothing is discovered and the editor offers an
        // empty list.
        if (Context?.Instance is Component component)
        {
            IServiceProvider? provider = component.Site;

            ITypeDiscoveryService? discoveryService = null;

            if (provider != null)
            {
                discoveryService = provider.GetService(typeof(ITypeDiscoveryService))
                    as ITypeDiscoveryService;

                // Passing false keeps types from the global assembly cache. Abstract types are
                // dropped because the editor must create an instance of each offered type.
                if (discoveryService != null)
                    types.AddRange(discoveryService.GetTypes(typeof(ToolStripItem),
                        false).Cast<Type>().Where(t => !t.IsAbstract));
            }
        }

        // Sorting by short Name puts same-named types from different namespaces next to each
        // other, in discovery order.
        return [.. types.OrderBy(t => t.Name)];
    }

}
