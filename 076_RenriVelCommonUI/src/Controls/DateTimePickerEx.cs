/*
 * Keeps a DateTimePicker's height tied to its font, border size and scaled vertical padding,
 * recomputing it whenever padding, font or scaling changes. setSize first writes the height into
 * the base class's private prefHeightCache field by reflection, then sets Height.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
    public class DateTimePickerEx : System.Windows.Forms.DateTimePicker
    {
        private int verticalPadding = 2;

        [DefaultValue(2)]
        public int VerticalPadding
        {
            get
            {
                return verticalPadding;
            }
            set
            {
                verticalPadding = value;
                setSize();
            }
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            setSize();
        }

        private void setSize()
        {
            // For example, Font.Height 15, a border height of 1 and a scaled padding of 2 give 15
            // + 2 + 4 + 4 = 25.
            var height = Font.Height
                         + SystemInformation.BorderSize.Height * 2
                         + 4
                         + 2 * ScaleUtils.Scale(this, verticalPadding);

            var type = typeof (System.Windows.Forms.DateTimePicker);
            var prefHeightCache = type.GetField("prefHeightCache",
                BindingFlags.Instance | BindingFlags.NonPublic);
            
            // If the private field is not found, only Height is assigned.
            if (prefHeightCache != null)
                prefHeightCache.SetValue(this, (short)height);
            
            Height = height;
        }


        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            setSize();
        }


    }
}
