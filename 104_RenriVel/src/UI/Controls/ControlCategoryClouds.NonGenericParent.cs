/*
 * Gives ControlItemClouds a non-generic subclass closed over ControlCategoryClouds.CategoryCloud,
 * with an empty parameterless constructor that adds no behavior of its own.
 */
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Themes;

namespace RenriVel.UI.Controls
{
    public class ControlCategoryCloudsNonGenericParent : ControlItemClouds<ControlCategoryClouds.CategoryCloud>
    {
        public ControlCategoryCloudsNonGenericParent()
        {

        }
    }
}
