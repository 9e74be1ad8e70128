/*
 * Edits a Chantier in place. The constructor copies its fields into the form. Ok_Click validates
 * the name, writes the trimmed values back onto the same object and sets DialogResult to true,
 * while Annuler_Click sets it to false without touching the object. An Id of 0 is treated as a new
 * chantier, which only changes the title.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PelveRa.Models;

namespace PelveRa.Dialogs;

public partial class ChantierDialog : Window
{
    public Chantier Resultat { get; }

    public ChantierDialog(Chantier chantier)
    {
        InitializeComponent();
        SourceInitialized += (_, _) => DarkTitleBar.Apply(this);
        Resultat = chantier;

        var estNouveau = chantier.Id == 0;
        TitreEcran.Text = estNouveau ? "Nouveau chantier" : "Modifier le chantier";
        Title = TitreEcran.Text;

        NomBox.Text = chantier.Nom;
        LieuBox.Text = chantier.Lieu ?? "";
        EntrepriseBox.Text = chantier.NomEntreprise ?? "";
        DescBox.Text = chantier.Description ?? "";
        // The combo's index is taken to equal the enum's numeric value, here and again when
        // saving.
        StatutBox.SelectedIndex = (int)chantier.Statut;

        Loaded += (_, _) => NomBox.Focus();
    }

    private void Ok_Click(object sender, RoutedEventArgs e)
    {
        var nom = NomBox.Text.Trim();
        if (nom.Length == 0)
        {
            MessageBox.Show("Le nom du chantier est obligatoire.", "PelveRa",
                MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }

        Resultat.Nom = nom;
        Resultat.Lieu = string.IsNullOrWhiteSpace(LieuBox.Text) ? null : LieuBox.Text.Trim();
        Resultat.NomEntreprise = string.IsNullOrWhiteSpace(EntrepriseBox.Text) ? null : EntrepriseBox.Text.Trim();
        Resultat.Description = string.IsNullOrWhiteSpace(DescBox.Text) ? null : DescBox.Text.Trim();
        // Math.Max turns SelectedIndex -1 (nothing selected) into 0.
        Resultat.Statut = (StatutChantier)Math.Max(0, StatutBox.SelectedIndex);
        DialogResult = true;
    }

    private void Annuler_Click(object sender, RoutedEventArgs e) => DialogResult = false;
}
