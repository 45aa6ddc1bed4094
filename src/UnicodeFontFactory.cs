using System;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace NordaTo
{
    /// <summary>
    /// Font provider for the XML worker. Every font it gives is built from one Unicode TrueType
    /// font of the machine, with IDENTITY_H and embedded, so that text beyond Latin-1 is drawn.
    /// </summary>
    class UnicodeFontFactory : IFontProvider
    {
        private static readonly string[] fontFolders = { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts" };
        private static readonly string[] fontNames = { "arialuni.ttf", "arial.ttf", "dejavusans.ttf" };
        private static BaseFont baseFont;

        private static BaseFont GetBaseFont()
        {
            if (baseFont == null)
            {
                var files = fontFolders.Where(f => f != "" && Directory.Exists(f)).SelectMany(f => Directory.GetFiles(f, "*.ttf", SearchOption.AllDirectories)).ToList();
                string fontPath = fontNames.Select(n => files.FirstOrDefault(f => Path.GetFileName(f).ToLowerInvariant() == n)).FirstOrDefault(f => f != null) ?? files.First();
                baseFont = BaseFont.CreateFont(fontPath, BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
            }
            return baseFont;
        }

        public bool IsRegistered(string fontname)
        {
            return true;
        }

        public Font GetFont(string fontname, string encoding, bool embedded, float size, int style, BaseColor color)
        {
            return new Font(GetBaseFont(), size, style, color);
        }
    }
}
