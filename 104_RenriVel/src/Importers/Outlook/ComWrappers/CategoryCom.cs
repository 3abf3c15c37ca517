/*
 * Exposes an Outlook category's name and colors, converting the OLE color values Outlook reports
 * into System.Drawing colors.
 */
using System.Drawing;
using RenriVel.UI;

namespace RenriVel.Importers.Outlook.ComWrappers {
    internal class CategoryCom : AutoReleaseComObject<Microsoft.Office.Interop.Outlook.Category> {
        public CategoryCom(Microsoft.Office.Interop.Outlook.Category categoryItem)
            : base(categoryItem) {
        }

        /// <summary>
        /// Mixes the border color with GradientColor, which is itself a MixHalf of the top and
        /// bottom gradient colors, so all three OLE values are read on each access.
        /// </summary>
        public Color MeanColor {
            get {
                return ColorMixer.MixHalf(this.GradientColor, this.BorderColor);
            }
        }
        public Color BorderColor {
            get {
                return System.Drawing.ColorTranslator.FromOle((int)ComObject.CategoryBorderColor);
            }
        }
        public Color GradientTopColor {
            get {
                return System.Drawing.ColorTranslator.FromOle((int)this.ComObject.CategoryGradientTopColor);
            }
        }
        public Color GradientBottomColor {
            get {
                return System.Drawing.ColorTranslator.FromOle((int)this.ComObject.CategoryGradientBottomColor);
            }
        }
        public Color GradientColor {
            get {
                return ColorMixer.MixHalf(this.GradientTopColor, this.GradientBottomColor);
            }
        }
        /// <summary>
        /// Read straight from the COM object on each access; nothing is cached in this wrapper.
        /// </summary>
        public string Name {
            get {
                return this.ComObject.Name;
            }
        }
    }
}
