/*
 * Gives the main window a dark title bar once its native handle exists, and binds the window to a
 * new MainViewModel. The helper sets the newer dark-mode window attribute first and falls back to
 * the older one when that call returns nonzero.
 */
namespace PelveRa;

using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using PelveRa.ViewModels;

/// <summary>
/// Active la barre de titre sombre (Windows 10 2004+ / Windows 11).
/// Silencieux en cas d'échec.
/// </summary>
public static class DarkTitleBar
{
    private const int DWMWA_USE_IMMERSIVE_DARK_MODE = 20;
    private const int DWMWA_USE_IMMERSIVE_DARK_MODE_OLD = 19;

    [DllImport("dwmapi.dll")]
    private static extern int DwmSetWindowAttribute(nint hwnd, int attr, ref int attrValue, int attrSize);

    public static void Apply(Window window)
    {
        nint hwnd = new WindowInteropHelper(window).Handle;
        if (hwnd == nint.Zero) { return; }
        int one = 1;
        if (DwmSetWindowAttribute(hwnd, DWMWA_USE_IMMERSIVE_DARK_MODE, ref one, sizeof(int)) != 0)
        {
            DwmSetWindowAttribute(hwnd, DWMWA_USE_IMMERSIVE_DARK_MODE_OLD, ref one, sizeof(int));
        }
    }
}

public partial class MainWindow : Window
{
    public MainWindow()
    {
        this.InitializeComponent();
        // Hooked to SourceInitialized because the window handle is zero before then, and Apply
        // would return without effect.
        this.SourceInitialized += (_, _) => DarkTitleBar.Apply(this);
        this.DataContext = new MainViewModel();
    }
}
