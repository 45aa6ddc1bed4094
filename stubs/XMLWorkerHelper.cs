// Stand-in for the iText XML worker (iTextSharp.tool.xml.XMLWorkerHelper and the IFontProvider
// it takes), which is not served. It parses the HTML with the HtmlWorker of the served
// iTextSharp.LGPLv2.Core and adds the elements to the document, each chunk's font taken from the
// provider.
using System.IO;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text.pdf;

namespace iTextSharp.text
{
    public interface IFontProvider
    {
        bool IsRegistered(string fontname);
        Font GetFont(string fontname, string encoding, bool embedded, float size, int style, BaseColor color);
    }
}

namespace iTextSharp.tool.xml
{
    public class XMLWorkerHelper
    {
        public static XMLWorkerHelper GetInstance()
        {
            return new XMLWorkerHelper();
        }

        public void ParseXHtml(PdfWriter writer, Document doc, Stream inp, Stream inCssFile, Encoding charset, IFontProvider fontProvider)
        {
            string html = new StreamReader(inp, charset).ReadToEnd();
            foreach (IElement element in HtmlWorker.ParseToList(new StringReader(html), new StyleSheet()))
            {
                SetFonts(element, fontProvider);
                doc.Add(element);
            }
        }

        private static void SetFonts(IElement element, IFontProvider fontProvider)
        {
            PdfPTable table = element as PdfPTable;
            if (table != null)
            {
                foreach (PdfPRow row in table.Rows)
                    foreach (PdfPCell cell in row.GetCells())
                        if (cell != null)
                        {
                            if (cell.Phrase != null) SetFonts(cell.Phrase, fontProvider);
                            if (cell.CompositeElements != null)
                                foreach (IElement inner in cell.CompositeElements) SetFonts(inner, fontProvider);
                        }
                return;
            }
            foreach (Chunk chunk in element.Chunks)
            {
                Font font = chunk.Font;
                chunk.Font = fontProvider.GetFont(font.Familyname, BaseFont.IDENTITY_H, true, font.Size, font.Style, font.Color);
            }
        }
    }
}
