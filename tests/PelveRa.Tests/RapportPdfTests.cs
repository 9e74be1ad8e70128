using PdfSharpCore.Pdf.IO;
using PelveRa.Services;

namespace PelveRa.Tests;

public class RapportPdfTests
{
    private static readonly RapportPdfService.ChoixEdition Choix =
        new("Entreprise Durand", "Maison Martin", "01/03/2026 au 31/03/2026", ModeEmail: false);

    private static int Pages(byte[] pdf) => PdfReader.Open(new MemoryStream(pdf), PdfDocumentOpenMode.Import).PageCount;

    [Fact]
    public void Generer_SansLigne_RendUnTableauVide()
    {
        Assert.Empty(RapportPdfService.Generer(new List<(string, string, double)>(), Choix));
    }

    [Fact]
    public void Generer_UnePagePuisUneDePlusQuandLesLignesDepassent()
    {
        var peu = new List<(string, string, double)> { ("Maison Martin", "Peinture", 7.5), ("Maison Martin", "Plomberie", 2) };
        var beaucoup = Enumerable.Range(0, 80).Select(i => ($"Chantier {i / 10}", $"Catégorie {i}", 1.0)).ToList();

        var pdf = RapportPdfService.Generer(peu, Choix);

        Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(pdf, 0, 4));
        Assert.Equal(1, Pages(pdf));
        Assert.True(Pages(RapportPdfService.Generer(beaucoup, Choix)) > 1);
    }
}
