/*
 * Code-behind that only builds its XAML-declared content on construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace PelveRa.Views;

public partial class RapportsView : UserControl
{
    public RapportsView() { InitializeComponent(); }
}
