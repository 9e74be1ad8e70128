/*
 * Keeps sites (Chantiers), their tasks (Taches) and hour entries (EntreesTemps) in a SQLite file
 * under the user's application data folder, and serves the lists and totals read from them. Each
 * public method opens its own connection through Open, runs one parameterized command and disposes
 * the connection on return, so the only state shared between calls is the connection string. Init
 * has to run before the other methods on a new file, since it creates the tables. Dates are
 * written as invariant text by Iso or IsoFull and read back by D, so the date filters in SQL
 * compare plain strings.
 */
using System.Data;
using System.Globalization;
using System.IO;
using Microsoft.Data.Sqlite;
using PelveRa.Models;

namespace PelveRa.Data;

public class Database : IDisposable
{
    /// <summary>
    /// Built once from FichierBase; Open and Dispose both use this exact string, which is how
    /// ClearPool finds the pool of this file.
    /// </summary>
    private readonly string _connString;
    public string FichierBase { get; }

    public Database()
    {
        // CreateDirectory does nothing when the folder exists, and it must run before the first
        // Open because SQLite creates a missing file but not missing folders.
        var dossier = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PelveRa");
        Directory.CreateDirectory(dossier);
        FichierBase = Path.Combine(dossier, "chantiers.db");
        // The builder turns the path into a valid connection string, even when the path holds
        // characters that have a meaning in that syntax.
        _connString = new SqliteConnectionStringBuilder { DataSource = FichierBase }.ToString();
    }

    private SqliteConnection Open()
    {
        var c = new SqliteConnection(_connString);
        c.Open();
        // SQLite leaves foreign key checks off unless each connection turns them on; without this
        // line the ON DELETE CASCADE clauses in Init would not remove the tasks and entries of a
        // deleted site or task.
        using (var cmd = c.CreateCommand()) { cmd.CommandText = "PRAGMA foreign_keys = ON;"; cmd.ExecuteNonQuery(); }
        return c;
    }

    /// <summary>
    /// Every connection is closed after use, but Microsoft.Data.Sqlite keeps it pooled and the file
    /// open; clearing this file's pool releases it.
    /// </summary>
    public void Dispose()
    {
        // This connection is never opened; it only tells ClearPool which pool to empty.
        using var c = new SqliteConnection(_connString);
        SqliteConnection.ClearPool(c);
    }

    public void Init()
    {
        using var c = Open();
        using var cmd = c.CreateCommand();
        // IF NOT EXISTS lets Init run at every start, but an existing table is kept as it is, so a
        // column added to this script would not appear in a file created earlier.
        cmd.CommandText = """
        CREATE TABLE IF NOT EXISTS Chantiers (
            Id            INTEGER PRIMARY KEY AUTOINCREMENT,
            Nom           TEXT NOT NULL,
            Lieu          TEXT,
            NomEntreprise TEXT,
            Description   TEXT,
            Statut        INTEGER NOT NULL DEFAULT 0,
            DateDebut     TEXT,
            DateCreation  TEXT NOT NULL
        );

        CREATE TABLE IF NOT EXISTS Taches (
            Id            INTEGER PRIMARY KEY AUTOINCREMENT,
            ChantierId    INTEGER NOT NULL REFERENCES Chantiers(Id) ON DELETE CASCADE,
            Titre         TEXT NOT NULL,
            Categorie     TEXT NOT NULL,
            Statut        INTEGER NOT NULL DEFAULT 0,
            Priorite      INTEGER NOT NULL DEFAULT 1,
            Description   TEXT,
            DatePrevue    TEXT,
            DateCreation  TEXT NOT NULL,
            DateTermine   TEXT
        );

        CREATE TABLE IF NOT EXISTS EntreesTemps (
            Id       INTEGER PRIMARY KEY AUTOINCREMENT,
            TacheId  INTEGER NOT NULL REFERENCES Taches(Id) ON DELETE CASCADE,
            Date     TEXT NOT NULL,
            Heures   REAL NOT NULL,
            Note     TEXT
        );

        CREATE INDEX IF NOT EXISTS IX_Taches_Chantier ON Taches(ChantierId);
        CREATE INDEX IF NOT EXISTS IX_Entrees_Tache   ON EntreesTemps(TacheId);
        CREATE INDEX IF NOT EXISTS IX_Entrees_Date    ON EntreesTemps(Date);
        """;
        cmd.ExecuteNonQuery();
    }

