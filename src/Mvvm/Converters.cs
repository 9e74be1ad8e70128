/*
 * Provides four WPF binding converters that turn view-model values into brushes, visibility and
 * booleans. None keeps state beyond its Invert flag, and two refuse conversion back.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace PelveRa.Mvvm
{
    /// <summary>Convertit une clé de ressource texte en Brush (transparent si la ressource est absente).</summary>
    public class KeyToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The key is looked up through the application's resource chain. A non-string value, a
            // missing key or a resource that is not a Brush all give a transparent brush rather
            // than an error.
            if (value is string key && Application.Current.TryFindResource(key) is Brush b)
                return b;
            return Brushes.Transparent;
        }

        public object ConvertBack(object value, Type t, object p, CultureInfo c) =>
            throw new NotSupportedException();
    }

    /// <summary>bool -> Visible / Collapsed (ou l'inverse si Invert).</summary>
    public class BoolToVisConverter : IValueConverter
    {
        public bool Invert { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a bool, null included, counts as false, so with Invert set it
            // shows as Visible.
            bool b = value is bool x && x;
            if (Invert) b = !b;
            return b ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type t, object p, CultureInfo c) =>
            value is Visibility v ? v == Visibility.Visible : false;
    }

    /// <summary>string : vrai si la valeur, en texte, est égale au paramètre.</summary>
    public class StringMatchConverter : IValueConverter
    {
        /// <summary>
        /// Both sides are compared as text with an ordinal, case-sensitive match, so the int 3
        /// matches the parameter "3", and two nulls are equal.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.Equals(value?.ToString(), parameter?.ToString(), StringComparison.Ordinal);

        public object ConvertBack(object value, Type t, object p, CultureInfo c) => Binding.DoNothing;
    }

    /// <summary>Nombre d'éléments -> Visible/Collapsed (état vide d'une liste).</summary>
    public class CountToVisConverter : IValueConverter
    {
        public bool Invert { get; set; } // true => visible s'il n'y a rien

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int n = 0;
            // A non-int value is parsed from its text. Null or unparsable text leaves the count at
            // zero, so it reads as an empty list.
            if (value is int i) n = i;
            else if (value != null && int.TryParse(value.ToString(), out int j)) n = j;
            bool vis = n > 0;
            if (Invert) vis = !vis;
            return vis ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type t, object p, CultureInfo c) =>
            throw new NotSupportedException();
    }
}
