using PelveRa.Data;
using PelveRa.Models;

// Database reads its folder from XDG_CONFIG_HOME, a process-wide setting: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelveRa.Tests;

/// <summary>A fresh database file in a temp folder, never in the user's real folder, and rows to fill it.</summary>
public static class BaseTemporaire
{
    public static Database Nouvelle()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("pelvera-").FullName);
        var db = new Database();
        db.Init();
        return db;
    }

    public static long Chantier(this Database db, string nom, StatutChantier statut = StatutChantier.Actif) =>
        db.InsertChantier(new Chantier { Nom = nom, Statut = statut });

    public static long Tache(this Database db, long chantierId, string categorie = "Peinture", StatutTache statut = StatutTache.AFaire) =>
        db.InsertTache(new Tache { ChantierId = chantierId, Titre = "Murs du séjour", Categorie = categorie, Statut = statut });

    public static long Entree(this Database db, long tacheId, DateTime date, double heures) =>
        db.InsertEntree(new EntreeTemps { TacheId = tacheId, Date = date, Heures = heures });
}
