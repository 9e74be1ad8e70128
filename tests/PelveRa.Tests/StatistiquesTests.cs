using PelveRa.Models;

namespace PelveRa.Tests;

/// <summary>The dashboard figures and both reports' queries.</summary>
public class StatistiquesTests
{
    private static readonly DateTime Aujourdhui = DateTime.Today;

    [Fact]
    public void TableauDeBord_HeuresEtCompteurs()
    {
        using var db = BaseTemporaire.Nouvelle();
        var actif = db.Chantier("A");
        db.Chantier("B", StatutChantier.EnPause);
        var t = db.Tache(actif, statut: StatutTache.EnCours);
        db.Tache(actif);
        db.Tache(actif, statut: StatutTache.Termine);
        db.Entree(t, Aujourdhui.AddDays(-4), 5);
        db.Entree(t, Aujourdhui.AddDays(-3), 2);

        // The start day counts whatever its time of day; the day before does not.
        Assert.Equal(2, db.HeuresDepuis(Aujourdhui.AddDays(-3).AddHours(14)));
        Assert.Equal(7, db.HeuresDepuis(Aujourdhui.AddDays(-4)));
        Assert.Equal(7, db.HeuresTotales());
        Assert.Equal(1, db.CompteTaches(StatutTache.AFaire));
        Assert.Equal(1, db.CompteTaches(StatutTache.EnCours));
        Assert.Equal(1, db.CompteChantiersActifs());
    }

    [Fact]
    public void HeuresParCategorie_LaPlusChargeeDabordEtSeulementDepuisLaDate()
    {
        using var db = BaseTemporaire.Nouvelle();
        var ch = db.Chantier("A");
        db.Entree(db.Tache(ch, "Peinture"), Aujourdhui, 2);
        db.Entree(db.Tache(ch, "Plomberie"), Aujourdhui, 5);
        db.Entree(db.Tache(ch, "Carrelage"), Aujourdhui.AddDays(-40), 9);

        Assert.Equal(new[] { ("Plomberie", 5.0), ("Peinture", 2.0) },
            db.HeuresParCategorie(Aujourdhui.AddDays(-30)).Select(x => (x.Categorie, x.Heures)));
    }

    [Fact]
    public void HeuresParJour_UnPointParJourAvecZero_VideSiLeDebutEstApresAujourdhui()
    {
        using var db = BaseTemporaire.Nouvelle();
        var t = db.Tache(db.Chantier("A"));
        db.Entree(t, Aujourdhui.AddDays(-2), 3);
        db.Entree(t, Aujourdhui.AddDays(-2), 1);

        var jours = db.HeuresParJour(Aujourdhui.AddDays(-3));

        Assert.Equal(Enumerable.Range(-3, 4).Select(i => Aujourdhui.AddDays(i)), jours.Select(j => j.Jour));
        Assert.Equal(new[] { 0, 4.0, 0, 0 }, jours.Select(j => j.Heures));
        Assert.Empty(db.HeuresParJour(Aujourdhui.AddDays(1)));
    }

    [Fact]
    public void GetEntreesPeriode_BornesInclusesEtFiltreParChantier()
    {
        using var db = BaseTemporaire.Nouvelle();
        long a = db.Chantier("A"), b = db.Chantier("B");
        long ta = db.Tache(a), tb = db.Tache(b, "Plomberie");
        db.Entree(ta, new DateTime(2026, 2, 28), 1);
        db.Entree(ta, new DateTime(2026, 3, 1), 2);
        db.Entree(tb, new DateTime(2026, 3, 31), 3);
        db.Entree(ta, new DateTime(2026, 4, 1), 4);

        var mars = db.GetEntreesPeriode(new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), null);
        Assert.Equal(new[] { 2.0, 3.0 }, mars.Select(e => e.Heures));
        Assert.Equal(("B", "Plomberie", "Murs du séjour"), (mars[1].ChantierNom, mars[1].Categorie, mars[1].TacheTitre));
        Assert.Equal(2.0, Assert.Single(db.GetEntreesPeriode(new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), a)).Heures);
    }

    [Fact]
    public void GetRapport_SommeParChantierEtCategorieSurLaPeriode()
    {
        using var db = BaseTemporaire.Nouvelle();
        long b = db.Chantier("B"), a = db.Chantier("A");
        long peinture = db.Tache(a), peinture2 = db.Tache(a), plomberie = db.Tache(a, "Plomberie"), autre = db.Tache(b);
        db.Entree(peinture, new DateTime(2026, 3, 1), 2);
        db.Entree(peinture2, new DateTime(2026, 3, 31), 1.5);
        db.Entree(plomberie, new DateTime(2026, 3, 10), 4);
        db.Entree(autre, new DateTime(2026, 3, 10), 3);
        db.Entree(peinture, new DateTime(2026, 4, 1), 8);

        Assert.Equal(new[] { ("A", "Peinture", 3.5), ("A", "Plomberie", 4.0), ("B", "Peinture", 3.0) },
            db.GetRapport(new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), null));
        Assert.Equal(new[] { ("B", "Peinture", 3.0) }, db.GetRapport(new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), b));
    }
}
