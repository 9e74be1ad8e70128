using PelveRa.Data;

// Database reads its folder from XDG_CONFIG_HOME, a process-wide setting: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelveRa.Tests;

/// <summary>A fresh database file in a temp folder, never in the user's real folder.</summary>
public static class BaseTemporaire
{
    public static Database Nouvelle()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("pelvera-").FullName);
        var db = new Database();
        db.Init();
        return db;
    }
}
