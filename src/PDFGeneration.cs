using System.IO;
using System.Linq;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using UnityEngine;

/// <summary>
/// Writes a PDF certificate of the current user's name and passed badges and opens it.
/// </summary>
public class PDFGeneration : MonoBehaviour
{
    /// <summary>
    /// File name of the PDF, under Application.persistentDataPath.
    /// </summary>
    const string fileName = "Badges.pdf";

    /// <summary>
    /// Writes the PDF of Session.current's full name and the names of its passed badges, then opens it.
    /// </summary>
    public void GeneratePDF()
    {
        string fullName = Session.current.GetUserFullName();
        if (string.IsNullOrEmpty(fullName))
            fullName = "Guest";

        string title = fullName + "'s Badges";
        PdfDocument document = new PdfDocument();
        document.Info.Title = title;
        PdfPage page = document.AddPage();
        using (XGraphics graphics = XGraphics.FromPdfPage(page))
        {
            XFont titleFont = new XFont("DejaVu Sans", 24, XFontStyle.Bold);
            XFont badgeFont = new XFont("DejaVu Sans", 14);
            double y = 72;
            graphics.DrawString(title, titleFont, XBrushes.Black, new XPoint(72, y));
            y += 40;
            foreach (Achievement badge in Session.current.GetAchievements().Where(a => a.passed).OrderBy(a => a.slug))
            {
                graphics.DrawString(badge.name, badgeFont, XBrushes.Black, new XPoint(90, y));
                y += 24;
            }
        }

        Directory.CreateDirectory(Application.persistentDataPath);
        string path = Path.Combine(Application.persistentDataPath, fileName);
        document.Save(path);
        Debug.Log("Badge PDF written to " + path);
        Application.OpenURL(path);
    }
}
