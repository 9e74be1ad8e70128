namespace PelveRa;

public partial class App
{
    /// <summary>
    /// Releases the database that OnStartup opened.
    /// </summary>
    protected override void OnExit(System.Windows.ExitEventArgs e)
    {
        Db.Dispose();
        base.OnExit(e);
    }
}
