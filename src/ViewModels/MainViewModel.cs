/*
 * Root view model that owns one instance of each page view model and switches CurrentView between
 * them by tab key. Navigate refreshes the target page from the database before showing it, so each
 * tab visit reloads its data. The constructor opens the dashboard and starts an update check that
 * it does not await. A manual check through the command reports its progress in UpdateStatut.
 */
namespace PelveRa.ViewModels;

using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using PelveRa;
using PelveRa.Mvvm;
using PelveRa.Services;

public class MainViewModel : ObservableObject
{
    private object? _currentView;
    private string _currentTab = "dashboard";
    private string _updateStatut = "";
    private readonly UpdateService _update = new();

    public DashboardViewModel Dashboard { get; }
    public ChantiersViewModel Chantiers { get; }
    public TachesViewModel Taches { get; }
    public RapportsViewModel Rapports { get; }

    public RelayCommand NavigateCommand { get; }
    public RelayCommand CheckUpdateCommand { get; }

    public MainViewModel()
    {
        Dashboard = new DashboardViewModel();
        Chantiers = new ChantiersViewModel();
        Taches    = new TachesViewModel();
        Rapports  = new RapportsViewModel();

        // A missing or non-string parameter falls back to the dashboard, and unknown keys reach
        // the default branch too.
        NavigateCommand    = new RelayCommand(o => Navigate(o as string ?? "dashboard"));
        CheckUpdateCommand = new RelayCommand(async () => await CheckUpdateAsync(interactif: true));

        Navigate("dashboard");
        // Not awaited, so the window opens while the check runs; in non-interactive mode the
        // status stays empty when nothing is found.
        _ = CheckUpdateAsync(interactif: false);
    }

    public object? CurrentView
    {
        get => _currentView;
        set => Set(ref _currentView, value);
    }

    public string CurrentTab
    {
        get => _currentTab;
        set => Set(ref _currentTab, value);
    }

    public string VersionTexte
    {
        get
        {
            var v = Assembly.GetExecutingAssembly().GetName().Version;
            return "v" + (v?.ToString(3) ?? "1.0.0");
        }
    }

    public string UpdateStatut
    {
        get => _updateStatut;
        set => Set(ref _updateStatut, value);
    }

    public void Navigate(string tab)
    {
        CurrentTab = tab;
        switch (tab)
        {
            case "chantiers":
                Chantiers.Refresh();
                CurrentView = Chantiers;
                break;
            case "taches":
                Taches.Refresh();
                CurrentView = Taches;
                break;
            case "rapports":
                // The reports page only reloads its worksite list here; the report itself is built
                // by Apercu.
                Rapports.RefreshChantiers();
                CurrentView = Rapports;
                break;
            default:
                Dashboard.Refresh();
                CurrentView = Dashboard;
                break;
        }
    }

    private async System.Threading.Tasks.Task CheckUpdateAsync(bool interactif)
    {
        if (interactif) { UpdateStatut = "Vérification…"; }
        var info = await _update.CheckForUpdateAsync();
        if (info is null)
        {
            // A null result means no update: a manual check says so, and the startup check clears
            // the status.
            UpdateStatut = interactif ? "À jour" : "";
            return;
        }
        UpdateStatut = "Version " + info.LatestVersion + " disponible";
        if (System.Windows.MessageBox.Show(
                $"Une nouvelle version ({info.LatestVersion}) est disponible.\nInstaller maintenant ? L'application va redémarrer.",
                "Mise à jour", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Information) != System.Windows.MessageBoxResult.Yes)
        {
            return;
        }
        try
        {
            await _update.DownloadAndApplyUpdateAsync(info);
            // Shuts down only after the update was applied; on failure the exception message is
            // shown and the application stays open.
            System.Windows.Application.Current.Shutdown();
        }
        catch (System.Exception ex)
        {
            System.Windows.MessageBox.Show("Échec de la mise à jour : " + ex.Message,
                "Mise à jour", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }
    }
}
