/*
 * Computes the dashboard figures from App.Db in one Refresh pass. It gathers hour totals for the
 * current week, month and all time, plus task and active-worksite counts. It also builds bar
 * series by category from 30 days back and by day from 13 days back, and lists the tasks in
 * progress. The properties have private setters that raise nothing, so Refresh raises
 * PropertyChanged for each scalar at the end.
 */
namespace PelveRa.ViewModels;

using System.Collections.ObjectModel;
using System.Linq;
using PelveRa;
using PelveRa.Models;
using PelveRa.Mvvm;

public class BarItem
{
    public string Label { get; set; } = "";
    public double Valeur { get; set; }
    /// <summary>
    /// Formatted with the current culture, so 7.5 shows as "7,5 h" under French settings.
    /// </summary>
    public string ValeurTexte => Valeur.ToString("0.##") + " h";
}

public class DashboardViewModel : ObservableObject
{
    public string HeuresSemaine { get; private set; } = "0 h";
    public string HeuresMois { get; private set; } = "0 h";
    public string HeuresTotal { get; private set; } = "0 h";
    public int NbAFaire { get; private set; }
    public int NbEnCours { get; private set; }
    public int NbChantiersActifs { get; private set; }
    public bool AucuneDonnee { get; private set; }

    public ObservableCollection<BarItem> ParCategorie { get; } = new();
    public ObservableCollection<BarItem> ParJour { get; } = new();
    public ObservableCollection<Tache> TachesEnCours { get; } = new();

    public double MaxCategorie { get; private set; } = 1;
    public double MaxJour { get; private set; } = 1;

    /// <summary>
    /// Invariant culture with up to two decimals: 7.5 gives "7.5 h" and 8.0 gives "8 h".
    /// </summary>
    private static string H(double h) => h.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + " h";

    public void Refresh()
    {
        var db = App.Db;

        // Début de la semaine courante (lundi).
        var lundi = System.DateTime.Today.AddDays(-(((int)System.DateTime.Today.DayOfWeek + 6) % 7));
        var debutMois = new System.DateTime(System.DateTime.Today.Year, System.DateTime.Today.Month, 1);

        HeuresSemaine = H(db.HeuresDepuis(lundi));
        HeuresMois    = H(db.HeuresDepuis(debutMois));
        double total  = db.HeuresTotales();
        HeuresTotal   = H(total);

        NbAFaire          = db.CompteTaches(StatutTache.AFaire);
        NbEnCours         = db.CompteTaches(StatutTache.EnCours);
        NbChantiersActifs = db.CompteChantiersActifs();

        ParCategorie.Clear();
        foreach (var (cat, h) in db.HeuresParCategorie(System.DateTime.Today.AddDays(-30)))
        {
            ParCategorie.Add(new BarItem { Label = cat, Valeur = h });
        }
        // The maximum scales the bars; with no rows it defaults to 1 instead of 0.
        MaxCategorie = ParCategorie.Count > 0 ? ParCategorie.Max(b => b.Valeur) : 1;

        ParJour.Clear();
        foreach (var (jour, h) in db.HeuresParJour(System.DateTime.Today.AddDays(-13)))
        {
            ParJour.Add(new BarItem { Label = jour.ToString("ddd dd/MM", new System.Globalization.CultureInfo("fr-FR")), Valeur = h });
        }
        // Days are also floored at 1, so if the largest day is 0.5 h the bars still scale against
        // 1 h; categories have no such floor.
        MaxJour = ParJour.Count > 0 ? System.Math.Max(1, ParJour.Max(b => b.Valeur)) : 1;

        TachesEnCours.Clear();
        foreach (var t in db.GetTaches(statut: StatutTache.EnCours))
        {
            TachesEnCours.Add(t);
        }

        // The empty state needs a zero all-time total and zero counts for to-do tasks, in-progress
        // tasks and active worksites.
        AucuneDonnee = total == 0 && NbAFaire == 0 && NbEnCours == 0 && NbChantiersActifs == 0;

        OnPropertyChanged(nameof(HeuresSemaine));
        OnPropertyChanged(nameof(HeuresMois));
        OnPropertyChanged(nameof(HeuresTotal));
        OnPropertyChanged(nameof(NbAFaire));
        OnPropertyChanged(nameof(NbEnCours));
        OnPropertyChanged(nameof(NbChantiersActifs));
        OnPropertyChanged(nameof(MaxCategorie));
        OnPropertyChanged(nameof(MaxJour));
        OnPropertyChanged(nameof(AucuneDonnee));
    }
}
