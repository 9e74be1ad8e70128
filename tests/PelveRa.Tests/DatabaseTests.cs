using PelveRa.Models;

namespace PelveRa.Tests;

/// <summary>Start, close, sites, tasks and time entries, through Database as the views call it.</summary>
public class DatabaseTests
{
    private static readonly DateTime Aujourdhui = DateTime.Today;

    [Fact]
    public void Init_CreeLeFichierEtSesTables()
    {
        using var db = BaseTemporaire.Nouvelle();

        Assert.True(File.Exists(db.FichierBase));
        Assert.StartsWith(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME")!, db.FichierBase);
        Assert.Empty(db.GetChantiers());
        db.Init(); // a second start finds the tables there
        Assert.Equal(0, db.HeuresTotales());
    }

    [Fact]
    public void Dispose_RelacheLeFichierGardeParLePool()
    {
        var db = BaseTemporaire.Nouvelle();
        db.GetChantiers();
        // Every open file of this process is a link under /proc/self/fd; one may close meanwhile.
        bool ouvert() => Directory.GetFileSystemEntries("/proc/self/fd").Any(fd =>
        {
            try { return new FileInfo(fd).LinkTarget == db.FichierBase; }
            catch (IOException) { return false; }
        });
        Assert.True(ouvert());

        db.Dispose();

        Assert.False(ouvert());
    }

    [Fact]
    public void Chantier_EnregistreRelitModifieEtSupprimeAvecSesTachesEtHeures()
    {
        using var db = BaseTemporaire.Nouvelle();
        var creation = new DateTime(2026, 1, 2, 8, 30, 0);
        var ch = new Chantier { Nom = "Maison Martin", Lieu = "Lyon", NomEntreprise = "Durand BTP", DateCreation = creation };
        ch.Id = db.InsertChantier(ch);
        var finie = db.Tache(ch.Id, statut: StatutTache.Termine);
        db.Tache(ch.Id);
        db.Entree(finie, Aujourdhui, 3);
        db.Entree(finie, Aujourdhui, 1.5);

        var lu = Assert.Single(db.GetChantiers());
        Assert.Equal(("Maison Martin", "Lyon", "Durand BTP"), (lu.Nom, lu.Lieu, lu.NomEntreprise));
        Assert.Equal((2, 1, 4.5), (lu.NbTaches, lu.NbTachesTerminees, lu.HeuresTotales));

        ch.Nom = "Maison Martin R+1";
        ch.NomEntreprise = null;
        ch.DateCreation = DateTime.Now;
        db.UpdateChantier(ch);
        lu = Assert.Single(db.GetChantiers());
        Assert.Equal(("Maison Martin R+1", null, creation), (lu.Nom, lu.NomEntreprise, lu.DateCreation));

        db.DeleteChantier(ch.Id);
        Assert.Empty(db.GetChantiers());
        Assert.Empty(db.GetTaches());
        Assert.Equal(0, db.HeuresTotales());
    }

    [Fact]
    public void GetTaches_FiltreParChantierCategorieEtStatut()
    {
        using var db = BaseTemporaire.Nouvelle();
        long a = db.Chantier("A"), b = db.Chantier("B");
        db.Tache(a, "Peinture");
        db.Tache(a, "Plomberie", StatutTache.EnCours);
        db.Tache(b, "Peinture", StatutTache.EnCours);

        Assert.Equal(3, db.GetTaches().Count);
        Assert.All(db.GetTaches(chantierId: a), t => Assert.Equal(a, t.ChantierId));
        Assert.Equal(2, db.GetTaches(chantierId: a).Count);
        Assert.Equal(2, db.GetTaches(categorie: "Peinture").Count);
        Assert.Equal(2, db.GetTaches(statut: StatutTache.EnCours).Count);
        var seule = Assert.Single(db.GetTaches(b, "Peinture", StatutTache.EnCours));
        Assert.Equal("B", seule.ChantierNom);
    }

    [Fact]
    public void Tache_ModifieeTermineeRouverteEtSupprimeeAvecSesEntrees()
    {
        using var db = BaseTemporaire.Nouvelle();
        var t = new Tache { ChantierId = db.Chantier("A"), Titre = "Murs", Categorie = "Peinture" };
        t.Id = db.InsertTache(t);
        db.Entree(t.Id, Aujourdhui, 2);

        t.Titre = "Murs et plafond";
        t.Priorite = Priorite.Haute;
        db.UpdateTache(t);
        var lue = Assert.Single(db.GetTaches());
        Assert.Equal(("Murs et plafond", Priorite.Haute, 2.0), (lue.Titre, lue.Priorite, lue.HeuresTotales));

        db.SetStatutTache(t.Id, StatutTache.Termine);
        lue = Assert.Single(db.GetTaches());
        Assert.Equal((StatutTache.Termine, Aujourdhui), (lue.Statut, lue.DateTermine));

        db.SetStatutTache(t.Id, StatutTache.EnCours);
        lue = Assert.Single(db.GetTaches());
        Assert.Equal(StatutTache.EnCours, lue.Statut);
        Assert.Null(lue.DateTermine);

        db.DeleteTache(t.Id);
        Assert.Empty(db.GetTaches());
        Assert.Empty(db.GetEntrees(t.Id));
        Assert.Equal(0, db.HeuresTotales());
    }

    [Fact]
    public void Entrees_AjouteesModifieesSupprimees_LesPlusRecentesDabord()
    {
        using var db = BaseTemporaire.Nouvelle();
        var t = db.Tache(db.Chantier("A"));
        var ancienne = db.Entree(t, new DateTime(2026, 3, 1), 2);
        var premiere = db.Entree(t, new DateTime(2026, 3, 5), 1.5);
        var seconde = db.Entree(t, new DateTime(2026, 3, 5), 1);

        Assert.Equal(new[] { seconde, premiere, ancienne }, db.GetEntrees(t).Select(e => e.Id));

        db.UpdateEntree(new EntreeTemps { Id = ancienne, TacheId = t, Date = new DateTime(2026, 3, 9), Heures = 8, Note = "Enduit" });
        db.DeleteEntree(premiere);

        var entrees = db.GetEntrees(t);
        Assert.Equal(new[] { ancienne, seconde }, entrees.Select(e => e.Id));
        Assert.Equal((new DateTime(2026, 3, 9), 8.0, "Enduit"), (entrees[0].Date, entrees[0].Heures, entrees[0].Note));
    }
}
