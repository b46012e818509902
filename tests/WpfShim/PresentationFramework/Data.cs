// Test-only stand-in for the part of WPF's PresentationFramework the converters use (see the csproj).
using System;
using System.Globalization;

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public interface IMultiValueConverter
    {
        object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);
        object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture);
    }

    public class Binding
    {
        public static readonly object DoNothing = new object();
    }
}

namespace System.Windows.Data
{
    // Test-only: a type the CNC tool library keeps in fields (see Controls.cs); its panels set
    // Source and refresh View when their library or filter changes; no view is kept over a collection here.
    public class CollectionViewSource
    {
        public static ComponentModel.ICollectionView GetDefaultView(object source) => null;
        public object Source { get; set; }
        public System.ComponentModel.ICollectionView View => null;
    }
}
