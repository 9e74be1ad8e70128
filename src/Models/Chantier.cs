/*
 * Holds a chantier's stored fields plus task and hour totals, and derives display strings and
 * brush resource keys from them.
 */
using System;

namespace PelveRa.Models;

public class Chantier
{
    public long Id { get; set; }
    public string Nom { get; set; } = "";
    public string? Lieu { get; set; }
    public string? NomEntreprise { get; set; }
    public string? Description { get; set; }
    public StatutChantier Statut { get; set; }
    public DateTime? DateDebut { get; set; }
    public DateTime DateCreation { get; set; } = DateTime.Now;

    /// <summary>
    /// Aggregates kept alongside the stored fields; nothing in this class computes them.
    /// </summary>
    public int NbTaches { get; set; }
    public int NbTachesTerminees { get; set; }
    public double HeuresTotales { get; set; }

    public string StatutTexte => Libelles.Texte(Statut);
    public string HeuresTexte => HeuresTotales.ToString("0.##") + " h";
    /// <summary>
    /// With no tasks, the summary reads "Aucune tâche" instead of "0/0 tâches terminées".
    /// </summary>
    public string ResumeTaches => NbTaches != 0
        ? $"{NbTachesTerminees}/{NbTaches} tâches terminées"
        : "Aucune tâche";

    /// <summary>
    /// Actif maps to the success keys, EnPause to the warning keys, and any other status to the
    /// muted keys.
    /// </summary>
    public string StatutBgKey => Statut switch
    {
        StatutChantier.Actif => "SuccessSoftBrush",
        StatutChantier.EnPause => "WarningSoftBrush",
        _ => "MutedSoftBrush"
    };

    public string StatutFgKey => Statut switch
    {
        StatutChantier.Actif => "SuccessBrush",
        StatutChantier.EnPause => "WarningBrush",
        _ => "TextSecondaryBrush"
    };
}
