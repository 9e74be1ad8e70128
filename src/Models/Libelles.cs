/*
 * Supplies the fixed list of task categories and French labels for the chantier status, task
 * status and priority enums.
 */
namespace PelveRa.Models;

public static class Libelles
{
    /// <summary>
    /// TacheDialog uses the first entry as the default for new tasks and "Autre" as its fallback.
    /// </summary>
    public static readonly string[] Categories =
    {
        "Peinture", "Électricité", "Plomberie", "Menuiserie", "Placo / Cloison", "Carrelage",
        "Sol / Parquet", "Démolition", "Isolation", "Maçonnerie", "Toiture", "Extérieur / Jardin",
        "Nettoyage", "Autre"
    };

    /// <summary>
    /// Values outside the named cases fall back to the enum's own name.
    /// </summary>
    public static string Texte(StatutChantier s) => s switch
    {
        StatutChantier.Actif => "Actif",
        StatutChantier.EnPause => "En pause",
        StatutChantier.Termine => "Terminé",
        _ => s.ToString()
    };

    public static string Texte(StatutTache s) => s switch
    {
        StatutTache.AFaire => "À faire",
        StatutTache.EnCours => "En cours",
        StatutTache.Termine => "Terminé",
        _ => s.ToString()
    };

    public static string Texte(Priorite p) => p switch
    {
        Priorite.Basse => "Basse",
        Priorite.Normale => "Normale",
        Priorite.Haute => "Haute",
        _ => p.ToString()
    };
}
