/*
 * Code-behind whose constructor just loads the control's XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using PelveRa.Data;

namespace PelveRa.Views;

public partial class TachesView : UserControl
{
    public TachesView() { InitializeComponent(); }
}
