using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RenriVel.Common.UI.Design
{
	/// <summary>
	/// Design-time editor of a [Flags] enum property: a drop-down list with a check box per flag; the
	/// value is the combination of the checked flags.
	/// </summary>
	public class FlagEnumEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext? context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object? EditValue(ITypeDescriptorContext? context, IServiceProvider? provider, object? value)
		{
			if (value == null || provider?.GetService(typeof(IWindowsFormsEditorService)) is not IWindowsFormsEditorService editorService)
			{
				return value;
			}

			Type enumType = value.GetType();
			long current = Convert.ToInt64(value);
			var list = new CheckedListBox { CheckOnClick = true, BorderStyle = BorderStyle.None };

			foreach (object flag in Enum.GetValues(enumType))
			{
				long bits = Convert.ToInt64(flag);
				if (bits != 0 && (bits & (bits - 1)) == 0)
				{
					list.Items.Add(flag, (current & bits) == bits);
				}
			}

			editorService.DropDownControl(list);

			long result = 0;
			foreach (object flag in list.CheckedItems)
			{
				result |= Convert.ToInt64(flag);
			}

			return Enum.ToObject(enumType, result);
		}
	}
}
