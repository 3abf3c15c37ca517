// RenriVel.Importers.Outlook.ComWrappers.Category


using System.Drawing;
using System.Windows.Forms;
using RenriVel.UI;

namespace RenriVel.Importers.Outlook.ComWrappers
{
    /// <summary>
    /// Wraps an Outlook category COM object, handed to the base class, and exposes its name and
    /// colors as System.Drawing values. The three stored colors are converted from OLE integers;
    /// GradientColor blends the top and bottom gradient colors, and MeanColor blends that result
    /// with the border color.
    /// </summary>
    class Category : AutoReleaseComObject<Microsoft.Office.Interop.Outlook.Category>
    {

        public Category(Microsoft.Office.Interop.Outlook.Category categoryItem)
            : base(categoryItem)
        {
        }

        public Color MeanColor
        {
            get
            {
                // Blends in two stages, going through GradientColor first, so each read makes
                // three color reads on the COM object.
                return ColorMixer.MixHalf(this.GradientColor, this.BorderColor);
            }
        }

        public Color BorderColor
        {
            // The Outlook value is cast to int because FromOle takes an OLE_COLOR integer.
            get { return ColorTranslator.FromOle((int)ComObject.CategoryBorderColor); }
        }

        public Color GradientTopColor
        {
            get { return ColorTranslator.FromOle((int)ComObject.CategoryGradientTopColor); }
        }

        public Color GradientBottomColor
        {
            get { return ColorTranslator.FromOle((int)ComObject.CategoryGradientBottomColor); }
        }

        public Color GradientColor
        {
            get
            {
                return ColorMixer.MixHalf(this.GradientTopColor, this.GradientBottomColor);
            }
        }

        public string Name
        {
            get { return ComObject.Name; }
        }

    }
}
