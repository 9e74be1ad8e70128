/*
 * Builds a report of hours per worksite and category between Debut and Fin, for the selected
 * worksite or for all worksites when none is selected. Apercu queries App.Db and regroups the rows
 * by worksite name into GroupeRapport items with their own subtotals. ExporterPdf asks for a file
 * path, queries again with the same filters and writes the bytes produced by RapportPdfService.
 */
namespace PelveRa.ViewModels;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using PelveRa;
using PelveRa.Models;
using PelveRa.Mvvm;
using PelveRa.Services;

public class LigneRapport
{
    public string Categorie { get; set; } = "";
    public double Heures { get; set; }
    /// <summary>
    /// Invariant culture with up to two decimals: 3.25 gives "3.25 h".
    /// </summary>
    public string HeuresTexte => Heures.ToString("0.##", CultureInfo.InvariantCulture) + " h";
}

public class GroupeRapport
{
    public string ChantierNom { get; set; } = "";
    public ObservableCollection<LigneRapport> Lignes { get; } = new();
    /// <summary>
    /// Recomputed from Lignes on each read and never announced, so a group is filled before it is
    /// added to Groupes.
    /// </summary>
    public double SousTotal => Lignes.Sum(l => l.Heures);
    public string SousTotalTexte => SousTotal.ToString("0.##", CultureInfo.InvariantCulture) + " h";
}

public partial class RapportsViewModel : ObservableObject
{
    private DateTime _debut;
    private DateTime _fin;
    private Chantier? _selectedChantier;

    public DateTime Debut { get => _debut; set => this.Set(ref _debut, value); }
    public DateTime Fin { get => _fin; set => this.Set(ref _fin, value); }

    public ObservableCollection<Chantier?> Chantiers { get; } = new();
    public Chantier? SelectedChantier
    {
        get => _selectedChantier;
        set
        {
            // Set returns true only when the value changed; the two header names are then
            // announced because they read the field directly.
            if (this.Set(ref _selectedChantier, value))
            {
                OnPropertyChanged(nameof(NomEntreprise));
                OnPropertyChanged(nameof(NomChantier));
            }
        }
    }

    /// <summary>
    /// With no selection, the report header falls back to the "all" wording.
    /// </summary>
    public string NomEntreprise => _selectedChantier?.NomEntreprise ?? "Toutes entreprises";
    public string NomChantier   => _selectedChantier?.Nom ?? "Tous chantiers";

    public double Total { get; private set; }
    public string TotalTexte => Total.ToString("0.##", CultureInfo.InvariantCulture) + " h";

    public RelayCommand ApercuCommand { get; }
    public RelayCommand ExporterPdfCommand { get; }

    private void Apercu()
    {
        var lignes = App.Db.GetRapport(Debut, Fin, SelectedChantier?.Id);

        Groupes.Clear();
        // GroupBy keeps the order in which each worksite name first appears, and lines keep their
        // order within a group; two worksites with the same name merge into one group.
        foreach (var grp in lignes.GroupBy(l => l.ChantierNom))
        {
            var g = new GroupeRapport { ChantierNom = grp.Key };
            foreach (var l in grp)
            {
                g.Lignes.Add(new LigneRapport { Categorie = l.Categorie, Heures = l.Heures });
            }
            Groupes.Add(g);
        }
        // The grand total is summed from the raw rows, so it equals the sum of all group
        // subtotals.
        Total = lignes.Sum(l => l.Heures);
        OnPropertyChanged(nameof(Total));
        OnPropertyChanged(nameof(TotalTexte));
    }

    private void ExporterPdf()
    {
        var dlg = new Microsoft.Win32.SaveFileDialog
        {
            Title = "Enregistrer le rapport PDF",
            Filter = "Fichier PDF|*.pdf|Tous les fichiers|*.*",
            FileName = "rapport_chantiers.pdf",
            DefaultExt = ".pdf"
        };
        if (dlg.ShowDialog() != true) { return; }

        // Reads the report again instead of reusing Groupes, so the PDF follows the current
        // filters even if no preview was run.
        var lignes = App.Db.GetRapport(Debut, Fin, SelectedChantier?.Id);
        var choix = new RapportPdfService.ChoixEdition(
            NomEntreprise: NomEntreprise,
            NomChantier: NomChantier,
            Periode: Debut.ToString("dd/MM/yyyy") + " au " + Fin.ToString("dd/MM/yyyy"),
            ModeEmail: false);
        var pdf = RapportPdfService.Generer(lignes, choix);
        // An empty byte array from the generator is treated as no data for the period, and nothing
        // is written.
        if (pdf.Length == 0)
        {
            System.Windows.MessageBox.Show("Aucune donnée sur la période sélectionnée.", "Rapport",
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            return;
        }
        try
        {
            File.WriteAllBytes(dlg.FileName, pdf);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            // A file open in another program or a read-only place is reported, not shown as saved.
            System.Windows.MessageBox.Show("Échec de l'export : " + ex.Message, "Export PDF",
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            return;
        }
        if (System.Windows.MessageBox.Show(
                "Rapport enregistré !\nOuvrir le fichier maintenant ?",
                "Export PDF", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question)
            == System.Windows.MessageBoxResult.Yes)
        {
            // UseShellExecute lets the system open the PDF with its associated program.
            Process.Start(new ProcessStartInfo(dlg.FileName) { UseShellExecute = true });
        }
    }
}
