// Stand-in for SautinSoft.UseOffice, which drives Microsoft Word: Word is a host that can't run
// here. The document is converted with Debian's wkhtmltopdf, as the NReco stand-in does, and the
// files are read and written through .NET so that paths with '\' hold.
using System;
using System.IO;
using NReco.PdfGenerator;

namespace SautinSoft
{
    public class UseOffice
    {
        public enum eDirection { Word_to_PDF }

        public string Serial { get; set; }

        /// <summary>0 when the converter is there, 1 when it is missing.</summary>
        public int InitWord()
        {
            foreach (string folder in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator))
                if (folder != "" && File.Exists(Path.Combine(folder, "wkhtmltopdf")))
                    return 0;
            return 1;
        }

        public int ConvertFile(string inputFile, string outputFile, eDirection direction)
        {
            try
            {
                File.WriteAllBytes(outputFile, new HtmlToPdfConverter().GeneratePdf(File.ReadAllText(inputFile)));
                return 0;
            }
            catch (Exception)
            {
                return 1;
            }
        }

        public void CloseWord()
        {
        }
    }
}
