namespace PelveRa;

using PelveRa.Data;

public partial class App
{
    /// <summary>
    /// One database instance shared by the whole process, created on first access and disposed on
    /// exit.
    /// </summary>
    public static Database Db { get; } = Database.OuvrirDossierUtilisateur();

    protected override void OnExit(System.Windows.ExitEventArgs e)
    {
        Db.Dispose();
        base.OnExit(e);
    }
}
