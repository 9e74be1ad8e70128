/*
 * Code-behind whose constructor just loads this control's XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using PelveRa.Data;
using PelveRa.Models;

namespace PelveRa.Views;

public partial class ChantiersView : UserControl
{
    public ChantiersView() { InitializeComponent(); }
}
