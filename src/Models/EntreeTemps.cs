/*
 * Holds one time entry of a task, with display fields for the task, category and chantier, and
 * yyyy-MM-dd and hour strings for display.
 */
using System;

namespace PelveRa.Models;

public class EntreeTemps
{
    public long Id { get; set; }
    public long TacheId { get; set; }
    public DateTime Date { get; set; } = DateTime.Today;
    public double Heures { get; set; }
    public string? Note { get; set; }

    public string TacheTitre { get; set; } = "";
    public string Categorie { get; set; } = "";
    public string ChantierNom { get; set; } = "";

    public string DateTexte => Date.ToString("yyyy-MM-dd");
    public string HeuresTexte => Heures.ToString("0.##") + " h";
}
