/*
 * Lists, adds, edits and deletes the time entries of one task through App.Db. After each change,
 * Recharger refreshes the list, the empty-state text and the total. One form serves both adding
 * and editing: _enEdition is null in add mode, ModifierEntree_Click loads an entry into the form
 * and switches the labels, and QuitterEdition restores add mode and resets the fields.
 * LireFormulaire validates the form for Ajouter_Click, which inserts or updates depending on that
 * mode.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PelveRa.Models;

namespace PelveRa.Dialogs;

public partial class TempsTacheDialog : Window
{
    private readonly Tache _tache;
    /// <summary>
    /// Entry currently loaded into the form; null means the submit button inserts a new entry.
    /// </summary>
    private EntreeTemps? _enEdition;

    public TempsTacheDialog(Tache tache)
    {
        InitializeComponent();
        SourceInitialized += (_, _) => DarkTitleBar.Apply(this);
        _tache = tache;
        Title = "Temps — " + tache.Titre;
        TitreTache.Text = tache.Titre;
        SousTitre.Text = tache.ChantierNom + "  ·  " + tache.Categorie;
        DateBox.Text = DateTime.Today.ToString("yyyy-MM-dd");
        Recharger();
        Loaded += (_, _) => HeuresBox.Focus();
    }

    private void Recharger()
    {
        var entrees = App.Db.GetEntrees(_tache.Id);
        ListeEntrees.ItemsSource = entrees;
        VideTexte.Visibility = entrees.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        var total = entrees.Sum(e => e.Heures);
        // Formatted with the invariant culture and at most two decimals, so a sum of 7.333 shows
        // as "7.33 h".
        TotalTexte.Text = total.ToString("0.##", CultureInfo.InvariantCulture) + " h";
    }

    private bool LireFormulaire(out DateTime date, out double heures, out string? note)
    {
        date = DateTime.Today; heures = 0; note = null;
        if (!DateTime.TryParseExact(DateBox.Text.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
        {
            MessageBox.Show("La date doit être au format AAAA-MM-JJ.", "PelveRa",
                MessageBoxButton.OK, MessageBoxImage.Warning);
            return false;
        }
        // Commas become dots before the invariant parse, so "1,5" reads as 1.5. Zero, negatives
        // and unparsable text are rejected, and the next check caps a single entry at 24 hours.
        if (!double.TryParse(HeuresBox.Text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out heures) || heures <= 0)
        {
            MessageBox.Show("Saisis un nombre d'heures valide (ex. 2 ou 1.5).", "PelveRa",
                MessageBoxButton.OK, MessageBoxImage.Warning);
            return false;
        }
        if (heures > 24)
        {
            MessageBox.Show("Maximum 24 h par saisie.", "PelveRa",
                MessageBoxButton.OK, MessageBoxImage.Warning);
            return false;
        }
        note = string.IsNullOrWhiteSpace(NoteBox.Text) ? null : NoteBox.Text.Trim();
        return true;
    }

    private void Ajouter_Click(object sender, RoutedEventArgs e)
    {
        if (!LireFormulaire(out var date, out var heures, out var note)) return;

        if (_enEdition is null)
        {
            App.Db.InsertEntree(new EntreeTemps { TacheId = _tache.Id, Date = date, Heures = heures, Note = note });
        }
        else
        {
            // The loaded object itself is changed before UpdateEntree; Recharger then reloads the
            // list from the database.
            _enEdition.Date = date; _enEdition.Heures = heures; _enEdition.Note = note;
            App.Db.UpdateEntree(_enEdition);
            QuitterEdition();
        }

        NoteBox.Text = "";
        HeuresBox.Text = "";
        DateBox.Text = DateTime.Today.ToString("yyyy-MM-dd");
        HeuresBox.Focus();
        Recharger();
    }

    private void ModifierEntree_Click(object sender, RoutedEventArgs e)
    {
        // The clicked button must carry the entry in its Tag; anything else is ignored.
        if (sender is not Button b || b.Tag is not EntreeTemps en) return;
        _enEdition = en;
        DateBox.Text = en.Date.ToString("yyyy-MM-dd");
        HeuresBox.Text = en.Heures.ToString("0.##", CultureInfo.InvariantCulture);
        NoteBox.Text = en.Note ?? "";
        FormTitre.Text = "Modifier la saisie";
        AjouterBtn.Content = "Mettre à jour";
        AnnulerEditBtn.Visibility = Visibility.Visible;
        HeuresBox.Focus();
    }

    private void SupprimerEntree_Click(object sender, RoutedEventArgs e)
    {
        if (sender is not Button b || b.Tag is not EntreeTemps en) return;
        if (MessageBox.Show($"Supprimer la saisie du {en.DateTexte} ({en.HeuresTexte}) ?", "Confirmation",
            MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes) return;
        App.Db.DeleteEntree(en.Id);
        // Deleting the entry being edited leaves edit mode, so the next submit inserts a new entry
        // instead of updating a removed one.
        if (_enEdition?.Id == en.Id) QuitterEdition();
        Recharger();
    }

    private void AnnulerEdit_Click(object sender, RoutedEventArgs e) => QuitterEdition();

    private void QuitterEdition()
    {
        _enEdition = null;
        FormTitre.Text = "Ajouter du temps";
        AjouterBtn.Content = "Ajouter";
        AnnulerEditBtn.Visibility = Visibility.Collapsed;
        NoteBox.Text = "";
        HeuresBox.Text = "";
        DateBox.Text = DateTime.Today.ToString("yyyy-MM-dd");
    }

    private void Fermer_Click(object sender, RoutedEventArgs e) => Close();
}
