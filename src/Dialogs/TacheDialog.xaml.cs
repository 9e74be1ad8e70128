/*
 * Edits a Tache in place against a list of chantiers. The constructor fills the form and picks
 * fallbacks where the task's chantier or category is missing from the lists. Ok_Click checks the
 * chantier, the title and the optional date before writing anything, so a rejected form leaves the
 * task unchanged, and it keeps DateTermine in step with the status. Annuler_Click only sets
 * DialogResult to false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PelveRa.Models;

namespace PelveRa.Dialogs;

public partial class TacheDialog : Window
{
    public Tache Resultat { get; }

    public TacheDialog(Tache tache, List<Chantier> chantiers)
    {
        InitializeComponent();
        SourceInitialized += (_, _) => DarkTitleBar.Apply(this);
        Resultat = tache;

        var estNouvelle = tache.Id == 0;
        TitreEcran.Text = estNouvelle ? "Nouvelle tâche" : "Modifier la tâche";
        Title = TitreEcran.Text;

        ChantierBox.ItemsSource = chantiers;
        // If the task's chantier is not in the list, the first chantier is selected; with an empty
        // list nothing is selected, and Ok_Click then refuses to save.
        ChantierBox.SelectedItem = chantiers.FirstOrDefault(c => c.Id == tache.ChantierId) ?? chantiers.FirstOrDefault();

        CategorieBox.ItemsSource = Libelles.Categories;
        // A known category is kept. An unknown one shows the first category for a new task and
        // "Autre" for an existing one, so saving an existing task whose category is "Vitrerie"
        // stores "Autre".
        CategorieBox.SelectedItem = Libelles.Categories.Contains(tache.Categorie)
            ? tache.Categorie
            : (estNouvelle ? Libelles.Categories[0] : "Autre");

        TitreBox.Text = tache.Titre;
        PrioriteBox.SelectedIndex = (int)tache.Priorite;
        StatutBox.SelectedIndex = (int)tache.Statut;
        DatePrevueBox.Text = tache.DatePrevue?.ToString("yyyy-MM-dd") ?? "";
        DescBox.Text = tache.Description ?? "";

        Loaded += (_, _) => TitreBox.Focus();
    }

    private void Ok_Click(object sender, RoutedEventArgs e)
    {
        if (ChantierBox.SelectedItem is not Chantier chantier)
        {
            MessageBox.Show("Sélectionne un chantier.", "PelveRa",
                MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }

        var titre = TitreBox.Text.Trim();
        if (titre.Length == 0)
        {
            MessageBox.Show("L'intitulé de la tâche est obligatoire.", "PelveRa",
                MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }

        DateTime? datePrevue = null;
        var dateTxt = DatePrevueBox.Text.Trim();
        // An empty field means no planned date; anything else must parse exactly as yyyy-MM-dd, so
        // a month or day written without its leading zero is rejected.
        if (dateTxt.Length > 0)
        {
            if (!DateTime.TryParseExact(dateTxt, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d))
            {
                MessageBox.Show("La date prévue doit être au format AAAA-MM-JJ.", "PelveRa",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            datePrevue = d;
        }

        Resultat.ChantierId = chantier.Id;
        Resultat.Titre = titre;
        Resultat.Categorie = CategorieBox.SelectedItem as string ?? "Autre";
        Resultat.Priorite = (Priorite)Math.Max(0, PrioriteBox.SelectedIndex);

        var statut = (StatutTache)Math.Max(0, StatutBox.SelectedIndex);
        // A task saved as finished keeps any completion date it already has, or otherwise gets
        // today's; any other status clears the date.
        if (statut == StatutTache.Termine) Resultat.DateTermine ??= DateTime.Today;
        if (statut != StatutTache.Termine) Resultat.DateTermine = null;
        Resultat.Statut = statut;

        Resultat.DatePrevue = datePrevue;
        Resultat.Description = string.IsNullOrWhiteSpace(DescBox.Text) ? null : DescBox.Text.Trim();
        DialogResult = true;
    }

    private void Annuler_Click(object sender, RoutedEventArgs e) => DialogResult = false;
}
