using System.Runtime.InteropServices;

namespace RenriVel.UI.DataObjects;

/// <summary>
/// A WinForms data object that is visible to COM; <see cref="ComVisibleDataObjectWrapper"/> hands
/// it to a control as a plain <see cref="System.Windows.Forms.IDataObject"/>.
/// </summary>
[ComVisible(true)]
internal interface IComVisibleDataObject : System.Windows.Forms.IDataObject
{
}
