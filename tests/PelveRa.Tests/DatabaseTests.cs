using PelveRa.Models;

namespace PelveRa.Tests;

public class DatabaseTests
{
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
}
