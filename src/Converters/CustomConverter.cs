/*
 * A multi-value converter that hands a binding a shallow copy of its source values as an object[],
 * the shape CommandQueryISD takes as its parameter.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;

namespace ESRI.SensorModel.CSM.ViewModel.Converters
{
    public class CustomConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return values.Clone();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
