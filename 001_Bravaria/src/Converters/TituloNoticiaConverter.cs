using System;
using System.Globalization;
using Xamarin.Forms;

namespace Bravaria.Converters
{
    /// <summary>
    /// Shortens a title as the news list does: over 49 characters it becomes the first 45 plus " ...".
    /// </summary>
    public class TituloNoticiaConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var titulo = value as string;
            if (titulo != null && titulo.Length > 49)
            {
                return titulo.Substring(0, 45) + " ...";
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
