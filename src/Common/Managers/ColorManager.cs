/*
 * A manager that hands out UI font colours by category, as fixed RGB values.
 */
using UnityEngine;

namespace Common.Managers
{
    public class ColorManager : Manager
    {
        public enum ColorCategory
        {
            FONT_COLOR_RED,
            FONT_COLOR_GREEN,
        }

        public Color GetColorForCategory(ColorCategory category)
        {
            switch (category)
            {
                case ColorCategory.FONT_COLOR_RED:
                    return new Color(0.86f, 0.2f, 0.18f);
                // Any category except FONT_COLOR_RED lands here and gets green; alpha is 1 because
                // the three-argument Color constructor sets it.
                default:
                    return new Color(0.2f, 0.7f, 0.25f);
            }
        }
    }
}
