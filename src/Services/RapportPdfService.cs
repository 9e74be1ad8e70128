namespace PelveRa.Services;

using System.Globalization;
using System.IO;
using PdfSharpCore;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

/// <summary>
/// Édition PDF (A4) du rapport d'heures : en-tête, puis chaque chantier avec ses catégories et son
/// sous-total, puis le total général.
/// </summary>
public static class RapportPdfService
{
    /// <summary>
    /// Header texts of the report; ModeEmail asks for the smallest file.
    /// </summary>
    public record ChoixEdition(string NomEntreprise, string NomChantier, string Periode, bool ModeEmail);

    private const double Marge = 50;

    private static string H(double h) => h.ToString("0.##", CultureInfo.InvariantCulture) + " h";

    /// <summary>
    /// Returns the PDF's bytes, or an empty array when there are no items, so that the caller
    /// writes no file.
    /// </summary>
    public static byte[] Generer(IReadOnlyList<(string ChantierNom, string Categorie, double Heures)> items, ChoixEdition choix)
    {
        if (items.Count == 0) return Array.Empty<byte>();

        using var doc = new PdfDocument();
        doc.Info.Title = "Rapport d'heures";
        if (choix.ModeEmail)
        {
            doc.Options.NoCompression = false;
            doc.Options.CompressContentStreams = true;
            doc.Options.FlateEncodeMode = PdfFlateEncodeMode.BestCompression;
        }

        var titre = new XFont("Arial", 18, XFontStyle.Bold);
        var gras = new XFont("Arial", 11, XFontStyle.Bold);
        var normal = new XFont("Arial", 11, XFontStyle.Regular);

        XGraphics? gfx = null;
        double y = 0, largeur = 0, bas = 0;
        // Starts a new page when the next line would pass the bottom margin.
        void Ligne(string gauche, string? droite, XFont police, double retrait = 0)
        {
            var hauteur = police.GetHeight() + 4;
            if (gfx is null || y + hauteur > bas)
            {
                gfx?.Dispose();
                var page = doc.AddPage();
                page.Size = PageSize.A4;
                gfx = XGraphics.FromPdfPage(page);
                largeur = page.Width.Point - 2 * Marge;
                bas = page.Height.Point - Marge;
                y = Marge;
            }
            gfx.DrawString(gauche, police, XBrushes.Black, new XPoint(Marge + retrait, y + police.GetHeight()));
            if (droite is not null)
                gfx.DrawString(droite, police, XBrushes.Black, new XRect(Marge, y, largeur, hauteur), XStringFormats.TopRight);
            y += hauteur;
        }

        Ligne("Rapport d'heures", null, titre);
        Ligne("Entreprise : " + choix.NomEntreprise, null, normal);
        Ligne("Chantier : " + choix.NomChantier, null, normal);
        Ligne("Période : " + choix.Periode, null, normal);
        y += 12;

        foreach (var chantier in items.GroupBy(i => i.ChantierNom))
        {
            Ligne(chantier.Key, null, gras);
            foreach (var i in chantier) Ligne(i.Categorie, H(i.Heures), normal, 16);
            Ligne("Sous-total", H(chantier.Sum(i => i.Heures)), gras, 16);
            y += 8;
        }
        Ligne("TOTAL", H(items.Sum(i => i.Heures)), gras);
        gfx?.Dispose();

        using var flux = new MemoryStream();
        doc.Save(flux, false);
        return flux.ToArray();
    }
}
