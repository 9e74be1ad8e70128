/*
 * Creates and initializes the shared Database behind the static Db property at startup, then shows
 * unhandled UI-thread exceptions in a message box.
 */
using System.Windows;
using PelveRa.Data;

namespace PelveRa;

public partial class App : Application
{
    public static Database Db { get; private set; } = null!;

    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        Db = new Database();
        Db.Init();

        DispatcherUnhandledException += OnUnhandledException;
    }

    private void OnUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
    {
        MessageBox.Show(
            "Une erreur inattendue est survenue :\n\n" + e.Exception.Message,
            "PelveRa",
            MessageBoxButton.OK,
            MessageBoxImage.Error);
        // Marking the exception handled keeps the application running instead of terminating.
        e.Handled = true;
    }
}
