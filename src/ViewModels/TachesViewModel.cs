/*
 * Shows tasks filtered by site, category and status, and runs the row actions on them. Each filter
 * setter calls Refresh when its value changes. Refresh reloads the sites, turns the filter labels
 * into query arguments and refills Items. Each action that writes to the database then calls
 * Refresh. The constructor only sets defaults, so Items and the site filter stay empty until
 * Refresh is first called.
 */
using System.Collections.ObjectModel;
using System.Windows;
using PelveRa.Models;

namespace PelveRa.ViewModels
{
    /// <summary>Liste des tâches, avec filtres et actions sur une ligne.</summary>
    public class TachesViewModel : Mvvm.ObservableObject
    {
        public ObservableCollection<Tache> Items { get; } = new();
        public ObservableCollection<string> ChantiersFiltre { get; } = new();
        public List<string> CategoriesFiltre { get; } = new();
        /// <summary>
        /// The first label means no status filter. The other three are mapped to StatutTache in
        /// Refresh by their exact spelling.
        /// </summary>
        public List<string> StatutsFiltre { get; } = new() { "Tous les statuts", "À faire", "En cours", "Terminé" };

        public Mvvm.RelayCommand NouveauCommand { get; }
        public Mvvm.RelayCommand ModifierCommand { get; }
        public Mvvm.RelayCommand SupprimerCommand { get; }
        public Mvvm.RelayCommand TempsCommand { get; }
        public Mvvm.RelayCommand BasculerStatutCommand { get; }

        public int NbItems => Items.Count;
        /// <summary>
        /// This is also true before the first Refresh, since the site list starts empty.
        /// </summary>
        public bool AucunChantier => _chantiers.Count == 0;

        private string _selChantier;
        public string SelChantier
        {
            get => _selChantier;
            set { if (Set(ref _selChantier, value)) Refresh(); }
        }

        private string _selCategorie;
        public string SelCategorie
        {
            get => _selCategorie;
            set { if (Set(ref _selCategorie, value)) Refresh(); }
        }

        private string _selStatut;
        public string SelStatut
        {
            get => _selStatut;
            set { if (Set(ref _selStatut, value)) Refresh(); }
        }

        private List<Chantier> _chantiers = new();

        public TachesViewModel()
        {
            // The first entry stands for all categories, and Refresh tests against
            // CategoriesFiltre[0] rather than the text.
            CategoriesFiltre.Add("Toutes les catégories");
            CategoriesFiltre.AddRange(Libelles.Categories);

            NouveauCommand = new Mvvm.RelayCommand(Nouveau);
            // A command parameter that is not a Tache arrives as null, and each handler returns on
            // null.
            ModifierCommand = new Mvvm.RelayCommand(o => Modifier(o as Tache));
            SupprimerCommand = new Mvvm.RelayCommand(o => Supprimer(o as Tache));
            TempsCommand = new Mvvm.RelayCommand(o => GererTemps(o as Tache));
            BasculerStatutCommand = new Mvvm.RelayCommand(o => BasculerStatut(o as Tache));

            // These are set through the fields so the setters do not call Refresh while the object
            // is still being built.
            _selChantier = "Tous les chantiers";
            _selCategorie = CategoriesFiltre[0];
            _selStatut = StatutsFiltre[0];
        }

        /// <summary>
        /// Recharge les chantiers et la liste des tâches depuis la base, selon les filtres choisis.
        /// </summary>
        public void Refresh()
        {
            _chantiers = App.Db.GetChantiers();
            // The bound list is rebuilt only when the sites differ, because clearing it makes the
            // ComboBox write null into SelChantier and start a nested Refresh.
            if (!ChantiersFiltre.SequenceEqual(_chantiers.Select(c => c.Nom).Prepend("Tous les chantiers")))
            {
                ChantiersFiltre.Clear();
                ChantiersFiltre.Add("Tous les chantiers");
                foreach (var c in _chantiers) ChantiersFiltre.Add(c.Nom);
            }

            // A chosen site that no longer exists reverts to all sites, and the notification lets
            // the ComboBox show the reset.
            if (!ChantiersFiltre.Contains(_selChantier))
            {
                _selChantier = "Tous les chantiers";
                OnPropertyChanged(nameof(SelChantier));
            }

            long? chantier = null;
            if (_selChantier != "Tous les chantiers")
                chantier = _chantiers.FirstOrDefault(c => c.Nom == _selChantier)?.Id;

            // The all-categories entry becomes null. The all-statuses entry, or any unrecognized
            // status label, also becomes null.
            string categorie = _selCategorie == CategoriesFiltre[0] ? null : _selCategorie;
            StatutTache? statut = _selStatut switch
            {
                "À faire" => StatutTache.AFaire,
                "En cours" => StatutTache.EnCours,
                "Terminé" => StatutTache.Termine,
                _ => null,
            };

            Items.Clear();
            foreach (var t in App.Db.GetTaches(chantier, categorie, statut))
                Items.Add(t);

            OnPropertyChanged(nameof(NbItems));
            OnPropertyChanged(nameof(AucunChantier));
        }

        private void Nouveau()
        {
            if (_chantiers.Count == 0)
            {
                MessageBox.Show("Créez d'abord un chantier dans l'onglet « Chantiers ».", "PelveRa",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // A new task starts on the first site, which the guard above ensures exists.
            var t = new Tache { ChantierId = _chantiers[0].Id };
            var dlg = new Dialogs.TacheDialog(t, _chantiers) { Owner = Application.Current.MainWindow };
            if (dlg.ShowDialog() == true)
            {
                App.Db.InsertTache(dlg.Resultat);
                Refresh();
            }
        }

        private void Modifier(Tache t)
        {
            if (t == null) return;
            var dlg = new Dialogs.TacheDialog(t, _chantiers) { Owner = Application.Current.MainWindow };
            if (dlg.ShowDialog() == true)
            {
                App.Db.UpdateTache(dlg.Resultat);
                Refresh();
            }
        }

        private void Supprimer(Tache t)
        {
            if (t == null) return;
            // The prompt shows the task's title and its recorded hours, and any answer but Yes
            // cancels.
            if (MessageBox.Show($"Supprimer la tâche « {t.Titre} » et ses {t.HeuresTexte} de temps saisi ?",
                    "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes) return;
            App.Db.DeleteTache(t.Id);
            Refresh();
        }

        private void GererTemps(Tache t)
        {
            if (t == null) return;
            new Dialogs.TempsTacheDialog(t) { Owner = Application.Current.MainWindow }.ShowDialog();
            // Refresh runs whatever the dialog returns, so the list is reread after it closes.
            Refresh();
        }

        private void BasculerStatut(Tache t)
        {
            if (t == null) return;
            // A Termine task goes back to EnCours, while an AFaire or EnCours task becomes
            // Termine.
            var suivant = t.Statut == StatutTache.Termine ? StatutTache.EnCours : StatutTache.Termine;
            App.Db.SetStatutTache(t.Id, suivant);
            Refresh();
        }
    }
}