    // -------- helpers de lecture --------
    private static string? S(SqliteDataReader r, int i) => r.IsDBNull(i) ? null : r.GetString(i);
    /// <summary>
    /// A text that does not parse gives null, just like a NULL column, and the callers then
    /// substitute DateTime.Now or DateTime.Today.
    /// </summary>
    private static DateTime? D(SqliteDataReader r, int i)
        => r.IsDBNull(i) ? null : DateTime.TryParse(r.GetString(i), CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null;

    /// <summary>
    /// Keeps only the day: any time of day is dropped, so a value at 14:30 and one at 08:00 on the
    /// same day give the same text.
    /// </summary>
    private static string Iso(DateTime dt) => dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    /// <summary>
    /// Used only for DateCreation; the fixed-width, zero-padded fields make these timestamps sort
    /// by time when compared as text.
    /// </summary>
    private static string IsoFull(DateTime dt) => dt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

    // -------- CHANTIERS --------
    public List<Chantier> GetChantiers()
    {
        var list = new List<Chantier>();
        using var c = Open();
        using var cmd = c.CreateCommand();
        // NbFini counts tasks with Statut 2 (StatutTache.Termine). COALESCE turns the NULL sum of
        // a site with no entries into 0, which GetDouble can read. Sorting by Statut puts Actif
        // (0) first, then EnPause, then Termine, with names in case-insensitive order within each
        // group.
        cmd.CommandText = """
        SELECT ch.Id, ch.Nom, ch.Lieu, ch.Description, ch.Statut, ch.DateDebut, ch.DateCreation,
               ch.NomEntreprise,
               (SELECT COUNT(*) FROM Taches t WHERE t.ChantierId = ch.Id) AS NbTaches,
               (SELECT COUNT(*) FROM Taches t WHERE t.ChantierId = ch.Id AND t.Statut = 2) AS NbFini,
               COALESCE((SELECT SUM(e.Heures) FROM EntreesTemps e
                         JOIN Taches t ON t.Id = e.TacheId WHERE t.ChantierId = ch.Id), 0) AS Heures
        FROM Chantiers ch
        ORDER BY ch.Statut ASC, ch.Nom COLLATE NOCASE ASC;
        """;
        using var r = cmd.ExecuteReader();
        // The reader indexes follow the column order of the SELECT, so a change to the query needs
        // the same change here.
        while (r.Read())
            list.Add(new Chantier
            {
                Id = r.GetInt64(0), Nom = r.GetString(1), Lieu = S(r, 2), Description = S(r, 3),
                Statut = (StatutChantier)r.GetInt32(4), DateDebut = D(r, 5), DateCreation = D(r, 6) ?? DateTime.Now,
                NomEntreprise = S(r, 7),
                NbTaches = r.GetInt32(8), NbTachesTerminees = r.GetInt32(9), HeuresTotales = r.GetDouble(10)
            });
        return list;
    }

    public long InsertChantier(Chantier ch)
    {
        using var c = Open();
        using var cmd = c.CreateCommand();
        // The INSERT and last_insert_rowid run on the same connection in one command, so the id
        // that comes back belongs to the row just inserted.
        cmd.CommandText = """
        INSERT INTO Chantiers (Nom, Lieu, NomEntreprise, Description, Statut, DateDebut, DateCreation)
        VALUES ($nom, $lieu, $entreprise, $desc, $statut, $debut, $creation);
        SELECT last_insert_rowid();
        """;
        cmd.Parameters.AddWithValue("$nom", ch.Nom);
        // Nullable fields go through DBNull.Value so that the column receives SQL NULL.
        cmd.Parameters.AddWithValue("$lieu", (object)ch.Lieu ?? DBNull.Value);
        cmd.Parameters.AddWithValue("$entreprise", (object?)ch.NomEntreprise ?? DBNull.Value);
        cmd.Parameters.AddWithValue("$desc", (object)ch.Description ?? DBNull.Value);
        cmd.Parameters.AddWithValue("$statut", (int)ch.Statut);
        cmd.Parameters.AddWithValue("$debut", ch.DateDebut.HasValue ? Iso(ch.DateDebut.Value) : DBNull.Value);
        cmd.Parameters.AddWithValue("$creation", IsoFull(ch.DateCreation));
        // SQLite gives last_insert_rowid as a 64-bit integer, which is why the unboxing cast to
        // long works.
        return (long)cmd.ExecuteScalar()!;
    }

    public void UpdateChantier(Chantier ch)
    {
        using var c = Open();
        using var cmd = c.CreateCommand();
        // DateCreation is not part of the SET list, so the creation stamp written at insert is
        // kept.
        cmd.CommandText = """
        UPDATE Chantiers SET Nom=$nom, Lieu=$lieu, NomEntreprise=$entreprise, Description=$desc, Statut=$statut, DateDebut=$debut
        WHERE Id=$id;
        """;
        cmd.Parameters.AddWithValue("$nom", ch.Nom);
        cmd.Parameters.AddWithValue("$lieu", (object)ch.Lieu ?? DBNull.Value);
        cmd.Parameters.AddWithValue("$entreprise", (object?)ch.NomEntreprise ?? DBNull.Value);
        cmd.Parameters.AddWithValue("$desc", (object)ch.Description ?? DBNull.Value);
        cmd.Parameters.AddWithValue("$statut", (int)ch.Statut);
        cmd.Parameters.AddWithValue("$debut", ch.DateDebut.HasValue ? Iso(ch.DateDebut.Value) : DBNull.Value);
        cmd.Parameters.AddWithValue("$id", ch.Id);
        cmd.ExecuteNonQuery();
    }

    public void DeleteChantier(long id)
    {
        using var c = Open();
        using var cmd = c.CreateCommand();
        // With foreign keys on, this also deletes the site's tasks, and through them their time
        // entries.
        cmd.CommandText = "DELETE FROM Chantiers WHERE Id=$id;";
        cmd.Parameters.AddWithValue("$id", id);
        cmd.ExecuteNonQuery();
    }

    // -------- TACHES --------
    public List<Tache> GetTaches(long? chantierId = null, string? categorie = null, StatutTache? statut = null)
    {
        var list = new List<Tache>();
        using var c = Open();
        using var cmd = c.CreateCommand();
        // Each filter is skipped when its parameter is NULL. GetTaches(5, null,
        // StatutTache.EnCours) returns the in-progress tasks of site 5 in any category, and
        // GetTaches() returns every task. Rows are ordered by status from AFaire upward, then by
        // priority from Haute down, then newest creation first.
        cmd.CommandText = """
        SELECT t.Id, t.ChantierId, t.Titre, t.Categorie, t.Statut, t.Priorite, t.Description,
               t.DatePrevue, t.DateCreation, t.DateTermine, ch.Nom,
               COALESCE((SELECT SUM(e.Heures) FROM EntreesTemps e WHERE e.TacheId = t.Id), 0) AS Heures
        FROM Taches t
        JOIN Chantiers ch ON ch.Id = t.ChantierId
        WHERE ($chantier IS NULL OR t.ChantierId = $chantier)
          AND ($categorie IS NULL OR t.Categorie = $categorie)
          AND ($statut IS NULL OR t.Statut = $statut)
        ORDER BY t.Statut ASC, t.Priorite DESC, t.DateCreation DESC;
        """;
        cmd.Parameters.AddWithValue("$chantier", (object?)chantierId ?? DBNull.Value);
        cmd.Parameters.AddWithValue("$categorie", (object?)categorie ?? DBNull.Value);
        // The enum is boxed as an int so that it compares with the INTEGER column.
        cmd.Parameters.AddWithValue("$statut", statut.HasValue ? (object)(int)statut.Value : DBNull.Value);
        using var r = cmd.ExecuteReader();
        while (r.Read())
            list.Add(new Tache
            {
                Id = r.GetInt64(0), ChantierId = r.GetInt64(1), Titre = r.GetString(2), Categorie = r.GetString(3),
                Statut = (StatutTache)r.GetInt32(4), Priorite = (Priorite)r.GetInt32(5), Description = S(r, 6),
                DatePrevue = D(r, 7), DateCreation = D(r, 8) ?? DateTime.Now, DateTermine = D(r, 9),
                ChantierNom = r.GetString(10), HeuresTotales = r.GetDouble(11)
            });
        return list;
    }

    public long InsertTache(Tache t)
    {
        using var c = Open();
        using var cmd = c.CreateCommand();
        cmd.CommandText = """
        INSERT INTO Taches (ChantierId, Titre, Categorie, Statut, Priorite, Description, DatePrevue, DateCreation, DateTermine)
        VALUES ($ch, $titre, $cat, $statut, $prio, $desc, $prevue, $creation, $termine);
        SELECT last_insert_rowid();
        """;
        BindTache(cmd, t);
        // Only the insert binds $creation, so the creation stamp is written once and never changed
        // by UpdateTache.
        cmd.Parameters.AddWithValue("$creation", IsoFull(t.DateCreation));
        return (long)cmd.ExecuteScalar()!;
    }

    public void UpdateTache(Tache t)
    {
        using var c = Open();
        using var cmd = c.CreateCommand();
        cmd.CommandText = """
        UPDATE Taches SET ChantierId=$ch, Titre=$titre, Categorie=$cat, Statut=$statut, Priorite=$prio,
                          Description=$desc, DatePrevue=$prevue, DateTermine=$termine
        WHERE Id=$id;
        """;
        // BindTache also binds $creation's neighbours but not $creation, which this UPDATE does
        // not use.
        BindTache(cmd, t);
        cmd.Parameters.AddWithValue("$id", t.Id);
        cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Binds every parameter that the INSERT and UPDATE of Taches share; DateTermine is written as
    /// the caller set it, because only SetStatutTache stamps it automatically.
    /// </summary>
    private static void BindTache(SqliteCommand cmd, Tache t)
    {
        cmd.Parameters.AddWithValue("$ch", t.ChantierId);
        cmd.Parameters.AddWithValue("$titre", t.Titre);
        cmd.Parameters.AddWithValue("$cat", t.Categorie);
        cmd.Parameters.AddWithValue("$statut", (int)t.Statut);
        cmd.Parameters.AddWithValue("$prio", (int)t.Priorite);
        cmd.Parameters.AddWithValue("$desc", (object?)t.Description ?? DBNull.Value);
        cmd.Parameters.AddWithValue("$prevue", t.DatePrevue.HasValue ? Iso(t.DatePrevue.Value) : DBNull.Value);
        cmd.Parameters.AddWithValue("$termine", t.DateTermine.HasValue ? Iso(t.DateTermine.Value) : DBNull.Value);
    }

    public void SetStatutTache(long id, StatutTache statut)
    {
        using var c = Open();
        using var cmd = c.CreateCommand();
        cmd.CommandText = "UPDATE Taches SET Statut=$s, DateTermine=$d WHERE Id=$id;";
        cmd.Parameters.AddWithValue("$s", (int)statut);
        // Setting Termine stamps today's day. Any other status clears DateTermine, so reopening a
        // finished task erases its completion day, and closing it again stamps a new one.
        cmd.Parameters.AddWithValue("$d", statut == StatutTache.Termine ? Iso(DateTime.Today) : DBNull.Value);
        cmd.Parameters.AddWithValue("$id", id);
        cmd.ExecuteNonQuery();
    }

    public void DeleteTache(long id)
    {
        using var c = Open();
        using var cmd = c.CreateCommand();
        cmd.CommandText = "DELETE FROM Taches WHERE Id=$id;";
        cmd.Parameters.AddWithValue("$id", id);
        cmd.ExecuteNonQuery();
    }

    // -------- TEMPS --------
    public List<EntreeTemps> GetEntrees(long tacheId)
    {
        var list = new List<EntreeTemps>();
        using var c = Open();
        using var cmd = c.CreateCommand();
        // Newest day first; Id DESC orders entries of the same day with the most recently inserted
        // first.
        cmd.CommandText = "SELECT Id, TacheId, Date, Heures, Note FROM EntreesTemps WHERE TacheId=$t ORDER BY Date DESC, Id DESC;";
        cmd.Parameters.AddWithValue("$t", tacheId);
        using var r = cmd.ExecuteReader();
        while (r.Read())
            list.Add(new EntreeTemps { Id = r.GetInt64(0), TacheId = r.GetInt64(1), Date = D(r, 2) ?? DateTime.Today, Heures = r.GetDouble(3), Note = S(r, 4) });
        return list;
    }

    public long InsertEntree(EntreeTemps e)
    {
        using var c = Open();
        using var cmd = c.CreateCommand();
        cmd.CommandText = "INSERT INTO EntreesTemps (TacheId, Date, Heures, Note) VALUES ($t, $d, $h, $n);\nSELECT last_insert_rowid();";
        cmd.Parameters.AddWithValue("$t", e.TacheId);
        // Only the day is stored, and several entries for the same task and day are allowed.
        cmd.Parameters.AddWithValue("$d", Iso(e.Date));
        cmd.Parameters.AddWithValue("$h", e.Heures);
        cmd.Parameters.AddWithValue("$n", (object?)e.Note ?? DBNull.Value);
        return (long)cmd.ExecuteScalar()!;
    }

    public void UpdateEntree(EntreeTemps e)
    {
        using var c = Open();
        using var cmd = c.CreateCommand();
        // TacheId is not updated, so an entry stays with the task it was created under.
        cmd.CommandText = "UPDATE EntreesTemps SET Date=$d, Heures=$h, Note=$n WHERE Id=$id;";
        cmd.Parameters.AddWithValue("$d", Iso(e.Date));
        cmd.Parameters.AddWithValue("$h", e.Heures);
        cmd.Parameters.AddWithValue("$n", (object?)e.Note ?? DBNull.Value);
        cmd.Parameters.AddWithValue("$id", e.Id);
        cmd.ExecuteNonQuery();
    }

    public void DeleteEntree(long id)
    {
        using var c = Open();
        using var cmd = c.CreateCommand();
        cmd.CommandText = "DELETE FROM EntreesTemps WHERE Id=$id;";
        cmd.Parameters.AddWithValue("$id", id);
        cmd.ExecuteNonQuery();
    }

    // -------- STATS --------
    public double HeuresDepuis(DateTime depuis)
    {
        using var c = Open();
        using var cmd = c.CreateCommand();
        // depuis is cut down to its day, so the text comparison counts the whole starting day even
        // when depuis carries a time such as 18:00.
        cmd.CommandText = "SELECT COALESCE(SUM(Heures),0) FROM EntreesTemps WHERE Date >= $d;";
        cmd.Parameters.AddWithValue("$d", Iso(depuis));
        return Convert.ToDouble(cmd.ExecuteScalar());
    }
    public double HeuresTotales()
    {
        using var c = Open();
        using var cmd = c.CreateCommand();
        cmd.CommandText = "SELECT COALESCE(SUM(Heures),0) FROM EntreesTemps;";
        return Convert.ToDouble(cmd.ExecuteScalar());
    }
    public int CompteTaches(StatutTache statut)
    {
        using var c = Open();
        using var cmd = c.CreateCommand();
        cmd.CommandText = "SELECT COUNT(*) FROM Taches WHERE Statut=$s;";
        cmd.Parameters.AddWithValue("$s", (int)statut);
        // COUNT comes back as a 64-bit integer, which Convert narrows to int.
        return Convert.ToInt32(cmd.ExecuteScalar());
    }
    public int CompteChantiersActifs()
    {
        using var c = Open();
        using var cmd = c.CreateCommand();
        // Statut 0 is StatutChantier.Actif.
        cmd.CommandText = "SELECT COUNT(*) FROM Chantiers WHERE Statut=0;";
        return Convert.ToInt32(cmd.ExecuteScalar());
    }

    public List<(string Categorie, double Heures)> HeuresParCategorie(DateTime depuis)
    {
        var list = new List<(string, double)>();
        using var c = Open();
        using var cmd = c.CreateCommand();
        // Only categories with at least one entry since depuis appear, largest total first; SUM is
        // never NULL here because every group has rows.
        cmd.CommandText = """
        SELECT t.Categorie, SUM(e.Heures) AS H
        FROM EntreesTemps e JOIN Taches t ON t.Id = e.TacheId
        WHERE e.Date >= $d
        GROUP BY t.Categorie
        ORDER BY H DESC;
        """;
        cmd.Parameters.AddWithValue("$d", Iso(depuis));
        using var r = cmd.ExecuteReader();
        while (r.Read()) list.Add((r.GetString(0), r.GetDouble(1)));
        return list;
    }

    public List<(DateTime Jour, double Heures)> HeuresParJour(DateTime depuis)
    {
        // Keys are the stored day strings, in the same format Iso produces for the lookup below.
        var dict = new Dictionary<string, double>();
        using var c = Open();
        using var cmd = c.CreateCommand();
        cmd.CommandText = "SELECT Date, SUM(Heures) FROM EntreesTemps WHERE Date >= $d GROUP BY Date;";
        cmd.Parameters.AddWithValue("$d", Iso(depuis));
        using (var r = cmd.ExecuteReader())
            while (r.Read()) dict[r.GetString(0)] = r.GetDouble(1);
        var list = new List<(DateTime, double)>();
        // Produces one element for every calendar day from depuis up to today inclusive, with 0
        // for days without hours. A start three days ago gives four elements, and a start after
        // today gives an empty list. Sums for entries dated after today are read but not added.
        for (var d = depuis.Date; d <= DateTime.Today; d = d.AddDays(1))
            list.Add((d, dict.TryGetValue(Iso(d), out var h) ? h : 0));
        return list;
    }

    public List<EntreeTemps> GetEntreesPeriode(DateTime debut, DateTime fin, long? chantierId)
    {
        var list = new List<EntreeTemps>();
        using var c = Open();
        using var cmd = c.CreateCommand();
        // Both bounds are compared as day strings, so the whole of the fin day is included
        // whatever time fin carries. The inner joins keep only entries whose task and site exist.
        cmd.CommandText = """
        SELECT e.Id, e.TacheId, e.Date, e.Heures, e.Note, t.Titre, t.Categorie, ch.Nom
        FROM EntreesTemps e
        JOIN Taches t ON t.Id = e.TacheId
        JOIN Chantiers ch ON ch.Id = t.ChantierId
        WHERE e.Date >= $debut AND e.Date <= $fin
          AND ($ch IS NULL OR ch.Id = $ch)
        ORDER BY e.Date ASC, ch.Nom, t.Categorie;
        """;
        cmd.Parameters.AddWithValue("$debut", Iso(debut));
        cmd.Parameters.AddWithValue("$fin", Iso(fin));
        cmd.Parameters.AddWithValue("$ch", (object?)chantierId ?? DBNull.Value);
        using var r = cmd.ExecuteReader();
        while (r.Read())
            list.Add(new EntreeTemps
            {
                Id = r.GetInt64(0), TacheId = r.GetInt64(1), Date = D(r, 2) ?? DateTime.Today,
                Heures = r.GetDouble(3), Note = S(r, 4),
                TacheTitre = r.GetString(5), Categorie = r.GetString(6), ChantierNom = r.GetString(7)
            });
        return list;
    }

    /// <summary>
    /// Hours per site and category, both dates included, for one site or all (null); rows come
    /// sorted by site name.
    /// </summary>
    public List<(string ChantierNom, string Categorie, double Heures)> GetRapport(DateTime debut, DateTime fin, long? chantierId)
    {
        var list = new List<(string, string, double)>();
        using var c = Open();
        using var cmd = c.CreateCommand();
        // Grouping by ch.Id rather than by name keeps two sites with the same name in separate
        // rows, which then show the same ChantierNom.
        cmd.CommandText = """
        SELECT ch.Nom, t.Categorie, SUM(e.Heures)
        FROM EntreesTemps e
        JOIN Taches t ON t.Id = e.TacheId
        JOIN Chantiers ch ON ch.Id = t.ChantierId
        WHERE e.Date >= $debut AND e.Date <= $fin
          AND ($ch IS NULL OR ch.Id = $ch)
        GROUP BY ch.Id, t.Categorie
        ORDER BY ch.Nom, t.Categorie;
        """;
        cmd.Parameters.AddWithValue("$debut", Iso(debut));
        cmd.Parameters.AddWithValue("$fin", Iso(fin));
        cmd.Parameters.AddWithValue("$ch", (object?)chantierId ?? DBNull.Value);
        using var r = cmd.ExecuteReader();
        while (r.Read()) list.Add((r.GetString(0), r.GetString(1), r.GetDouble(2)));
        return list;
    }
}
