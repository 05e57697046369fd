/*
 * Inverts a bool in both binding directions, so true shows as false and false writes back as true.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ConnectorUI
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class vc_FlipBool : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // A null or non-bool value throws on this cast.
            return !(((bool)value));
        }
        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return !(((bool)value));
        }

        /// <summary>
        /// The converter keeps no state, so one shared object can serve every binding.
        /// </summary>
        public static vc_FlipBool Instance = new vc_FlipBool();
    }
}
