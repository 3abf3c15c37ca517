/*
 * Exposes a contained control, typed by the generic parameter.
 */
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
    interface IControlContainer<T> where T : Control
    {
        T ContainedControl { get; }
    }
}
