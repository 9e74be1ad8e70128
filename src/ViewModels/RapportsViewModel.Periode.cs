/*
 * Builds an hours report for a chosen period and site, grouping time entries by site and then by
 * category, and exports the same entries as a semicolon-separated file. Changing SelPeriode or
 * SelChantier reruns Generer, which takes the bounds from Bornes, queries the entries and rebuilds
 * Groupes and the totals. Exporter writes the list that Generer kept in _dernieresEntrees, so it
 * matches the last report built.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Windows;
using PelveRa.Models;
using Microsoft.Win32;

namespace PelveRa.ViewModels
{
    /// <summary>Rapport agrégé par chantier puis par catégorie, sur une période réglable.</summary>
    public partial class RapportsViewModel : Mvvm.ObservableObject
    {
        /// <summary>
        /// These labels are matched literally in Bornes, and any label not listed there, "Ce
        /// mois-ci" included, falls back to the current month.
        /// </summary>
        public List<string> Periodes { get; } = new()
        {
            "Ce mois-ci", "Mois dernier", "30 derniers jours", "Cette année", "Tout"
        };

        public ObservableCollection<string> ChantiersFiltre { get; } = new();
        /// <summary>
        /// Shared by both reports: it shows whichever of Generer and Apercu ran last.
        /// </summary>
        public ObservableCollection<GroupeRapport> Groupes { get; } = new(); // une collection liée, jamais remplacée

        private string _selPeriode;
        public string SelPeriode
        {
            get => _selPeriode;
            set { if (Set(ref _selPeriode, value)) Generer(); }
        }

        private string _selChantier;
        public string SelChantier
        {
            get => _selChantier;
            set { if (Set(ref _selChantier, value)) Generer(); }
        }

        private List<Chantier> _chantiers = new();
        private List<EntreeTemps> _dernieresEntrees = new();

        private string _totalGeneral = "0 h";
        public string TotalGeneral
        {
            get => _totalGeneral;
            set => Set(ref _totalGeneral, value);
        }

        private string _periodeTexte = "";
        public string PeriodeTexte
        {
            get => _periodeTexte;
            set => Set(ref _periodeTexte, value);
        }

        public int NbGroupes => Groupes.Count;
        public bool PeutExporter => _dernieresEntrees.Count > 0;

        public RapportsViewModel()
        {
            // Backing fields are set directly so no setter runs Generer before RefreshChantiers
            // has loaded the sites at the end of the constructor.
            _selPeriode = Periodes[0];
            _selChantier = "Tous les chantiers";
            _debut = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            _fin   = DateTime.Today;
            GenererCommand = new Mvvm.RelayCommand(Generer);
            ExporterCommand = new Mvvm.RelayCommand(Exporter);
            ApercuCommand   = new Mvvm.RelayCommand(Apercu);
            ExporterPdfCommand = new Mvvm.RelayCommand(ExporterPdf);
            RefreshChantiers();
        }

        public Mvvm.RelayCommand GenererCommand { get; }
        public Mvvm.RelayCommand ExporterCommand { get; }

        /// <summary>
        /// Reloads the sites of both reports, keeps each report's choice, and brings both up to date.
        /// </summary>
        public void RefreshChantiers()
        {
            _chantiers = App.Db.GetChantiers();
            ChantiersFiltre.Clear();
            ChantiersFiltre.Add("Tous les chantiers");
            foreach (var c in _chantiers) ChantiersFiltre.Add(c.Nom);
            // A site that was renamed or removed can no longer be chosen, so the filter falls back
            // to all sites and the view is told to reread SelChantier.
            if (!ChantiersFiltre.Contains(_selChantier))
            {
                _selChantier = "Tous les chantiers";
                OnPropertyChanged(nameof(SelChantier));
            }

            // The selected Id is read before Clear. If there was none, or it is gone,
            // FirstOrDefault yields null, which is the all-sites entry.
            var selId = _selectedChantier?.Id;
            Chantiers.Clear();
            Chantiers.Add(null); // null = Tous chantiers
            foreach (var c in _chantiers) { Chantiers.Add(c); }
            SelectedChantier = Chantiers.FirstOrDefault(c => c is null ? selId is null : c.Id == selId);
            Generer();
            Apercu();
        }

        /// <summary>Bornes (début, fin) incluses de la période choisie.</summary>
        private (DateTime Debut, DateTime Fin) Bornes()
        {
            var aujourdHui = DateTime.Today;
            // Both bounds are inclusive. Last month runs from the first of this month moved back
            // one month to the day before the first of this month, so in January it covers the
            // previous December. The thirty-day range starts 29 days back so that today is the
            // thirtieth day.
            return _selPeriode switch
            {
                "Mois dernier"     => (new DateTime(aujourdHui.Year, aujourdHui.Month, 1).AddMonths(-1),
                                       new DateTime(aujourdHui.Year, aujourdHui.Month, 1).AddDays(-1)),
                "30 derniers jours"=> (aujourdHui.AddDays(-29), aujourdHui),
                "Cette année"      => (new DateTime(aujourdHui.Year, 1, 1), aujourdHui),
                "Tout"             => (new DateTime(2000, 1, 1), aujourdHui),
                _                  => (new DateTime(aujourdHui.Year, aujourdHui.Month, 1), aujourdHui),
            };
        }

        private void Generer()
        {
            var (debut, fin) = Bornes();
            PeriodeTexte = $"{debut:yyyy-MM-dd} → {fin:yyyy-MM-dd}";

            long? chantierId = null;
            // A name with no matching site also leaves the Id null, the same value used for all
            // sites.
            if (_selChantier != "Tous les chantiers")
                chantierId = _chantiers.FirstOrDefault(c => c.Nom == _selChantier)?.Id;

            _dernieresEntrees = App.Db.GetEntreesPeriode(debut, fin, chantierId);

            Groupes.Clear();
            // Sites are ordered by name, and categories go from most to fewest hours. For example,
            // a site with 6 h in one category and 2 h plus 3 h in another lists the 6 h line
            // before the 5 h line.
            foreach (var grpChantier in _dernieresEntrees.GroupBy(e => e.ChantierNom).OrderBy(g => g.Key))
            {
                var gr = new GroupeRapport { ChantierNom = grpChantier.Key };
                foreach (var grpCat in grpChantier.GroupBy(e => e.Categorie).OrderByDescending(x => x.Sum(e => e.Heures)))
                {
                    gr.Lignes.Add(new LigneRapport
                    {
                        Categorie = grpCat.Key,
                        Heures = grpCat.Sum(e => e.Heures),
                    });
                }
                Groupes.Add(gr);
            }

            // The total uses a dot and at most two decimals whatever the culture: 7.5 gives "7.5
            // h", 8 gives "8 h" and 1.234 gives "1.23 h".
            TotalGeneral = _dernieresEntrees.Sum(e => e.Heures).ToString("0.##",
                System.Globalization.CultureInfo.InvariantCulture) + " h";
            // NbGroupes and PeutExporter are computed, so the view only rereads them after these
            // explicit notifications.
            OnPropertyChanged(nameof(NbGroupes));
            OnPropertyChanged(nameof(PeutExporter));
        }

        private void Exporter()
        {
            if (_dernieresEntrees.Count == 0)
            {
                MessageBox.Show("Rien à exporter pour cette période.", "PelveRa",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            var dlg = new SaveFileDialog
            {
                Title = "Exporter le rapport",
                Filter = "Fichier CSV (*.csv)|*.csv",
                FileName = $"rapport-heures_{DateTime.Today:yyyy-MM-dd}.csv",
            };
            if (dlg.ShowDialog() != true) return;

            var sb = new StringBuilder();
            sb.AppendLine("Date;Chantier;Categorie;Tache;Heures;Note");
            // Rows go in date order. Line breaks in the note become spaces so each entry stays on
            // one line.
            foreach (var e in _dernieresEntrees.OrderBy(e => e.Date))
            {
                var note = (e.Note ?? "").Replace("\r", " ").Replace("\n", " ");
                sb.AppendLine(string.Join(";",
                    e.Date.ToString("yyyy-MM-dd"),
                    Csv(e.ChantierNom),
                    Csv(e.Categorie),
                    Csv(e.TacheTitre),
                    e.Heures.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture),
                    Csv(note)));
            }
            sb.AppendLine();
            // A blank line separates the TOTAL row, whose four empty fields put the sum under the
            // Heures column.
            sb.AppendLine($"TOTAL;;;;{_dernieresEntrees.Sum(x => x.Heures).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)};");

            try
            {
                // The true argument writes a UTF-8 byte order mark at the start of the file.
                File.WriteAllText(dlg.FileName, sb.ToString(), new UTF8Encoding(true));
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                // A file open in another program or a read-only place is reported, not shown as exported.
                MessageBox.Show("Échec de l'export : " + ex.Message, "PelveRa",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            MessageBox.Show($"Rapport exporté :\n{dlg.FileName}", "PelveRa",
                MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Quotes a field only when it holds the separator or a quote, doubling inner quotes, so
        /// a"b;c becomes "a""b;c".
        /// </summary>
        private static string Csv(string s) =>
            (s.Contains(';') || s.Contains('"')) ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
    }
}
