namespace PelveRa.Services;

using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text.Json;

/// <summary>
/// Vérifie la présence d'une version plus récente auprès du serveur de versions, puis télécharge et
/// lance son installateur.
/// </summary>
public class UpdateService
{
    /// <summary>
    /// Environment variable holding the manifest address; unset means no check at all.
    /// </summary>
    private const string Parametre = "PELVERA_UPDATE_URL";

    public record UpdateInfo(string LatestVersion, Uri DownloadUrl);

    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(15) };

    /// <summary>
    /// Reads the manifest {"version": "1.2.0", "url": "…"}, the url being absolute or relative to
    /// the manifest. Returns null when the version is not newer than this assembly's, and also when
    /// no address is set, the server cannot be reached or the manifest is bad, since the start-up
    /// check must stay silent.
    /// </summary>
    public async Task<UpdateInfo?> CheckForUpdateAsync()
    {
        var adresse = Environment.GetEnvironmentVariable(Parametre);
        if (string.IsNullOrWhiteSpace(adresse)) return null;
        try
        {
            var manifeste = new Uri(adresse);
            using var json = JsonDocument.Parse(await Http.GetStringAsync(manifeste));
            var version = json.RootElement.GetProperty("version").GetString();
            var url = json.RootElement.GetProperty("url").GetString();
            if (!Version.TryParse(version, out var derniere) || string.IsNullOrWhiteSpace(url)) return null;
            var actuelle = typeof(UpdateService).Assembly.GetName().Version;
            return actuelle is null || derniere > actuelle ? new UpdateInfo(version!, new Uri(manifeste, url)) : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Saves the installer in the temp folder and starts it through the shell; any failure throws
    /// to the caller, which shows it.
    /// </summary>
    public async Task DownloadAndApplyUpdateAsync(UpdateInfo info)
    {
        var fichier = Path.Combine(Path.GetTempPath(), Path.GetFileName(info.DownloadUrl.LocalPath));
        await File.WriteAllBytesAsync(fichier, await Http.GetByteArrayAsync(info.DownloadUrl));
        Process.Start(new ProcessStartInfo(fichier) { UseShellExecute = true });
    }
}
