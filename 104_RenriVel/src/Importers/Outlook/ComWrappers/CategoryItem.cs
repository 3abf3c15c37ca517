/*
 * Exposes an Outlook category's name and colors as System.Drawing colors, reading the wrapped COM
 * object on every access. MeanColor passes GradientColor, itself built from the two gradient
 * stops, and BorderColor to ColorMixer.MixHalf.
 */
using Microsoft.Office.Interop.Outlook;
using RenriVel.UI;
using System.Drawing;

namespace RenriVel.Importers.Outlook.ComWrappers
{
    class CategoryItem : AutoReleaseComObject<Category>
    {
        public CategoryItem(Category categoryItem)
            : base(categoryItem)
        {

        }
        
        public Color MeanColor
        {
            get
            {
                // Each call makes three COM color reads: border, gradient top and gradient bottom.
                return ColorMixer.MixHalf(GradientColor, BorderColor);
            }
        }

        public Color BorderColor
        {
            get
            {
                // The value is cast to int because ColorTranslator.FromOle takes an int OLE color.
                return ColorTranslator.FromOle((int)ComObject.CategoryBorderColor);
            }
        }

        public Color GradientTopColor
        {
            get
            {
                return ColorTranslator.FromOle((int)ComObject.CategoryGradientTopColor);
            }
        }

        public Color GradientBottomColor
        {
            get
            {
                return ColorTranslator.FromOle((int)ComObject.CategoryGradientBottomColor);
            }
        }

        public Color GradientColor
        {
            get
            {
                return ColorMixer.MixHalf(GradientTopColor, GradientBottomColor);
            }
        }

        public string Name
        {
            get
            {
                return ComObject.Name;
            }
        }
    }
}
