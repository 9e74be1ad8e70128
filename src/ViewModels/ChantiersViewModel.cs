/*
 * Holds the worksite list shown to the user and runs create, edit and delete against App.Db. Each
 * command first opens a dialog or a confirmation. Only when the user accepts does it write to the
 * database and reload the whole list through Refresh, which also raises NbItems.
 */
namespace PelveRa.ViewModels;

using System.Collections.ObjectModel;
using PelveRa;
using PelveRa.Models;
using PelveRa.Mvvm;
using PelveRa.Dialogs;

public class ChantiersViewModel : ObservableObject
{
    public ObservableCollection<Chantier> Items { get; } = new();

    public RelayCommand NouveauCommand { get; }
    public RelayCommand ModifierCommand { get; }
    public RelayCommand SupprimerCommand { get; }

    public ChantiersViewModel()
    {
        NouveauCommand  = new RelayCommand(Nouveau);
        // Edit and delete take the command parameter; anything that is not a Chantier becomes
        // null, and the methods then return without doing anything.
        ModifierCommand = new RelayCommand(o => Modifier(o as Chantier));
        SupprimerCommand = new RelayCommand(o => Supprimer(o as Chantier));
    }

    public int NbItems => Items.Count;

    public void Refresh()
    {
        Items.Clear();
        foreach (var c in App.Db.GetChantiers()) { Items.Add(c); }
        // NbItems is computed from Items, so its change must be announced by hand after the
        // reload.
        OnPropertyChanged(nameof(NbItems));
    }

    private void Nouveau()
    {
        var dlg = new ChantierDialog(new Chantier()) { Owner = System.Windows.Application.Current.MainWindow };
        if (dlg.ShowDialog() == true)
        {
            App.Db.InsertChantier(dlg.Resultat);
            Refresh();
        }
    }

    private void Modifier(Chantier? ch)
    {
        if (ch is null) { return; }
        var dlg = new ChantierDialog(ch) { Owner = System.Windows.Application.Current.MainWindow };
        if (dlg.ShowDialog() == true)
        {
            App.Db.UpdateChantier(dlg.Resultat);
            Refresh();
        }
    }

    private void Supprimer(Chantier? ch)
    {
        if (ch is null) { return; }
        // The warning about losing tasks and hours is added only when NbTaches is above zero.
        string msg = ch.NbTaches > 0
            ? $"Supprimer le chantier « {ch.Nom} » ?\nSes {ch.NbTaches} tâche(s) et toutes les heures associées seront supprimées définitivement."
            : $"Supprimer le chantier « {ch.Nom} » ?";
        if (System.Windows.MessageBox.Show(msg, "Confirmation",
                System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning)
            != System.Windows.MessageBoxResult.Yes) { return; }

        App.Db.DeleteChantier(ch.Id);
        Refresh();
    }
}
