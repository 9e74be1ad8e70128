/*
 * Holds a task's stored fields plus its chantier name and hour total. From its status and priority
 * it derives French labels, brush resource keys and a finish-or-reopen label.
 */
using System;

namespace PelveRa.Models;

public class Tache
{
    public long Id { get; set; }
    public long ChantierId { get; set; }
    public string Titre { get; set; } = "";
    /// <summary>
    /// New tasks start in category "Autre" with Normale priority.
    /// </summary>
    public string Categorie { get; set; } = "Autre";
    public Priorite Priorite { get; set; } = Priorite.Normale;
    public StatutTache Statut { get; set; }
    public string? Description { get; set; }
    public DateTime? DatePrevue { get; set; }
    /// <summary>
    /// Set or cleared by TacheDialog according to whether the status is Termine.
    /// </summary>
    public DateTime? DateTermine { get; set; }
    public DateTime DateCreation { get; set; } = DateTime.Now;

    public string ChantierNom { get; set; } = "";
    public double HeuresTotales { get; set; }

    public string StatutTexte => Libelles.Texte(Statut);
    public string PrioriteTexte => Libelles.Texte(Priorite);
    public string HeuresTexte => HeuresTotales.ToString("0.##") + " h";

    public string StatutBgKey => Statut switch
    {
        StatutTache.EnCours => "PrimarySoftBrush",
        StatutTache.Termine => "SuccessSoftBrush",
        _ => "MutedSoftBrush"
    };

    public string StatutFgKey => Statut switch
    {
        StatutTache.EnCours => "PrimaryBrush",
        StatutTache.Termine => "SuccessBrush",
        _ => "TextSecondaryBrush"
    };

    /// <summary>
    /// Normale and any unnamed priority share the warning keys; only Basse and Haute differ.
    /// </summary>
    public string PrioriteBgKey => Priorite switch
    {
        Priorite.Basse => "MutedSoftBrush",
        Priorite.Haute => "DangerSoftBrush",
        _ => "WarningSoftBrush"
    };

    public string PrioriteFgKey => Priorite switch
    {
        Priorite.Basse => "TextSecondaryBrush",
        Priorite.Haute => "DangerBrush",
        _ => "WarningBrush"
    };

    public bool EstTerminee => Statut == StatutTache.Termine;
    /// <summary>
    /// Button label that offers to reopen a finished task or to finish an open one.
    /// </summary>
    public string BasculerTexte => EstTerminee ? "Rouvrir" : "Terminer";
}
